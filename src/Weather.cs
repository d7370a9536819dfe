/// <summary>
/// The sea and sky the scenes are shown in.
/// </summary>
public static class Weather
{
    public enum WeatherTypes
    {
        Nothing,
        Sunny,
        Cloudy,
        Foggy,
        Rain,
        Storm
    }
}
