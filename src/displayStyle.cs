/// <summary>
/// The form GameManager.ConvertIntToTime writes a time in, for callers that ask by style rather
/// than by font size.
/// </summary>
public enum displayStyle {
    Days
}
