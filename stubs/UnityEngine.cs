// Stand-in for the Unity engine (namespace UnityEngine), which is not here: only the types and members
// that src/, stubs/ and example/ call. It renders nothing. Engine, which Unity does not have, runs the
// frames, holds the loaded scene and keeps what is drawn as text for the example to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal double destroyAt = double.NaN;

        // A destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b) => !a ? !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
        internal Object Copy() => (Object)MemberwiseClone();

        // Several calls: the first time wins.
        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj || !double.IsNaN(obj.destroyAt)) return;
            obj.destroyAt = Engine.now + t;
            Engine.doomed.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here: a component original fails this cast, whereas
            // Unity's Instantiate clones the component's whole object and returns the copied
            // component.
            var clone = ((GameObject)(Object)original).Clone(map, null);
            // Fields that refer inside the original point at the clone's counterparts.
            foreach (var copy in map.Values.OfType<Component>())
                for (var type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(copy) is Object target && map.TryGetValue(target, out var mapped))
                            field.SetValue(copy, mapped);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Awake(clone);
            return (T)(Object)clone;
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.components.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
            AddComponent<Transform>();
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Activating or deactivating sends no OnEnable or OnDisable, unlike Unity, which sends
        /// them.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) Engine.Awake(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            if (component is Transform t)
            {
                // A RectTransform takes the place of the plain Transform.
                if (transform != null) { components.Remove(transform); Engine.components.Remove(transform); }
                transform = t;
            }
            components.Add(component);
            Engine.components.Add(component);
            if (!Engine.building && activeInHierarchy) Engine.Awake(this);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent, transform);
            foreach (var component in components.Where(c => c != transform))
            {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is Behaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                Engine.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform) child.gameObject.Clone(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Start(new Engine.Routine { owner = this, steps = routine });

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeAfter(methodName, time));

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// There is no scale, so a parent's scale never affects positions, unlike Unity's
        /// Transform.
        /// </summary>
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (p, r) = (position, rotation);
                SetParent(value, this);
                (position, rotation) = (p, r);
            }
        }

        internal void SetParent(Transform value, Transform local)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            (localPosition, localRotation) = (local.localPosition, local.localRotation);
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    // An axis-aligned box at its object's world position.
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        Vector3 Min => transform.position + center - size * 0.5f;
        Vector3 Max => transform.position + center + size * 0.5f;

        internal bool Overlaps(Collider other)
        {
            for (int k = 0; k < 3; k++)
                if (Min[k] > other.Max[k] || other.Min[k] > Max[k]) return false;
            return true;
        }

        internal bool Hit(Ray ray, out float distance)
        {
            // Because near starts at 0, a ray whose origin lies inside a box hits it at distance
            // 0. Unity's Physics.Raycast does not detect colliders that contain the ray's origin.
            float near = 0, far = float.MaxValue;
            for (int k = 0; k < 3; k++)
            {
                float a = (Min[k] - ray.origin[k]) / ray.direction[k], b = (Max[k] - ray.origin[k]) / ray.direction[k];
                if (float.IsNaN(a) || float.IsNaN(b)) continue;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.MaxValue;
            foreach (var c in Engine.components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy))
                if (c.Hit(ray, out var d) && d < nearest)
                    (nearest, hit) = (d, new RaycastHit { point = ray.origin + ray.direction * d, collider = c });
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is fixed at 60 degrees, whereas Unity's fieldOfView is a property that
        /// can be set and defaults to 60.
        /// </summary>
        const float fieldOfView = 60;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 point)
        {
            float k = (float)Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f);
            var local = new Vector3((point.x - Screen.width / 2f) * k, (point.y - Screen.height / 2f) * k, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed, whereas Unity reports the real size of the window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Animator : Behaviour
    {
        public string trigger;
        /// <summary>
        /// Only the last trigger name is stored, and it stays set. In Unity, SetTrigger sets a
        /// parameter on the animator's controller that a transition consumes.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
    }

    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds times timeScale, whereas Unity measures each
        /// frame's real duration.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
    }

    public static class PlayerPrefs
    {
        // The stand-in's addition: the saved values, kept in memory for the run, for the example to print.
        public static readonly SortedDictionary<string, int> Saved = new SortedDictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => Saved.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Saved[key] = value;
        public static void DeleteKey(string key) => Saved.Remove(key);
        public static void DeleteAll() => Saved.Clear();
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public enum KeyCode { H }

    public static class Input
    {
        static readonly HashSet<object> pressed = new HashSet<object>();
        public static Vector3 mousePosition;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        // The stand-in's addition beside Unity's read-only API: the example presses a button or key
        // for the next frame.
        public static void Press(object buttonOrKey) => pressed.Add(buttonOrKey);
        internal static void Release() => pressed.Clear();
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) => Engine.Drawn.Add($"Debug.DrawLine {start} {end} {color}");
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        static void Draw(string what) => Engine.Drawn.Add($"Gizmos.{what} {color}");
        public static void DrawLine(Vector3 from, Vector3 to) => Draw($"DrawLine {from} {to}");
        public static void DrawSphere(Vector3 center, float radius) => Draw($"DrawSphere {center} {radius}");
        public static void DrawWireSphere(Vector3 center, float radius) => Draw($"DrawWireSphere {center} {radius}");
        public static void DrawCube(Vector3 center, Vector3 size) => Draw($"DrawCube {center} {size}");
        public static void DrawWireCube(Vector3 center, Vector3 size) => Draw($"DrawWireCube {center} {size}");
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Engine.Drawn.Add($"GUI.Label {position} {style.alignment}: {text}");
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor { UpperCenter }

    public class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    // Not Unity's: runs the frames of the loaded scene, in the order its objects were made.
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<string> Drawn = new List<string>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static double now;
        internal static bool building;
        internal static int scene, frame;
        internal static int? nextScene;
        internal static AsyncOperation loading;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double wake;
            public int frame;
        }

        // Swaps in the scene: the old one's objects are destroyed, statics stay.
        public static void Load(int index)
        {
            foreach (var o in Objects.ToArray()) Kill(o);
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            (scene, nextScene, loading) = (index, null, null);
            building = true;
            Scenes[index]();
            building = false;
            foreach (var o in Objects.ToArray())
                if (o.activeInHierarchy) Awake(o);
        }

        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            Drawn.Clear();
            Starts();
            // Each frame runs exactly one FixedUpdate, whereas Unity runs as many physics steps as
            // elapsed time calls for, which may be none or several.
            Send("FixedUpdate");
            Triggers();
            Starts();
            Send("Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && now + 1e-6 >= r.wake) Step(r);
            }
            Send("LateUpdate");
            Send("OnGUI");
            Send("OnDrawGizmos");
            foreach (var o in doomed.ToArray())
                if (o.destroyAt <= now + 1e-6) { doomed.Remove(o); Kill(o); }
            Input.Release();
            // An async load's progress rises a step a frame to 0.9, then the scene loads.
            if (loading != null)
            {
                if (loading.progress >= 0.9f) (nextScene, loading.isDone, loading) = (loading.scene, true, null);
                else loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
            }
            if (nextScene is int next)
            {
                nextScene = null;
                Load(next);
            }
        }

        static Behaviour[] Live() => components.OfType<Behaviour>().Where(b => b.gameObject.activeInHierarchy).ToArray();

        static void Starts()
        {
            foreach (var b in Live())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        static void Send(string message)
        {
            foreach (var b in Live())
                if (b.enabled && b.gameObject.activeInHierarchy && b.started) Call(b, message);
        }

        // Calls the message on the scripts of an active object, as Unity does by name.
        public static void Send(GameObject target, string message, object argument = null)
        {
            if (!target.activeInHierarchy) return;
            foreach (var b in target.components.OfType<Behaviour>().ToArray())
                Call(b, message, argument);
        }

        internal static void Call(Behaviour b, string name, params object[] arguments)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : arguments); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awake(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Awake(child.gameObject);
        }

        internal static void Start(Routine r)
        {
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            r.wake = now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = frame;
        }

        static void Triggers()
        {
            var colliders = components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy).ToArray();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // A pair needs only one trigger between them, with no Rigidbody;
                    // OnTriggerEnter is never sent. Unity needs a Rigidbody on one of the two and
                    // sends OnTriggerEnter on first contact.
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    overlapping.Add((a, b));
                    Send(a.gameObject, "OnTriggerStay", b);
                    Send(b.gameObject, "OnTriggerStay", a);
                }
            foreach (var (a, b) in touching.Where(p => !overlapping.Contains(p)))
            {
                Send(a.gameObject, "OnTriggerExit", b);
                Send(b.gameObject, "OnTriggerExit", a);
            }
            touching = overlapping;
        }

        /// <summary>
        /// Destroying an object sends no OnDestroy or OnDisable, unlike Unity, which sends both.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) Kill(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (var c in go.components) Kill(c);
                Objects.Remove(go);
            }
            else components.Remove((Component)o);
        }
    }
}
