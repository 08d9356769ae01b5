// Stand-in for the game engine: renderers and meshes. Nothing is drawn; they keep their settings.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_instance;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		/// <summary>This renderer's own material (made on first use from the shared one).</summary>
		public Material material
		{
			get
			{
				if (ReferenceEquals(m_instance, null))
				{
					m_instance = ReferenceEquals(sharedMaterial, null) ? new Material() : new Material(sharedMaterial);
					m_instance.name = (sharedMaterial != null ? sharedMaterial.name : "Default-Material") + " (Instance)";
				}
				return m_instance;
			}
			set { m_instance = value; sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return new[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] sharedMaterials
		{
			get { return new[] { sharedMaterial }; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		/// <summary>
		/// Bounds here are always a zero-size box at the transform position, while Unity's renderer
		/// bounds enclose the drawn mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// A blank renderer standing in for missing scene content draws with a blank material.
		internal override void OnPlaceholder()
		{
			if (ReferenceEquals(sharedMaterial, null)) sharedMaterial = new Material();
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[2];

		public bool useWorldSpace { get; set; } = true;

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref m_positions, count < 0 ? 0 : count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < m_positions.Length) m_positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
		}

		public void SetColors(Color start, Color end)
		{
		}
	}

	public sealed class Mesh : Object
	{
		public Mesh()
		{
			name = "";
		}

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Bounds bounds { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		/// <summary>
		/// mesh and sharedMesh are one value here, while Unity's mesh getter makes the renderer its
		/// own copy of the shared mesh on first use.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	/// <summary>Keeps play state: playing from Play until Stop, or for duration when not looping.</summary>
	public sealed class ParticleSystem : Component
	{
		bool m_playing;
		float m_startTime;

		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public int maxParticles { get; set; } = 1000;
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		/// <summary>
		/// Reports one particle while playing and none otherwise, not the live count of particles
		/// that Unity keeps.
		/// </summary>
		public int particleCount { get { return isPlaying ? 1 : 0; } }

		public bool isPlaying
		{
			get { return m_playing && (loop || Time.time - m_startTime < duration); }
		}

		public bool isStopped { get { return !isPlaying; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			m_playing = true;
			m_startTime = Time.time;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			m_playing = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		public void Pause() { m_playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }

		ParticleSystem[] Children()
		{
			var list = new System.Collections.Generic.List<ParticleSystem>();
			foreach (Component c in gameObject.GetComponentsInChildren(typeof(ParticleSystem), true))
				if (!ReferenceEquals(c, this)) list.Add((ParticleSystem)c);
			return list.ToArray();
		}
	}
}
