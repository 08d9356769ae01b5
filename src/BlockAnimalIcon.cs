/*
 * Holds the texture shown on an animal block and rocks it back and forth around its z axis every
 * frame.
 */
using UnityEngine;

public class BlockAnimalIcon : MonoBehaviour
{
    public UITexture _texture;
    [System.NonSerialized]
    public Transform _transform;
    
    void Awake()
    {
        _transform = transform;
    }

    void Start () {
    }
    void Update () {
        // Swings within ±8 degrees, with a period of about 0.63 s.
        _transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time*10)*8);
    }
}
