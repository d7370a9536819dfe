/// <summary>
/// Build settings. Cheats show the debug buttons on the weapon screen and in the HUD.
/// </summary>
public static class ApplicationSettings
{
    public const bool CheatsModeEnabled = false;
}
