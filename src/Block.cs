/*
 * Drives one puzzle block on the board. Assigning Type rebuilds its look: sprite name, draw depth,
 * size, collider, and any animal icon or exit guide child. Assigning State runs a one-shot action
 * for selecting, idling, clearing or a special effect, and most special effects hand off to
 * BlockManager with this block. Update animates bomb and rainbow frames, counts down delayed
 * clears and pulses hints. OnPress and OnDrag forward input to BlockManager, and Reposition tweens
 * the block to the slot given by _indexX and _indexY. Cherry, item and ice children are created at
 * most once each, and their references are cleared after OnPang or OnRemove.
 */
using UnityEngine;
using System.Linq;

//*********************************************************
//各ブロックの動作
//*********************************************************
public class Block : MonoBehaviour
{
    private BlockType _type = BlockType.blockA;
    /// <summary>
    /// Assigning Type first removes any old animal icon and exit guide. It then picks sprite and
    /// depth, sizes the sprite, and toggles the collider. For the two bomb types it also releases
    /// any cherry and item on the block.
    /// </summary>
    public BlockType Type {
        get{ return _type; }
        set{
            _type = value;

            // ボス出現アニメブロック削除
            if (_animalIcon != null) {
                Destroy (_animalIcon.gameObject);
                _animalIcon = null;
            }

            if (_type == BlockType.blockRainbow) {
                // Each rainbow block gets a random starting point. The integer part of the timer
                // picks the frame, from 10 frames normally or 8 with _itemRemoveColor. For
                // example, a timer of 5.7 gives "rainbow5" in both cases. ActionRainbow reads the
                // same timer to choose the colour.
                _rainbowIndexTimer = Random.value * 6.0f;
                if (Global._itemRemoveColor) {
                    _spriteBody.spriteName = "rainbow" + ((int)_rainbowIndexTimer % 8);
                } else {
                    _spriteBody.spriteName = "rainbow" + ((int)_rainbowIndexTimer % 10);
                }
                _spriteBody.depth = 2;
            } else if (_type == BlockType.blockRainbowDouble) {
                // Double rainbows cycle through 5 frames. With _itemRemoveColor they use only
                // frames 2 to 4, for example timer 4.2 gives 2 + 4 % 3 = "rainbowD3". This matches
                // the pair selection in ActionRainbow.
                _rainbowIndexTimer = Random.value * 5.0f;
                if (Global._itemRemoveColor) {
                    _spriteBody.spriteName = "rainbowD" + (2 + ((int)_rainbowIndexTimer % 3));
                } else {
                    _spriteBody.spriteName = "rainbowD" + ((int)_rainbowIndexTimer % 5);
                }
                _spriteBody.depth = 2;
            } else if (_type == BlockType.blockBomb) {
                // The frame comes from Time.time at 10 steps per second over 3 frames, the same
                // formula Update uses while idle. For example, Time.time 1.25 gives 12 % 3 = frame
                // 0.
                _spriteBody.spriteName = "blockBomb" + ((int)(Time.time * 10.0f) % 3);
                _spriteBody.depth = 2;
            } else if (_type == BlockType.blockBombSuper) {
                _spriteBody.spriteName = "blockBombS" + ((int)(Time.time * 10.0f) % 3);
                _spriteBody.depth = 2;
            } else if (_type == BlockType.blockThunder) {
                // The thunder frame is random and is rerolled again every Update.
                _spriteBody.spriteName = "blockThunder" + Random.Range(0, 3);
                _spriteBody.depth = 2;
            } else if (_type > BlockType.eAnimalStart) {
                _animalIcon = NGUITools.AddChild (gameObject, BlockManager.instance._objBlockAnimalIcon.gameObject).GetComponent<BlockAnimalIcon> ();
                _animalIcon._transform.localPosition = new Vector3 (0, 0, -2);
                if (_type == BlockType.eMonsterFriend) {
                    // The monster-friend icon is loaded by the boss slot padded to three digits,
                    // so slot 7 loads "AnimalIcon/007". Other animals load by their enum name.
                    _animalIcon._texture.mainTexture = Resources.Load ("AnimalIcon/" + string.Format ("{0:D3}", Global.bossSlot)) as Texture;
                } else {
                    _animalIcon._texture.mainTexture = Resources.Load ("AnimalIcon/" + _type) as Texture;
                }
                _animalIcon._texture.MakePixelPerfect ();
                // Lowering the icon material's renderQueue by one makes it render one step earlier
                // than before.
                _animalIcon._texture.material.renderQueue -= 1;
                // The icon is shrunk to 80% of its pixel-perfect size, so 100x100 becomes 80x80.
                _animalIcon._texture.SetDimensions ((int)(_animalIcon._texture.width * 0.8f), (int)(_animalIcon._texture.height * 0.8f));
                _animalIcon._texture.depth = 7;

                if (_type == BlockType.eMonsterFriend) {
                    _spriteBody.spriteName = "blockM" ;
                } else {
                    // The first matching entry in _animalLevelData decides the "blockL" sprite. If
                    // no entry matches, the sprite name keeps its previous value.
                    foreach (AnimalInfo animal in Global.instance._animalLevelData) {
                        if (animal._type == _type) {
                            _spriteBody.spriteName = "blockL" + animal.classInfo;
                            break;
                        }
                    }
                }
                _spriteBody.depth = 1;
            } else {
                // Plain blocks use the enum name as the sprite name, so each such BlockType value
                // needs a sprite of that exact name.
                _spriteBody.spriteName = _type.ToString();
                _spriteBody.depth = 1;
            }

            // アニマルブロックはあたり判定なし
            if (_type > BlockType.eAnimalStart) {
                collider.enabled = false;
            } else {
                collider.enabled = true;
            }

            // The exit guide is always removed here and is rebuilt below only for animal, stone
            // and monster-friend types.
            if (exitGuide != null) {
                Destroy (exitGuide);
                exitGuide = null;
            }
            
            // ご褒美ブロック
            if (_type == BlockType.blockKeyBoss
                || _type == BlockType.blockRewardCherry
                || _type == BlockType.blockRewardKey
                || _type == BlockType.blockRewardAnimalTicket
                || _type == BlockType.blockRewardGem
                ) {
                    _spriteBody.width = 113;
                    _spriteBody.height = 113;
            } else if (_type > BlockType.eAnimalStart && _type < BlockType.eAnimalNum
                       || _type == BlockType.blockStone || _type == BlockType.eMonsterFriend) {
                _spriteBody.width = (int)Global._blockAnimalSize.x;
                _spriteBody.height = (int)Global._blockAnimalSize.y;

                // アニマルブロック出口ガイド
                if (exitGuide == null) {
                    // The guide is created under the block panel and then reparented to this block
                    // so it moves with it, 40 units below the centre.
                    exitGuide = NGUITools.AddChild (BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objExitBlockGuide);
                    exitGuide.transform.parent = _transform;
                    exitGuide.transform.localPosition = new Vector3 (0, -40, -1);
                    exitGuide.GetComponent<UISprite> ().width = 31;
                    exitGuide.GetComponent<UISprite> ().height = 31;
                }
            } else if (_type == BlockType.blockThunder || _type == BlockType.blockRainbow) {
                // Sizes are multiples of _blockSize: thunder and rainbow 1.25, bomb 1.0, super
                // bomb and double rainbow 1.05, ball 1.8. With _blockSize 100 these give 125, 100,
                // 105 and 180.
                _spriteBody.width = (int)(Global._blockSize * 1.25f);
                _spriteBody.height = (int)(Global._blockSize * 1.25f);
            } else if (_type == BlockType.blockBomb) {
                _spriteBody.width = (int)Global._blockSize;
                _spriteBody.height = (int)Global._blockSize;
            } else if (_type == BlockType.blockBombSuper || _type == BlockType.blockRainbowDouble) {
                _spriteBody.width = (int)(Global._blockSize * 1.05f);
                _spriteBody.height = (int)(Global._blockSize * 1.05f);
            } else if (_type == BlockType.blockBall) {
                int size = (int)(Global._blockSize * 1.8f);
                _spriteBody.SetDimensions(size, size);
            } else {
                // All other types are squares sized by _blockOffsetY, the row spacing also used by
                // Reposition.
                _spriteBody.width = (int)Global._blockOffsetY;
                _spriteBody.height = (int)Global._blockOffsetY;
            }

            // A block that becomes a bomb releases its cherry and item through their OnPang calls.
            if (_type == BlockType.blockBomb || _type == BlockType.blockBombSuper) {
                PangCherry();
                PangItem();
            } else if (_type == BlockType.blockRainbow) {
            }
        }
    }

    private BlockState _state;
    /// <summary>
    /// Assigning State recentres the sprite and runs the Action method for the new state;
    /// eDeltaPang and eRainbowDouble-free states with no branch run nothing. Leaving eSelected also
    /// destroys the selection backing.
    /// </summary>
    public BlockState State {
        get{return _state;}
        set{
            _state = value;
            
            //jiggling reset
            _spriteBody.cachedTransform.localPosition	= Vector3.zero;
            
            if (_state == BlockState.eSelected) {
                ActionSelected();
            } else if (_state == BlockState.eIdle) {
                ActionIdle();
            } else if (_state == BlockState.ePang) {
                ActionPang();
            } else if (_state == BlockState.eBomb) {
                ActionBomb();
            } else if (_state == BlockState.eThunder) {
                ActionThunder();
            } else if (_state == BlockState.eBombSuper) {
                ActionBombSuper();
            } else if (_state == BlockState.eRainbow) {
                ActionRainbow();
            } else if (_state == BlockState.ePaint) {
                ActionPaint();
            } else if (_state == BlockState.eBlueberry) {
                ActionBlueberry();
            } else if (_state == BlockState.eStarMode) {
                ActionStarMode();
            } else if(State == BlockState.eDeltaPang){
                //do nothing
            }
            
            // The backing built in ActionSelected lives only while the block stays selected.
            if (_state != BlockState.eSelected && objBlockBack != null) {
                Destroy(objBlockBack);
                objBlockBack = null;
            }
        }
    }
    
    private bool _canSelect = true;
    public bool canSelect{get{return _canSelect;}set{_canSelect = value;}}
    
    private bool _tempFindFlag;
    public bool tempFindFlag{get{return _tempFindFlag;}set{_tempFindFlag = value;}}

    private int _canPangFlag;
    public int canPangFlag{get{return _canPangFlag;}set{_canPangFlag = value;}}

    private int _canPangCheckCount;
    public int canPangCheckCount{get{return _canPangCheckCount;}set{_canPangCheckCount = value;}}

    /// <summary>
    /// Counted down in Update while in eDeltaPang; once it drops below zero the block switches to
    /// ePang.
    /// </summary>
    private float _deltaPangTimer;
    public float deltaPangTimer{get{return _deltaPangTimer;}set{_deltaPangTimer = value;}}

    /// <summary>
    /// While this is non-null, OnPress and OnDrag ignore the block. SetIce sets it and PangIce
    /// clears it.
    /// </summary>
    private BlockIce _blockIce;
    public BlockIce blockIce{get{return _blockIce;}set{_blockIce = value;}}

    /// <summary>
    /// While true, an idle block pulses its colour in Update; HintHide restores plain white.
    /// </summary>
    private bool _bHint;
    public bool bHint {
        get{return _bHint;}
        set{_bHint = value;}
    }
    [System.NonSerialized]
    public bool _luckyBlock = false;
    /// <summary>
    /// This is static, so it is shared by every block; ActionSelected spawns the lucky effect only
    /// while it is null.
    /// </summary>
    public static GameObject _objLucky = null;
    
    [System.NonSerialized]
    public Transform _transform;
    public UIBlockSprite _spriteBody;
    
    public TweenPosition _tweenPos;
    public TweenScale _tweenScale;
    /// <summary>
    /// Column and row in the grid; odd columns sit half a row step higher in Reposition.
    /// </summary>
    public int _indexX;
    public int _indexY;
    
    //生成
    public Block Create(int in_indexY, int in_indexX)
    {
        //ブロック生成
        Type = BlockManager._blockType[in_indexY, in_indexX];
        // Writing the field directly skips the State setter, so ActionIdle does not run and the
        // collider keeps whatever Type set.
        _state = BlockState.eIdle;
        _indexY = in_indexY;
        _indexX = in_indexX;
        
        return null;
    }

    void Awake()
    {
        _transform = transform;
        // A per-block phase for the eDeltaPang shake, so shaking blocks do not move in unison.
        _randomValue = Random.value;
    }

    void Start ()
    {
    }

    void LateUpdate()
    {
        //forward block hidden
        if (_type < BlockType.eExNum) {
            float posY = 0;
            if (_indexX % 2 == 0) {
                posY = 551.5f - _transform.localPosition.y;
            } else {
                posY = 598.75f - _transform.localPosition.y;
            }

            if (posY < 0) {
                if (-posY > Global._blockOffsetY) {
                    _spriteBody.candyRatio = 0;
                } else {
                    _spriteBody.candyRatio = -(1-Mathf.Clamp01(-posY / Global._blockOffsetY));
                }
            } else {
                _spriteBody.candyRatio = 1;
            }
        } else {
            _spriteBody.candyRatio = 1;
        }

    }

    private float _randomValue;
    //毎回処理
    private Vector3 _clliderSize;
    /// <summary>
    /// Shared by the Type setter, Update and ActionRainbow. Its integer part both chooses the
    /// visible frame and decides the colours cleared.
    /// </summary>
    private float _rainbowIndexTimer = 0.0f;
    void Update ()
    {
        // The thunder flicker runs before the game-state check, so it animates in every game
        // state.
        if (_type == BlockType.blockThunder) {
            _spriteBody.spriteName = "blockThunder" + Random.Range(0, 3);
            _spriteBody.depth = 2;
        }

        // Everything below runs only in ePlay or eEnd.
        if (GameManager.instance.State != GameState.ePlay && GameManager.instance.State != GameState.eEnd) {
            return;
        }

        if (_state == BlockState.eIdle && _type == BlockType.blockBomb) {
            _spriteBody.spriteName = "blockBomb" + ((int)(Time.time * 10.0f) % 3);
        } else if (_state == BlockState.eIdle && _type == BlockType.blockBombSuper) {
            _spriteBody.spriteName = "blockBombS" + ((int)(Time.time * 10.0f) % 3);
        }
        


        //入力可能かどうか
        if (!BlockManager.canSelectBlock) {
            return;
        }
        
        
        if(_state == BlockState.eSelected){
        }else if(_state == BlockState.eDeltaPang){
            // The countdown uses unscaled delta time. Meanwhile the sprite jitters within ±0.04 on
            // x and y with this block's own phase. On expiry the block is cleared through the
            // State setter (which runs ActionPang), deals the current block power to the enemy,
            // and asks the manager to update the board.
            deltaPangTimer -= Global._deltaTimeNoScale;
            _spriteBody.cachedTransform.localPosition = new Vector3(
                Mathf.PingPong((Time.time + _randomValue)*4, 0.08f) - 0.04f,
                Mathf.PingPong((Time.time + _randomValue)*3, 0.08f) - 0.04f,
                0.0f
                );
            if (deltaPangTimer < 0) {
                State = BlockState.ePang;
                BlockManager.instance.AttackEnemy(this, Global.instance.GetBlockPower());
                BlockManager.instance.BlockUpdata();
            }
        }else if(_state == BlockState.eIdle){
            if (_type == BlockType.blockRainbow) {
                // The frame advances at rainbowChangeSpeed frames per unscaled second. For
                // example, at speed 5 the frame changes every 0.2 s.
                _rainbowIndexTimer += Global._deltaTimeNoScale *  LevelManager.instance.rainbowChangeSpeed;
                if (Global._itemRemoveColor) {
                    _spriteBody.spriteName = "rainbow" + ((int)_rainbowIndexTimer % 8);
                } else {
                    _spriteBody.spriteName = "rainbow" + ((int)_rainbowIndexTimer % 10);
                }
            } else if (_type == BlockType.blockRainbowDouble) {
                _rainbowIndexTimer += Global._deltaTimeNoScale *  LevelManager.instance.rainbowChangeSpeed;
                if (Global._itemRemoveColor) {
                    _spriteBody.spriteName = "rainbowD" + (2 + ((int)_rainbowIndexTimer % 3));
                } else {
                    _spriteBody.spriteName = "rainbowD" + ((int)_rainbowIndexTimer % 5);
                }
            } else if (_type == BlockType.blockBomb) {

            }

            if (bHint) {
                // Every colour channel, alpha included, swings between 0.6 and 1.0 around 0.8,
                // with a period of about 0.63 s.
                _spriteBody.color = Color.white * Mathf.Clamp01(0.8f + Mathf.Sin(Time.time * 10.0f) * 0.2f);
            }
        }
    }
    
    /// <summary>
    /// Created in ActionSelected and destroyed by the State setter when the block leaves eSelected.
    /// </summary>
    private GameObject objBlockBack;

    private ItemCherry itemCherry;
    [System.NonSerialized]
    public ItemItem itemItem;

    BlockAnimalIcon _animalIcon;

    void OnDrag(Vector2 delta)
    {
        // Drags are ignored outside ePlay, on unselectable blocks and on frozen blocks; the
        // manager decides what the drag adds.
        if (GameManager.instance.State != GameState.ePlay) {
            return;
        }

        if (!canSelect || blockIce != null) {
            return;
        }
        
        BlockManager.instance.DragBlockSelect();
    }
    
    void OnPress(bool isPressed)
    {
        if (GameManager.instance.State != GameState.ePlay) {
            return;
        }

        if (!canSelect || blockIce != null) {
            return;
        }
        
        // A press starts a selection chain from this block, and the release ends it.
        if (isPressed) {
            BlockManager.instance.StartBlockSelect(this);
        } else {
            BlockManager.instance.EndBlockSelect();
        }
    }
    
    /// <summary>
    /// Tweens from the current position to the grid slot with a fixed 0.4 s ease-out. The target y
    /// is _blockStartY plus _blockOffsetY times the row, plus half a step in odd columns. For
    /// example, start 0, step 90, row 2 and an odd column give y 225.
    /// </summary>
    public void RepositionRainbow()
    {
        _tweenPos.method  = UITweener.Method.EaseOut;
        _tweenPos.from    = _transform.localPosition;

        float evenOffset = 0;
        
        if (_indexX % 2 == 1) {
            evenOffset = Global._blockOffsetY * 0.5f;
        }
        
        _tweenPos.duration = 0.4f;
        
        _tweenPos.to      = new Vector3(
            _firstPosX, 
            Global._blockStartY + Global._blockOffsetY * _indexY + evenOffset, 
            _tweenPos.from.z
            );
        
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
    }

    /// <summary>
    /// Tweens to the same grid slot as RepositionRainbow and returns the duration so callers can
    /// wait for it. A duration of 0 means the default of 0.3 s.
    /// </summary>
    public float Reposition(float in_duration)
    {
        float evenOffset = 0;
        
        if (_indexX % 2 == 1) {
            evenOffset = Global._blockOffsetY * 0.5f;
        }
        
        //見栄えよく設定
        if (_tweenPos.enabled) {
            _tweenPos.method  = UITweener.Method.EaseOut;
        } else {
            _tweenPos.method  = UITweener.Method.EaseInOut;
        }
        
        
        _tweenPos.from    = _transform.localPosition;
        _tweenPos.to      = new Vector3(
            _firstPosX, 
            Global._blockStartY + Global._blockOffsetY * _indexY + evenOffset, 
            _tweenPos.from.z
            );
        
        if (in_duration == 0) {
            _tweenPos.duration = 0.3f;
        } else {
            _tweenPos.duration = in_duration;
        }
        
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
        
        
        return _tweenPos.duration;
    }
    
    void ActionSelected()
    {
        // The lucky effect fires only if no lucky effect exists yet. The flag is cleared so each
        // lucky block triggers once.
        if(_luckyBlock && _objLucky == null){
            _luckyBlock = false;
            UIManager.instance.ShowLucky(_transform.position);
            _objLucky = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objLuckyBlock);
            _objLucky.transform.position = _transform.position;
            Global.AudioPlay(Global.instance._audioLucky);
        }
        
        // The select sound cycles through the normal clips by chain length. For example, with 4
        // clips and 6 selected blocks the index is 5 % 4 = 1. Sounds are queued in
        // _selectBlockAudio, not played here.
        int cntIndex = (BlockManager.instance.selectBlocks.Count-1) % Global.instance._audioBlockSelectNormal.Length;
        if (Global._gameEventBlueberry && Global._checkItemBlueBerry) {
            BlockManager.instance._selectBlockAudio.Add(Global.instance._audioBlueberryBlock);
        } else {
            BlockManager.instance._selectBlockAudio.Add(Global.instance._audioBlockSelectNormal[cntIndex]);
        }
        
        //ご褒美ブロック以外はアニメする
        if (_type != BlockType.blockBall
            && _type != BlockType.blockKeyBoss
            && _type != BlockType.blockRewardCherry
            && _type != BlockType.blockRewardKey
            && _type != BlockType.blockRewardAnimalTicket
            && _type != BlockType.blockRewardGem
            ) {
            // Ordinary blocks switch to their "_" sprite, gain a backing under the scale tween's
            // transform, and pop from 0.7 to full scale.
            _spriteBody.spriteName = _type + "_";
            objBlockBack = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objBlockBack.gameObject);
            BlockBack blockBack = objBlockBack.GetComponent<BlockBack>();
            blockBack._block = this;
            blockBack._transform.parent = _tweenScale.cachedTransform;
            _tweenScale.from = Vector3.one * 0.7f;
            _tweenScale.to = Vector3.one;
            _tweenScale.ResetToBeginning();
            _tweenScale.Play(true);
        }

        //何度も触れないように
        collider.enabled = false;
    }

    void ActionIdle()
    {
        collider.enabled = true;

        // Ball blocks stay without a collider even when idle.
        if (_type == BlockType.blockBall) {
            collider.enabled = false;
        }
        
        _spriteBody.enabled = true;

        // Other types revert from the selected "_" sprite. Super bombs keep their animated frame,
        // and Update overwrites idle bomb frames anyway.
        if (_type != BlockType.blockBombSuper) {
            _spriteBody.spriteName = _type.ToString();
        }
        
        // Cherries do not survive on idle blocks during a bonus stage or the blueberry event.
        if (Global.IsBonusStage() || Global._gameEventBlueberry) {
            RemoveCherry();
        }
    }

    void ActionPang()
    {
        // Reward blocks play a sound, spawn an effect that floats up 50 units and grows by 30%,
        // and raise their counter. The cherry amount is random between the min and max inclusive;
        // Random.Range's int upper bound is exclusive, hence the +1.
        if (Type == BlockType.blockRewardCherry
            || Type == BlockType.blockRewardKey
            || Type == BlockType.blockRewardAnimalTicket
            || Type == BlockType.blockRewardGem
            ) {
            Global.AudioPlay(Global.instance._audioGetCherry);
            
            GameObject effRewardPang = null;
            if (Type == BlockType.blockRewardCherry) {
                effRewardPang = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objRewardCherry);
                int add = Random.Range(Global.bossRdCherryMin, Global.bossRdCherryMax+1);
                Global._cherryCount += add;
            } else if (Type == BlockType.blockRewardKey) {
                effRewardPang = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objRewardKey);
                Global._rewardItemKeyCount++;
            } else if (Type == BlockType.blockRewardAnimalTicket) {
                effRewardPang = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objRewardAnimalTicket);
                Global._rewardItemAnimalTicketCount++;
            } else if (Type == BlockType.blockRewardGem) {
                effRewardPang = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objRewardGem);
                Global._rewardItemGemCount++;
            }
            effRewardPang.transform.localPosition = _transform.localPosition;
            
            TweenPosition tpos = effRewardPang.GetComponent<TweenPosition>();
            tpos.from = _transform.localPosition;
            tpos.to = _transform.localPosition + Vector3.up * 50.0f;
            
            TweenScale tscale = effRewardPang.GetComponent<TweenScale>();
            tscale.to = tscale.from * 1.3f;
            
            UISprite uisprite = effRewardPang.GetComponent<UISprite>();
            uisprite.depth = 2;
            
        } else if (Type == BlockType.blockBall) {
            Global.AudioPlay(Global.instance._audioGetCherry);

            GameObject effRewardPang = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objEffectEventBall);
            effRewardPang.transform.localScale = Vector3.one;
            effRewardPang.transform.localPosition = _transform.localPosition;

            TweenPosition tpos = effRewardPang.GetComponent<TweenPosition>();
            tpos.from = _transform.localPosition;
            tpos.to = _transform.localPosition + Vector3.up * 50.0f;
            
            TweenScale tscale = effRewardPang.GetComponent<TweenScale>();
            tscale.ResetToBeginning();
            // The ball effect's scale tween starts at 1.8, the ball sprite's size multiplier, and
            // grows to 2.34.
            tscale.from = new Vector3(1.8f, 1.8f, 1.8f);
            tscale.to = tscale.from * 1.3f;
            
            UISprite uisprite = effRewardPang.GetComponent<UISprite>();
            uisprite.depth = 2;

            Global._currBall++;
            
        } else if (Type == BlockType.blockKeyBoss) {
            Global.AudioPlay(Global.instance._audioGetCherry);
            
            GameObject effRewardPang = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objEffectPangKey);
            effRewardPang.transform.localPosition = _transform.localPosition;
            
            TweenPosition tpos = effRewardPang.GetComponent<TweenPosition>();
            tpos.from = _transform.localPosition;
            tpos.to = _transform.localPosition + Vector3.up * 50.0f;
            
            TweenScale tscale = effRewardPang.GetComponent<TweenScale>();
            tscale.to = tscale.from * 1.3f;
            
            UISprite uisprite = effRewardPang.GetComponent<UISprite>();
            uisprite.depth = 2;
            
            // This flag tells the manager the boss key has been collected.
            BlockManager.instance.getBossKey = true;
            
        } else {
            // An ordinary clear hides the sprite but keeps the block object, then spawns the clear
            // effect at its position.
            _spriteBody.enabled = false;
            
            //削除エフェクト
            GameObject effPangNormal = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objEffectPangNormal.gameObject);
            effPangNormal.transform.localPosition = _transform.localPosition;

            // pangAudioFrame is static, so when many blocks clear in one frame the sound plays
            // only once.
            if (pangAudioFrame != Time.frameCount) {
                pangAudioFrame = Time.frameCount;
                if (!Global._fever) {
                    Global.AudioPlay(Global.instance._audioBlockPang);
                } else {
                    Global.AudioPlay(Global.instance._audioFeverPang);
                }
            }

            // Any cherry or item on the block is released together with it.
            PangCherry();
            PangItem();
        }
    }

    private static int pangAudioFrame;

    public void HintShow()
    {
        bHint = true;
    }
    public void HintHide()
    {
        _spriteBody.color = Color.white;
        bHint = false;
    }

    /// <summary>
    /// Each special state forwards this block to the matching BlockManager routine.
    /// </summary>
    void ActionBombSuper()
    {
        BlockManager.instance.BombSuperBlock(this);
    }
    void ActionBomb()
    {
        BlockManager.instance.BombBlock(this);
    }
    void ActionThunder()
    {
        BlockManager.instance.ThunderBlock(this);
    }
    void ActionBlueberry()
    {
        BlockManager.instance.SpinItem_Blueberry(this);
    }
    void ActionPaint()
    {
        BlockManager.instance.SpinItem_PaintBlock(this);
    }
    void ActionStarMode()
    {
        BlockManager.instance.SpinItem_StarMode(this);
    }
    void ActionRainbow()
    {
        // The colour pair uses the same timer formula as the visible frame. With _itemRemoveColor,
        // type is 2 to 4, so only the pairs D/C, C/A and A/B can occur.
        if (Type == BlockType.blockRainbowDouble) {
            int type = (int)_rainbowIndexTimer % 5;
            if (Global._itemRemoveColor) {
                type = 2 + ((int)_rainbowIndexTimer % 3);
            }

            if (type == 0) {
                BlockManager.instance.RainbowBlock(this, BlockType.blockB, BlockType.blockE);
            } else if (type == 1) {
                BlockManager.instance.RainbowBlock(this, BlockType.blockE, BlockType.blockD);
            } else if (type == 2) {
                BlockManager.instance.RainbowBlock(this, BlockType.blockD, BlockType.blockC);
            } else if (type == 3) {
                BlockManager.instance.RainbowBlock(this, BlockType.blockC, BlockType.blockA);
            } else {
                BlockManager.instance.RainbowBlock(this, BlockType.blockA, BlockType.blockB);
            }
            
        } else {
            // Pairs of frames share one colour, which is passed as BlockType value type+1. For
            // example, frame 7 gives 7 / 2 = 3, so BlockType 4 is cleared. With _itemRemoveColor
            // the 8 frames give values 1 to 4.
            int type = (int)_rainbowIndexTimer % 10 / 2;
            if (Global._itemRemoveColor) {
                type = (int)_rainbowIndexTimer % 8 / 2;
            }

            BlockManager.instance.RainbowBlock(this, (BlockType)(type+1), BlockType.none);
        }
        Global.AudioPlay(Global.instance._audioBlockRainbow);
    }


    /// <summary>
    /// Adds at most one cherry, in front of the block. During the blueberry event it is always big.
    /// If a cherry already exists, nothing changes, including its size.
    /// </summary>
    public void SetCherry(bool in_bonus = false)
    {
        if (Global._gameEventBlueberry) {
            in_bonus = true;
        }
        if (itemCherry == null) {
            itemCherry = (NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemCherry.gameObject).GetComponent<ItemCherry>());
            itemCherry._transform.parent = _transform;
            itemCherry._transform.localPosition = new Vector3(0, 0, -1);
            
            itemCherry.bigCherry = in_bonus;
        }
    }
    
    public void SetIce()
    {
        if (blockIce == null) {
			// The ice is parented to the block so it moves with it, in front at z -1.
			blockIce = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objIceBlock).GetComponent<BlockIce>();
			blockIce.transform.parent = _transform;
			blockIce.transform.localPosition = new Vector3(0, 0, -1);
        }
    }
    
    public void PangIce()
    {
        // The ice plays its own break and removes itself. Clearing the reference makes the block
        // accept input again.
        if (blockIce != null) {
			blockIce.OnPang();
			blockIce = null;
        }
    }
    public void RemoveCherry()
    {
        // OnRemove discards the cherry, while PangCherry below releases it through OnPang.
        if (itemCherry != null) {
            itemCherry.OnRemove();
            itemCherry = null;
        }
    }
    
    private void PangCherry()
    {
        if (itemCherry != null) {
            itemCherry.OnPang();
            itemCherry = null;
        }
    }
    
    public void SetItem(RewardItemType in_type)
    {
        // Creates the item from the _objItemRdTime prefab only if none exists. It is parented to
        // the scale tween's transform so it pops with the block, offset to the upper right at (20,
        // 20). No OnMake call is made here.
        if (itemItem == null) {
            itemItem = (NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemRdTime.gameObject).GetComponent<ItemItem>());
            itemItem._transform.parent = _tweenScale.cachedTransform;
            itemItem._transform.localPosition = new Vector3(20, 20, -2);
        }
    }
    
    public void SetItemTimeByAnimal(float time)
    {
        if (itemItem == null) {
            // Creates a time item that carries the seconds to add, then lets it initialise through
            // OnMake.
            ItemTime itemTime = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemRdTime.gameObject).GetComponent<ItemTime>();
            itemTime.addTime = time;
            itemItem = itemTime;
            itemItem._transform.parent = _tweenScale.cachedTransform;
            itemItem._transform.localPosition = new Vector3(20, 20, -2);
            itemItem.OnMake();
        }
    }
    public void SetItemByAnimal(RewardItemType in_type)
    {
        MyDebugLogger.Log ("RewardItemType : " + in_type);
        if (itemItem == null) {
            // The prefab is chosen by reward type; an existing item is left untouched.
            if (in_type == RewardItemType.CHERRY) {
                itemItem = (NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemRdCherry.gameObject).GetComponent<ItemItem>());
            } else if (in_type == RewardItemType.GEM) {
                itemItem = (NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemRdGem.gameObject).GetComponent<ItemItem>());
            } else if (in_type == RewardItemType.KEY) {
                itemItem = (NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemRdKey.gameObject).GetComponent<ItemItem>());
            } else if (in_type == RewardItemType.ANIMALTICKET) {
                itemItem = (NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemRdAnimalTicket.gameObject).GetComponent<ItemItem>());
            }
            itemItem._transform.parent = _tweenScale.cachedTransform;
            itemItem._transform.localPosition = new Vector3(20, 20, -2);
            itemItem.OnMake();
        }
    }
    private void PangItem()
    {
        if (itemItem != null) {
            itemItem.OnPang();
            itemItem = null;
        }
    }


    /// <summary>
    /// Present only on animal, stone and monster-friend blocks; the Type setter rebuilds it.
    /// </summary>
    private GameObject exitGuide;
    
    /// <summary>
    /// The x coordinate both Reposition methods tween toward.
    /// </summary>
    [System.NonSerialized]
    public float _firstPosX;
}
