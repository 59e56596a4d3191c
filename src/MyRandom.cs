/// <summary>
/// Random integers in [min, max).
/// </summary>
public static class MyRandom
{
    private static System.Random random = new System.Random();

    public static int Range(int min, int max)
    {
        return max <= min ? min : random.Next(min, max);
    }
}
