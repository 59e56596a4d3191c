/// <summary>
/// Base of the toy app's data beans.
/// </summary>
public class BaseBean
{
}
