/// <summary>
/// Picks city (1) or acts (2); zero names neither member.
/// </summary>
public enum CYCCGetCityOrActsType
{
    CGET_CITY = 1,
    CGET_ACT = 2,
}
