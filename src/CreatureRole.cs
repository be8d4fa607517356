/// <summary>
/// Role values follow declaration order: None is 0, then Peasant, Farmer and Soldier are 1 to 3.
/// </summary>
public enum CreatureRole {
    None, Peasant, Farmer, Soldier
}
