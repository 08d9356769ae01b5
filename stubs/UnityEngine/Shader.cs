// Stand-in for the game engine: UnityEngine.Shader; only its name is kept.
namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }

		/// <summary>A shader with that name (every name is found).</summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
