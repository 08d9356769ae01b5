// Stand-in for the NGUI UI toolkit: UITexture, a widget showing a whole texture (mainTexture and
// material are kept by UIWidget).
using UnityEngine;

public class UITexture : UIWidget
{
}
