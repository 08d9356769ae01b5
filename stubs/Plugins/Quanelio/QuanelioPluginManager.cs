// Stand-in for QuanelioPluginManager, the publisher's native plugin bridge; not rebuilt. Written from
// the calls in src/: the plugin is always present, and ClipString gives the text back unchanged.
public class QuanelioPluginManager {
	public static QuanelioPluginManager instance = new QuanelioPluginManager();

	public string ClipString(string text, int mode) {
		return text;
	}
}
