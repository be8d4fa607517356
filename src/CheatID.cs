/// <summary>
/// A cheat's unlock and active flags are saved under the member's name.
/// </summary>
public enum CheatID {
    CheatUpsideDown, CheatStarwars, CheatCheekyMode, CheatSheep, CheatCrown, CheatFurries, CheatTiny, CheatBigHead
}
