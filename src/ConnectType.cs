/// <summary>
/// Stored as an int in PlayerPrefs "lastConnectType", so the values stay as they are.
/// </summary>
public enum ConnectType
{
    NFC = 0,
    QrCode = 1,
}
