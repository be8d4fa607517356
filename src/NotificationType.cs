/// <summary>
/// NotificationUI mode numbers for ShowNotification.
/// </summary>
public class NotificationType {
	public const int NotGems = 5;
	public const int NotBossPoints = 8;
	public const int NotGold = 10;
	public const int ItemDetails = 14;
}
