// The host's tools for building a scene as the engine would load it: objects, their components,
// and the references that the inspector would hold. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
	/// <summary>The one scene object of each manager or panel type, for references by type.</summary>
	public static readonly Dictionary<Type, Component> Single = new Dictionary<Type, Component>();

	static Texture2D blankTexture;
	static Sprite blankSprite;

	public static Texture2D BlankTexture { get { return blankTexture ?? (blankTexture = new Texture2D(4, 4) { name = "Blank" }); } }

	public static Sprite BlankSprite
	{
		get { return blankSprite ?? (blankSprite = Sprite.Create(BlankTexture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f))); }
	}

	/// <summary>What each scene button calls, as the inspector wires it: the script, its method and the argument.</summary>
	public static readonly List<(Button button, Component target, MethodInfo method, object[] args)> Wired = new List<(Button, Component, MethodInfo, object[])>();

	public static void Clear()
	{
		Single.Clear();
		Wired.Clear();
		blankTexture = null;
		blankSprite = null;
	}

	static bool IsUI(Type t)
	{
		return typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t) || typeof(UIMaster).IsAssignableFrom(t)
			|| typeof(UITab).IsAssignableFrom(t) || t == typeof(RectTransform) || t == typeof(Expandable) || t == typeof(ProgressBar)
			|| t == typeof(UICharacterIcon) || t.Name.EndsWith("Button");
	}

	public static GameObject Holder(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>A new object under the parent holding a T (and a RectTransform for UI).</summary>
	public static T Make<T>(string name, Transform parent) where T : Component
	{
		return (T)Make(typeof(T), name, parent);
	}

	public static Component Make(Type type, string name, Transform parent)
	{
		GameObject go = IsUI(type) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
		if (typeof(Selectable).IsAssignableFrom(type)) go.AddComponent<Image>();
		Component c = go.AddComponent(type);
		// Tabs are made by Fill inside the core panel; the other tabs and panels find them by type.
		if (typeof(UITab).IsAssignableFrom(type)) Single[type] = c;
		return c;
	}

	/// <summary>Wires the button to call the target's public method with the given arguments.</summary>
	public static void Wire(Button button, Component target, string method, params object[] args)
	{
		MethodInfo m = target.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray());
		Wired.Add((button, target, m, args));
		button.onClick.Add(() => m.Invoke(target, args));
	}

	/// <summary>Wires the button of every T in the scene to T's PressButton.</summary>
	public static void WirePressButtons<T>(Func<T, Button> button) where T : Component
	{
		foreach (T c in Engine.Objects.SelectMany(o => o.GetComponents<T>())) Wire(button(c), c, "PressButton");
	}

	/// <summary>Makes a manager or panel and registers it for references by type.</summary>
	public static T Place<T>(string name, Transform parent) where T : Component
	{
		T c = Make<T>(name, parent);
		Single[typeof(T)] = c;
		return c;
	}

	/// <summary>
	/// Fills the references that are still empty, as the scene holds them: managers and panels by
	/// type, and the widgets (texts, images, buttons, icons, bars, child objects) as children named
	/// after the field; sprites, clips and textures get a blank placeholder.
	/// </summary>
	public static void Fill(Component c)
	{
		Transform parent = c.transform;
		UIMaster master = c as UIMaster;
		UITab tab = c as UITab;
		if (master != null) parent = master.mainPanel = master.mainPanel ?? Holder("mainPanel", c.transform).transform;
		if (tab != null) parent = tab.panel = tab.panel ?? Holder("panel", c.transform).transform;
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && !o)) continue;
				object value = Default(f.FieldType, f.Name, parent);
				if (value != null) f.SetValue(c, value);
			}
		}
	}

	static object Default(Type type, string name, Transform parent)
	{
		if (type == typeof(Sprite)) return BlankSprite;
		if (type == typeof(Texture2D)) return BlankTexture;
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(Sprite[])) return new[] { BlankSprite, BlankSprite, BlankSprite, BlankSprite };
		if (type == typeof(Texture2D[])) return new[] { BlankTexture, BlankTexture, BlankTexture, BlankTexture };
		if (type == typeof(GameObject)) return Holder(name, parent);
		if (!typeof(Component).IsAssignableFrom(type)) return null;
		Component single = Single.Where(p => type.IsAssignableFrom(p.Key)).Select(p => p.Value).FirstOrDefault();
		if (single != null) return single;
		bool engineWidget = type.Assembly == typeof(MonoBehaviour).Assembly && !type.IsAbstract && type != typeof(Camera);
		if (!engineWidget && !IsUI(type) && type != typeof(Skeleton)) return null;
		if (type == typeof(Skeleton)) return MakeSkeleton(name, parent);
		Component made = Make(type, name, parent);
		if (type.Assembly != typeof(MonoBehaviour).Assembly) Fill(made);
		return made;
	}

	static readonly string[] BodyParts = { "Head", "HurtFace", "Helm", "Shoulder", "Body", "MainHand", "MainItem", "OffHand", "OffItem", "Legs", "MainFoot", "OffFoot" };

	/// <summary>A body of blank sprite parts named as Skeleton finds them.</summary>
	public static Skeleton MakeSkeleton(string name, Transform parent)
	{
		Skeleton skeleton = Make<Skeleton>(name, parent);
		AddBody(skeleton);
		return skeleton;
	}

	/// <summary>Gives a skeleton its body parts as children and fills the rest of it.</summary>
	public static void AddBody(Skeleton skeleton)
	{
		foreach (string part in BodyParts)
		{
			SpriteRenderer renderer = Make<SpriteRenderer>(part, skeleton.transform);
			renderer.sprite = BlankSprite;
			typeof(Skeleton).GetField(char.ToLower(part[0]) + part.Substring(1)).SetValue(skeleton, renderer);
		}
		Fill(skeleton);
	}
}
