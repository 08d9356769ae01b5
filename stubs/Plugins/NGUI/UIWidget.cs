// Stand-in for the NGUI UI toolkit: UIWidget, the base of every drawn UI element (labels, sprites,
// textures). Nothing is drawn: a widget keeps the state the scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Transform mTrans;
	GameObject mGo;
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] Texture mMainTexture;
	[SerializeField] Material mMaterial;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

	public Color color { get { return mColor; } set { mColor = value; MarkAsChanged(); } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; MarkAsChanged(); } }
	public int width { get { return mWidth; } set { mWidth = value; MarkAsChanged(); } }
	public int height { get { return mHeight; } set { mHeight = value; MarkAsChanged(); } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; MarkAsChanged(); } }

	public virtual Texture mainTexture { get { return mMainTexture; } set { mMainTexture = value; MarkAsChanged(); } }
	public virtual Material material { get { return mMaterial; } set { mMaterial = value; MarkAsChanged(); } }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
		MarkAsChanged();
	}

	/// <summary>Sizes the widget to its art; there is no art here, so the size stays.</summary>
	public virtual void MakePixelPerfect() { }

	/// <summary>Asks for the geometry to be rebuilt; nothing is drawn here.</summary>
	public virtual void MarkAsChanged() { }

	/// <summary>Fills the widget's geometry; the stand-in draws nothing, so the base adds nothing.</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}
