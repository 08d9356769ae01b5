/*
 * Draws a line between two preset positions, with a ball at each end, and destroys itself after
 * 0.5 s. _startPos and _targetPos must be assigned before Start copies them. Unlike
 * EffectEnemyAttack, the line always shrinks toward the target and the line texture is left alone.
 * OnDestroy has the same one-time ice and stone help popup. It uses its own static flags but the
 * same PlayerPrefs keys, so a popup already shown by either class is not shown again by the other.
 */
using UnityEngine;

public class EffectLuckyAttack : MonoBehaviour
{
	[System.NonSerialized]
	public Vector3 _targetPos;

	[System.NonSerialized]
	public Vector3 _startPos;

	public GameObject _ballStart;
	public GameObject _ballEnd;

	private LineRenderer _lineRenderer;
	private Vector3 startPos;
	private Vector3 endPos;

	public bool checkHelpIce = false;
	public bool checkHelpStone = false;

	public static bool check_checkHelpIce = false;
	public static bool check_checkHelpStone = false;

	void Start ()
	{
		_lineRenderer = GetComponent<LineRenderer> ();

		startPos = _startPos;
		endPos = _targetPos;

		_lineRenderer.SetPosition (0, startPos);
		_lineRenderer.SetPosition (1, endPos);

		Vector3 gap = startPos - endPos;

		if (_ballStart) {
			_ballStart.renderer.material.renderQueue = Global._renderQueueEffect + 1;
			_ballStart.transform.position = startPos;
			gap.z = 0;
			// The ball's up axis points from the target back toward the start and stays in the
			// screen plane.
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
		_timer -= Global._deltaTimeNoScale * 2;
		// _timer drops by 2 per unscaled second, so point 0 reaches the target after 0.5 s and
		// stays there because Lerp clamps.
		_lineRenderer.SetPosition (0, Vector3.Lerp (endPos, startPos, _timer));

		_offsetTimer -= Global._deltaTime;
		if (_offsetTimer < 0) {
			// Every 0.05 s of scaled time, the ball offsets swap between 0 and 0.5.
			_offsetTimer = 0.05f;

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
