/// <summary>
/// Base for states: update and preMatchHandleEvent do nothing unless a subclass overrides them.
/// </summary>
public abstract class AbstractState
{
    public virtual void update()
    {
    }

    public virtual void preMatchHandleEvent(MatchEvent e)
    {
    }
}
