/// <summary>
/// Who writes a log line; it is written in front of the message.
/// </summary>
public enum LoggerActor
{
    AI,
    AISupe,
    Test,
    Simulator,
    Mobile,
    GameStateMachine,
    Gameplay,
    SuperWeapons
}

/// <summary>
/// The game's log. Every line goes through UnityEngine.Debug.
/// </summary>
public static class Logger
{
    public static void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void Log(string message, LoggerActor actor)
    {
        UnityEngine.Debug.Log(actor + ": " + message);
    }

    public static void Error(string message)
    {
        UnityEngine.Debug.LogError(message);
    }

    public static void Trace(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    /// <summary>
    /// Logs the message as an error when the condition is false; the game goes on.
    /// </summary>
    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            Error(message);
        }
    }
}
