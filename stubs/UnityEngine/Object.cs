// Stand-in for the Unity engine (UnityEngine.Object): fake-null comparison, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed flag makes an object compare equal to null, Destroy only queues the work for
	/// Host, and Instantiate clones a whole object tree before Host wakes its scripts.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// As Unity: a destroyed object equals null.
		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return destroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Host.QueueDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Host.QueueDestroy(obj, t);
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		// Copies the whole object tree and its components; fields that point inside the tree point
		// at the copies; the copy is a root object named "Name(Clone)"; then its scripts wake up.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null)
				return original.MemberwiseCopy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var added = new List<Component>();
			GameObject copy = CloneTree(source, null, map, added);
			copy.name = source.name + "(Clone)";
			Transform t = copy.transform;
			t.localPosition = position ?? source.transform.position;
			t.localRotation = rotation ?? source.transform.rotation;
			foreach (Component c in added)
				RemapFields(c, map);
			foreach (Component c in added)
				Host.ComponentAdded(c);
			return (Object)map[original];
		}

		internal Object MemberwiseCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			return o;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> added)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.CopyLocal(st, parent);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				// Every field is copied, private and unserializable ones included, while Unity's
				// Instantiate copies only serialized fields and leaves the others at their initial
				// values.
				Component n = (Component)c.MemberwiseCopy();
				n.Attach(go);
				go.components.Add(n);
				map[c] = n;
				added.Add(n);
			}
			foreach (Transform child in st.children)
				if (!child.destroyed)
					CloneTree(child.gameObject, t, map, added);
			return go;
		}

		static void RemapFields(Component c, Dictionary<object, object> map)
		{
			for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				if (type == typeof(Behaviour) || type == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null)
						continue;
					if (v is Object)
					{
						if (map.TryGetValue(v, out object m))
							f.SetValue(c, m);
					}
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						if (copy.Rank == 1)
							for (int i = 0; i < copy.Length; i++)
								if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object m))
									copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < copy.Count; i++)
							if (copy[i] is Object e && map.TryGetValue(e, out object m))
								copy[i] = m;
						f.SetValue(c, copy);
					}
					else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
					{
						f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
					}
				}
			}
		}
	}
}
