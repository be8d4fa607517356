/// <summary>
/// Good locations take 1 to 8. EvilMain restarts at 20, so EvilShop is 27.
/// </summary>
public enum LocationID {
    None,
    GoodMain, GoodBarracks, GoodPrison, GoodLab, GoodHermit, GoodBattle, GoodHome, GoodShop,
    EvilMain=20, EvilCurses, EvilPrison, EvilPit, EvilHermit, EvilBattle, EvilHome, EvilShop,
}
