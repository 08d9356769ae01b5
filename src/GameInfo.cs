/// <summary>
/// Exposes a fixed game number, name and version string as read-only static properties backed by
/// private static fields.
/// </summary>
public class GameInfo {
	
	private static int m_iGameNo      = 101;
	private static string m_strGameName    = "SK101";
	private static string m_strGameVersion = "1.0.0";
	
	public static int GameNo {
        get { return m_iGameNo; }
    }
	
	public static string GameName {
        get { return m_strGameName; }
    }
	
	public static string GameVersion {
        get { return m_strGameVersion; }
    }
}
