using System;

/// <summary>
/// Tells the screens that show the full-screen toggle when the mode changes.
/// </summary>
public static class ScreenNotification
{
    public static event EventHandler FullScreenChange;

    public static void OnFullScreenChange()
    {
        EventHandler eh = FullScreenChange;
        if (eh != null) eh(null, EventArgs.Empty);
    }
}
