// Stand-in for the Unity engine (Animator, Animation, AnimationState): keeps parameters and speed, and plays the start's clip events (Host.ClipEvents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The time one clip has played, and which of its events have fired.
	class ClipClock
	{
		public readonly string When;
		public float Time;
		public bool Stopped;
		public readonly Dictionary<ClipEvent, int> Fired = new Dictionary<ClipEvent, int>();

		public ClipClock(string when)
		{
			When = when;
		}

		// Sends every event of this clip that is due; false when the object has gone.
		public bool Advance(Component owner, float dt)
		{
			Time += dt;
			foreach (ClipEvent e in Host.EventsFor(When))
			{
				if (!Host.Carries(owner.gameObject, e.Script))
					continue;
				Fired.TryGetValue(e, out int n);
				bool due = e.Repeat && e.After > 0f ? Time >= e.After * (n + 1) : n == 0 && Time >= e.After;
				if (!due)
					continue;
				Fired[e] = n + 1;
				Host.SendMessage(owner.gameObject, e.Method, e.Arg);
				if (owner.destroyed || owner.gameObject == null)
					return false;
				if (Stopped)
					return true;
			}
			return true;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<ClipClock> clocks = new List<ClipClock>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { SetParameter(name, value); }
		public void SetInteger(string name, int value) { SetParameter(name, value); }

		public bool GetBool(string name)
		{
			return parameters.TryGetValue(name, out object v) && v is bool b && b;
		}

		// A new trigger restarts its events.
		public void SetTrigger(string name)
		{
			Restart("trigger:" + name);
		}

		static string Text(object v)
		{
			return v is bool b ? (b ? "true" : "false") : v.ToString();
		}

		string Current(string name, object like)
		{
			if (parameters.TryGetValue(name, out object v))
				return Text(v);
			return like is bool ? "false" : "0";
		}

		// The clip of "name=value" plays from the moment the parameter takes that value; the same value again changes nothing.
		void SetParameter(string name, object value)
		{
			string old = Current(name, value);
			parameters[name] = value;
			string now = Text(value);
			if (old == now)
				return;
			Stop(name + "=" + old);
			Restart(name + "=" + now);
		}

		void Stop(string when)
		{
			foreach (ClipClock c in clocks)
				if (c.When == when)
					c.Stopped = true;
			clocks.RemoveAll(c => c.When == when);
		}

		void Restart(string when)
		{
			Stop(when);
			clocks.Add(new ClipClock(when));
		}

		// A new (or copied) animator plays its default clip ("default") and is in the state its parameters give, from now.
		internal void Begin()
		{
			clocks = new List<ClipClock> { new ClipClock("default") };
			foreach (ClipEvent e in Host.ClipEvents)
			{
				int eq = e.When.IndexOf('=');
				if (eq <= 0 || e.When.StartsWith("trigger:") || e.When.StartsWith("clip:"))
					continue;
				string name = e.When.Substring(0, eq), value = e.When.Substring(eq + 1);
				object like = value == "true" || value == "false" ? (object)false : 0;
				if (Current(name, like) == value && !clocks.Exists(c => c.When == e.When))
					clocks.Add(new ClipClock(e.When));
			}
		}

		internal void Tick(float dt)
		{
			if (!enabled)
				return;
			foreach (ClipClock c in clocks.ToArray())
				if (!c.Stopped && !c.Advance(this, dt * speed))
					return;
		}

		internal string Describe()
		{
			var parts = new List<string>();
			foreach (KeyValuePair<string, object> p in parameters)
				parts.Add(p.Key + "=" + Text(p.Value));
			return string.Join(" ", parts);
		}
	}

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string clip;
		ClipClock clock;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
					states[name] = s = new AnimationState();
				return s;
			}
		}

		// Plays the default clip.
		public bool Play()
		{
			Stop();
			clip = "";
			clock = new ClipClock("play");
			return true;
		}

		// Plays that clip from its start, stopping any other.
		public bool Play(string name)
		{
			Stop();
			clip = name;
			clock = new ClipClock("clip:" + name);
			return true;
		}

		public void Stop()
		{
			if (clock != null)
				clock.Stopped = true;
			clip = null;
			clock = null;
		}

		// A clip counts as playing for its first second.
		public bool isPlaying { get { return clock != null && clock.Time < 1f; } }

		public bool IsPlaying(string name)
		{
			return isPlaying && clip == name;
		}

		internal void Begin()
		{
			states = new Dictionary<string, AnimationState>();
			clip = null;
			clock = null;
		}

		internal void Tick(float dt)
		{
			if (!enabled || clock == null)
				return;
			float s = clip == "" ? 1f : this[clip].speed;
			clock.Advance(this, dt * s);
		}

		internal string Describe()
		{
			return clock == null ? "" : (clip == "" ? "(default)" : clip) + (isPlaying ? " playing" : " played");
		}
	}
}
