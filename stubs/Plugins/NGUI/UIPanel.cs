// Stand-in for the NGUI UI toolkit: UIPanel, the node that collects and orders widgets for drawing.
// It keeps its draw-order settings.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	Transform mTrans;
	GameObject mGo;

	public int depth = 0;
	public int sortingOrder = 0;
	public int startingRenderQueue = 3000;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
}
