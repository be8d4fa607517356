/// <summary>
/// Picks which sentence Achievement.GetDesc writes and which goal the achievement counts.
/// </summary>
public enum AchievementType {
    AchievementBattles, AchievementEvilTotal, AchievementGoodTotal, AchievementCharacterLevels, AchievementBossesKilled, AchievementEnemiesKilled,
    AchievementDistance, AchievementGold, AchievementResearch, AchievementSpell, AchievementLocation
}
