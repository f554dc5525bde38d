/// <summary>
/// The level screen's data that the level runner reads.
/// </summary>
public class FightUI
{
    // The number of the game's last level: finishing it saves no higher level. The level scenes are
    // not in this repository, so this is a plain value.
    public static int maxLevel = 50;
}
