/// <summary>
/// Holds only the name of the receive animation clip.
/// </summary>
public class ReceiveBall
{
    public static readonly string ANI_RECEIVEBALL = "jieqiu";
}
