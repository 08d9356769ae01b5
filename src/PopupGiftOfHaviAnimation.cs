/*
 * Plays the character's gem-handing animation as a timed coroutine chain of NGUI tweens. Start
 * turns body and crown, settles both to a full turn and swings the arm. When each tween finishes,
 * NGUI calls the next step by method name through eventReceiver and callWhenFinished: first
 * GetGem, then End. End invokes OnAnimationEnded, so that delegate must be set before the chain
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class PopupGiftOfHaviAnimation : MonoBehaviour
{
	public System.Action OnAnimationEnded;
	public UISprite bodyTexture;
	public UISprite leftArm;
	public GameObject bodyObject;
	public GameObject leftArmPivot;
	public GameObject crown;
	public GameObject diamond;

	public static PopupGiftOfHaviAnimation _instance
		= null;
	
	private void Awake()
	{
		_instance
			= this;
	}

	private void OnDestroy()
	{
		if(_instance == this)
		{
			_instance
				= null;
		}
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);

		bodyObject.SetActive(true);
		diamond.SetActive(false);

		bodyTexture.spriteName = "obis_oh";

		TweenRotation bodyRotate = bodyObject.GetComponent<TweenRotation>();
		bodyRotate.ResetToBeginning();
		bodyRotate.Play(true);

		TweenRotation crownRotate = crown.GetComponent<TweenRotation>();
		crownRotate.ResetToBeginning();
		crownRotate.Play(true);

		// A 2.1-second wait while the initial body and crown tweens play.
		yield return new WaitForSeconds(1.7f + 0.4f);

		bodyRotate.enabled = false;
		// The running tween is disabled, then a fresh 0.7-second tween starts from the current
		// rotation, so the turn settles from wherever it stopped up to 360 degrees.
		TweenRotation bodyTweenRotate = TweenRotation.Begin(bodyRotate.gameObject, 0.7f, bodyRotate.cachedTransform.localRotation);
		bodyTweenRotate.to = new Vector3(0.0f, 0.0f, 360.0f);
		
		crownRotate.enabled = false;
		TweenRotation crownTweenRotate = TweenRotation.Begin(crownRotate.gameObject, 0.7f, crownRotate.cachedTransform.localRotation);
		crownTweenRotate.to = new Vector3(0.0f, 0.0f, 360.0f);

		yield return new WaitForSeconds(0.5f);

		TweenRotation leftArmRotate = leftArmPivot.GetComponent<TweenRotation>();
		leftArmRotate.enabled = false;
		TweenRotation leftArmTweenRotate = TweenRotation.Begin(leftArmRotate.gameObject, 0.7f, leftArmRotate.cachedTransform.localRotation);
		leftArmTweenRotate.to = new Vector3(0.0f, 0.0f, -25.0f);
		leftArmTweenRotate.eventReceiver = gameObject;
		// Called by name when the arm swing finishes, so renaming GetGem breaks the chain.
		leftArmTweenRotate.callWhenFinished = "GetGem";
	}
	
	/// <summary>
	/// Receives the finished tween as NGUI's callback argument; the parameter is unused.
	/// </summary>
	private void GetGem(TweenRotation leftArmTweenRotate)
	{
		diamond.SetActive(true);
		StartCoroutine(ShowGem());
	}

	private IEnumerator ShowGem()
	{
		TweenScale leftArmScale = leftArm.GetComponent<TweenScale>();
		leftArmScale.ResetToBeginning();
		leftArmScale.to = new Vector3(1.0f, 0.8f);
		leftArmScale.duration = 0.5f;
		leftArmScale.Play();
		yield return new WaitForSeconds(0.5f);

		bodyTexture.spriteName = "obis_smile";
		// Moves the arm's draw order to depth 7 once the gem is taken.
		leftArm.depth = 7;

		TweenRotation leftArmTweenRotate = TweenRotation.Begin(leftArmPivot, 0.5f, leftArmPivot.transform.localRotation);
		// 390 degrees is one full turn plus 30, played once from the current rotation.
		leftArmTweenRotate.to = new Vector3(0.0f, 0.0f, 390.0f);
		leftArmTweenRotate.style = UITweener.Style.Once;
		leftArmTweenRotate.eventReceiver = gameObject;
		leftArmTweenRotate.callWhenFinished = "End";

		TweenScale leftArmTweenScale = TweenScale.Begin(leftArm.gameObject, 0.5f, leftArm.cachedTransform.localScale);
		leftArmTweenScale.to = new Vector3(1.2f, 1.2f);
		leftArmTweenScale.style = UITweener.Style.Once;
	}
	
	/// <summary>
	/// Reached by name from the final arm tween and must keep this name.
	/// </summary>
	private void End()
	{
		OnAnimationEnded();
	}
}
