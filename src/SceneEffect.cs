/*
 * Full-screen fade overlay reachable through a static _instance. Each frame it lowers a timer and
 * blends the texture colour from the chosen colour toward clear, then disables the texture once
 * the timer runs out. SetFade restarts the fade with a new colour and speed. The timer starts at
 * 1.1 but is clamped to 1 for the blend, so the overlay holds full colour briefly before fading.
 */
using UnityEngine;

public class SceneEffect : MonoBehaviour
{
  public bool gameMode = false;
  public static SceneEffect _instance = null;

  private UITexture _texture;

  private Transform _transform;

  private float timer = 1.1f;
  private float speed = 1.5f;

  private Color color = Color.black;
  private Color mColor = Color.black;

  bool _enable = true;
  void Awake()
  {
    SceneEffect._instance = this;
    _transform = this.transform;
    _texture = GetComponent<UITexture>();

    _transform.localPosition = Vector3.zero;
    _transform.localScale = new Vector3(800,1200,1); 

    _texture.material.renderQueue = 3999;
    _texture.color = mColor;
  }

  // Use this for initialization
  void Start()
  {
  }

  void Update()
  {
    float time = Time.deltaTime;
    if(gameMode)
    {
      // In gameMode the delta comes from Global._deltaTimeNoScale instead of Time.deltaTime.
      time = Global._deltaTimeNoScale;
    }

    // Each frame advances at most 1/30 s, so a long hitch cannot skip the fade; at speed 1.5 the
    // fade lasts 1.1 / 1.5 ≈ 0.73 s of clamped time.
    time = Mathf.Clamp(time, 0, 1f / 30f);
    
    this.timer -= time * this.speed;
    if(this.timer <= 0)
    {
      if(_enable)
      {
        _texture.enabled = false;
        _enable = false;
      }
    }
    else
    {
      float tempTimer = Mathf.Clamp01(this.timer);
      mColor = Color.Lerp(Color.clear, this.color, tempTimer);
      _texture.color = mColor;
    }
  }

  public void SetFade(float in_speed, Color in_color)
  {
    _enable = true;
    _texture.enabled = true;
    this.color = in_color;
    this.mColor = in_color;
    this.speed = in_speed;
    this.timer = 1.1f;
    _texture.color = in_color;
  }
}
