/// <summary>
/// Player state that names its block animation clip and otherwise only stores its player.
/// </summary>
public class BlockBall : PlayerState
{
    public static readonly string ANI_BLOCK = "lanwang";

    public BlockBall(Player player) : base(player)
    {
    }
}
