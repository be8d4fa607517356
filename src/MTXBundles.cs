/// <summary>
/// Six bundle identifiers follow None and take 1 to 6 in declaration order.
/// </summary>
public enum MTXBundles {
    None, doubleGoldID, smallGemsID, largeGemsID, hugeGemsID, membershipID, newPlayerID
}
