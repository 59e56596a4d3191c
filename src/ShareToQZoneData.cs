/// <summary>
/// What a QZone share shows: shareType 1 a rank, 2 an activity, 3 a match.
/// </summary>
public class ShareToQZoneData
{
    public int shareType;
    public int ranNum;
    public string rankName;
    public string topName;
}
