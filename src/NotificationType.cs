/// <summary>
/// NotificationUI mode numbers for ShowNotification. DEL is the premium hero the player cannot
/// afford, which shows the not-enough-gems notice.
/// </summary>
public class NotificationType {
	public const int NotGems = 5;
	public const int DEL = 5;
	public const int NotBossPoints = 8;
	public const int NotGold = 10;
	public const int ItemDetails = 14;
}
