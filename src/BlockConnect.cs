/*
 * Draws a connector sprite between two blocks. Every frame it places itself at their midpoint and
 * turns its up axis to point from _blockB toward _blockA. Both blocks must be assigned before
 * Start, which calls Reflesh for the first time.
 */
using UnityEngine;

public class BlockConnect : MonoBehaviour {
    [System.NonSerialized]
    public Block _blockA;
    [System.NonSerialized]
    public Block _blockB;
    public UISprite _uisprite;
    
    private Transform _transform;

    void Awake()
    {
        _transform = transform;
    }
    
    // Use this for initialization
    void Start () {
        // The size is fixed and does not stretch with the distance between the blocks.
        _uisprite.width = 42;
        _uisprite.height = 138;

        Reflesh();
    }
    
    // Update is called once per frame
    void Update () {
        Reflesh();
    }

    void Reflesh()
    {
        // The direction comes from local positions, while the midpoint uses world positions.
        Vector3 dir = (_blockA._transform.localPosition - _blockB._transform.localPosition).normalized;
        _transform.position = (_blockA._transform.position + _blockB._transform.position) * 0.5f;

        _transform.localRotation = Quaternion.FromToRotation(Vector3.up, dir);
    }
}
