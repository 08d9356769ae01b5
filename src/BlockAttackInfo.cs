/*
 * Keeps attack power, cost and two int values XORed with Global.mk, and each property read unmasks
 * its field.
 */
using UnityEngine;

[System.Serializable]
public class BlockAttackInfo
{
	[System.NonSerialized]
	int			mPower;
	[System.NonSerialized]
	int			mCost;
	[System.NonSerialized]
	int			mPr1;
	[System.NonSerialized]
	int			mPr2;

	/// <summary>
	/// Power is stored as hundredths, so setting 1.237 truncates to 123 and reading returns 1.23.
	/// </summary>
	public float	_power { get { return (mPower^Global.mk)/100.0f; } set { mPower = (int)(value*100.0f)^Global.mk; } }

	public int		_cost { get { return (mCost^Global.mk); } set { mCost = (value)^Global.mk; } }

	public int		_pr1 { get { return (mPr1^Global.mk); } set { mPr1 = (value)^Global.mk; } }

	public int		_pr2 { get { return (mPr2^Global.mk); } set { mPr2 = (value)^Global.mk; } }
}
