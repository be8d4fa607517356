/// <summary>
/// Weapon kinds Staff, Sword and Bow take 1 to 3, with None at 0.
/// </summary>
public enum WeaponType {
    None, Staff, Sword, Bow
}
