/*
 * Fills a component's unset serialized fields with placeholder objects named by each field's path,
 * for example buttons.next. Fill walks the target's own fields and recurses into nested
 * serializable classes. Each placeholder that has a transform is recorded in a shared
 * path-to-transform map, and its parenting is queued. The queued parenting runs only once every
 * field has been filled, so a parent is found whichever field comes first. Panel, Button and Label
 * also build these objects when called on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Fills a component's unset serialized fields as a scene file would, with blank placeholders named by
	/// their field path (buttons.next, panels.win, labels.levelName). Placeholders go under the object
	/// that Parents names for their path, else under the given root.
	/// </summary>
	public static class Wire
	{
		public static T Fill<T>(T target, Transform root, Dictionary<string, string> parents = null, params string[] skip) where T : class
		{
			var made = new Dictionary<string, Transform>();
			var pending = new List<Action>();
			// Parenting waits for pending: if it ran here, a parent whose field comes later would
			// not yet be in made, and the child would go under root.
			Fill(target, "", root, parents ?? new Dictionary<string, string>(), skip, made, pending);
			foreach (Action place in pending) place();
			return target;
		}

		static void Fill(object target, string prefix, Transform root, Dictionary<string, string> parents, string[] skip,
			Dictionary<string, Transform> made, List<Action> pending)
		{
			// Climbs the base types but stops at UnityEngine's own classes and object, so only
			// fields declared by game code are touched; DeclaredOnly makes each level list only
			// its own fields.
			for (Type type = target.GetType(); type != null && type.Assembly != typeof(UnityEngine.Object).Assembly && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					string path = prefix + f.Name;
					// Skip entries are matched against full dotted paths, such as "buttons.next",
					// not bare field names.
					if (skip.Contains(path)) continue;
					object value = f.GetValue(target);
					Type ft = f.FieldType;
					if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
					{
						// The Unity bool test treats a destroyed object as unset, so it gets
						// replaced as well.
						if (value is UnityEngine.Object o && o) continue;
						UnityEngine.Object made1 = Placeholder(ft, path);
						if (made1 == null) continue;
						f.SetValue(target, made1);
						Transform t = made1 is GameObject g ? g.transform : (made1 as Component)?.transform;
						// Sprite and AudioClip placeholders have no transform, so they are neither
						// recorded nor parented.
						if (t == null) continue;
						made[path] = t;
						pending.Add(() =>
						{
							string p;
							// With parents {"buttons.next": "panels.win"}, next goes under the
							// panels.win object made in this call. A parent path that was skipped,
							// already set, or has no transform falls back to root.
							t.SetParent(parents.TryGetValue(path, out p) && made.ContainsKey(p) ? made[p] : root, false);
						});
					}
					else if (ft.IsClass && ft != typeof(string) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute)))
					{
						// Activator needs a parameterless constructor; a nested object that
						// already exists is filled in place.
						if (value == null) { value = Activator.CreateInstance(ft); f.SetValue(target, value); }
						Fill(value, path + ".", root, parents, skip, made, pending);
					}
				}
		}

		static UnityEngine.Object Placeholder(Type type, string path)
		{
			if (type == typeof(GameObject)) return Panel(path);
			if (type == typeof(Button)) return Button(path);
			if (type == typeof(Text)) return Label(path, "");
			if (type == typeof(Image)) return new GameObject(path, typeof(RectTransform)).AddComponent<Image>();
			if (type == typeof(Sprite)) return Sprite.Create(path);
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			return null;
		}

		public static GameObject Panel(string name, Transform parent = null)
		{
			var g = new GameObject(name, typeof(RectTransform));
			g.AddComponent<CanvasGroup>();
			g.AddComponent<GAui>();
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		public static Button Button(string name, Transform parent = null)
		{
			var g = new GameObject(name, typeof(RectTransform));
			g.AddComponent<Image>().sprite = Sprite.Create(name);
			Button b = g.AddComponent<Button>();
			// Every placeholder button gets an empty child label named "Text".
			Label("Text", "").transform.SetParent(g.transform, false);
			if (parent != null) g.transform.SetParent(parent, false);
			return b;
		}

		public static Text Label(string name, string text, Transform parent = null)
		{
			var g = new GameObject(name, typeof(RectTransform));
			Text t = g.AddComponent<Text>();
			t.text = text;
			if (parent != null) g.transform.SetParent(parent, false);
			return t;
		}
	}
}
