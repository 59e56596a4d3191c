/// <summary>
/// Background image kinds, numbered 0 to 3 in declaration order.
/// </summary>
public enum BackgroundImgType
{
    Main_BG,
    VS_BG,
    Shop_Act_Cycc_BG,
    Mini_Game_BG,
}
