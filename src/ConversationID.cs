/// <summary>
/// Gives every conversation a fixed integer id, grouped into blocks of ten per character. In each
/// block, offsets 0 to 4 are the five Convo entries and offsets 5 to 9 are the five Snippet
/// entries. Good-side blocks and twelve Unlock values use 0 to 149; evil-side blocks and another
/// twelve Unlock values use 200 to 349. Every member has an explicit value, so the order of
/// declaration does not set any number.
/// </summary>
public enum ConversationID {
    /// <summary>
    /// The Main block starts at 0, so Convo n equals n minus 1: MainConvo3 is 2.
    /// </summary>
    MainConvo1=0, MainConvo2=1, MainConvo3=2, MainConvo4=3, MainConvo5=4,
    /// <summary>
    /// Snippets sit in the same block at start plus 4 plus n, so MainSnippet1 is 5 and MainSnippet5
    /// is 9.
    /// </summary>
    MainSnippet1=5, MainSnippet2=6, MainSnippet3=7, MainSnippet4=8, MainSnippet5=9,

    /// <summary>
    /// Each later block moves up by ten: AventurerConvo1 is 10 + 0 and AventurerSnippet1 is 10 + 5.
    /// </summary>
    AventurerConvo1=10, AventurerConvo2=11, AventurerConvo3=12, AventurerConvo4=13, AventurerConvo5=14,
    AventurerSnippet1=15, AventurerSnippet2=16, AventurerSnippet3=17, AventurerSnippet4=18, AventurerSnippet5=19,

    KnightConvo1=20, KnightConvo2=21, KnightConvo3=22, KnightConvo4=23, KnightConvo5=24,
    KnightSnippet1=25, KnightSnippet2=26, KnightSnippet3=27, KnightSnippet4=28, KnightSnippet5=29,

    RangerConvo1=30, RangerConvo2=31, RangerConvo3=32, RangerConvo4=33, RangerConvo5=34,
    RangerSnippet1=35, RangerSnippet2=36, RangerSnippet3=37, RangerSnippet4=38, RangerSnippet5=39,

    WitchConvo1=40, WitchConvo2=41, WitchConvo3=42, WitchConvo4=43, WitchConvo5=44,
    WitchSnippet1=45, WitchSnippet2=46, WitchSnippet3=47, WitchSnippet4=48, WitchSnippet5=49,

    CrossbowConvo1=50, CrossbowConvo2=51, CrossbowConvo3=52, CrossbowConvo4=53, CrossbowConvo5=54,
    CrossbowSnippet1=55, CrossbowSnippet2=56, CrossbowSnippet3=57, CrossbowSnippet4=58, CrossbowSnippet5=59,

    AmazonConvo1=60, AmazonConvo2=61, AmazonConvo3=62, AmazonConvo4=63, AmazonConvo5=64,
    AmazonSnippet1=65, AmazonSnippet2=66, AmazonSnippet3=67, AmazonSnippet4=68, AmazonSnippet5=69,

    ClericConvo1=70, ClericConvo2=71, ClericConvo3=72, ClericConvo4=73, ClericConvo5=74,
    ClericSnippet1=75, ClericSnippet2=76, ClericSnippet3=77, ClericSnippet4=78, ClericSnippet5=79,

    AssassinConvo1=80, AssassinConvo2=81, AssassinConvo3=82, AssassinConvo4=83, AssassinConvo5=84,
    AssassinSnippet1=85, AssassinSnippet2=86, AssassinSnippet3=87, AssassinSnippet4=88, AssassinSnippet5=89,

    WizardConvo1=90, WizardConvo2=91, WizardConvo3=92, WizardConvo4=93, WizardConvo5=94,
    WizardSnippet1=95, WizardSnippet2=96, WizardSnippet3=97, WizardSnippet4=98, WizardSnippet5=99,

    SummonerConvo1=100, SummonerConvo2=101, SummonerConvo3=102, SummonerConvo4=103, SummonerConvo5=104,
    SummonerSnippet1=105, SummonerSnippet2=106, SummonerSnippet3=107, SummonerSnippet4=108, SummonerSnippet5=109,

    /// <summary>
    /// Ninja ends at 119, and the next values from 120 belong to the Unlock run rather than to a
    /// conversation block.
    /// </summary>
    NinjaConvo1=110, NinjaConvo2=111, NinjaConvo3=112, NinjaConvo4=113, NinjaConvo5=114,
    NinjaSnippet1=115, NinjaSnippet2=116, NinjaSnippet3=117, NinjaSnippet4=118, NinjaSnippet5=119,

    /// <summary>
    /// Merchant jumps to 140 to stay clear of the Unlock run at 120 to 131, which leaves 132 to 139
    /// unnamed. Enum.GetValues sorts by value, so it lists Merchant after the Unlock values even
    /// though Merchant is declared first.
    /// </summary>
    MerchantConvo1=140, MerchantConvo2=141, MerchantConvo3=142, MerchantConvo4=143, MerchantConvo5=144,
    MerchantSnippet1=145, MerchantSnippet2=146, MerchantSnippet3=147, MerchantSnippet4=148, MerchantSnippet5=149,

    /// <summary>
    /// UnlockMain is 120, and each following Unlock value is one higher. They follow the block
    /// order above from Main to Ninja, and none of them is for Merchant.
    /// </summary>
    UnlockMain=120, UnlockAdventurer=121, UnlockKnight=122, UnlockRanger=123, UnlockWitch=124, UnlockCrossbow=125, UnlockAmazon=126, UnlockCleric=127, UnlockAssassin=128, UnlockWizard=129, UnlockSummoner=130, UnlockNinja=131,

    /// <summary>
    /// Evil-side blocks restart at 200 with the same ten-value layout, so OrcSnippet2 is 200 + 4 +
    /// 2 = 206.
    /// </summary>
    OrcConvo1=200, OrcConvo2=201, OrcConvo3=202, OrcConvo4=203, OrcConvo5=204,
    OrcSnippet1=205, OrcSnippet2=206, OrcSnippet3=207, OrcSnippet4=208, OrcSnippet5=209,

    CyclopsConvo1=210, CyclopsConvo2=211, CyclopsConvo3=212, CyclopsConvo4=213, CyclopsConvo5=214,
    CyclopsSnippet1=215, CyclopsSnippet2=216, CyclopsSnippet3=217, CyclopsSnippet4=218, CyclopsSnippet5=219,

    SkeleArcherConvo1=220, SkeleArcherConvo2=221, SkeleArcherConvo3=222, SkeleArcherConvo4=223, SkeleArcherConvo5=224,
    SkeleArcherSnippet1=225, SkeleArcherSnippet2=226, SkeleArcherSnippet3=227, SkeleArcherSnippet4=228, SkeleArcherSnippet5=229,

    ZombieConvo1=230, ZombieConvo2=231, ZombieConvo3=232, ZombieConvo4=233, ZombieConvo5=234,
    ZombieSnippet1=235, ZombieSnippet2=236, ZombieSnippet3=237, ZombieSnippet4=238, ZombieSnippet5=239,

    GoblinMageConvo1=240, GoblinMageConvo2=241, GoblinMageConvo3=242, GoblinMageConvo4=243, GoblinMageConvo5=244,
    GoblinMageSnippet1=245, GoblinMageSnippet2=246, GoblinMageSnippet3=247, GoblinMageSnippet4=248, GoblinMageSnippet5=249,

    HeadlessConvo1=250, HeadlessConvo2=251, HeadlessConvo3=252, HeadlessConvo4=253, HeadlessConvo5=254,
    HeadlessSnippet1=255, HeadlessSnippet2=256, HeadlessSnippet3=257, HeadlessSnippet4=258, HeadlessSnippet5=259,

    GoblinAssassinConvo1=260, GoblinAssassinConvo2=261, GoblinAssassinConvo3=262, GoblinAssassinConvo4=263, GoblinAssassinConvo5=264,
    GoblinAssassinSnippet1=265, GoblinAssassinSnippet2=266, GoblinAssassinSnippet3=267, GoblinAssassinSnippet4=268, GoblinAssassinSnippet5=269,

    CaveTrollConvo1=270, CaveTrollConvo2=271, CaveTrollConvo3=272, CaveTrollConvo4=273, CaveTrollConvo5=274,
    CaveTrollSnippet1=275, CaveTrollSnippet2=276, CaveTrollSnippet3=277, CaveTrollSnippet4=278, CaveTrollSnippet5=279,

    MummyConvo1=280, MummyConvo2=281, MummyConvo3=282, MummyConvo4=283, MummyConvo5=284,
    MummySnippet1=285, MummySnippet2=286, MummySnippet3=287, MummySnippet4=288, MummySnippet5=289,

    OrcWizardConvo1=290, OrcWizardConvo2=291, OrcWizardConvo3=292, OrcWizardConvo4=293, OrcWizardConvo5=294,
    OrcWizardSnippet1=295, OrcWizardSnippet2=296, OrcWizardSnippet3=297, OrcWizardSnippet4=298, OrcWizardSnippet5=299,

    DarkKnightConvo1=300, DarkKnightConvo2=301, DarkKnightConvo3=302, DarkKnightConvo4=303, DarkKnightConvo5=304,
    DarkKnightSnippet1=305, DarkKnightSnippet2=306, DarkKnightSnippet3=307, DarkKnightSnippet4=308, DarkKnightSnippet5=309,

    MinotaurConvo1=310, MinotaurConvo2=311, MinotaurConvo3=312, MinotaurConvo4=313, MinotaurConvo5=314,
    MinotaurSnippet1=315, MinotaurSnippet2=316, MinotaurSnippet3=317, MinotaurSnippet4=318, MinotaurSnippet5=319,

    /// <summary>
    /// These twelve Unlock values, 320 to 331, follow the evil block order from Orc to Minotaur.
    /// Banshee, declared after them, has no Unlock value.
    /// </summary>
    UnlockOrc=320, UnlockCyclops=321, UnlockSkeletonArcher=322, UnlockZombie=323, UnlockGoblinMage=324, UnlockHeadless=325, UnlockGoblinAssassin=326, UnlockCaveTroll=327, UnlockMummy=328, UnlockOrcWizard=329, UnlockDarkKnight=330, UnlockMinotaur=331,

    /// <summary>
    /// Banshee starts at 340, which leaves 332 to 339 unnamed. Casting one of those ints to
    /// ConversationID still succeeds, but the result has no name, and ToString gives back digits.
    /// </summary>
    BansheeConvo1=340, BansheeConvo2=341, BansheeConvo3=342, BansheeConvo4=343, BansheeConvo5=344,
    BansheeSnippet1=345, BansheeSnippet2=346, BansheeSnippet3=347, BansheeSnippet4=348, BansheeSnippet5=349,
}
