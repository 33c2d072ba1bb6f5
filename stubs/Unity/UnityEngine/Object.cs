// Stand-in for the Unity engine's Object: names, destroyed objects equal to null, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !(exists is null) && !exists.destroyed; }

		public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Objects go at the end of the frame, GameObjects with their children.
		public static void Destroy(Object obj) { if (obj) Player.QueueDestroy(obj); }

		public static void DestroyImmediate(Object obj) { if (obj) Player.DestroyNow(obj); }

		// Clones the hierarchy of a GameObject (or of a component's GameObject) with what Unity serializes
		// of each component; references to objects inside the original point to their clones.
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go is null)
			{
				// Anything that is neither a GameObject nor a Component gets a shallow
				// MemberwiseClone here, so its reference fields stay shared; Unity deep-copies
				// what it serializes, and throws an ArgumentException for a null original where
				// this line throws a NullReferenceException.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var components = new List<Component>();
			GameObject clone = CloneTree(go, null, map, components);
			clone.name = go.name + "(Clone)";
			foreach (Component c in components) CopyFields(c, map[c], c.GetType(), map);
			Player.Activate(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> components)
		{
			GameObject g = new GameObject(source.name, false) { active = source.active, placeholder = source.placeholder, layout = source.layout, tag = source.tag };
			Transform from = source.transform, to = g.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.localEulerAngles = from.localEulerAngles;
			to.Attach(parent);
			map[source] = g;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				components.Add(c);
			}
			foreach (Transform child in from.children) CloneTree(child.gameObject, to, map, components);
			return g;
		}

		// The engine's own bookkeeping is not copied; other fields keep what the copy's own initializers give them.
		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), map));
			}
		}

		// Public or [SerializeField], not [NonSerialized] nor readonly, of a type Unity serializes.
		internal static bool Serialized(FieldInfo f)
		{
			// Private auto-property backing fields have no SerializeField, so a Collider's enabled
			// flag is not copied and a clone's collider starts enabled; Unity's Instantiate keeps
			// the original's enabled state.
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType, true);
		}

		// Plain values, Unity's structs and objects, [Serializable] classes of the scripts, and arrays and lists of these.
		static bool Serializable(Type t, bool list)
		{
			if (list && (t.IsArray && t.GetArrayRank() == 1 || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
				return Serializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], false);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Assembly == typeof(Object).Assembly
				|| t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value is null || value is string || value.GetType().IsValueType) return value;
			// Through the map, an instance of a serializable class that is reached twice, or that
			// refers back to itself, stays one shared instance in the copy; Unity's serializer
			// writes out each reference as its own separate copy.
			if (map.TryGetValue(value, out object done)) return done;
			if (value is Object) return value;
			Type t = value.GetType();
			if (value is Array a && a.Rank == 1)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object e in (IList)value) copy.Add(CopyValue(e, map));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && t.Assembly != typeof(object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[value] = copy;
				CopyFields(value, copy, t, map);
				return copy;
			}
			return value;
		}
	}
}
