// Stand-in for the Unity engine (UnityEngine): a plain host that runs the scripts for real, with the
// object tree, cloning, components and their messages (Awake, Start, Update, OnApplicationQuit,
// SendMessage), coroutines, timed Destroy, Resources, PlayerPrefs kept in a file and the level
// calls. No renderer, physics, audio device or editor: positions add up without rotation or scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_sName;
		internal bool m_bDestroyed;

		public virtual string name { get { return m_sName; } set { m_sName = value; } }

		internal virtual bool IsDestroyed { get { return m_bDestroyed; } }

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.IsDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if(IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Reference equality only; Unity's Equals also treats a destroyed object as equal to null,
		/// so here a destroyed object's Equals(null) is false.
		/// </summary>
		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original);
		}

		public static void Destroy(Object obj, float t = 0.0f)
		{
			// Unity destroys at the end of the current frame. Here a zero delay waits for the
			// destroy pass of a RunFrame, so an object destroyed outside a frame stays alive until
			// the next RunFrame.
			if(!ReferenceEquals(obj, null))
				Engine.s_lpDestroy.Add(new KeyValuePair<double, Object>(Engine.s_dTime + t, obj));
		}

		public static void DestroyObject(Object obj, float t = 0.0f)
		{
			Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.m_bKeep = true;
		}

		internal Object CloneMembers()
		{
			return (Object)MemberwiseClone();
		}
	}

	public sealed class GameObject : Object
	{
		internal bool m_bActive = true;
		// Set on a prefab's root: it is not in the scene, so Find, Start and Update never reach it.
		internal bool m_bPrefab;
		internal bool m_bKeep;
		internal List<Component> m_lpComponent = new List<Component>();

		public int layer;

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_gameObject = this;
			m_lpComponent.Add(transform);
			Engine.s_lpObject.Add(this);
		}

		public bool activeSelf { get { return m_bActive; } }

		public bool activeInHierarchy
		{
			get { return m_bActive && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InScene
		{
			get
			{
				Transform t = transform;
				while(!ReferenceEquals(t.parent, null))
					t = t.parent;
				return !m_bDestroyed && !t.gameObject.m_bPrefab;
			}
		}

		public void SetActive(bool value)
		{
			m_bActive = value;
			Engine.AwakeTree(this);
		}

		public T GetComponent<T>()
		{
			foreach(Component c in m_lpComponent)
			{
				if(c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return m_lpComponent.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.m_gameObject = this;
			m_lpComponent.Add(c);
			Engine.AwakeTree(this);
			return c;
		}

		/// <summary>
		/// With no receiving method nothing happens; Unity's default SendMessage logs an error when
		/// no component has the method.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(MonoBehaviour b in m_lpComponent.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value);
		}

		/// <summary>
		/// An active scene object by name, or by a path such as "000/BuyButton" ("/X" for a root);
		/// objects nearer the root come first.
		/// </summary>
		public static GameObject Find(string name)
		{
			bool bRoot = name.StartsWith("/");
			string[] asPart = name.Trim('/').Split('/');

			return Engine.s_lpObject.Where(go => go.InScene && go.activeInHierarchy && PathIs(go.transform, asPart, bRoot))
				.OrderBy(go => Depth(go.transform)).FirstOrDefault();
		}

		private static bool PathIs(Transform t, string[] asPart, bool bRoot)
		{
			for(int i = asPart.Length - 1; i >= 0; i--, t = t.parent)
			{
				if(ReferenceEquals(t, null) || t.name != asPart[i])
					return false;
			}
			return !bRoot || ReferenceEquals(t, null);
		}

		private static int Depth(Transform t)
		{
			int n = 0;
			for(; !ReferenceEquals(t.parent, null); t = t.parent)
				n++;
			return n;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		internal override bool IsDestroyed { get { return m_bDestroyed || m_gameObject.m_bDestroyed; } }

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			m_gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;

		/// <summary>
		/// Unity returns a Coroutine; this returns nothing. A routine started in Start or Update is
		/// queued to wake at the current time, so the coroutine pass of that same frame resumes it
		/// again. Any yielded value other than WaitForSeconds is treated as a one-frame wait.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(new Engine.Routine { m_pOwner = this, m_pEnum = routine });
		}
	}

	public class Transform : Component
	{
		private Transform m_pParent;
		private List<Transform> m_lpChild = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return ReferenceEquals(m_pParent, null) ? localPosition : m_pParent.position + localPosition; }
			set { localPosition = ReferenceEquals(m_pParent, null) ? value : value - m_pParent.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position, as the engine does.
		/// </summary>
		public Transform parent
		{
			get { return m_pParent; }
			set
			{
				Vector3 v = position;
				SetParent(value);
				position = v;
				Engine.AwakeTree(gameObject);
			}
		}

		internal void SetParent(Transform p)
		{
			if(!ReferenceEquals(m_pParent, null))
				m_pParent.m_lpChild.Remove(this);
			m_pParent = p;
			if(!ReferenceEquals(p, null))
				p.m_lpChild.Add(this);
		}

		public int childCount { get { return m_lpChild.Count; } }

		public Transform GetChild(int index)
		{
			return m_lpChild[index];
		}

		/// <summary>
		/// Matches only a direct child by exact name; Unity's FindChild also takes a path such as
		/// "a/b".
		/// </summary>
		public Transform FindChild(string name)
		{
			return m_lpChild.Find(t => t.name == name);
		}
	}

	public class Camera : Behaviour
	{
		// A plain linear mapping: the screen's centre is the world's origin, one unit a pixel.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return new Vector3(0.5f + position.x / Screen.width, 0.5f + position.y / Screen.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}
	}

	public class AudioClip : Object
	{
	}

	// A device stand-in: an active source prints what it plays.
	public class AudioSource : Behaviour
	{
		public float volume = 1.0f;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1.0f)
		{
			if(enabled && gameObject.activeInHierarchy)
				Debug.Log("AudioSource " + name + " plays " + clip.name + " at volume " + (volume * volumeScale).ToString(CultureInfo.InvariantCulture));
		}
	}

	public class WaitForSeconds
	{
		internal float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Random
	{
		private static System.Random s_pRandom = new System.Random();

		public static float Range(float min, float max)
		{
			// The result never reaches max, while Unity's float Range includes max.
			return min + (float)s_pRandom.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed true here; Unity gives true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Resources
	{
		private static Dictionary<string, GameObject> s_dicPrefab = new Dictionary<string, GameObject>();

		/// <summary>
		/// The prefab registered under the path, else a blank placeholder named after its last part.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject go;
			if(!s_dicPrefab.TryGetValue(path, out go))
			{
				go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				Register(path, go);
			}
			return go;
		}

		// The host's part: a prefab of the project, taken out of the scene.
		public static void Register(string path, GameObject prefab)
		{
			prefab.transform.SetParent(null);
			prefab.m_bPrefab = true;
			s_dicPrefab[path] = prefab;
		}

		internal static void Clear()
		{
			s_dicPrefab.Clear();
		}
	}

	public static class PlayerPrefs
	{
		private static string s_sPath = "PlayerPrefs.txt";
		private static Dictionary<string, object> s_dicValue;

		private static Dictionary<string, object> Values
		{
			get
			{
				if(null == s_dicValue)
				{
					s_dicValue = new Dictionary<string, object>();
					if(File.Exists(s_sPath))
					{
						foreach(string sLine in File.ReadAllLines(s_sPath))
						{
							string[] asPart = sLine.Split('\t');
							if(asPart[0] == "i")
								s_dicValue[asPart[1]] = int.Parse(asPart[2], CultureInfo.InvariantCulture);
							else if(asPart[0] == "f")
								s_dicValue[asPart[1]] = float.Parse(asPart[2], CultureInfo.InvariantCulture);
							else
								s_dicValue[asPart[1]] = asPart[2];
						}
					}
				}
				return s_dicValue;
			}
		}

		// The host's part: which file the saves live in; it is read on first use.
		public static void Load(string path)
		{
			s_sPath = path;
			s_dicValue = null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object o;
			return Values.TryGetValue(key, out o) && o is int ? (int)o : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0.0f)
		{
			object o;
			return Values.TryGetValue(key, out o) && o is float ? (float)o : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object o;
			return Values.TryGetValue(key, out o) && o is string ? (string)o : defaultValue;
		}

		public static void Save()
		{
			File.WriteAllLines(s_sPath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t"
				+ Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;

		/// <summary>
		/// Drops every scene object that is not kept with DontDestroyOnLoad; the host then builds the
		/// level's scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			// Unity loads a level at the next frame. Here the old scene objects are dropped at
			// once, and the name changes at once.
			loadedLevelName = name;
			foreach(GameObject go in Engine.s_lpObject.Where(go => go.InScene && ReferenceEquals(go.transform.parent, null) && !go.m_bKeep).ToList())
				Engine.DestroyNow(go);
		}

		public static void Quit()
		{
			foreach(MonoBehaviour b in Engine.Behaviours())
				Engine.Call(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The host's part: one frame of deltaTime seconds. Due Starts, then Updates, then due
		/// coroutines, then due destroys.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Engine.s_dTime += deltaTime;

			List<MonoBehaviour> lpBehaviour = Engine.Behaviours();
			foreach(MonoBehaviour b in lpBehaviour)
			{
				if(!b.m_bStarted && Engine.Runs(b))
				{
					b.m_bStarted = true;
					Engine.Call(b, "Start", null);
				}
			}
			foreach(MonoBehaviour b in lpBehaviour)
			{
				if(Engine.Runs(b))
					Engine.Call(b, "Update", null);
			}
			foreach(Engine.Routine r in Engine.s_lpRoutine.ToList())
			{
				if(r.m_dWake <= Engine.s_dTime + 1e-6)
				{
					Engine.s_lpRoutine.Remove(r);
					if(!r.m_pOwner.IsDestroyed && r.m_pOwner.gameObject.activeInHierarchy)
						Engine.Step(r);
				}
			}
			foreach(KeyValuePair<double, Object> p in Engine.s_lpDestroy.ToList())
			{
				if(p.Key <= Engine.s_dTime + 1e-6)
				{
					Engine.s_lpDestroy.Remove(p);
					Engine.DestroyNow(p.Value);
				}
			}
		}

		/// <summary>
		/// The host's part: an empty world, kept objects, prefabs and the ad service's state too.
		/// </summary>
		public static void Unload()
		{
			foreach(GameObject go in Engine.s_lpObject.ToList())
				Engine.DestroyNow(go);
			Engine.s_lpRoutine.Clear();
			Engine.s_lpDestroy.Clear();
			Engine.s_dTime = 0;
			Resources.Clear();
			UnityEngine.Advertisements.Advertisement.Reset();
		}
	}

	internal static class Engine
	{
		internal class Routine
		{
			internal MonoBehaviour m_pOwner;
			internal IEnumerator m_pEnum;
			internal double m_dWake;
		}

		internal static List<GameObject> s_lpObject = new List<GameObject>();
		internal static List<KeyValuePair<double, Object>> s_lpDestroy = new List<KeyValuePair<double, Object>>();
		internal static List<Routine> s_lpRoutine = new List<Routine>();
		internal static double s_dTime;

		internal static List<MonoBehaviour> Behaviours()
		{
			return s_lpObject.Where(go => go.InScene && go.activeInHierarchy)
				.SelectMany(go => go.m_lpComponent.OfType<MonoBehaviour>()).ToList();
		}

		internal static bool Runs(MonoBehaviour b)
		{
			return !b.IsDestroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Calls a method of the behaviour by name, private or not; a method of one parameter gets
		/// the value.
		/// </summary>
		internal static void Call(MonoBehaviour b, string sMethod, object value)
		{
			for(Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == sMethod && mi.GetParameters().Length <= 1);
				if(null != m)
				{
					try
					{
						m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
					}
					catch(TargetInvocationException e)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}

		/// <summary>
		/// Awake for each behaviour of an active scene object that has not had it yet.
		/// </summary>
		internal static void AwakeTree(GameObject go)
		{
			if(!go.InScene || !go.activeInHierarchy)
				return;
			foreach(MonoBehaviour b in go.m_lpComponent.OfType<MonoBehaviour>().ToList())
			{
				if(!b.m_bAwoken)
				{
					b.m_bAwoken = true;
					Call(b, "Awake", null);
				}
			}
			for(int i = 0; i < go.transform.childCount; i++)
				AwakeTree(go.transform.GetChild(i).gameObject);
		}

		internal static void Step(Routine r)
		{
			if(!r.m_pEnum.MoveNext())
				return;
			WaitForSeconds w = r.m_pEnum.Current as WaitForSeconds;
			r.m_dWake = s_dTime + (null == w ? 0 : w.m_fSeconds);
			s_lpRoutine.Add(r);
		}

		internal static void DestroyNow(Object obj)
		{
			if(ReferenceEquals(obj, null) || obj.IsDestroyed)
				return;
			GameObject go = obj as GameObject;
			if(null == (object)go)
			{
				obj.m_bDestroyed = true;
				((Component)obj).gameObject.m_lpComponent.Remove((Component)obj);
				return;
			}
			go.transform.SetParent(null);
			MarkDestroyed(go);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_bDestroyed = true;
			s_lpObject.Remove(go);
			for(int i = 0; i < go.transform.childCount; i++)
				MarkDestroyed(go.transform.GetChild(i).gameObject);
		}

		/// <summary>
		/// Copies a GameObject (or a component's object) with its children and components; each
		/// reference inside the copied tree points at the copy. Awake runs on the active copies.
		/// </summary>
		internal static Object Clone(Object original)
		{
			Component pComponent = original as Component;
			GameObject goSource = null == (object)pComponent ? (GameObject)original : pComponent.gameObject;

			Dictionary<Object, Object> dicMap = new Dictionary<Object, Object>();
			GameObject goCopy = CloneTree(goSource, dicMap);
			goCopy.name = goSource.name + "(Clone)";

			foreach(Object o in dicMap.Values.ToList())
			{
				if(o is Component && !(o is Transform))
					Remap(o, dicMap);
			}
			AwakeTree(goCopy);

			return null == (object)pComponent ? goCopy : dicMap[pComponent];
		}

		private static GameObject CloneTree(GameObject goSource, Dictionary<Object, Object> dicMap)
		{
			GameObject go = new GameObject(goSource.name);
			go.layer = goSource.layer;
			go.m_bActive = goSource.m_bActive;
			go.transform.localPosition = goSource.transform.localPosition;
			go.transform.localEulerAngles = goSource.transform.localEulerAngles;
			go.transform.localScale = goSource.transform.localScale;
			dicMap[goSource] = go;
			dicMap[goSource.transform] = go.transform;

			foreach(Component c in goSource.m_lpComponent)
			{
				if(c is Transform)
					continue;
				// Unity's Instantiate copies serialized fields and rebuilds lists. This copies
				// every field memberwise, so a List field stays shared with the original and its
				// references are not remapped; only arrays get a fresh copy.
				Component pCopy = (Component)c.CloneMembers();
				pCopy.m_gameObject = go;
				MonoBehaviour b = pCopy as MonoBehaviour;
				if(null != (object)b)
				{
					b.m_bAwoken = false;
					b.m_bStarted = false;
				}
				go.m_lpComponent.Add(pCopy);
				dicMap[c] = pCopy;
			}
			for(int i = 0; i < goSource.transform.childCount; i++)
				CloneTree(goSource.transform.GetChild(i).gameObject, dicMap).transform.SetParent(go.transform);
			return go;
		}

		private static void Remap(Object o, Dictionary<Object, Object> dicMap)
		{
			for(Type t = o.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(o);
					Object pRef = value as Object;
					Array pArray = value as Array;
					if(null != (object)pRef && dicMap.ContainsKey(pRef))
						f.SetValue(o, dicMap[pRef]);
					else if(null != pArray)
					{
						pArray = (Array)pArray.Clone();
						for(int i = 0; i < pArray.Length; i++)
						{
							Object pItem = pArray.GetValue(i) as Object;
							if(null != (object)pItem && dicMap.ContainsKey(pItem))
								pArray.SetValue(dicMap[pItem], i);
						}
						f.SetValue(o, pArray);
					}
				}
			}
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 one { get { return new Vector2(1, 1); } }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0)
		{
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 one { get { return new Vector4(1, 1, 1, 1); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1.0f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}
}
