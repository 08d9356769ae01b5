/*
 * Static strings for the editor guest ID, the editor platform account and a default photo
 * location.
 */
using UnityEngine;

public class TempData
{
	public static string EDITOR_GUEST_ID = "EDITOR_GUEST_ID_A8";
	public static string EDITOR_PLATFORM_ACCOUNT = "EDITOR_PLATFORM_ACCOUNT_A4";
	public static string photoUrl = "http://cfile3.uf.tistory.com/image/142A5C054C1ADB1601888A";
}
