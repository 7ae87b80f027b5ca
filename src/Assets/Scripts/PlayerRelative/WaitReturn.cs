/// <summary>
/// Player state with no behaviour beyond storing its player.
/// </summary>
public class WaitReturn : PlayerState
{
    public WaitReturn(Player player) : base(player)
    {
    }
}
