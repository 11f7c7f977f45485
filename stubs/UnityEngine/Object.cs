// The engine's stand-in: objects, game objects, components and the transform hierarchy, with
// the engine's rules for cloning, destroying and waking what the scripts touch.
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

        // A destroyed object compares equal to null and is false in a test, as in the engine.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        // Every active object of the scene of that type, for the host's listing.
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(g => g.live).SelectMany(g => g.components.Cast<Object>().Prepend(g))
                .Where(o => type.IsInstanceOfType(o)).ToArray();
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool _active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        internal bool live { get { return _active && !destroyed && !isPrefab && !Engine.loading; } }

        public bool active
        {
            get { return _active; }
            set
            {
                if (_active == value) return;
                _active = value;
                if (destroyed || isPrefab || Engine.loading) return;
                foreach (Component c in components.ToArray())
                {
                    if (value) Engine.Wake(c);
                    else Engine.Disable(c);
                }
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType("UnityEngine." + className) ?? a.GetType(className))
                .FirstOrDefault(t => t != null);
            return AddComponent(type);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (live) Engine.Wake(c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
        }

        public void BroadcastMessage(string methodName)
        {
            if (!_active) return;
            SendMessage(methodName);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.live && g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.live && g.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.live && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Animation animation { get { return gameObject.animation; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }

        // Engine components copy every field when cloned; this lets one drop what it must not share.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.live && this is MonoBehaviour mb && mb.awoken)
                    Engine.Run(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Method(GetType(), methodName, 1);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }));
        }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }

        /// <summary>
        /// The delayed call runs as a coroutine here, so StopAllCoroutines also cancels a pending
        /// Invoke; in Unity only CancelInvoke stops it.
        /// </summary>
        public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                // World position and rotation are saved here and restored after the reparenting,
                // but localScale is left as it was, so the world size can change under a scaled
                // parent; Unity also adjusts localScale to keep the world scale.
                Vector3 p = position;
                Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// One number stands for the scale here: the largest absolute local axis, multiplied up the
        /// parent chain, so a local scale of (2, 1, 3) under a parent of 2 gives 6; Unity's
        /// lossyScale is a Vector3 with one value per axis.
        /// </summary>
        internal float lossyScale
        {
            get
            {
                float s = Math.Max(Math.Abs(localScale.x), Math.Max(Math.Abs(localScale.y), Math.Abs(localScale.z)));
                return _parent == null ? s : s * _parent.lossyScale;
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition;
            Vector3 v = Quaternion.Inverse(localRotation) * local;
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Coroutine
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        int frame;
        double until;
        internal bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        // A coroutine runs at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            if (routine == null) { c.done = true; return c; }
            c.Step();
            if (!c.done) running.Add(c);
            return c;
        }

        void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
            if (done || !more) { done = true; return; }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w) until = Time.exactTime + w.seconds;
        }

        internal enum Phase { Fixed, Update, EndOfFrame }

        bool Ready(Phase phase)
        {
            if (wait is Coroutine child) return child.done;
            if (wait is WaitForSeconds) return phase == Phase.Update && Time.exactTime >= until - 1e-6;
            if (wait is WaitForFixedUpdate) return phase == Phase.Fixed && Time.frameCount > frame;
            if (wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            return phase == Phase.Update && Time.frameCount > frame;
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.Ready(phase)) c.Step();
            running.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running) if (c.owner == (object)owner) c.done = true;
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
}
