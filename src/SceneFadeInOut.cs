/*
 * Full-screen overlay with a static _instance, updated in LateUpdate. The timer drops by the
 * clamped delta times speed. The colour goes from full to clear, or from clear to full when
 * _invert is set. When not inverted and the timer is spent, the quad is scaled to zero rather than
 * disabled; SetFade restarts the timer at 1.1.
 */
using UnityEngine;
using System;

public class SceneFadeInOut : MonoBehaviour
{
  public static SceneFadeInOut _instance = null;

  private UITexture _texture;

  [NonSerialized]
  public bool _invert = false;

  private Transform _transform;

  private float timer = 1f;
  private float speed = 1.5f;

  private Color color = Color.black;
  private Color mColor = Color.black;

  void Awake()
  {
    SceneFadeInOut._instance = this;
    _transform = this.transform;
    _texture = GetComponent<UITexture>();

    _transform.localPosition = Vector3.zero;
    _transform.localScale = new Vector3(800,1200,1);

    _texture.material.renderQueue = 4000;
    _texture.color = mColor;
  }

  // Use this for initialization
  void Start()
  {
  }

  void LateUpdate()
  {
    float time = Time.deltaTime;

    time = Mathf.Clamp(time, 0, 1f / 30f);
    this.timer -= time * this.speed;
    // With _invert set the overlay stays up after the timer runs out, held at full colour because
    // the blend factor clamps to 0.
    if(this.timer <= 0 && !_invert)
    {
      _transform.localScale = Vector3.zero;
    }
    else
    {
      // The quad is 640 wide here, while Awake sets 800.
      _transform.localScale = new Vector3(640,1200,1);

      float tempTimer = Mathf.Clamp01(this.timer);

      if (_invert)
      {
        mColor = Color.Lerp(this.color, Color.clear, tempTimer);
      }
      else
      {
        mColor = Color.Lerp(Color.clear, this.color, tempTimer);
      }

      _texture.color = mColor;
    }
    MyDebugLogger.Log("SetFade");
  }

  public void SetFade(float in_speed, Color in_color)
  {
    this.color = in_color;
    this.mColor = in_color;
    this.speed = in_speed;
    this.timer = 1.1f;
    _texture.color = in_color;
  }
}
