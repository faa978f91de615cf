// Stand-in for Unity's 2D rendering (Renderer, SpriteRenderer, Sprite, Texture, Material, Shader,
// LineRenderer): plain state, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A picture of a given size in world units; the host makes them blank.</summary>
	public class Sprite : Object
	{
		readonly Vector2 size;

		/// <summary>Host API: a blank sprite of size world units, centred on its pivot.</summary>
		public Sprite(string name, Vector2 size)
		{
			this.name = name;
			this.size = size;
		}

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f)); } }
	}

	/// <summary>Only named by src (a video player's interface); no pixels.</summary>
	public class Texture : Object
	{
	}

	public class Shader : Object
	{
		Shader(string name)
		{
			this.name = name;
		}

		/// <summary>Any name gives a shader of that name.</summary>
		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			name = source.name;
		}
	}

	/// <summary>What is drawn of an object; a Component with its own enabled flag, as in Unity.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material shared;

		/// <summary>The material drawn with; a default sprite material until one is set.</summary>
		public Material material
		{
			get
			{
				if (shared == null)
					shared = new Material(Shader.Find("Sprites/Default"));
				return shared;
			}
			set { shared = value; }
		}

		/// <summary>World box of what is drawn; an empty box at the position here.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's size times the scale, centred on the position.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 size = sprite != null ? sprite.bounds.size : Vector3.zero;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
			}
		}
	}

	/// <summary>A line through points; only the points, widths and colours are kept.</summary>
	public class LineRenderer : Renderer
	{
		public float startWidth = 1f;
		public float endWidth = 1f;
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public bool useWorldSpace = true;
		List<Vector3> positions = new List<Vector3>();

		public int positionCount
		{
			get { return positions.Count; }
			set
			{
				int count = Mathf.Max(value, 0);
				while (positions.Count > count)
					positions.RemoveAt(positions.Count - 1);
				while (positions.Count < count)
					positions.Add(Vector3.zero);
			}
		}

		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

	}
}
