// Stand-in for the Unity engine: the host's side of it (not a Unity API). It runs frames,
// takes touches and typed text, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly HashSet<Type> displayTypes = new HashSet<Type> { typeof(GUIText), typeof(GUITexture), typeof(TextMesh), typeof(SpriteRenderer), typeof(Animator) };
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Exceptions thrown by scripts, as Unity's console shows them.
		public static readonly List<string> errors = new List<string>();

		// Empties the scene and the input: a fresh start of the program.
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			errors.Clear();
			Input.clear();
		}

		// A prefab: a template outside the scene, which Find never returns and whose scripts never run.
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { isPrefab = true };
		}

		// One frame: Awake/Start as due, Update, OnGUI, then the destroys.
		public static void Frame()
		{
			List<MonoBehaviour> live = behaviours();
			foreach (MonoBehaviour b in live)
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				b.awake();
				if (!b.started) { b.started = true; message(b, "Start"); }
			}
			// uGUI's event system: a touch on an active Button runs its onClick
			if (Input.GetMouseButtonDown(0))
			{
				foreach (MonoBehaviour b in live)
				{
					if (b is UI.Button button && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && under(b.gameObject)) button.onClick.Invoke();
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) message(b, "Update");
			}
			GUI.fields.Clear();
			foreach (MonoBehaviour b in behaviours())
			{
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) message(b, "OnGUI");
			}
			foreach (Object o in destroyQueue.ToArray()) destroy(o);
			destroyQueue.Clear();
			Input.nextFrame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		// Runs frames until what the screen shows has not changed for a while and something can be
		// touched (at most limit frames).
		public static void Settle(int quiet = 120, int limit = 5000)
		{
			string last = null;
			int same = 0;
			for (int i = 0; i < limit && same < quiet; i += 10)
			{
				Frames(10);
				List<string> touchables = Touchables();
				string now = string.Join("\n", Texts()) + "|" + string.Join(",", touchables);
				same = now == last && touchables.Count > 0 ? same + 10 : 0;
				last = now;
			}
		}

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
			{
				if (!o.inScene) continue;
				foreach (Component c in o.components.ToArray())
				{
					if (c is MonoBehaviour b) list.Add(b);
				}
			}
			return list;
		}

		static void destroy(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is GameObject g)
			{
				objects.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform child in g.transform.children.ToArray()) destroy(child.gameObject);
				g.transform.parent?.children.Remove(g.transform);
			}
			else if (o is Transform t)
			{
				destroy(t.gameObject);
			}
		}

		internal static void message(Component c, string name)
		{
			if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
			{
				m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[(c.GetType(), name)] = m;
			}
			if (m != null) call(c, m, null);
		}

		internal static void call(Component c, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				string text = inner.GetType().Name + ": " + inner.Message + " (" + c.GetType().Name + "." + m.Name + ")\n" + inner.StackTrace;
				errors.Add(text);
				Console.Error.WriteLine(text);
			}
		}

		// The touch of a player: the mouse at that point, the button down for the next frame.
		public static void Touch(float x, float y)
		{
			Input.press(new Vector3(x, y, 0));
		}

		// Touches the active object of that name (as Touchables names it) at the centre of what can be touched on it.
		public static bool Touch(string name)
		{
			foreach (KeyValuePair<string, GameObject> pair in touchables())
			{
				if (pair.Key != name) continue;
				Vector2 point = touchPoint(pair.Value).Value;
				Touch(point.x, point.y);
				return true;
			}
			return false;
		}

		// Text typed on the keyboard, taken by the next GUI.TextField.
		public static void TypeText(string text)
		{
			Input.typed += text;
		}

		static Vector2? touchPoint(GameObject o)
		{
			if (o == null) return null;
			BoxCollider2D box = o.GetComponent<BoxCollider2D>();
			if (box != null && box.enabled) return box.center();
			GUITexture tex = o.GetComponent<GUITexture>();
			if (tex != null && tex.pixelInset.width > 0)
			{
				telretia2D(out float sx, out float sy);
				return new Vector2(tex.pixelInset.x + tex.pixelInset.width / 2 + sx, tex.pixelInset.y + tex.pixelInset.height / 2 + sy);
			}
			return null;
		}

		// Whether the touch lies in the object's GUITexture rect (placed as touchPoint places it).
		static bool under(GameObject o)
		{
			GUITexture tex = o.GetComponent<GUITexture>();
			if (tex == null) return false;
			telretia2D(out float sx, out float sy);
			Vector3 m = Input.mousePosition;
			Rect r = tex.pixelInset;
			return m.x - sx >= r.x && m.x - sx <= r.x + r.width && m.y - sy >= r.y && m.y - sy <= r.y + r.height;
		}

		static void telretia2D(out float spaceWidth, out float spaceHeight)
		{
			spaceWidth = 0;
			spaceHeight = 0;
			Camera cam = Camera.main;
			if (cam == null) return;
			foreach (Component c in cam.gameObject.components)
			{
				FieldInfo w = c.GetType().GetField("spaceWidth"), h = c.GetType().GetField("spaceHeight");
				if (w != null && h != null) { spaceWidth = (float)w.GetValue(c); spaceHeight = (float)h.GetValue(c); }
			}
		}

		// The names of the active objects that a touch can reach; where a name stands twice, with ":" and the button's id.
		public static List<string> Touchables()
		{
			return touchables().Select(p => p.Key).ToList();
		}

		static List<KeyValuePair<string, GameObject>> touchables()
		{
			List<GameObject> list = active().Where(o => touchPoint(o) != null).ToList();
			List<KeyValuePair<string, GameObject>> keys = new List<KeyValuePair<string, GameObject>>();
			foreach (GameObject o in list)
			{
				string key = o.name;
				if (list.Count(x => x.name == o.name) > 1)
				{
					object id = o.components.Select(c => c.GetType().GetField("buttonid")?.GetValue(c)).FirstOrDefault(v => v != null);
					key += ":" + (id ?? list.Where(x => x.name == o.name).ToList().IndexOf(o));
				}
				if (!keys.Any(k => k.Key == key)) keys.Add(new KeyValuePair<string, GameObject>(key, o));
			}
			return keys;
		}

		// The texts on screen, in scene order; the same text drawn again at the same place shows once (a child that
		// the scene lacks has no place of its own, so each of its texts shows).
		public static List<string> Texts()
		{
			List<string> texts = new List<string>();
			HashSet<string> drawn = new HashSet<string>();
			foreach (GameObject o in active())
			{
				foreach (Component c in o.components)
				{
					string t = (c as TextMesh)?.text ?? (c as GUIText)?.text;
					Vector2 offset = (c as GUIText)?.pixelOffset ?? new Vector2();
					Vector3 p = o.transform.position;
					if (!string.IsNullOrWhiteSpace(t) && (o.isBlank || drawn.Add(p.x + "," + p.y + "," + offset.x + "," + offset.y + ":" + t))) texts.Add(t);
				}
			}
			texts.AddRange(GUI.fields);
			return texts;
		}

		static IEnumerable<GameObject> active()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject o in objects)
			{
				if (o.transform.parent == null) walk(o, list);
			}
			return list;
		}

		static void walk(GameObject o, List<GameObject> list)
		{
			if (!o.activeInHierarchy) return;
			list.Add(o);
			foreach (Transform child in o.transform.children) walk(child.gameObject, list);
		}
	}
}
