/// <summary>
/// A picture: its URL and the default-size suffix.
/// </summary>
public class PicsBean
{
    public string url { get; set; }
    public string def { get; set; }
}
