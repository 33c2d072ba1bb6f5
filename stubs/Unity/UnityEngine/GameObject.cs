// Stand-in for the Unity engine's GameObject: name, active flags, components, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene, placeholder, live;
		internal Prefab.Layout layout;
		readonly Transform trans;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			inScene = live = scene;
			if (scene) Player.objects.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not in the project's
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (trans.parentT is null || trans.parentT.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Refresh();
		}

		// Brings Awake/OnEnable/OnDisable up to date with this subtree's active state.
		internal void Refresh()
		{
			if (destroyed) return;
			bool now = inScene && activeInHierarchy;
			if (now != live)
			{
				live = now;
				if (!now) Coroutine.Stop(c => c.owner.go == this);
			}
			foreach (Component c in components.ToArray()) c.Refresh();
			foreach (Transform t in trans.children.ToArray()) t.go.Refresh();
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		internal void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform t in trans.children) t.go.Collect(list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (placeholder) Prefab.Fill(c);
			c.Refresh();
			return c;
		}

		// On a placeholder a missing component is added (not a UIPlayTween: the scripts add their own where none is).
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			// Unity's GetComponent never adds anything; here a placeholder object gets the missing
			// component through AddComponent, so its Awake and OnEnable also run if the object is
			// live.
			return placeholder && !type.IsAbstract && type != typeof(UIPlayTween) ? AddComponent(type) : null;
		}

		public Component GetComponent(string type)
		{
			Type t = Prefab.FindType(type);
			return t == null ? null : GetComponent(t);
		}

		public T[] GetComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			if (found.Length > 0) return found[0];
			// Unity returns null when no child has T; on a placeholder this adds T to this object
			// itself, not to a child.
			return placeholder && !typeof(T).IsAbstract ? AddComponent<T>() : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var list = new List<T>();
			Gather(list, includeInactive);
			return list.ToArray();
		}

		void Gather<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in trans.children) child.go.Gather(list, includeInactive);
		}

		// Every script on the object with the method gets it, private methods too; no receiver is no error.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) b.Call(methodName, value, true);
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			SendMessage(methodName, value);
			foreach (Transform child in trans.children.ToArray()) child.go.BroadcastMessage(methodName, value);
		}

		// Active objects only; "A/B" is B under a parent A, "/A" a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in Player.objects.ToArray())
				if (g.live && Matches(g.trans, parts, parts.Length - 1, name.StartsWith("/"))) return g;
			return null;
		}

		static bool Matches(Transform t, string[] parts, int i, bool rooted)
		{
			if (t is null || t.go.name != parts[i]) return false;
			return i == 0 ? !rooted || t.parentT is null : Matches(t.parentT, parts, i - 1, rooted);
		}
	}
}
