// Stand-in for Unity's UI (UnityEngine.UI): plain Image and Text behaviours holding their state;
// nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}
