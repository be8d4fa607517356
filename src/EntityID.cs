/// <summary>
/// Good entities take 1 to 13 in declaration order. EvilMain restarts at 50 and the evil entries
/// count up from there, ending with EvilBanshee at 62.
/// </summary>
public enum EntityID {
    None,
    GoodMain, GoodAdventurer, GoodKnight, GoodRanger, GoodWitch, GoodCrossbow, GoodAmazon, GoodCleric, GoodAssassin, GoodWizard, GoodSummoner, GoodNinja, GoodMerchant,
    EvilMain=50, EvilCyclops, EvilSkeletonArcher, EvilZombie, EvilGoblinMage, EvilHeadlessHorseman, EvilGoblinAssassin, EvilCaveTroll, EvilMummy, EvilOrcWizard, EvilDarkKnight, EvilMinotaur, EvilBanshee,
}
