/// <summary>
/// The demo game a new player plays before signing up.
/// </summary>
public class CoreGameTutorialManager
{
    /// <summary>
    /// Set by the boot scene: CoreGameScene runs the demo game instead of CoreGameManager.Setup.
    /// </summary>
    public static bool RunDemoGame;
}
