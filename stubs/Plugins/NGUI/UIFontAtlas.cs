// Stand-in for the NGUI UI toolkit: UIFont (a bitmap font) and UIAtlas (a sprite sheet), plain assets
// that labels and sprites point at.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}
