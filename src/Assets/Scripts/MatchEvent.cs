/// <summary>
/// Event object carrying the Match it belongs to and an untyped tag, which is null until set.
/// </summary>
public class MatchEvent
{
    public Match match;
    public object tag;

    public MatchEvent(Match match)
    {
        this.match = match;
    }
}
