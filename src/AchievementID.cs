/// <summary>
/// Progress is saved under the member's name, so renaming one loses its progress. The shared
/// achievements take 1-9; a hero's level achievement is 100 plus its EntityID, a research's or
/// spell's is 200 plus its ResearchID and a location's is 300 plus its LocationID. None is for
/// heroes, research and locations without an achievement.
/// </summary>
public enum AchievementID {
    None,
    AchievementBattles=1, AchievementGoodTotal, AchievementEvilTotal, AchievementBossesKilled, AchievementEnemiesKilled, AchievementDistance, AchievementGold,

    LevelGoodMain=101, LevelGoodAdventurer, LevelGoodKnight, LevelGoodRanger, LevelGoodWitch, LevelGoodCrossbow, LevelGoodAmazon, LevelGoodCleric, LevelGoodAssassin, LevelGoodWizard, LevelGoodSummoner, LevelGoodNinja, LevelGoodMerchant,
    LevelEvilMain=150, LevelEvilCyclops, LevelEvilSkeletonArcher, LevelEvilZombie, LevelEvilGoblinMage, LevelEvilHeadlessHorseman, LevelEvilGoblinAssassin, LevelEvilCaveTroll, LevelEvilMummy, LevelEvilOrcWizard, LevelEvilDarkKnight, LevelEvilMinotaur, LevelEvilBanshee,

    MaxGoodSpellFireBall=201, MaxGoodSpellThunder, MaxGoodSpellFrost,
    MaxEvilSpellAutoTap=211, MaxEvilSpellSoulBlast, MaxEvilSpellGiant,
    MaxGoodHomeGreatHall=221, MaxGoodHomeKitchens, MaxGoodHomeTreasury, MaxGoodHomeThroneRoom, MaxGoodHomeCourtyard, MaxGoodHomePortal,
    MaxEvilHomeDungeons=231, MaxEvilHomeCrypts, MaxEvilHomeAltar, MaxEvilHomeSecretChamber, MaxEvilHomeSpikeTrap, MaxEvilHomeBattleArena,
    MaxGoodArmyArchers=241, MaxGoodArmyPotioneers, MaxGoodArmyCatapulteers,
    MaxEvilCursesPoison=251, MaxEvilCursesSheep, MaxEvilCursesFreeze,
    MaxEvilPitsMineGold=261, MaxEvilPitsEnemyGold, MaxEvilPitsMineSpeed,
    MaxGoodLabSpellCooldown=271, MaxGoodLabBossTime, MaxGoodLabResearch,

    UnlockGoodBarracks=302, UnlockGoodPrison, UnlockGoodLab, UnlockGoodHermit, UnlockGoodBattle, UnlockGoodHome, UnlockGoodShop,
    UnlockEvilCurses=321, UnlockEvilPrison, UnlockEvilPit, UnlockEvilHermit, UnlockEvilBattle, UnlockEvilHome, UnlockEvilShop,
}
