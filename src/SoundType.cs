/// <summary>
/// Index into SoundManager.soundList.
/// </summary>
public enum SoundType
{
    BUTTON_CLICK = 0,
    VS = 1,
}
