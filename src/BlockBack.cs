/*
 * Selection backing that Block.ActionSelected places behind a selected block. On Start it builds
 * its sprite name, sizes the sprite pixel-perfect, enlarges it by 10% and places itself at
 * _basePos.
 */
using UnityEngine;

public class BlockBack : MonoBehaviour
{
    [System.NonSerialized]
    public Transform _transform;
    [System.NonSerialized]
    public Vector3 _basePos;
    private Vector3 _offsetPos = Vector3.zero;
    private string _spriteName = "blockB";
    public UISprite _sprite;
    [System.NonSerialized]
    public Block _block;
    
    void Awake()
    {
        _transform = transform;
    }

    void Start ()
    {
        // The suffix must be added before "G", so the final name is "blockB6G".
        SetSpriteByIndex();
        _sprite.spriteName = _spriteName + "G";
        _sprite.MakePixelPerfect();
        _sprite.cachedTransform.localScale *= 1.1f;

        // _offsetPos is never changed, so the position equals _basePos.
        _transform.localPosition = _basePos + _offsetPos;
    }
    
    void Update ()
    {
    }
    
    void SetSpriteByIndex()
    {
        _spriteName += "6";
    }
}
