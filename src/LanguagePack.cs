/*
 * Loads one language table once, in the static constructor, and serves lookups from it.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using UnityEngine;

public static class LanguagePack
{
	private static Dictionary<string, string> stringTable;
	static LanguagePack ()
	{
		StringTableInterface tmpKorean = new KoreanStringTable();
		StringTableInterface tmpChinese = new ChineseStringTable();
		stringTable = tmpChinese.GetStringTable();
	}


	public static string GetString(string key)
	{
		string result = string.Empty;
		// A missing key yields string.Empty; a null key makes TryGetValue throw.
		bool isExcuted = stringTable.TryGetValue(key, out result);
		if(isExcuted)
			return result;
		
		return string.Empty;
	}
}
