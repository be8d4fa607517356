/// <summary>
/// Which army a research's bonus applies to. BothArmies is 0, the default for a research left unset.
/// </summary>
public enum BonusType {
    BothArmies, GoodArmy, EvilArmy
}
