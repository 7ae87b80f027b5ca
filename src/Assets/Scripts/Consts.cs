/// <summary>
/// A single shared read-only number for the court width.
/// </summary>
public static class Consts
{
    public static readonly float GROUND_WIDTH = 8;//场地宽度
}
