/// <summary>
/// NotificationUI mode numbers for the pop-ups that LevelManager opens.
/// </summary>
public class NotificationID {
	public const int PopupLowGems = 5;
	public const int PopupStartBattle = 7;
}
