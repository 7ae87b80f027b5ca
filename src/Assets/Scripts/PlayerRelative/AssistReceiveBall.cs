/// <summary>
/// Player state with no behaviour beyond storing its player.
/// </summary>
public class AssistReceiveBall : PlayerState
{
    public AssistReceiveBall(Player player) : base(player)
    {
    }
}
