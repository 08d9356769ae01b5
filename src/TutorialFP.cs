/*
 * Scripted first-play tutorial that walks the player through three fixed block links on a known
 * board, then reloads the Game scene. Start loads textures, greys the whole board, lights one
 * block and shows two text pages. It then runs three rounds: each enables three blocks at
 * hard-coded grid cells, animates a finger along a drag path, and waits for an attack effect to
 * start and finish. Once no rabbit animal remains in Animal._animalList it shows a closing page
 * and reloads the scene. Board cells and finger coordinates are both hard-coded and must agree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialFP : MonoBehaviour
{
    public static TutorialFP instance;
	public UITexture _spriteFinger;										// Finger image
	public UITexture _spriteRabbit;                                     // Rabbit image
	public UILabel _textInfo;											// Info Text
	public TweenPosition _twWindowPosition;								// Window Move
	public AudioClip _audio;                                            // Text Audio
    private Texture _fingerTexture;
    private Texture _fingerTexture_;
    private Texture _rabbitTexture;
    private Texture _okTexture;
    public UIButtonPoko _buttonOk;
    private bool callDestroy = false;                                   // 삭제콜인지?
    private bool btnClick = false;
    public static int maxBlock = 3;
    /// <summary>
    /// Lifts every finger position 40 units above the computed path point.
    /// </summary>
    private Vector3 offsetY = Vector3.up * 40.0f;
    /// <summary>
    /// The same half-brightness grey that AllBlockHide uses, so blocks locked after a round match
    /// the rest of the board.
    /// </summary>
    private Color hideColor = new Color(0.5f, 0.5f, 0.5f);

    void Awake()
    {
        instance = null;
        LevelManager._tutorial = true;   // Tutorial
        LevelManager._tutorialBlockExit = true;
        _twWindowPosition.gameObject.SetActive(false);
        _spriteFinger.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the window only if Start did not finish, then clears the tutorial flag and unloads
    /// whichever of the four textures were loaded.
    /// </summary>
    void OnDestroy()
    {
        if (!callDestroy)
        {
            TopUIManager.instance.DestoryWindow(gameObject, true);
        }
        LevelManager._tutorial = false;   // Tutorial
        if (_fingerTexture != null)
            Resources.UnloadAsset(_fingerTexture);
        if (_fingerTexture_ != null)
            Resources.UnloadAsset(_fingerTexture_);
        if (_rabbitTexture != null)
        {
            Resources.UnloadAsset(_rabbitTexture);
        }
        if (_okTexture != null)
        {
            Resources.UnloadAsset(_okTexture);
        }
    }

    IEnumerator Start()
    {
        _fingerTexture = Resources.Load("Texture/Tutorial/finger") as Texture;
        _fingerTexture_ = Resources.Load("Texture/Tutorial/finger_") as Texture;
        _rabbitTexture = Resources.Load("Texture/Tutorial/rabbit") as Texture;
        _okTexture = Resources.Load("Texture/Tutorial/btnOk_e") as Texture;

        _spriteRabbit.mainTexture = _rabbitTexture;

        _buttonOk.transform.GetChild(0).GetComponent<UITexture>().mainTexture = _okTexture;

        yield return new WaitForSeconds(2.0f);

        AllBlockHide();

        // The board must hold a block at grid (3,5). It is lit back to white but stays
        // unselectable, so it only draws the eye during the first two pages.
        Block animalBlock = null;
        foreach (Block block in BlockManager.instance.randomBlocks)
        {
            if (block._indexX == 3 && block._indexY == 5)
            {
                animalBlock = block;
                break;
            }
        }
        animalBlock._spriteBody.color = Color.white;

        _twWindowPosition.gameObject.SetActive(true);
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(EString.eToturialGameFP01);
        Global.AudioPlay(_audio);
        _buttonOk._scale = 0.08f;
        _buttonOk._scaleSpeed = 10.0f;

        // Each page clears btnClick first so a click left over from the previous page cannot skip
        // it.
        btnClick = false;
        while (true)
        {
            if (btnClick)
                break;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        
        _twWindowPosition.gameObject.SetActive(true);
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(EString.eToturialGameFP02);
        Global.AudioPlay(_audio);
        _buttonOk._scale = 0.08f;
        _buttonOk._scaleSpeed = 10.0f;

        btnClick = false;
        while (true)
        {
            if (btnClick)
                break;
            yield return null;
        }

        // The window is hidden for the hands-on part; from here on the player acts on the board.
        _twWindowPosition.gameObject.SetActive(false);

        // Collects the three cells the player must link this round; continue skips the remaining
        // checks once a block has matched.
        List<Block> selectBlock = new List<Block>();
        foreach (Block block in BlockManager.instance.randomBlocks)
        {
            if (block._indexX == 3 && block._indexY == 2)
            {
                selectBlock.Add(block);
                continue;
            }
            if (block._indexX == 3 && block._indexY == 3)
            {
                selectBlock.Add(block);
                continue;
            }
            if (block._indexX == 3 && block._indexY == 4)
            {
                selectBlock.Add(block);
                continue;
            }
        }
        // Short pause after the window closes, before the three target blocks turn white and
        // selectable.
        yield return new WaitForSeconds(0.5f);
        foreach (Block block in selectBlock)
        {
            block._spriteBody.color = Color.white;
            block.canSelect = true;
        }

        // Round one path: pos00 = (-10, 534.25) + (65, -604) = (55, -69.75) and pos01 = (55,
        // -288.75). With offsetY the finger slides from y -29.75 to y -248.75, then rests at y
        // -44.75.
        Vector3 offset = new Vector3(65.0f, -604.0f, 0.0f);
        float timer = 0.0f;
        Vector3 pos00 = new Vector3(-10.0f, 534.25f, 0.0f) + offset;
        Vector3 pos01 = new Vector3(-10.0f, 315.25f, 0.0f) + offset;
        _spriteFinger.gameObject.SetActive(true);
        // Finger cycle, part one: for timer 0..1 it slides from pos00 to pos01 with the finger_
        // texture, at 0.7 per second (about 1.43 s). Part two: for timer 1..2 it sits 15 units
        // below pos00 with the finger texture, at 2 per second (0.5 s), then restarts. The timer
        // advances only in GameState.ePlay, so the hint freezes in any other state.
        while (true)
        {
            if (timer < 1.0f)
            {
                if (GameManager.instance.State == GameState.ePlay)
                    timer += Global._deltaTime * 0.7f;
                // Comparing first means MakePixelPerfect runs only on the frame the texture
                // actually changes.
                if (_spriteFinger.mainTexture != _fingerTexture_)
                {
                    _spriteFinger.mainTexture = _fingerTexture_;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = Vector3.Lerp(pos00, pos01, timer) + offsetY;
            }
            else
            {
                if (GameManager.instance.State == GameState.ePlay)
                    timer += Global._deltaTime * 2.0f;
                if (_spriteFinger.mainTexture != _fingerTexture)
                {
                    _spriteFinger.mainTexture = _fingerTexture;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = pos00 - Vector3.up * 15.0f + offsetY;
                if (timer > 2.0f)
                    timer = 0.0f;
            }

            // Any live attack effect ends the hint, taken as the sign that the player made the
            // link.
            if (EffectAttackBase.allCount > 0)
                break;
            yield return null;
        }
        // Relocks this round's blocks at once so no second link can start while the effect plays.
        foreach (Block block in selectBlock)
        {
            block._spriteBody.color = hideColor;
            block.canSelect = false;
        }
        _spriteFinger.gameObject.SetActive(false);

        // Waits until every attack effect has ended before the next round begins.
        while (true)
        {
            if (EffectAttackBase.allCount == 0)
                break;
            yield return null;
        }

        // Round two reuses the list and the same finger cycle, with cells (1,2), (2,2), (3,1) and
        // a path from (-164, 315.25) to (-10, 220.75) before the offset is added.
        selectBlock.Clear();
        foreach (Block block in BlockManager.instance.randomBlocks)
        {
            if (block._indexX == 1 && block._indexY == 2)
            {
                selectBlock.Add(block);
                continue;
            }
            if (block._indexX == 2 && block._indexY == 2)
            {
                selectBlock.Add(block);
                continue;
            }
            if (block._indexX == 3 && block._indexY == 1)
            {
                selectBlock.Add(block);
                continue;
            }
        }
        yield return new WaitForSeconds(0.5f);
        foreach (Block block in selectBlock)
        {
            block._spriteBody.color = Color.white;
            block.canSelect = true;
        }
        timer = 0.0f;
        pos00 = new Vector3(-164.0f, 315.25f, 0.0f) + offset;
        pos01 = new Vector3(-10.0f, 220.75f, 0.0f) + offset;
        _spriteFinger.gameObject.SetActive(true);
        while (true)
        {
            if (timer < 1.0f)
            {
                if (GameManager.instance.State == GameState.ePlay)
                    timer += Global._deltaTime * 0.7f;
                if (_spriteFinger.mainTexture != _fingerTexture_)
                {
                    _spriteFinger.mainTexture = _fingerTexture_;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = Vector3.Lerp(pos00, pos01, timer) + offsetY;
            }
            else
            {
                if (GameManager.instance.State == GameState.ePlay)
                    timer += Global._deltaTime * 2.0f;
                if (_spriteFinger.mainTexture != _fingerTexture)
                {
                    _spriteFinger.mainTexture = _fingerTexture;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = pos00 - Vector3.up * 15.0f + offsetY;
                if (timer > 2.0f)
                    timer = 0.0f;
            }

            if (EffectAttackBase.allCount > 0)
                break;
            yield return null;
        }
        foreach (Block block in selectBlock)
        {
            block._spriteBody.color = hideColor;
            block.canSelect = false;
        }
        _spriteFinger.gameObject.SetActive(false);

        while (true)
        {
            if (EffectAttackBase.allCount == 0)
                break;
            yield return null;
        }

        // Round three: cells (2,0), (3,0), (4,1) and a path from (-82, 79) to (82, 173.5) before
        // the offset.
        selectBlock.Clear();
        foreach (Block block in BlockManager.instance.randomBlocks)
        {
            if (block._indexX == 2 && block._indexY == 0)
            {
                selectBlock.Add(block);
                continue;
            }
            if (block._indexX == 3 && block._indexY == 0)
            {
                selectBlock.Add(block);
                continue;
            }
            if (block._indexX == 4 && block._indexY == 1)
            {
                selectBlock.Add(block);
                continue;
            }
        }
        yield return new WaitForSeconds(0.5f);
        foreach (Block block in selectBlock)
        {
            block._spriteBody.color = Color.white;
            block.canSelect = true;
        }
        timer = 0.0f;
        pos00 = new Vector3(-82.0f, 79.0f, 0.0f) + offset;
        pos01 = new Vector3(82.0f, 173.5f, 0.0f) + offset;
        _spriteFinger.gameObject.SetActive(true);
        while (true)
        {
            if (timer < 1.0f)
            {
                if (GameManager.instance.State == GameState.ePlay)
                    timer += Global._deltaTime * 0.7f;
                if (_spriteFinger.mainTexture != _fingerTexture_)
                {
                    _spriteFinger.mainTexture = _fingerTexture_;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = Vector3.Lerp(pos00, pos01, timer) + offsetY;
            }
            else
            {
                if (GameManager.instance.State == GameState.ePlay)
                    timer += Global._deltaTime * 2.0f;
                if (_spriteFinger.mainTexture != _fingerTexture)
                {
                    _spriteFinger.mainTexture = _fingerTexture;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = pos00 - Vector3.up * 15.0f + offsetY;
                if (timer > 2.0f)
                    timer = 0.0f;
            }

            if (EffectAttackBase.allCount > 0)
                break;
            yield return null;
        }
        foreach (Block block in selectBlock)
        {
            block._spriteBody.color = hideColor;
            block.canSelect = false;
        }
        _spriteFinger.gameObject.SetActive(false);
        // After the last link the whole board is locked, not only this round's three blocks.
        AllBlockHide();

        while (true)
        {
            if (EffectAttackBase.allCount == 0)
                break;
            yield return null;
        }
        // Polls each frame until no animal in Animal._animalList has type blockRabbit1; if none is
        // present, the loop exits on its first pass.
        while (true)
        {
            bool haveRabbit = false;
            for (int i = 0; i < Animal._animalList.Count; ++i)
            {
                if (Animal._animalList[i]._info._type == BlockType.blockRabbit1)
                    haveRabbit = true;
            }
            if (haveRabbit == false)
                break;
            yield return null;
        }

        // Closing page, shown only after the effects and the rabbit are gone.
        _twWindowPosition.gameObject.SetActive(true);
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(EString.eToturialGameFP03);
        Global.AudioPlay(_audio);
        _buttonOk._scale = 0.08f;
        _buttonOk._scaleSpeed = 10.0f;

        btnClick = false;
        while (true)
        {
            if (btnClick)
                break;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        
        // Ends by unlocking UICamera input and loading the Game scene. callDestroy is set first so
        // the Destroy below does not make OnDestroy call DestoryWindow.
        LevelManager._tutorial = false;   // Tutorial
        LevelManager._tutorialBlockExit = true;
        callDestroy = true;
        UICamera.UnlockInput();
        Global.LoadingScene("Game");
        Destroy(gameObject);
        TopUIManager.instance.HideAll();
    }

    void AllBlockShow()
    {
        for (int i = 0; i < BlockManager.instance.randomBlocks.Length; ++i)
        {
            Block block = BlockManager.instance.randomBlocks[i];
            block._spriteBody.color = Color.white;
            block.canSelect = true;
        }
    }

    /// <summary>
    /// Greys and locks every block with hideColor and writes -1 to Global._comboTimer.
    /// </summary>
    void AllBlockHide()
    {
        for (int i = 0; i < BlockManager.instance.randomBlocks.Length; ++i)
        {
            Block block = BlockManager.instance.randomBlocks[i];
            block._spriteBody.color = hideColor;
            block.canSelect = false;
        }
        Global._comboTimer = -1.0f;
    }

    void BtnOk()
    {
        btnClick = true;
    }

    /// <summary>
    /// The same rabbit sway as the other tutorial popups: ±5 degrees, about 2.5 seconds per swing.
    /// </summary>
    void Update()
    {
        _spriteRabbit.cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Sin(Time.time * 2.5f) * 5.0f));
    }
}
