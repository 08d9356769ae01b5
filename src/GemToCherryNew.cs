/*
 * Gem-to-cherry exchange entry whose two counts are stored XOR-masked with Global.mk plus an
 * offset of 546.
 */
using UnityEngine;

[System.Serializable]
public class GemToCherryNew
{
	int 		mGemCount = 456+90;
	int 		mCherryCount = 456+90;

	/// <summary>
	/// If never set, a count reads back as Global.mk.
	/// </summary>
	public int	_gemCount { get { return (mGemCount-456-90)^Global.mk; } set { mGemCount = (456+90)+(value^Global.mk); } }
	public int	_cherryCount { get { return (mCherryCount-456-90)^Global.mk; } set { mCherryCount = (456+90)+(value^Global.mk); } }

	public bool	_event;
	public float _bonus;
}
