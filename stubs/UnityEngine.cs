// Stand-in for the Unity engine, its UI package and TextMeshPro: only what src/ and example/ call. It runs
// objects, frames, coroutines, time, input and scenes; there is no rendering, sound, physics solving or
// collision detection: the host reports contacts and the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Audio { }
namespace UnityEngine.UIElements { }

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal virtual bool alive => true;

        static bool Gone(Object o) => o is null || !o.alive;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            var from = Owner(original);
            var clone = new GameObject(from.name + "(Clone)") { tag = from.tag, active = from.active };
            clone.components.Clear();
            foreach(var c in from.components){
                // Attach resets each copy's state to 0, so its Awake waits for the next frame,
                // whereas Unity calls Awake on an active clone during Instantiate. The copies are
                // shallow, so a list or other reference is shared with the original, where Unity
                // copies serialized fields.
                clone.Attach((Component)c.MemberwiseClone());
            }
            return original is GameObject ? clone as T : clone.components[from.components.IndexOf(original as Component)] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original);
            var transform = Owner(clone).transform;
            transform.position = position;
            transform.rotation = rotation;
            return clone;
        }

        static GameObject Owner(Object obj) => obj as GameObject ?? (obj as Component).gameObject;

        // Outside a frame (a host command) there is no frame end to wait for, so the object goes at once.
        public static void Destroy(GameObject obj, float t = 0)
        {
            if(obj is null){
                return;
            }
            if(t == 0 && !Engine.inFrame){
                Engine.Remove(obj);
            }else{
                Engine.dying.Add((obj, Time.time + t));
            }
        }

        public static void DontDestroyOnLoad(GameObject obj)
        {
            obj.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, kept, destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.scene.Add(this);
        }

        internal override bool alive => !destroyed;
        public bool activeSelf => active;
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            transform = component as Transform ?? transform;
            if(component is MonoBehaviour behaviour){
                behaviour.state = 0;
            }
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A method that no behaviour has is skipped silently, where Unity's default for
        /// SendMessage logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach(var behaviour in components.OfType<MonoBehaviour>().ToList()){
                behaviour.Call(method, value);
            }
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.active && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.active && o.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class MonoBehaviour : Component
    {
        internal int state;
        internal bool live => alive && gameObject.active;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this));

        // Awake, then Start, each once.
        internal void Wake()
        {
            while(state < 2 && live){
                Call(state++ == 0 ? "Awake" : "Start");
            }
        }

        internal void Call(string method, params object[] args)
        {
            var found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try{
                found?.Invoke(this, found.GetParameters().Length == 0 ? null : args);
            }catch(TargetInvocationException e){
                Debug.Log(e.InnerException.GetType().Name + " in " + GetType().Name + "." + method + ": " + e.InnerException.Message);
            }
        }
    }

    // The host's side of the engine: the scene's objects, prefabs and frames.
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static bool inFrame;
        internal static readonly List<(GameObject obj, float due)> dying = new List<(GameObject, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static GameObject Prefab(GameObject obj)
        {
            scene.Remove(obj);
            return obj;
        }

        internal static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            scene.Remove(obj);
        }

        internal static List<MonoBehaviour> Behaviours() => scene.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if(routine.MoveNext()){
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        public static void Frame()
        {
            inFrame = true;
            Time.deltaTime = Time.timeScale / 64;
            Time.time += Time.deltaTime;
            var behaviours = Behaviours();
            behaviours.ForEach(b => b.Wake());
            foreach(var b in behaviours.Where(b => b.state == 2 && b.live)){
                b.Call("Update");
            }
            foreach(var r in routines.ToList()){
                if(!r.owner.alive || Time.time >= r.wake){
                    routines.Remove(r);
                    if(r.owner.alive){
                        Step(r.owner, r.routine);
                    }
                }
            }
            // Bodies move by velocity alone: gravity, drag and collisions are never applied, where
            // a Unity Rigidbody falls under Physics.gravity by default.
            foreach(var o in scene.Where(o => o.active).ToList()){
                var body = o.GetComponent<Rigidbody>();
                if(body != null){
                    o.transform.position += body.velocity * Time.deltaTime;
                }
            }
            foreach(var d in dying.Where(d => d.due <= Time.time).ToList()){
                dying.Remove(d);
                Remove(d.obj);
            }
            Input.down.Clear();
            inFrame = false;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Rotate(Vector3 axis, float angle)
        {
            var half = angle * Math.PI / 360;
            var v = axis.normalized * (float)Math.Sin(half);
            rotation = rotation * new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 up => new Vector3(0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        /// <summary>
        /// Angular velocity is stored but never turns the transform, unlike Unity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
        Vector3 Change(Vector3 f, ForceMode mode) => f * ((mode == ForceMode.Force ? Time.deltaTime : 1) / mass);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size;
        public Bounds bounds => new Bounds { center = transform.position, size = size };
    }

    public class MeshCollider : Collider { }

    public struct Bounds
    {
        public Vector3 center, size;
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetTrigger(string name) => values[name] = true;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }

    public class ParticleSystem : Component
    {
        bool unscaledTime;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public bool useUnscaledTime { get => system.unscaledTime; set => system.unscaledTime = value; }
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Only Space exists here, where Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { Space }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void Hold(KeyCode key, bool pressed)
        {
            if(!pressed){
                held.Remove(key);
            }else if(held.Add(key)){
                down.Add(key);
            }
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying { get; private set; } = true;

        public static void Quit() => isPlaying = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Builds the scene and wakes its objects, as a load does; Start waits for the next frame.
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if(!scenes.TryGetValue(name, out var build)){
                Debug.Log("Error: scene '" + name + "' is not in the build");
                return;
            }
            // Old objects go and the new scene is built within this call; Unity's LoadScene
            // finishes the load in the next frame.
            Engine.scene.Where(o => !o.kept).ToList().ForEach(Engine.Remove);
            active.name = name;
            build();
            foreach(var b in Engine.Behaviours().Where(b => b.state == 0)){
                b.state = 1;
                b.Call("Awake");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        /// <summary>
        /// A single Action, replaced by assignment and called directly, where Unity's onClick is an
        /// event that collects listeners.
        /// </summary>
        public Action onClick;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
