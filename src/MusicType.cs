/// <summary>
/// Index into SoundManager.musicList.
/// </summary>
public enum MusicType
{
    THEME_SONG = 0,
    ENDING_SONG = 1,
}
