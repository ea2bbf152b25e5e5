// Stand-in for the Flurry analytics SDK (FlurryAgent): each event is written to the log.

public class FlurryAgent
{
    private static readonly FlurryAgent _instance = new FlurryAgent();

    public static FlurryAgent Instance { get { return _instance; } }

    public void logEvent(string eventName)
    {
        UnityEngine.Debug.Log("Analytics: " + eventName);
    }
}
