// Stand-in for the Unity engine (UnityEngine), with only what the game's scripts, the start and
// the tests call. No renderer and no real physics: Engine runs the frames, calls the scripts'
// message methods, moves each Rigidbody by its velocity and casts rays against box colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    public virtual string name { get; set; }

    /// <summary>
    /// Unity copies the original's components and children. This stub makes a new object with only
    /// a Transform, keeps the name plus (Clone), the layer and the position, and ignores the
    /// rotation.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      GameObject copy = new GameObject(original.name + "(Clone)");
      copy.layer = ((GameObject)original).layer;
      copy.transform.position = position;
      return copy;
    }
  }

  public class GameObject : Object {
    public int layer;
    public bool active = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name) {
      this.name = name;
      Engine.objects.Add(this);
      AddComponent<Transform>();
    }

    public Transform transform { get { return GetComponent<Transform>(); } }
    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

    public T AddComponent<T>() where T : Component, new() {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      Engine.Call(component, "Awake", null);
      return component;
    }

    public T GetComponent<T>() where T : Component {
      foreach (Component component in components)
        if (component is T) return (T)component;
      return null;
    }

    /// <summary>
    /// A method name that no component has is skipped silently here, whereas Unity logs an error
    /// that the message has no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null) {
      foreach (Component component in components.ToArray()) Engine.Call(component, methodName, value);
    }

    /// <summary>
    /// Inactive objects are found here too, unlike Unity, whose Find returns only active ones.
    /// </summary>
    public static GameObject Find(string name) {
      return Engine.objects.Find(o => o.name == name);
    }
  }

  public class Component : Object {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
  }

  public class MonoBehaviour : Component {
    internal bool started;

    public void StartCoroutine(IEnumerator routine) {
      Engine.Begin(this, null, routine);
    }

    public void StartCoroutine(string methodName) {
      Engine.Begin(this, methodName, (IEnumerator)Engine.Method(this, methodName).Invoke(this, null));
    }

    public void StopCoroutine(string methodName) {
      Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
    }

    public static void print(object message) {
      Console.WriteLine(message);
    }
  }

  public class Transform : Component { public Vector3 position; }
  public class Rigidbody : Component { public Vector3 velocity, angularVelocity; }
  /// <summary>A box of this size around its transform's position.</summary>
  public class Collider : Component { public Vector3 size; }
  public class Collision {}

  public class AudioSource : Component {
    /// <summary>
    /// Prints the object's name instead of playing a clip.
    /// </summary>
    public void Play() { Console.WriteLine("sound: " + name); }
  }

  public static class AudioListener { public static float volume = 1; }

  public class Texture : Object {}
  public class Texture2D : Texture {}

  public class Material : Object {
    Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
    public Texture GetTexture(string propertyName) { return textures[propertyName]; }
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    public void Normalize() { float m = magnitude; this = m > 1e-5f ? this * (1 / m) : zero; }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
  }

  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
  }

  public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

  public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  }

  public struct Rect {}

  public struct LayerMask {
    public int value;
    public static implicit operator int(LayerMask mask) { return mask.value; }
    public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
  }

  public static class Time { public static float timeScale = 1, deltaTime, realtimeSinceStartup; }
  public static class Screen { public static int width, height; }

  public enum TouchPhase { Began, Moved }
  public struct Touch { public TouchPhase phase; public Vector2 position; public int fingerId; }

  public static class Input {
    public static Touch[] touches = new Touch[0];
    public static int touchCount { get { return touches.Length; } }
  }

  public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
  }

  public struct RaycastHit { public Vector3 point; }

  /// <summary>A top-down orthographic camera over the table: screen x is world x, screen y world z.</summary>
  public class Camera : Component {
    public static Camera mainCamera;
    public float orthographicSize;

    public Ray ScreenPointToRay(Vector3 position) {
      float scale = orthographicSize * 2 / Screen.height;
      Vector3 c = transform.position;
      return new Ray(new Vector3(c.x + (position.x - Screen.width / 2f) * scale, c.y, c.z + (position.y - Screen.height / 2f) * scale), new Vector3(0, -1, 0));
    }
  }

  public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
      return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
    }

    /// <summary>The nearest hit within the distance on a collider whose layer is in the mask.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
      hit = new RaycastHit();
      bool found = false;
      direction.Normalize();
      if (direction.magnitude == 0) return false;
      foreach (GameObject o in Engine.objects) {
        Collider box = o.GetComponent<Collider>();
        if (box == null || (layerMask & 1 << o.layer) == 0) continue;
        float near = 0, far = distance;
        for (int i = 0; i < 3; i++) {
          float low = o.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
          if (direction[i] == 0) {
            if (origin[i] < low || origin[i] > high) far = -1;
            continue;
          }
          float a = (low - origin[i]) / direction[i], b = (high - origin[i]) / direction[i];
          near = Math.Max(near, Math.Min(a, b));
          far = Math.Min(far, Math.Max(a, b));
        }
        if (near <= far) {
          distance = near;
          hit.point = origin + direction * near;
          found = true;
        }
      }
      return found;
    }
  }

  public static class Random {
    static System.Random random = new System.Random();
    /// <summary>
    /// Never returns max, unlike Unity's float Range, which includes both ends.
    /// </summary>
    public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
  }

  public class WaitForSeconds {
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  /// <summary>
  /// The host's frame loop, driven by a number of seconds: Start before a component's first
  /// Update, FixedUpdate in steps of scaled time each followed by moving the rigidbodies, Update,
  /// then the coroutines.
  /// </summary>
  public static class Engine {
    public const float Frame = 0.02f, Step = 0.01f;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Routine> routines = new List<Routine>();
    static double time, steps;
    static int frame;

    internal class Routine {
      public MonoBehaviour owner;
      public string name;
      public IEnumerator body;
      public int frame;
      public double until;
    }

    /// <summary>An empty world, as at the start of a scene.</summary>
    public static void Reset() {
      objects.Clear();
      routines.Clear();
      time = steps = 0;
      Time.timeScale = 1;
      Time.realtimeSinceStartup = 0;
      Input.touches = new Touch[0];
      AudioListener.volume = 1;
    }

    /// <summary>Fingers 0, 1, ... down at these screen points; none lifts them all.</summary>
    public static void SetTouches(params Vector2[] positions) {
      Touch[] touches = new Touch[positions.Length];
      for (int i = 0; i < touches.Length; i++) {
        touches[i].fingerId = i;
        touches[i].position = positions[i];
        touches[i].phase = i < Input.touches.Length ? TouchPhase.Moved : TouchPhase.Began;
      }
      Input.touches = touches;
    }

    public static void Run(float seconds) {
      for (int n = (int)Math.Round(seconds / Frame); n > 0; n--) {
        frame++;
        Time.realtimeSinceStartup += Frame;
        foreach (MonoBehaviour b in Behaviours()) {
          if (!b.started) {
            b.started = true;
            Call(b, "Start", null);
          }
        }
        // Fixed steps are 0.01 s of scaled time, half of Unity's default 0.02. Time.deltaTime
        // inside FixedUpdate still holds the last frame's value rather than the fixed step.
        for (steps += Frame * Time.timeScale; steps >= Step; steps -= Step) {
          foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate", null);
          foreach (GameObject o in objects.ToArray()) {
            if (o.rigidbody != null) o.transform.position += o.rigidbody.velocity * Step;
          }
        }
        Time.deltaTime = Frame * Time.timeScale;
        time += Time.deltaTime;
        foreach (MonoBehaviour b in Behaviours()) Call(b, "Update", null);
        foreach (Routine r in routines.ToArray()) {
          if (routines.Contains(r) && r.frame < frame && time >= r.until && !Next(r)) routines.Remove(r);
        }
        // A held finger turns Moved after its first frame even when it stays still, where Unity
        // would report Stationary. Lifting a finger gives no Ended phase here.
        for (int i = 0; i < Input.touches.Length; i++) Input.touches[i].phase = TouchPhase.Moved;
      }
    }

    static List<MonoBehaviour> Behaviours() {
      List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
      foreach (GameObject o in objects.ToArray()) {
        foreach (Component c in o.components) {
          if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
        }
      }
      return behaviours;
    }

    internal static MethodInfo Method(object target, string name) {
      return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    internal static void Call(Component target, string name, object value) {
      MethodInfo m = Method(target, name);
      if (m != null) m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
    }

    /// <summary>Runs a coroutine to its first yield; it goes on in later frames.</summary>
    internal static void Begin(MonoBehaviour owner, string name, IEnumerator body) {
      Routine r = new Routine { owner = owner, name = name, body = body };
      if (Next(r)) routines.Add(r);
    }

    static bool Next(Routine r) {
      if (!r.body.MoveNext()) return false;
      WaitForSeconds wait = r.body.Current as WaitForSeconds;
      r.frame = frame;
      // A small allowance, so that a wait of whole frames does not take one frame more.
      r.until = wait == null ? 0 : time + wait.seconds - 1e-4;
      return true;
    }
  }
}
