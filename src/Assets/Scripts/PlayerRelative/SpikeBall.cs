/// <summary>
/// Holds only the name of the spike animation clip.
/// </summary>
public class SpikeBall
{
    public static readonly string ANI_SPIKE = "kouqiu";
}
