// Stand-in for the NGUI UI toolkit: UITexture, a widget showing a whole texture (mainTexture and
// material are kept by UIWidget). Without a material set, it builds one for its texture when asked,
// as NGUI does (so a cleared material is built anew).
using UnityEngine;

public class UITexture : UIWidget
{
	public override Material material
	{
		get { if (base.material == null) base.material = new Material { mainTexture = mainTexture }; return base.material; }
		set { base.material = value; }
	}
}
