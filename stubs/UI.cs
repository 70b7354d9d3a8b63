// Stand-in for Unity's uGUI (UnityEngine.UI): the Button, Image and Text that the scripts use.
using System;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
		public Action onClick;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}
