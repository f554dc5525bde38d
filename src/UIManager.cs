using System.Collections.Generic;

/// <summary>
/// What the game's screens share with the level: the screens themselves are not in this code.
/// </summary>
public class UIManager
{
    // Set by the screens to start the next run without a tap; MoveScript clears it.
    public static bool beginGame;
    // The ad positions that can be offered now; "level_fail_mfzs" is the revive ad.
    public static List<string> adArr = new List<string>();
}
