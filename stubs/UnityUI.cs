// Stand-in for Unity's UI system (UnityEngine.UI, RectTransform, UnityEngine.EventSystems) and
// UnityEngine.SceneManagement: the components hold what the scripts set (text, sprites, colours,
// interactable state); nothing is drawn. A button press is the host calling the method wired to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;

		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		/// <summary>The listeners that a press calls (the scene wires them).</summary>
		public readonly List<Action> onClick = new List<Action>();

		public void Press()
		{
			if (!interactable || !isActiveAndEnabled) return;
			if (EventSystems.EventSystem.current != null) EventSystems.EventSystem.current.currentSelectedGameObject = gameObject;
			foreach (Action a in onClick.ToArray()) a();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public GameObject currentSelectedGameObject;

		public static EventSystem current
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects())
				{
					if (!go.activeInHierarchy) continue;
					EventSystem es = go.GetComponent<EventSystem>();
					if (es != null && es.enabled) return es;
				}
				return null;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadSceneAtEndOfFrame(sceneName); }
	}
}
