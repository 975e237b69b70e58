// Stand-in for the Unity engine: the UI components the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
		/// <summary>
		/// Does nothing in this stub; Unity's SetNativeSize resizes the image to its sprite's pixel
		/// size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> calls = new List<Action>();
			public void AddListener(Action call) { calls.Add(call); }
			public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
		}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine
{
	/// <summary>alpha is kept in 0..1, as Unity does.</summary>
	public class CanvasGroup : Component
	{
		float _alpha = 1f;
		public float alpha { get => _alpha; set => _alpha = Mathf.Clamp(value, 0f, 1f); }
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
