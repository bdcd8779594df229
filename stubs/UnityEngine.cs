// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, plus the
// player loop (PlayerLoop) that Unity itself runs: Awake, Start, Update, coroutines and clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
  public class Object
  {
    internal static List<GameObject> all = new List<GameObject>();

    public virtual string name { get; set; }

    /// <summary>
    /// Unlike Unity, which copies the object with all its components and children, this stub makes
    /// a new empty object named with "(Clone)" that keeps only the position and the original's
    /// size.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      GameObject from = original as GameObject;
      GameObject copy = new GameObject(from.name + "(Clone)");
      copy.transform.position = position;
      ((RectTransform)copy.transform).sizeDelta = ((RectTransform)from.transform).sizeDelta;
      return copy as T;
    }

    /// <summary>
    /// Unity destroys the object at the end of the frame. This stub at once detaches it and drops
    /// it and every child from the search list, while its scripts stay in the player loop.
    /// </summary>
    public static void Destroy(Object obj)
    {
      GameObject go = obj as GameObject;
      if (go == null || !all.Contains(go))
        return;
      go.transform.SetParent(null);
      foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
        all.Remove(t.gameObject);
    }

    /// <summary>
    /// Unlike Unity, which skips inactive objects, this stub also returns inactive ones, so tests
    /// can find hidden screens.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object
    {
      return all.FindAll(o => o is T).ConvertAll(o => (T)(Object)o).ToArray();
    }
  }

  public class GameObject : Object
  {
    private readonly List<Component> components = new List<Component>();
    private bool active = true;
    public Transform transform;

    public GameObject(string name)
    {
      this.name = name;
      transform = AddComponent<RectTransform>();
      all.Add(this);
    }

    public bool activeSelf { get { return active; } }

    public bool activeInHierarchy
    {
      get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
      active = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      // Unity calls Awake inside AddComponent on an active object. This stub leaves Awake and
      // Start to the next Frame.
      if (component is MonoBehaviour behaviour)
        PlayerLoop.behaviours.Add(behaviour);
      return component;
    }

    public T GetComponent<T>()
    {
      foreach (Component component in components)
        if (component is T found)
          return found;
      return default(T);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;

    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine)
    {
      PlayerLoop.Resume(routine);
    }
  }

  public class Transform : Component
  {
    private Transform parentTransform;
    private readonly List<Transform> children = new List<Transform>();
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent { get { return parentTransform; } }

    public int childCount { get { return children.Count; } }

    public Transform GetChild(int index)
    {
      return children[index];
    }

    public void SetParent(Transform newParent)
    {
      parentTransform?.children.Remove(this);
      parentTransform = newParent;
      newParent?.children.Add(this);
    }

    public int GetSiblingIndex()
    {
      return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
    }

    public void SetSiblingIndex(int index)
    {
      if (parentTransform == null)
        return;
      parentTransform.children.Remove(this);
      parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
    }

    public void SetAsLastSibling()
    {
      SetSiblingIndex(int.MaxValue);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
      List<T> found = new List<T>();
      collect(found, includeInactive);
      return found.ToArray();
    }

    private void collect<T>(List<T> found, bool includeInactive)
    {
      if (!includeInactive && !gameObject.activeInHierarchy)
        return;
      T component = GetComponent<T>();
      if (component != null)
        found.Add(component);
      foreach (Transform child in children)
        child.collect(found, includeInactive);
    }
  }

  public class RectTransform : Transform
  {
    public Vector2 sizeDelta, anchoredPosition, offsetMin, offsetMax;
  }

  public class Sprite : Object
  {
  }

  public class AudioSource : Behaviour
  {
    public bool isPlaying;

    public void Play()
    {
      isPlaying = true;
      // Unity reports isPlaying until the clip ends. Here it is true only until the next Frame
      // clears it.
      PlayerLoop.playing.Add(this);
      Debug.Log("Sound: " + name);
    }
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color white { get { return new Color(1, 1, 1); } }

    public override string ToString()
    {
      return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }
  }

  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }
  }

  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }
  }

  public struct Quaternion
  {
    public static Quaternion identity { get { return new Quaternion(); } }
  }

  public class WaitForSeconds
  {
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
      this.seconds = seconds;
    }
  }

  public static class Debug
  {
    public static void Log(object message)
    {
      Console.WriteLine(message);
    }
  }

  // Saved in playerprefs.json in the working directory: ints as numbers, strings as strings.
  public static class PlayerPrefs
  {
    private const string file = "playerprefs.json";
    private static Dictionary<string, object> prefs;
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private static Dictionary<string, object> load()
    {
      if (prefs != null)
        return prefs;
      prefs = new Dictionary<string, object>();
      if (File.Exists(file))
        foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
          prefs[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
      return prefs;
    }

    private static void set(string key, object value)
    {
      load()[key] = value;
      // Unlike Unity, which keeps changes in memory until Save or quit, every set here rewrites
      // the file at once.
      File.WriteAllText(file, JsonSerializer.Serialize(prefs, options));
    }

    public static int GetInt(string key)
    {
      return load().TryGetValue(key, out object value) && value is int number ? number : 0;
    }

    public static string GetString(string key)
    {
      return load().TryGetValue(key, out object value) && value is string text ? text : string.Empty;
    }

    public static void SetInt(string key, int value)
    {
      set(key, value);
    }

    public static void SetString(string key, string value)
    {
      set(key, value);
    }

    public static void DeleteKey(string key)
    {
      load().Remove(key);
      File.WriteAllText(file, JsonSerializer.Serialize(prefs, options));
    }

    public static void DeleteAll()
    {
      load().Clear();
      File.WriteAllText(file, "{}");
    }
  }

  public static class JsonUtility
  {
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static string ToJson(object obj)
    {
      return JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    public static T FromJson<T>(string json)
    {
      return JsonSerializer.Deserialize<T>(json, options);
    }
  }

  // What Unity does each frame: Awake and Start once per script, Update, then the coroutines that are due,
  // on a simulated clock. The example and the tests drive it; Click is a player's tap on a named object.
  public static class PlayerLoop
  {
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<AudioSource> playing = new List<AudioSource>();
    private static List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>>();
    public static float time;

    public static void Reset()
    {
      Object.all.Clear();
      behaviours.Clear();
      waiting.Clear();
      time = 0;
    }

    internal static void Resume(IEnumerator routine)
    {
      if (!routine.MoveNext())
        return;
      // A yield other than WaitForSeconds is due at once. So a coroutine started in Awake, Start
      // or Update goes on in that same Frame, where Unity would wait for the next one.
      float delay = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
      waiting.Add(new KeyValuePair<float, IEnumerator>(time + delay, routine));
    }

    public static void Frame(float deltaTime = 0.1f)
    {
      time += deltaTime;
      foreach (AudioSource source in playing)
        source.isPlaying = false;
      playing.Clear();
      foreach (MonoBehaviour behaviour in behaviours.ToArray())
        if (!behaviour.awoken)
        {
          behaviour.awoken = true;
          call(behaviour, "Awake");
        }
      foreach (MonoBehaviour behaviour in behaviours.ToArray())
        if (!behaviour.started)
        {
          behaviour.started = true;
          call(behaviour, "Start");
        }
      // Unlike Unity, Update runs here on every script, even a disabled one or one on an inactive
      // object.
      foreach (MonoBehaviour behaviour in behaviours.ToArray())
        call(behaviour, "Update");
      List<KeyValuePair<float, IEnumerator>> due = waiting.FindAll(w => w.Key <= time);
      waiting.RemoveAll(w => w.Key <= time);
      foreach (KeyValuePair<float, IEnumerator> routine in due)
        Resume(routine.Value);
    }

    public static void Run(float seconds)
    {
      for (float end = time + seconds; time < end - 0.001f;)
        Frame();
    }

    // Taps the first shown object of that name: selects it and calls its Button's listeners.
    public static bool Click(string name)
    {
      GameObject target = Object.all.Find(o => o.name == name && o.activeInHierarchy);
      UI.Button button = target?.GetComponent<UI.Button>();
      if (button == null || !button.enabled)
        return false;
      EventSystems.EventSystem.current.currentSelectedGameObject = target;
      button.onClick.Invoke();
      return true;
    }

    private static void call(MonoBehaviour behaviour, string method)
    {
      MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
      info?.Invoke(behaviour, null);
    }
  }
}

namespace UnityEngine.Events
{
  public class UnityEvent
  {
    private readonly List<Action> listeners = new List<Action>();

    public void AddListener(Action call)
    {
      listeners.Add(call);
    }

    public void Invoke()
    {
      foreach (Action call in listeners.ToArray())
        call();
    }
  }
}

namespace UnityEngine.UI
{
  public class Image : Behaviour
  {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class Text : Behaviour
  {
    public string text = string.Empty;
  }

  public class Button : Behaviour
  {
    public Events.UnityEvent onClick = new Events.UnityEvent();
  }

  public class ScrollRect : Behaviour
  {
    public float horizontalNormalizedPosition;
  }

  public class Slider : Behaviour
  {
  }
}

namespace UnityEngine.EventSystems
{
  public class EventSystem : Behaviour
  {
    public static EventSystem current = new EventSystem();
    public GameObject currentSelectedGameObject;
  }
}
