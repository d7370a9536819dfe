/// <summary>
/// Holds version and build strings; Print joins them, giving 1.0.0.22.
/// </summary>
public class BuildNumber{

   	public static string Version = "1.0";
    public static string Build = "22";

    public static string Print() {
    	return Version + ".0." + Build;
    }
}
