// Stand-in for the NGUI UI toolkit: UIRoot (the top of a UI tree, which scales it to the screen) and
// UIAnchor (which pins a node to a screen edge). The scripts only reach their game objects.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}
