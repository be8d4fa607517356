// The start: registers the scenes, loads "Loading" as the engine does at launch, runs the frame
// loop on simulated time and carries out typed commands (wait, press, tap, show, pause, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>A fresh launch of the game: the engine cleared, the first scene loaded.</summary>
	public static void Launch()
	{
		Engine.Reset();
		SceneBuilder.Register();
		Engine.LoadScene("Loading");
		Engine.Step();
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>The component named by its type or by its object's name, active ones first (with a method: one that has it).</summary>
	public static Component Find(string target, string method = null, int args = 0)
	{
		IEnumerable<Component> all = Engine.Objects.SelectMany(o => o.GetComponents<Component>());
		return all.Where(c => c.GetType().Name == target || c.gameObject.name == target && c is MonoBehaviour)
			.Where(c => method == null || c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Any(x => x.Name == method && x.GetParameters().Length == args))
			.OrderByDescending(c => c.gameObject.activeInHierarchy).FirstOrDefault();
	}

	/// <summary>Calls the public method that the button would call on its scene object.</summary>
	public static object Press(string target, string method, params string[] args)
	{
		Component c = Find(target, method, args.Length) ?? Find(target);
		if (c == null) throw new ArgumentException("No scene object " + target);
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		if (m == null) throw new ArgumentException(target + " has no button method " + method + " taking " + args.Length);
		object[] values = m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
		// A method that scene buttons are wired to goes through one of them, which a player cannot press while it is hidden or off.
		List<Button> buttons = SceneKit.Wired.Where(w => w.target == c && w.method.Name == m.Name && w.method.DeclaringType == m.DeclaringType
			&& w.args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)).SequenceEqual(args)).Select(w => w.button).ToList();
		if (buttons.Count > 0) return Click(buttons.FirstOrDefault(Pressable) ?? buttons[0], target);
		string scene = Engine.ActiveScene;
		object result = m.Invoke(c, values);
		Next(scene);
		return result;
	}

	/// <summary>The scene button on the object of that name, a pressable one first; null when there is none.</summary>
	static Button FindButton(string name)
	{
		return Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).Where(b => b != null).OrderByDescending(Pressable).FirstOrDefault();
	}

	static bool Pressable(Button button) { return button.interactable && button.isActiveAndEnabled; }

	static object Click(Button button, string name)
	{
		if (!Pressable(button)) return "not pressed: " + name + " cannot be pressed now";
		string scene = Engine.ActiveScene;
		button.Press();
		Next(scene);
		return null;
	}

	/// <summary>The frame after a press, and the next one when the press loaded a scene.</summary>
	static void Next(string scene)
	{
		Engine.Step();
		if (Engine.ActiveScene != scene) Engine.Step();
	}

	static object Parse(string text, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(string)) return text;
		if (typeof(Component).IsAssignableFrom(type)) return Find(text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>A tap on the play area: a touch that the game reads in its next frame.</summary>
	public static void Tap()
	{
		Input.AddTouch(new Vector2(Camera.ScreenWidth / 2f, Camera.ScreenHeight / 2f));
		Engine.Objects.First(o => o.name == "TapButton").GetComponent<Button>().Press();
		Engine.Step();
	}

	/// <summary>What the screen shows: the active panels and the text of every active Text.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		List<GameObject> live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		IEnumerable<string> panels = live.SelectMany(o => o.GetComponents<UIMaster>()).Where(u => u.mainPanel != null && u.mainPanel.gameObject.activeInHierarchy).Select(u => u.GetType().Name)
			.Concat(live.SelectMany(o => o.GetComponents<UITab>()).Where(u => u.panel != null && u.panel.gameObject.activeInHierarchy).Select(u => u.GetType().Name));
		sb.AppendLine("[scene " + Engine.ActiveScene + ", time " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + "s] panels: " + string.Join(", ", panels.Distinct()));
		foreach (Text text in live.SelectMany(o => o.GetComponents<Text>()).Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
			sb.AppendLine("  " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
		return sb.ToString();
	}

	/// <summary>Carries out one typed command; false at "quit".</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		try
		{
			switch (words[0])
			{
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "tap": for (int i = 0; i < (words.Length > 1 ? int.Parse(words[1]) : 1); i++) Tap(); break;
				case "press":
					// "press BUTTON" presses the button on the object of that name, as a player would.
					Button button = words.Length == 2 ? FindButton(words[1]) : null;
					object result = button != null ? Click(button, words[1]) : Press(words[1], words.Length > 2 ? words[2] : "LoadLevel", words.Skip(3).ToArray());
					if (result != null) output.WriteLine(result);
					break;
				case "show": output.Write(Screen()); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "quit": Engine.Quit(); return false;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		return true;
	}

	public static int Main(string[] args)
	{
		Launch();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Execute(line, Console.Out)) return 0;
		Engine.Quit();
		return 0;
	}
}
