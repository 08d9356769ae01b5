/*
 * Runs a timed blueberry effect. Start raises Global._gameEventBlueberry and counts time only
 * while the game is not stopped. After 10 seconds in a bonus stage, or 20 otherwise, it fades the
 * two side tiles and destroys itself. Update meanwhile slides the tiles outward and, once they are
 * fully out, bobs and flickers them. A static counter shared by all instances lets overlapping
 * effects restore the flag only when the last one ends.
 */
using UnityEngine;
using System.Collections;

public class Blueberry : MonoBehaviour
{
  public TweenColor _rColor;
  public TweenColor _lColor;
  public UISprite _tileR;
  public UISprite _tileL;

  private Vector3 size;
  private float slideW = 0.2f;

  // Number of blueberry effects currently running, and the flag as it was before the first of them.
  private static int activeCount = 0;
  private static bool blueMode = false;
  /// <summary>
  /// Marks that this instance has added itself to activeCount, so the count drops once whether the
  /// effect ends normally or is destroyed early.
  /// </summary>
  private bool counted = false;

  void OnDestroy()
  {
    // On early destruction only the count is dropped here; the flags are left as they are.
    if(counted)
    {
      counted = false;
      activeCount--;
    }
  }

  IEnumerator Start()
  {
    float timer = 0f;
    // Counts running effects so the flag stays on until the last active blueberry effect ends, then
    // goes back to what it was before the first one.
    if(activeCount == 0)
      blueMode = Global._gameEventBlueberry;
    Global._gameEventBlueberry = true;
    activeCount++;
    counted = true;

    bool uiAct = false;

    while(true)
    {
      if(GameManager.instance.State != GameState.eStop)
      {
        timer += Time.deltaTime;

        if(timer > 2f && !uiAct)
        {
          uiAct = true;
        }
      }

      if(Global.IsBonusStage())
      {
        if(timer >= 10)
          break;
      }
      else
      {
        if(timer >= 20) 
          break;
      }
      yield return null;
    }

    this._rColor.from = Color.white;
    this._rColor.to = new Color(1, 1, 1, 0);
    this._rColor.duration = 0.5f;
    this._rColor.ResetToBeginning();
    this._rColor.Play(true);

    this._lColor.from = Color.white;
    this._lColor.to = new Color(1, 1, 1, 0);
    this._lColor.duration = 0.5f;
    this._lColor.ResetToBeginning();
    this._lColor.Play(true);

    // Waits a little past the 0.5-second fade so the tiles are fully transparent before removal.
    yield return new WaitForSeconds(0.6f);

    counted = false;
    // Only the last running effect restores the saved flag and clears the two related flags.
    if(--activeCount == 0)
    {
      Global._gameEventBlueberry = blueMode;
      Global._checkItemBlueBerry = false;
      Global._isBonusBlueBerrySnd = false;
    }

    Destroy(gameObject);
  }

  void Update()
  {
    // slideW starts at 0.2 and reaches 1 after about 0.62 seconds (0.8 / 1.3); the tiles then sit
    // 310 units to either side of centre.
    slideW += Time.deltaTime * 1.3f;
    slideW = Mathf.Clamp01(slideW);

    if(slideW >= 1)
    {
      this._tileR.cachedTransform.localPosition = new Vector3(-310 * slideW, 778 + Mathf.Sin(Time.time * 6) * 10f, 0);
      this._tileL.cachedTransform.localPosition = new Vector3(310 * slideW, 778 + Mathf.Sin(Time.time * 6) * 10f, 0);

      // Brightness swings between 0.8 and 1.0.
      float val = Mathf.Sin(Time.time * 20) * 0.1f + 0.9f;

      Color tempColor = new Color(val, val, val);

      _tileR.color = tempColor;
      _tileL.color = tempColor;
    }
    else
    {
      this._tileR.cachedTransform.localPosition = new Vector3(-310 * slideW, 778, 0);
      this._tileL.cachedTransform.localPosition = new Vector3(310 * slideW, 778, 0);
    }
  }
}
