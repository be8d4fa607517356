/// <summary>
/// KillX, at 1, is the only quest type besides None at 0.
/// </summary>
public enum QuestType {
    None, KillX
}
