/// <summary>
/// Keeps one state object per index from 0 to 5, built by init in the same order as the index
/// constants, and tracks the current index. update and preMatchHandleEvent forward to the current
/// state. init must run before any state is read, or states is null and access throws. switchState
/// does not check its index, so an out-of-range value fails on the next access. init also resets
/// the current state to TeamPrepare.
/// </summary>
public class PlayerStates
{
    public static readonly int TeamPrepare = 0;
    public static readonly int ServeBall = 1;
    public static readonly int BlockBall = 2;
    public static readonly int WaitReturn = 3;
    public static readonly int AssistReceiveBall = 4;
    public static readonly int DigBall = 5;

    readonly Player player;
    PlayerState[] states;
    int current;

    public PlayerStates(Player player)
    {
        this.player = player;
    }

    public void init()
    {
        states = new PlayerState[] {
            new global::TeamPrepare(player),
            new global::ServeBall(player),
            new global::BlockBall(player),
            new global::WaitReturn(player),
            new global::AssistReceiveBall(player),
            new global::DigBall(player)};
        current = TeamPrepare;
    }

    public void switchState(int index)
    {
        current = index;
    }

    public AbstractState getCurrentState()
    {
        return states[current];
    }

    public int getCurrentStateIndex()
    {
        return current;
    }

    public PlayerState getPlayerState(int index)
    {
        return states[index];
    }

    public void update()
    {
        getCurrentState().update();
    }

    public void preMatchHandleEvent(MatchEvent e)
    {
        getCurrentState().preMatchHandleEvent(e);
    }
}
