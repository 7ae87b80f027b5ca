/// <summary>
/// Holds the names of two breathing animation clips and has no instance members.
/// </summary>
public class IdleBreath
{
    public static readonly string ANI_BREATH = "huxi";
    public static readonly string ANI_STANDBREATH = "zhanli_huxi";
}
