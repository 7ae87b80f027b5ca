/// <summary>
/// Player state with no behaviour beyond storing its player.
/// </summary>
public class TeamPrepare : PlayerState
{
    public TeamPrepare(Player player) : base(player)
    {
    }
}
