using UnityEngine;

/// <summary>
/// Time item on a block: popping it adds addTime seconds to the clock and to the play time.
/// </summary>
public class ItemTime : ItemItem
{
	// The time-bonus offer places 5 of these for "up to 10 seconds".
	public float addTime = 2.0f;

	public override void OnPang()
	{
		Global._leftGameTime += addTime;
		Global.totalPlayTime += addTime;
		UIManager.instance.AddTime(addTime);
		Global.AudioPlay(Global.instance._audioGetCherry);
		Destroy(gameObject);
	}
}
