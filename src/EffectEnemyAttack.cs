/*
 * Draws a line effect from a boss to a target block, with a ball at each end, and destroys itself
 * after 0.5 s. Start reads _startEnemy and _targetBlock, so both must be set before it runs; it
 * fixes the endpoints, the tiling and where the balls sit. For the thunderbolt type, Update pulls
 * the line's start toward the block; for both types it flickers the textures every 0.05 s.
 * OnDestroy may open the ice or stone help popup once and pause play. A static flag limits that
 * check to once per run, and a PlayerPrefs key shared with EffectLuckyAttack stops it in later
 * sessions.
 */
using UnityEngine;

public enum EffectEnemyAttackType {
	eThunderbolt,
	eTeleport,
}

public class EffectEnemyAttack : MonoBehaviour
{
	public EffectEnemyAttackType _type;
	[System.NonSerialized]
	public Block _targetBlock;
	[System.NonSerialized]
	public Boss _startEnemy;

	public GameObject _ballStart;
	public GameObject _ballEnd;

	private LineRenderer _lineRenderer;
	private Material _material;
	private Vector3 startPos;
	private Vector3 endPos;
	public bool checkHelpIce = false;
	public bool checkHelpStone = false;

	public static bool check_checkHelpIce = false;
	public static bool check_checkHelpStone = false;

	void Start ()
	{
		_lineRenderer = GetComponent<LineRenderer> ();
		_material = renderer.material;

		// The start point sits left of the enemy by 20% of its collider width and above it by 40%
		// of its height.
		Vector3 tempGap = new Vector3 (-_startEnemy._rigidbody.collider.bounds.size.x * 0.2f, _startEnemy._rigidbody.collider.bounds.size.y * 0.4f, 0);
		startPos = _startEnemy._transform.position + tempGap;
		endPos = _targetBlock._transform.position;

		_lineRenderer.SetPosition (0, startPos);
		_lineRenderer.SetPosition (1, endPos);

		Vector3 gap = startPos - endPos;
		float sqrmag = gap.sqrMagnitude;

		if (_type == EffectEnemyAttackType.eThunderbolt) {
			_material.mainTextureScale = new Vector2 (sqrmag / 8, 1);
		}

		if (_ballStart) {
			_ballStart.renderer.material.renderQueue = Global._renderQueueEffect + 1;
			_ballStart.transform.position = startPos;
			// z is dropped so the ball turns only in the screen plane, with its up axis pointing
			// away from the block.
			gap.z = 0;
			_ballStart.transform.rotation = Quaternion.FromToRotation (Vector3.up, gap.normalized);
		}

		_ballEnd.renderer.material.renderQueue = Global._renderQueueEffect + 1;
		_ballEnd.transform.position = endPos;

		Destroy (gameObject, 0.5f);
	}

	void OnDestroy ()
	{
		if (GameManager.instance != null) {
			if (GameManager.instance.State == GameState.ePlay) {
				// Ice is checked first, so the stone flag is ignored when both are set.
				if (checkHelpIce) {
					if (check_checkHelpIce == false) {
						check_checkHelpIce = true;

						if (!PlayerPrefs.HasKey ("checkHelpIce")) {
							PlayerPrefs.SetInt ("checkHelpIce", 1);
							PopupHelp _popupHelp = TopUIManager.instance.OpenPopupHelp ().GetComponent<PopupHelp> ();	
							_popupHelp._textData = EString.eHelp_Ice;
							_popupHelp._imageData = "Texture/helpIceDes";
							GameManager.instance.GamePause ();
						}
					}
				} else if (checkHelpStone) {
					if (check_checkHelpStone == false) {
						check_checkHelpStone = true;

						if (!PlayerPrefs.HasKey ("checkHelpStone")) {
							PlayerPrefs.SetInt ("checkHelpStone", 1);
							PopupHelp _popupHelp = TopUIManager.instance.OpenPopupHelp ().GetComponent<PopupHelp> ();	
							_popupHelp._textData = EString.eHelp_Stone;
							_popupHelp._imageData = "Texture/helpStoneDes";
							GameManager.instance.GamePause ();
						}
					}
				}
			}
		}
	}

	private float _offsetTimer = 0;
	private bool _offsetSwitch = false;
	private float _timer = 1;
	void Update ()
	{
		if (_type == EffectEnemyAttackType.eThunderbolt) {
			// _timer falls from 1 to 0 over 0.5 s of unscaled time, and Lerp clamps below 0. After
			// 0.25 s point 0 is halfway, and from 0.5 s it stays on the block.
			_timer -= Global._deltaTimeNoScale * 2;
			_lineRenderer.SetPosition (0, Vector3.Lerp (endPos, startPos, _timer));
		}

		_offsetTimer -= Global._deltaTime;
		if (_offsetTimer < 0) {
			_offsetTimer = 0.05f;
			
			if (_type == EffectEnemyAttackType.eThunderbolt) {
				_material.mainTextureOffset = Vector2.right * Random.value;
			}
			
			// The ball texture offsets alternate between 0 and 0.5 on each tick; _ballStart is
			// optional, but _ballEnd is used unchecked.
			_offsetSwitch = !_offsetSwitch;
			if (_offsetSwitch) {
				if (_ballStart) {
					_ballStart.renderer.material.mainTextureOffset = new Vector2 (0.5f, 0);
				}
				_ballEnd.renderer.material.mainTextureOffset = new Vector2 (0.5f, 0);
			} else {
				if (_ballStart) {
					_ballStart.renderer.material.mainTextureOffset = Vector2.zero;
				}
				_ballEnd.renderer.material.mainTextureOffset = Vector2.zero;
			}
		}
	}

}
