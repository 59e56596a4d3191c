/// <summary>
/// Random integers in [min, max).
/// </summary>
public static class MyRandom
{
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
