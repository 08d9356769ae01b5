// Stand-in for the game engine: UnityEngine.AssetBundle. Bundles are not read here: it holds no assets.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
	}
}
