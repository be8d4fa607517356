/// <summary>
/// Each research group starts at a multiple of ten plus one, and its later names count up from
/// there: GoodHomeGreatHall is 21, so GoodHomePortal is 26. The two Home groups hold six names
/// each; every other group holds three.
/// </summary>
public enum ResearchID {
    None,
    GoodSpellFireBall=1, GoodSpellThunder, GoodSpellFrost,
    EvilSpellAutoTap=11, EvilSpellSoulBlast, EvilSpellGiant,
    GoodHomeGreatHall=21, GoodHomeKitchens, GoodHomeTreasury, GoodHomeThroneRoom, GoodHomeCourtyard, GoodHomePortal,
    EvilHomeDungeons=31, EvilHomeCrypts, EvilHomeAltar, EvilHomeSecretChamber, EvilHomeSpikeTrap, EvilHomeBattleArena,
    GoodArmyArchers=41, GoodArmyPotioneers, GoodArmyCatapulteers,
    EvilCursesPoison=51, EvilCursesSheep, EvilCursesFreeze,
    EvilPitsMineGold=61, EvilPitsEnemyGold, EvilPitsMineSpeed,
    GoodLabSpellCooldown=71, GoodLabBossTime, GoodLabResearch,
    }
