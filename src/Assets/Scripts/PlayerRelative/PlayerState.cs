/// <summary>
/// Base player state that keeps the Player it was built for, set once in the constructor.
/// </summary>
public class PlayerState : AbstractState
{
    protected readonly Player player;

    public PlayerState(Player player)
    {
        this.player = player;
    }
}
