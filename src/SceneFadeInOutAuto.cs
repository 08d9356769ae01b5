/*
 * One-shot fade overlay with no restart method. Starting from Awake, it fades black out, or in
 * when _invert is set, and destroys its own GameObject when the timer ends. At speed 2 from a
 * timer of 1 this takes 0.5 s, or longer if frames exceed 1/30 s, because each step is clamped.
 */
using UnityEngine;
using System;

public class SceneFadeInOutAuto : MonoBehaviour
{
  private UITexture _texture;

  [NonSerialized]
  public bool _invert = false;

  private Transform _transform;

  private float timer = 1f;
  private float speed = 2f;

  private Color color = Color.black;
  private Color mColor = Color.black;

  void Awake()
  {
    _transform = this.transform;
    _texture = GetComponent<UITexture>();

    _transform.localPosition = Vector3.zero;
    _texture.width = 800;
    _texture.height = 1200;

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
    // The object is destroyed even when inverted, so the final near-black colour is not held.
    if(this.timer <= 0)
    {
      UnityEngine.Object.Destroy(this.gameObject);
    }
    else
    {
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
  }
}
