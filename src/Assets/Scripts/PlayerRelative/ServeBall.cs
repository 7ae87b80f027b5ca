/// <summary>
/// Player state that names its serve animation clip and otherwise only stores its player.
/// </summary>
public class ServeBall : PlayerState
{
    public static readonly string ANI_SERVEBALL = "faqiu";

    public ServeBall(Player player) : base(player)
    {
    }
}
