/// <summary>
/// Text languages: 0 is simplified Chinese, 1 is US English.
/// </summary>
public enum Language
{
    ZH_CN = 0,
    EN_US = 1,
}
