/// <summary>
/// Result a fight leaves in Saver for the main menu to settle.
/// </summary>
public enum WinFailStatus
{
    Nothing,
    Win,
    Fail,
    Training
}
