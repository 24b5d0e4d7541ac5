// The start: does the Unity player's part. Loads the first scene, runs frames in real time and reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Filled by the reader thread and drained by the main loop, so it has to be a concurrent
	/// queue.
	/// </summary>
	static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
	/// <summary>
	/// Set by the reader thread once input ends; volatile so the main loop sees the change.
	/// </summary>
	static volatile bool inputEnded;

	// Sets up the device and loads that scene.
	public static void Boot(string scene)
	{
		// Invariant culture makes floats parse and print with '.' on any machine. The default
		// covers threads made later; CurrentCulture covers this thread.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.BuildScene = Scenes.Build;
		Host.QuitRequested = false;
		// Registers the table only once, so calling Boot again does not add every clip event a
		// second time.
		if (Host.ClipEvents.Count == 0)
			ClipTable.Register();
		Host.LoadScene(scene);
	}

	static void Main()
	{
		Boot("Splash");

		// Standard input is read aside, so frames keep running while no command comes.
		var reader = new Thread(() =>
		{
			string line;
			// ReadLine returns null when standard input closes, which ends the thread.
			while ((line = Console.ReadLine()) != null)
				commands.Enqueue(line);
			inputEnded = true;
		});
		// As a background thread, a ReadLine still blocked when the loop ends does not keep the
		// process alive.
		reader.IsBackground = true;
		reader.Start();

		// A queued command runs at once; with none queued, 1/30 s of game time runs. The loop ends
		// on quit, on a quit request, or once input has ended and the queue is empty.
		while (!Host.QuitRequested)
		{
			if (commands.TryDequeue(out string line))
			{
				if (!Run(line.Trim()))
					break;
			}
			else if (inputEnded && commands.IsEmpty)
				break;
			else
				Host.RunFor(1f / 30f);
		}
	}

	// One command; false on quit.
	public static bool Run(string line)
	{
		// Blank lines and lines starting with # are skipped.
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string cmd = w[0];
		string path = w.Length > 1 ? w[1] : null;
		// A missing argument, a bad number or an unknown key name throws here. The error is
		// printed as a bad command and the loop keeps going.
		try
		{
			switch (cmd)
			{
				case "quit":
					return false;
				case "wait":
					Host.RunFor(float.Parse(w[1], CultureInfo.InvariantCulture));
					break;
				case "key":
					// Enum.Parse matches the KeyCode name exactly. The frame after the press lets
					// scripts see it.
					Host.PressKey(Enum.Parse<KeyCode>(w[1]));
					Host.Frame();
					break;
				case "show":
					if (path == null)
						ShowTexts();
					else
						ShowObject(path);
					break;
				case "click":
				case "down":
				case "up":
				case "drag":
				{
					GameObject go = Host.FindPath(path);
					if (go == null)
					{
						Console.WriteLine("no object " + path);
						break;
					}
					// As in Unity, an object whose colliders are all off gets no touches.
					Collider2D[] colliders = go.GetComponents<Collider2D>();
					// "up" skips this check, so a release still reaches an object that was pressed
					// earlier. An object with no colliders at all passes.
					if (cmd != "up" && colliders.Length > 0 && !Array.Exists(colliders, c => c.enabled))
					{
						Console.WriteLine(path + " takes no touches: its collider is off");
						break;
					}
					if (cmd != "up")
						Host.MousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
					// The sequences are: click is down, frame, up, frame; down is only
					// OnMouseDown; up is OnMouseUp then a frame; drag is down, Drag, up, frame.
					if (cmd == "click" || cmd == "down" || cmd == "drag")
						Host.SendMessage(go, "OnMouseDown");
					if (cmd == "click")
						Host.Frame();
					if (cmd == "drag")
						Drag(go, float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
					if (cmd == "click" || cmd == "up" || cmd == "drag")
					{
						Host.SendMessage(go, "OnMouseUp");
						Host.Frame();
					}
					break;
				}
				default:
					Console.WriteLine("unknown command " + line);
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("bad command " + line + ": " + e.Message);
		}
		return true;
	}

	// Moves the mouse by dx,dy screen pixels over a few frames, with OnMouseDrag each frame.
	static void Drag(GameObject go, float dx, float dy)
	{
		// Example: with dx = 80, each of the 8 steps moves the mouse 10 px, ending 80 px from the
		// start after about 8/30 s of game time.
		const int steps = 8;
		Vector3 start = Host.MousePosition;
		// One frame before the first move, so the OnMouseDown is handled before any drag.
		Host.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Host.MousePosition = new Vector3(start.x + dx * i / steps, start.y + dy * i / steps, start.z);
			Host.SendMessage(go, "OnMouseDrag");
			Host.RunFor(1f / 30f);
		}
	}

	static string PathOf(GameObject go)
	{
		string p = go.name;
		// Prepends each parent's name, giving a root-first path such as
		// "Dialog/Store/BuyFewGoldButton".
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			p = t.gameObject.name + "/" + p;
		return p;
	}

	// Every shown text: a live object with a non-empty text whose renderer is on.
	static void ShowTexts()
	{
		foreach (GameObject go in Host.Objects)
		{
			TextMesh[] texts = go.GetComponents<TextMesh>();
			// Only the first TextMesh counts; an object without text, or with empty text, is not
			// listed.
			if (texts.Length == 0 || string.IsNullOrEmpty(texts[0].text))
				continue;
			Renderer[] renderers = go.GetComponents<Renderer>();
			// An object with no renderer counts as shown.
			if (renderers.Length > 0 && !renderers[0].enabled)
				continue;
			// Newlines are escaped so each text stays on one output line.
			Console.WriteLine(PathOf(go) + ": " + texts[0].text.Replace("\n", "\\n"));
		}
	}

	// One object's state, without adding any blank component to it.
	static void ShowObject(string path)
	{
		GameObject go = Host.FindPath(path);
		if (go == null)
		{
			Console.WriteLine("no object " + path);
			return;
		}
		// GetComponents only returns parts that already exist, which keeps the engine from adding
		// blanks to the object.
		Renderer[] renderers = go.GetComponents<Renderer>();
		SpriteRenderer[] sprites = go.GetComponents<SpriteRenderer>();
		TextMesh[] texts = go.GetComponents<TextMesh>();
		Animator[] animators = go.GetComponents<Animator>();
		Animation[] animations = go.GetComponents<Animation>();
		Vector3 p = go.transform.position;
		Vector3 s = Camera.main.WorldToScreenPoint(p);
		Console.WriteLine(PathOf(go) + ":");
		Console.WriteLine("  active: yes");
		Console.WriteLine("  renderer: " + (renderers.Length == 0 ? "none" : renderers[0].enabled ? "shown" : "hidden"));
		Collider2D[] colliders = go.GetComponents<Collider2D>();
		if (colliders.Length > 0)
			Console.WriteLine("  collider: " + (colliders[0].enabled ? "on" : "off"));
		if (sprites.Length > 0)
			Console.WriteLine("  sprite: " + (sprites[0].sprite == null ? "none" : sprites[0].sprite.name));
		if (texts.Length > 0)
			Console.WriteLine("  text: " + texts[0].text.Replace("\n", "\\n"));
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  position: ({0:0.###}, {1:0.###}, {2:0.###})", p.x, p.y, p.z));
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  screen: ({0:0}, {1:0})", s.x, s.y));
		Vector3 k = go.transform.localScale;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  scale: ({0:0.###}, {1:0.###}, {2:0.###})", k.x, k.y, k.z));
		if (animators.Length > 0)
			Console.WriteLine("  animator: " + Describe(animators[0]));
		if (animations.Length > 0)
			Console.WriteLine("  animation: " + Describe(animations[0]));
		var scripts = new System.Collections.Generic.List<string>();
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			scripts.Add(mb.GetType().Name + (mb.enabled ? "" : " (disabled)"));
		Console.WriteLine("  scripts: " + (scripts.Count == 0 ? "none" : string.Join(", ", scripts)));
	}

	// The engine's own summary of an animator's parameters or an animation's clip.
	static string Describe(Component c)
	{
		// Looks for an instance method named Describe, public or not, on the component's runtime
		// type. If there is none, the result is empty.
		MethodInfo m = c.GetType().GetMethod("Describe", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		return m == null ? "" : (string)m.Invoke(c, null);
	}
}
