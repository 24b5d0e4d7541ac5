// Stand-in for the Unity engine (UnityEngine.GameObject): name, transform, components, Find with blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each object keeps its components in a list that starts with its own Transform; lookups skip
	/// destroyed components, and each new component is reported to Host, which wakes scripts and
	/// starts animations.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.Attach(this);
			components.Add(ownTransform);
			Host.ObjectCreated(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Live object by name or "A/B" path; a name no live object has gives a blank placeholder.
		public static GameObject Find(string name)
		{
			GameObject go = Host.FindPath(name);
			if (go != null)
				return go;
			if (name == "Main Camera")
				return Camera.main.gameObject;
			string[] parts = name.Trim('/').Split('/');
			// Unity returns null for an unknown name; this stub instead makes a new root object
			// named after the last path part, so "HUD/Score" gives an object named "Score".
			return new GameObject(parts[parts.Length - 1]);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (c is TextMesh && Own(typeof(Renderer)) == null)
				AddComponent(typeof(MeshRenderer));
			Host.ComponentAdded(c);
			return c;
		}

		internal Component Own(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// The engine components a scene part may lack: asking for one adds a blank one. Game scripts are never made up.
		static readonly Type[] blankTypes =
		{
			typeof(Camera), typeof(SpriteRenderer), typeof(MeshRenderer), typeof(TextMesh), typeof(Animator), typeof(Animation),
			typeof(AudioSource), typeof(BoxCollider2D), typeof(CircleCollider2D), typeof(PolygonCollider2D), typeof(ParticleSystem)
		};

		internal Component Blank(Type type)
		{
			if (destroyed)
				return null;
			if (type == typeof(Renderer))
				type = typeof(SpriteRenderer);
			else if (type == typeof(Collider2D))
				type = typeof(BoxCollider2D);
			if (Array.IndexOf(blankTypes, type) < 0)
				return null;
			return AddComponent(type);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return Own(type) ?? Blank(type);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed)
					for (Type t = c.GetType(); t != null; t = t.BaseType)
						if (t.Name == type)
							return c;
			Type engineType = typeof(GameObject).Assembly.GetType("UnityEngine." + type);
			return engineType == null ? null : Blank(engineType);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		// This object first, then its children depth first; none of an engine type adds a blank one here.
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(list);
			if (list.Count == 0 && Blank(typeof(T)) is T t)
				list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		void Collect<T>(List<T> list)
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					list.Add(t);
			foreach (Transform child in ownTransform.children)
				if (!child.destroyed)
					child.gameObject.Collect(list);
		}

		public override string ToString()
		{
			return name + " (UnityEngine.GameObject)";
		}
	}
}
