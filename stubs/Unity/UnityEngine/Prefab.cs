// Stand-in for the Unity editor's prefabs, which are not written: a placeholder object from a prefab file
// (scripts on the first line, `FIELD N` list sizes after, for the scripts on it and below it, `inactive NAME...` children saved
// inactive, `FIELD = NAME` a reference field's child named NAME, or at the path NAME, `pos NAME X Y` a child's local position,
// `anchor NAME SIDE` a child kept at a side of the screen by a UIAnchor) that makes missing children and components on demand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Prefab
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly HashSet<Type> filling = new HashSet<Type>();
		static readonly char[] separators = { ' ', ',', '\t' };
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// What a prefab file says beyond its scripts, shared by the placeholder objects made from it.
		internal sealed class Layout
		{
			internal readonly Dictionary<string, int> sizes = new Dictionary<string, int>();        // FIELD N
			internal readonly HashSet<string> inactive = new HashSet<string>();                      // inactive NAME...
			internal readonly Dictionary<string, string> paths = new Dictionary<string, string>();  // FIELD = PATH
			internal readonly Dictionary<string, Vector3> places = new Dictionary<string, Vector3>(); // pos NAME X Y
			internal readonly Dictionary<string, UIAnchor.Side> anchors = new Dictionary<string, UIAnchor.Side>(); // anchor NAME SIDE
		}

		// The loaded prefab is kept out of the scene: its scripts wake only in its clones.
		internal static GameObject Load(string file, string name)
		{
			string[] lines = File.ReadAllLines(file);
			var layout = new Layout();
			for (int i = 1; i < lines.Length; i++)
			{
				string[] parts = lines[i].Split(separators, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2 && int.TryParse(parts[1], out int n)) layout.sizes[parts[0]] = n;
				else if (parts.Length > 1 && parts[0] == "inactive") for (int k = 1; k < parts.Length; k++) layout.inactive.Add(parts[k]);
				else if (parts.Length == 3 && parts[1] == "=") layout.paths[parts[0]] = parts[2];
				else if (parts.Length == 4 && parts[0] == "pos")
					layout.places[parts[1]] = new Vector3(float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture), 0f);
				else if (parts.Length == 3 && parts[0] == "anchor") layout.anchors[parts[1]] = Enum.Parse<UIAnchor.Side>(parts[2]);
			}
			var root = new GameObject(name, false) { placeholder = true, layout = layout };
			if (lines.Length > 0)
				foreach (string script in lines[0].Split(separators, StringSplitOptions.RemoveEmptyEntries))
				{
					Type t = FindType(script);
					if (t == null) Debug.LogError("The script " + script + " named in " + file + " is missing!");
					else root.AddComponent(t);
				}
			return root;
		}

		static IList Elements(GameObject owner, Type listType, string field, int n)
		{
			Type e = listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];
			IList list = listType.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(listType);
			for (int i = 0; i < n; i++)
			{
				object v = Element(owner, e, field + i);
				if (listType.IsArray) list[i] = v;
				else list.Add(v);
			}
			return list;
		}

		// A GameObject or component reference is a placeholder child named after the field.
		static object Element(GameObject owner, Type type, string name)
		{
			if (type == typeof(string)) return "";
			if (type.IsValueType) return Activator.CreateInstance(type);
			if (type == typeof(GameObject)) return Child(owner, name);
			if (typeof(Component).IsAssignableFrom(type)) return Child(owner, name).GetComponent(type);
			return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
		}

		internal static GameObject Child(GameObject parent, string name)
		{
			int slash = name.LastIndexOf('/');
			if (slash > 0) return Child(Child(parent, name.Substring(0, slash)), name.Substring(slash + 1));
			foreach (Transform t in parent.transform.children) if (t.go.name == name) return t.go;
			var g = new GameObject(name, parent.inScene) { placeholder = true, layout = parent.layout };
			g.active = parent.layout == null || !parent.layout.inactive.Contains(name);
			g.transform.Attach(parent.transform);
			if (parent.layout != null && parent.layout.places.TryGetValue(name, out Vector3 place)) g.transform.localPosition = place;
			g.Refresh();
			if (parent.layout != null && parent.layout.anchors.TryGetValue(name, out UIAnchor.Side side)) g.AddComponent<UIAnchor>().side = side;
			return g;
		}

		// A reference field's placeholder child is named after the field, or NAME where a `FIELD = NAME` line says so.
		static string ChildName(GameObject owner, string field)
		{
			return owner.layout != null && owner.layout.paths.TryGetValue(field, out string path) ? path : field;
		}

		// A script added to a placeholder gets its empty serialized fields filled as the editor would have:
		// references with placeholder children, lists and arrays empty, strings "". The engine's and NGUI's
		// own components are left alone; a field of a script type being filled stays null.
		internal static void Fill(Component c)
		{
			Type type = c.GetType();
			if (type.Assembly == typeof(Prefab).Assembly || !filling.Add(type)) return;
			try
			{
				for (Type t = type; t.Assembly != typeof(Prefab).Assembly; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
					{
						if (!Object.Serialized(f)) continue;
						Type ft = f.FieldType;
						object v = f.GetValue(c);
						if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
						{
							if (!(v as Object) && !filling.Contains(ft)) f.SetValue(c, Element(c.go, ft, ChildName(c.go, f.Name)));
						}
						else if (v == null && ft == typeof(string)) f.SetValue(c, "");
						else if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						{
							int n = 0;
							bool sized = c.go.layout != null && c.go.layout.sizes.TryGetValue(f.Name, out n);
							if (v == null || sized && ((IList)v).Count == 0) f.SetValue(c, Elements(c.go, ft, f.Name, n));
						}
					}
			}
			finally { filling.Remove(type); }
		}

		// A component type by its simple name, in every loaded assembly (and those they reference).
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] all;
					try { all = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { all = e.Types; }
					foreach (Type t in all)
						if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
				}
				if (pass == 0)
					foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
						foreach (AssemblyName r in a.GetReferencedAssemblies())
							if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard" && r.Name != "mscorlib")
								try { Assembly.Load(r); } catch (Exception) { }
			}
			return null;
		}
	}
}
