/// <summary>
/// Rarity tiers Common, Rare and Epic take 1 to 3, with None at 0.
/// </summary>
public enum ItemRarity {
    None, Common, Rare, Epic
}
