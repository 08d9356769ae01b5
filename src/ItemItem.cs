using UnityEngine;

/// <summary>
/// An item riding on a block, collected when the block pops. The prefab's kind decides the
/// reward; ItemTime overrides it for added seconds.
/// </summary>
public class ItemItem : MonoBehaviour
{
	[System.NonSerialized]
	public Transform _transform;
	public RewardItemType _type = RewardItemType.NONE;

	void Awake()
	{
		_transform = transform;
	}

	/// <summary>
	/// Appear animation.
	/// </summary>
	public virtual void OnMake()
	{
		TweenScale tween = GetComponent<TweenScale>();
		if (tween != null) {
			tween.ResetToBeginning();
			tween.Play(true);
		}
	}

	public virtual void OnPang()
	{
		// Same rewards as the reward blocks (Block.ActionPang).
		if (_type == RewardItemType.CHERRY) {
			Global._cherryCount += Random.Range(Global.bossRdCherryMin, Global.bossRdCherryMax + 1);
		} else if (_type == RewardItemType.KEY) {
			Global._rewardItemKeyCount++;
		} else if (_type == RewardItemType.ANIMALTICKET) {
			Global._rewardItemAnimalTicketCount++;
		} else if (_type == RewardItemType.GEM) {
			Global._rewardItemGemCount++;
		}
		Global.AudioPlay(Global.instance._audioGetCherry);
		Destroy(gameObject);
	}
}
