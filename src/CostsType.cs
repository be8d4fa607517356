/// <summary>
/// Names the kind of cost, with None as 0, then Gold, Gems, BossPoints and Wins as 1 to 4.
/// </summary>
public enum CostsType {
    None, Gold, Gems, BossPoints, Wins
}
