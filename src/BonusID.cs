/// <summary>
/// What a research or item raises, summed by LevelManager.GetBonus. Values are implicit from None
/// at 0, the value that research and items without a bonus keep, so new ids belong at the end.
/// Most are percentages; the lengths, boss time and start distance are plain amounts, and the
/// halve, mine length and midas touch ids only ask whether the bonus is above zero.
/// </summary>
public enum BonusID {
    None,
    BonusDPS, BonusTapDamage, BonusCriticalChance, BonusBossDamage, BonusDamageToOrcs, BonusDamageToFarmers, BonusGoblinDamage, BonusGirlPower,
    BonusArmyDamage, BonusArcherDamage, BonusFireball, BonusSoulSplit, BonusSpellCooldown, BonusDoomLength, BonusFreeMidasTouch,
    BonusChanceOfCurses, BonusPoisonDamage, BonusResearchHalve, BonusMineLength, BonusBossGold, BonusStaticBossPoints,
    BonusGold, BonusEnemyGold, BonusMineGold, BonusOfflineGold, BonusBossTime, BonusStartDistance, BonusHeroStartLevel, BonusBattleWin
}
