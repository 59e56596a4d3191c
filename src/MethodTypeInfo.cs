/// <summary>
/// HTTP methods; HttpHelper sends anything but POST as a GET.
/// </summary>
public enum MethodTypeInfo
{
    GET = 1,
    POST = 4,
}
