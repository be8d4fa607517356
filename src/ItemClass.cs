/// <summary>
/// Item class values follow declaration order: None is 0, Potion 1, Trinket 2.
/// </summary>
public enum ItemClass {
    None, Potion, Trinket
}
