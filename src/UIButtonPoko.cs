/*
 * Animates a button and, on a short, still release, plays a sound and later sends a named message
 * to a target object. Awake collects every UIWidget in this object's hierarchy and moves those
 * widgets under a new child "root", so Update's idle pulse and click bounce scale that child.
 * OnPress checks the release, Send throttles it and arms a short delay, and Update counts down and
 * calls _Send. Timers run on Global._deltaTimeNoScale, so they keep running when time scale
 * changes.
 */
using System.Collections.Generic;

using UnityEngine;

public class UIButtonPoko : MonoBehaviour {
	public enum Trigger {
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	static float _sendMessageTime = 0;


	public AudioClip audioClick;

	public bool bLoopAnimation = true;
	public GameObject target;
	public string functionName;
	public Trigger trigger;
	public bool includeChildren = false;
	
	[System.NonSerialized]
	public List<UIWidget> _listWidget = new List<UIWidget>();
	[System.NonSerialized]
	public bool effectColor = true;
	[System.NonSerialized]
	public float _scale = 0.02f;
	[System.NonSerialized]
	public float _scaleSpeed = 5.0f;
	Transform _transform;
	float clickScale;
	float clickScaleTimer;
	bool sendMessage;
	float sendMessageDelay;
	float clickDelay = 0;
	public float nextClickDelay = 1.0f;
	bool makeRoot;
	/// <summary>
	/// Must run before the first Update, which scales _transform after this method has reassigned
	/// it to the new root.
	/// </summary>
	void Awake() {
		_transform = transform;
		MakeWidgetList(gameObject);
		// Overrides whatever trigger was set in the inspector, so only the OnRelease path in
		// OnPress applies unless code changes it later.
		trigger = Trigger.OnRelease;

		if(makeRoot==false)
		{
			makeRoot = true;

			GameObject obj = new GameObject("root");
			Transform trans = obj.transform;
			obj.layer = gameObject.layer;
			obj.transform.parent = _transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			foreach(var each in _listWidget)
			{
				each.cachedTransform.parent = trans.transform;
			}
			_transform = trans;
		}
	}
	
	/// <summary>
	/// Write-only; tints every collected widget at once.
	/// </summary>
	public Color color {
		set {
			foreach(var each in _listWidget) {
				each.color = value;
			}
		}
	}

	void Start() {
	}

	/// <summary>
	/// Depth-first walk that appends to _listWidget without clearing it, so calling it again adds
	/// duplicate entries.
	/// </summary>
	public void MakeWidgetList(GameObject in_obj) {
		UIWidget widget = in_obj.GetComponent<UIWidget>();
		if(widget != null)
			_listWidget.Add(widget);
		for(int i = 0; i < in_obj.transform.childCount; i++) {
			MakeWidgetList(in_obj.transform.GetChild(i).gameObject);
		}
	}

	void OnEnable() {
	}
	
	void Update() {
		// The bounce timer starts at 1 and drops 1.4 per second, so a click bounce lasts about
		// 0.71 s.
		clickScaleTimer -= Global._deltaTimeNoScale * 1.4f;
		clickDelay -= Global._deltaTimeNoScale;
		
		// With the defaults, x swings between 0.98 and 1.02 while y = 2 - x moves the opposite
		// way, giving a squash-and-stretch effect.
		float scale = 1.0f + Mathf.Sin(Time.time * _scaleSpeed) * _scale;
		if(clickScaleTimer>0) {
			clickScale += Global._deltaTimeNoScale * 13;
			// clickScale starts at PI/2, so the first frame adds the full 0.2 × timer, then
			// oscillates at 13 rad/s while fading out.
			scale += Mathf.Sin(clickScale) * clickScaleTimer * 0.2f;
			_transform.localScale = new Vector3(scale,2 - scale,1);
		}
		else if(bLoopAnimation)
			_transform.localScale = new Vector3(scale,2 - scale, 1);

		if(sendMessage) {
			sendMessageDelay -= Global._deltaTimeNoScale;
			if(sendMessageDelay <= 0.0f) {
				sendMessage = false;
				_Send();
			}
		}
	}

	Vector2 dragDelta = Vector2.zero;

	void OnDrag(Vector2 delta) {
		dragDelta += delta;
	}

	float deltaTime;
	void OnPress (bool isPressed)
	{
		if(isPressed){
			dragDelta = Vector2.zero;
			deltaTime = Time.time;
		}

		if(enabled)
		{
			if (trigger == Trigger.OnClick)
			{
				if (isPressed) {
					if(clickDelay < 0) {
                        clickScaleTimer = 1.0f;
                        clickScale = Mathf.PI/2f;

						if(effectColor) {
							float a = 0.7f;
							foreach(var each in _listWidget)
								each.color = new Color(a, a, a);
						}
					}
				}
				else{
                    if(effectColor) {
                        foreach(var each in _listWidget) {
                            each.color = Color.white;
                        }
                    }
				}
			}
			else if (isPressed == false && trigger == Trigger.OnRelease && clickDelay < 0 && dragDelta.magnitude < Screen.width * 0.03f && deltaTime - Time.time > -0.3f) {
                // A release counts only if the total drag is under 3% of screen width (32.4 px on
                // a 1080-wide screen) and the press began less than 0.3 s earlier.
                clickScaleTimer = 1.0f;
                clickScale = Mathf.PI/2f;
				if (audioClick == null)
					Global.AudioPlay (Global.instance._audioButton);
				else
					Global.AudioPlayButton ();

				Send();
			}
		}
	}
	void OnClick() {
	}
	void Send() {
		// _sendMessageTime is static, so a send from any button blocks every UIButtonPoko for the
		// next 0.2 s.
		if(_sendMessageTime > Time.time) 
			return;
		_sendMessageTime = Time.time + 0.2f;
	
		// The per-button clickDelay also blocks this button's further sends for nextClickDelay
		// seconds. The message itself goes out about 0.1 s later, from Update.
		if(clickDelay < 0) {
			clickDelay = nextClickDelay;
			sendMessage = true;
			sendMessageDelay = 0.1f;
		}
	}

	void _Send() {
		if (!string.IsNullOrEmpty(functionName))
		{
			// Assigns this object as the target permanently, so later sends also go to it.
			if (target == null) target = gameObject;

			if (includeChildren)
			{
				// This array includes the target's own transform, so the target receives the
				// message as well.
				Transform[] transforms = target.GetComponentsInChildren<Transform>();
				
				for (int i = 0, imax = transforms.Length; i < imax; i++)
				{
					Transform t = transforms[i];
					t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
