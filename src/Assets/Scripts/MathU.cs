/// <summary>
/// Returns a random float between min and max, drawn by UnityEngine.Random.Range.
/// </summary>
public static class MathU
{
    public static float randF(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
