/// <summary>
/// Values are implicit, so each id is its position: GoldPotion is 1 and WinsDoom 21. Inserting a
/// name shifts every later value.
/// </summary>
public enum ItemID {
    None,
    GoldPotion, DamagePotion, CritPotion, TapDamageCommon, OfflineGoldCommon, BossGoldRare, CritDamageRare, HeartTotem, GirlPower, ArcherTarget, MidasTouchEpic, SkullTotem, GoblinBanner, PoisonRare, WarMask, WinsFireball, WinsOrcs, WinsExtraHearts, WinsSoulSplit, WinsFarmers, WinsDoom
}
