// Stand-in for the Unity engine (the player loop): scenes, frames, lifecycle messages, coroutines, destroys, clip events. The start and tests drive the engine only through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Runs the game loop in place of the engine. LoadScene clears every list, builds the scene
	/// through the BuildScene callback, then wakes the queued scripts. Each Frame sends Start and
	/// Update, steps coroutines, ticks animations, runs end-of-frame coroutines and due destroys,
	/// and loads any pending level. Scripts that ComponentAdded registers are awoken at once, or
	/// queued while a scene is being built. Message methods are found by reflection and cached per
	/// type and name.
	/// </summary>
	public class ClipEvent
	{
		public string When;
		public string Script;
		public float After;
		public bool Repeat;
		public string Method;
		public object Arg;

		public ClipEvent(string when, string script, float after, bool repeat, string method, object arg = null)
		{
			When = when;
			Script = script;
			After = after;
			Repeat = repeat;
			Method = method;
			Arg = arg;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal DateTime until;
		internal int yieldFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public static class Host
	{
		public static Action<string> BuildScene;
		public static bool QuitRequested;
		public static Vector3 MousePosition;
		public static readonly List<ClipEvent> ClipEvents = new List<ClipEvent>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> animated = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, DateTime>> destroys = new List<KeyValuePair<Object, DateTime>>();
		static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool building;
		static int frameCount;
		static DateTime lastFrame = DateTime.Now;
		internal static string pendingLevel;

		public static IEnumerable<GameObject> Objects
		{
			get { return objects.FindAll(o => !o.destroyed); }
		}

		// Immediate load: the old scene goes (with OnDestroy), the start builds the new one, then its scripts wake in creation order.
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			Application.loading = true;
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			animated.Clear();
			routines.Clear();
			destroys.Clear();
			awakeQueue.Clear();
			Application.levelName = name;
			Console.WriteLine("Scene: " + name);
			building = true;
			try
			{
				if (BuildScene != null)
					BuildScene(name);
			}
			catch (Exception e)
			{
				Report(e);
			}
			for (int i = 0; i < awakeQueue.Count; i++)
				Awake(awakeQueue[i]);
			awakeQueue.Clear();
			building = false;
			Application.loading = false;
		}

		public static void Frame()
		{
			frameCount++;
			DateTime now = DateTime.Now;
			float dt = (float)(now - lastFrame).TotalSeconds;
			lastFrame = now;
			keysDown.Clear();
			keysDown.UnionWith(pressed);
			pressed.Clear();

			// Start, once, before the first Update of each enabled script (also those a Start adds).
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled)
					{
						mb.started = true;
						again = true;
						Call(mb, "Start");
					}
			}
			// Frame sends only Start and Update; Unity also sends FixedUpdate and LateUpdate each
			// frame, and Frame never calls them.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enabled && !mb.destroyed)
					Call(mb, "Update");

			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.yieldFrame < frameCount && !(c.waitFor is WaitForEndOfFrame) && Ready(c))
					Step(c);

			foreach (Component a in animated.ToArray())
			{
				if (a.destroyed)
					continue;
				if (a is Animator animator)
					animator.Tick(dt);
				else
					((Animation)a).Tick(dt);
			}

			// End of frame.
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.waitFor is WaitForEndOfFrame)
				{
					c.waitFor = null;
					Step(c);
				}
			RunDestroys();
			keysDown.Clear();
			if (pendingLevel != null)
				LoadScene(pendingLevel);
		}

		// Frames in real time, about 30 a second.
		public static void RunFor(float seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end && !QuitRequested)
			{
				DateTime next = DateTime.Now.AddMilliseconds(33);
				Frame();
				if (next > end)
					next = end;
				TimeSpan rest = next - DateTime.Now;
				if (rest > TimeSpan.Zero)
					Thread.Sleep(rest);
			}
		}

		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		// Calls that method (any access, inherited) on every script of go that has it.
		public static void SendMessage(GameObject go, string method, object arg = null)
		{
			if (go == null)
				return;
			// A script with no method of that name is skipped silently here, while Unity's
			// SendMessage by default logs an error when no receiver is found.
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					Call(mb, method, arg, true);
		}

		// Live object by name, or by "A/B/C" path (from a root first, else from any object of the first name).
		public static GameObject FindPath(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			GameObject found = null;
			for (int pass = 0; pass < 2 && found == null; pass++)
				foreach (GameObject go in objects)
				{
					if (go.destroyed || go.name != parts[0] || (pass == 0 && parts.Length > 1 && (object)go.transform.parent != null))
						continue;
					Transform t = go.transform;
					for (int i = 1; i < parts.Length && t != null; i++)
						t = t.Child(parts[i]);
					if (t != null)
					{
						found = t.gameObject;
						break;
					}
				}
			return found;
		}

		internal static void ObjectCreated(GameObject go)
		{
			objects.Add(go);
		}

		// A component joined an object (AddComponent or Instantiate): scripts wake now, or when the scene being built is done.
		internal static void ComponentAdded(Component c)
		{
			if (c is Animator animator)
			{
				animator.Begin();
				animated.Add(c);
			}
			else if (c is Animation animation)
			{
				animation.Begin();
				animated.Add(c);
			}
			else if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (building)
					awakeQueue.Add(mb);
				else
					Awake(mb);
			}
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed)
				return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			destroys.Add(new KeyValuePair<Object, DateTime>(obj, DateTime.Now.AddSeconds(Math.Max(delay, 0f))));
		}

		static void RunDestroys()
		{
			DateTime now = DateTime.Now;
			var due = destroys.FindAll(d => d.Value <= now);
			destroys.RemoveAll(d => d.Value <= now);
			foreach (var d in due)
			{
				if (d.Key is GameObject go)
					DestroyNow(go);
				else if (d.Key is Component c && !(c is Transform) && !c.destroyed)
				{
					if (c is MonoBehaviour mb && mb.awoken)
						Call(mb, "OnDestroy");
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			if (due.Count > 0)
			{
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				animated.RemoveAll(a => a.destroyed);
			}
			routines.RemoveAll(r => r.done || r.owner.destroyed);
		}

		// The object, its children and all their components go; scripts get OnDestroy first.
		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					Call(mb, "OnDestroy");
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			if ((object)go.transform.parent != null && !go.transform.parent.destroyed)
				go.transform.Detach();
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			if (routine == null)
			{
				c.done = true;
				return c;
			}
			routines.Add(c);
			Step(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is WaitForSeconds)
				return DateTime.Now >= c.until;
			if (c.waitFor is Coroutine inner)
				return inner.done || inner.owner.destroyed;
			return true;
		}

		// Runs the coroutine to its next yield; a yielded enumerator runs nested, inside it.
		static void Step(Coroutine c)
		{
			c.waitFor = null;
			while (true)
			{
				if (c.owner.destroyed || c.owner.gameObject == null)
				{
					c.done = true;
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					c.done = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitFor = y;
				c.yieldFrame = frameCount;
				if (y is WaitForSeconds w)
					c.until = DateTime.Now.AddSeconds(w.seconds);
				return;
			}
		}

		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		// Methods of that name, whatever their access, the most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo[] found))
				return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
						list.Add(m);
			methods[key] = found = list.ToArray();
			return found;
		}

		static void Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			MethodInfo[] candidates = Methods(mb.GetType(), name);
			if (candidates.Length == 0)
				return;
			MethodInfo m = Array.Find(candidates, c => c.GetParameters().Length == (withArg && arg != null ? 1 : 0)) ?? candidates[0];
			try
			{
				object[] args = null;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					object a = arg;
					if (a != null && !pt.IsInstanceOfType(a))
						a = pt.IsEnum ? Enum.ToObject(pt, a) : Convert.ChangeType(a, pt);
					if (a == null && pt.IsValueType)
						a = Activator.CreateInstance(pt);
					args = new[] { a };
				}
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine)
					StartRoutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static void Report(Exception e)
		{
			Console.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message);
			if (e.StackTrace == null)
				return;
			int shown = 0;
			foreach (string line in e.StackTrace.Split('\n'))
				if (shown < 4 && !line.Contains("System.Reflection.") && !line.Contains("InvokeStub_"))
				{
					Console.WriteLine(line.TrimEnd());
					shown++;
				}
		}

		static Dictionary<string, List<ClipEvent>> eventsByWhen = new Dictionary<string, List<ClipEvent>>();
		static int eventsIndexed = -1;
		static readonly List<ClipEvent> noEvents = new List<ClipEvent>();

		internal static List<ClipEvent> EventsFor(string when)
		{
			if (eventsIndexed != ClipEvents.Count)
			{
				eventsByWhen = new Dictionary<string, List<ClipEvent>>();
				foreach (ClipEvent e in ClipEvents)
				{
					if (!eventsByWhen.TryGetValue(e.When, out List<ClipEvent> list))
						eventsByWhen[e.When] = list = new List<ClipEvent>();
					list.Add(e);
				}
				eventsIndexed = ClipEvents.Count;
			}
			return eventsByWhen.TryGetValue(when, out List<ClipEvent> found) ? found : noEvents;
		}

		// Whether go carries a component of that type name (or of a type derived from it); null matches any object;
		// "A-B" matches what carries an A but no B (a unit whose own clip lacks that event).
		internal static bool Carries(GameObject go, string script)
		{
			if (script == null)
				return true;
			int cut = script.IndexOf('-');
			if (cut > 0)
				return Carries(go, script.Substring(0, cut)) && !Carries(go, script.Substring(cut + 1));
			foreach (Component c in go.components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == script)
						return true;
			return false;
		}
	}
}
