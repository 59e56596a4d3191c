/// <summary>
/// Response kind passed to HttpHelper.Request; TEXT has the fixed value 5.
/// </summary>
public enum ResponseTypeInfo
{
    TEXT = 5,
}
