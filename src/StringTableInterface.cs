/*
 * Contract supplying a string table as a string-to-string dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public interface StringTableInterface
{
	Dictionary<string, string> GetStringTable();
}
