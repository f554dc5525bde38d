// Stand-ins for the game's Android bridge and ad service. In the real game they wrap the phone's
// SDKs (ad icons, analytics, ads, vibration), which can't run here: analytics and vibration are
// written to standard output, there are no ad icons and no ad is ever ready.
using System;

public class AndroidManager
{
    // The ad icons that the phone side lays over the bottom of the screen: none here.
    public static int iconCount = 0;

    public static int GetIconCount() => iconCount;

    public static void TJCustomEvent(string eventId, string label) => Console.WriteLine("[analytics] " + eventId + " " + label);

    public static void FailLevel(string level, string reason) => Console.WriteLine("[analytics] fail " + level + " " + reason);
}

public class ADManager
{
    public static ADManager Instance { get; } = new ADManager();

    // There is no ad network here, so no ad is ever ready and none enters UIManager.adArr.
    public bool IsAdReady(string position) => false;

    public void ShockPhone() => Console.WriteLine("[phone] vibrate");
}
