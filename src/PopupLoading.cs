/*
 * Loading overlay that puts its two collider objects on the Menu and Default layers, moves itself
 * to negative z, and shows LOADING followed by zero to three dots each frame.
 */
using UnityEngine;

public class PopupLoading : MonoBehaviour
{
    public TweenColor _rabbitColor;
    public TweenColor _blockColor;
    public TweenColor _sphereColor;
    public TweenColor _boxColor;
    public TweenColor _textColor;
    public UILabel _text;

    public GameObject colliderDefault;
    public GameObject colliderMenu;

    void Start()
    {
        colliderMenu.layer = LayerMask.NameToLayer("Menu");
        colliderDefault.layer = LayerMask.NameToLayer("Default");
        transform.position = Vector3.back * 2f;
    }

    void Update()
    {
        string strLoading = "LOADING";

        // PingPong swings from 0 to 3 and back; for example, time 0.14 gives 0.7, which rounds to
        // one dot.
        int iDots = Mathf.RoundToInt(Mathf.PingPong(Time.time * 5f, 3f));
        for (int i = 0; i < iDots; i++) strLoading += '.';
        _text.text = strLoading;
    }
}
