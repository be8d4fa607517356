/// <summary>
/// Gender values follow declaration order: None is 0, Male 1, Female 2.
/// </summary>
public enum CreatureGender {
    None, Male, Female
}
