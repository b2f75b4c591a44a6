// Stand-in for the Unity engine: the members the game's scripts call, run frame by frame by Engine.Step; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Spawn(Copy(original, parent));

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.transform.position = position;
            return Engine.Spawn(copy);
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.forward = original.transform.forward;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // Makes a shallow copy, so list and array fields stay shared with the original and
                // references to its own objects are not redirected. Unity instead copies
                // serialized fields and points references inside the copied hierarchy at the
                // copies.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                    behaviour.routines = new List<(IEnumerator, double)>();
                }
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));

        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add(target);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Engine.Enable(this, value);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                Engine.Wake(behaviour, true);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>
    /// There is no enabled flag here, so a behaviour stops only when its GameObject is inactive or
    /// it is destroyed; Unity can disable a single component.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<(IEnumerator routine, double resume)> routines = new List<(IEnumerator, double)>();

        /// <summary>
        /// Returns nothing here, whereas Unity returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        /// <summary>
        /// Kept exactly as set, neither normalised nor tied to a rotation, whereas Unity derives
        /// forward from the rotation and returns a unit vector.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Adds only the parent's position, whereas Unity also applies the parents' rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// keeps localPosition, so the child moves with its new parent
        public void SetParent(Transform parent)
        {
            // Unity's SetParent(parent) instead keeps the world position and changes the local
            // one.
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    /// The frame loop and scene that Unity would run; Step and NewScene are for the host.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        internal static readonly HashSet<Object> kept = new HashSet<Object>();
        static readonly HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
        internal static double time;

        public static IEnumerable<GameObject> Objects => objects;

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(Live))
            {
                // Runs once per Step with the frame's own deltaTime, whereas Unity runs
                // FixedUpdate on a fixed timestep, zero or more times a frame.
                Send(behaviour, "FixedUpdate");
            }
            foreach (var behaviour in behaviours.Where(Live))
            {
                Send(behaviour, "Update");
            }
            foreach (var behaviour in Behaviours())
            {
                // Entries due now include a routine started earlier in this same Step. So a yield
                // return null from Start or Update resumes before the frame ends, whereas Unity
                // waits for the next frame.
                foreach (var routine in behaviour.routines.ToList().Where(r => time >= r.resume))
                {
                    if (behaviour.routines.Remove(routine))
                    {
                        Run(behaviour, routine.routine);
                    }
                }
            }
            foreach (var animator in Behaviours().OfType<Animator>())
            {
                animator.Advance(deltaTime);
            }
            // Trigger checks run after Update and coroutines, whereas Unity sends OnTriggerEnter
            // during its physics step, before Update.
            Triggers();
            foreach (var due in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove(due);
                if (due.target is GameObject gameObject)
                {
                    gameObject.transform.SetParent(null);
                    Drop(gameObject);
                }
                else if (due.target is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            Input.keysDown.Clear();
        }

        /// destroys every object that DontDestroyOnLoad did not keep
        public static void NewScene()
        {
            foreach (var root in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
            {
                Drop(root);
            }
            destroys.Clear();
            touching.Clear();
        }

        static void Drop(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ForEach(t => Drop(t.gameObject));
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        internal static List<SphereCollider> Colliders() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()).ToList();

        static void Triggers()
        {
            var colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Any overlapping pair with at least one trigger raises OnTriggerEnter on both
                    // objects, with no Rigidbody needed as Unity requires. OnTriggerStay and
                    // OnTriggerExit are never sent.
                    if (!(a.isTrigger || b.isTrigger) || !Physics.Overlap(a, b))
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        SendAll(a.gameObject, "OnTriggerEnter", b);
                        SendAll(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
        }

        internal static GameObject Spawn(GameObject copy)
        {
            if (copy.activeInHierarchy)
            {
                Enable(copy, true);
            }
            return copy;
        }

        internal static void Enable(GameObject gameObject, bool on)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Wake(behaviour, on);
            }
            foreach (var child in gameObject.transform.children.Where(t => t.gameObject.active).ToList())
            {
                Enable(child.gameObject, on);
            }
        }

        internal static void Wake(MonoBehaviour behaviour, bool on)
        {
            if (on && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (!on)
            {
                behaviour.routines.Clear();
            }
            Send(behaviour, on ? "OnEnable" : "OnDisable");
        }

        internal static void Run(MonoBehaviour behaviour, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Only WaitForSeconds delays a routine; any other yielded value counts as no wait.
                // Unity would instead run a yielded IEnumerator as a nested coroutine first.
                behaviour.routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void SendAll(GameObject gameObject, string method, params object[] args)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, method, args);
            }
        }

        static void Send(Component target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, whereas Unity saves PlayerPrefs across
        /// runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public enum KeyCode
    {
        R
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        /// down for the next frame only
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        /// the nearest solid collider the sphere meets; one it already overlaps at the origin is passed through
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var nearest = float.MaxValue;
            direction = direction * (1 / MathF.Sqrt(Dot(direction, direction)));
            // Trigger colliders are skipped, whereas Unity's default query settings let a cast hit
            // triggers.
            foreach (var collider in Engine.Colliders().Where(c => !c.isTrigger))
            {
                var reach = collider.radius + radius;
                var toCentre = collider.transform.position - origin;
                var along = Dot(toCentre, direction);
                var aside = Dot(toCentre, toCentre) - along * along;
                if (Dot(toCentre, toCentre) < reach * reach || along < 0 || aside > reach * reach)
                {
                    continue;
                }
                var distance = along - MathF.Sqrt(reach * reach - aside);
                if (distance < nearest)
                {
                    nearest = distance;
                    var centre = origin + direction * distance;
                    hitInfo = new RaycastHit { transform = collider.transform, point = centre + (collider.transform.position - centre) * (radius / reach) };
                }
            }
            return hitInfo.transform != null;
        }

        internal static bool Overlap(SphereCollider a, SphereCollider b)
        {
            var between = a.transform.position - b.transform.position;
            return Dot(between, between) < (a.radius + b.radius) * (a.radius + b.radius);
        }

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public class ParticleSystem : Component
    {
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Sprite : Object { }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float length;
        public bool IsName(string name) => this.name == name;
    }

    /// States play for their length, then call their event method on the GameObject's scripts and go back to the first (default) state.
    public class Animator : MonoBehaviour
    {
        readonly Dictionary<string, (float length, string eventMethod)> states = new Dictionary<string, (float, string)>();
        string defaultState, state;
        float elapsed;

        public void AddState(string name, float length, string eventMethod = null)
        {
            defaultState ??= name;
            states[name] = (length, eventMethod);
        }

        public void Play(string stateName)
        {
            state = stateName;
            elapsed = 0;
        }

        /// <summary>
        /// Switches at once, with no blend over the given duration as Unity does.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, length = states.GetValueOrDefault(state ?? "").length };

        void OnEnable() => Play(defaultState);

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            var (length, eventMethod) = states.GetValueOrDefault(state ?? "");
            if (state == defaultState || elapsed < length)
            {
                return;
            }
            Play(defaultState);
            if (eventMethod != null)
            {
                Engine.SendAll(gameObject, eventMethod);
            }
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current;
        /// <summary>
        /// Finds nothing here, whereas Unity fills the list with the UI elements under the pointer.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;

        /// a tap: only an interactable button answers it
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            // Only interactable is checked, so a button on an inactive GameObject still answers;
            // Unity's button must also be active and enabled.
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }
}
