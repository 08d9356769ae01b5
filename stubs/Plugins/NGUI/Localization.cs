// Stand-in for the NGUI UI toolkit: Localization, the toolkit's language table. The project ships no
// toolkit language data (its texts come from LanguagePack), so no languages are known unless a host
// sets some; the selected language is kept.
public static class Localization
{
	public static string[] knownLanguages = null;
	public static string language = null;
}
