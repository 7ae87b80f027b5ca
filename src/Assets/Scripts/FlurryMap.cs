/// <summary>
/// Passes the enum value's name, such as "PURCHASE_START", to Platform.FlurryLogEvent.
/// </summary>
public static class FlurryMap
{
    public enum flurryState { PURCHASE_START }

    public static void flurrySwitch(flurryState state)
    {
        Platform.FlurryLogEvent(state.ToString());
    }
}
