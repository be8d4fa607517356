/// <summary>
/// Item type values follow declaration order: None is 0, then Active, Passive and Consumable are 1
/// to 3.
/// </summary>
public enum ItemType {
    None, Active, Passive, Consumable
}
