// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: the object tree, active state,
// components, messages by name (private methods too), Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformC;
        internal bool selfActive = true, keep, isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { Activate(); }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                if (typeof(Transform).IsAssignableFrom(t)) ReplaceTransform(t);
                else AddRaw(t);
            }
            Activate();
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            transformC = new Transform { gameObject = this };
            this.components.Add(transformC);
            Host.Add(this);
        }

        public Transform transform => transformC;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && !isAsset && (transformC.parentT == null || transformC.parentT.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was == activeInHierarchy) return;
            if (value) Activate(); else Deactivate();
        }

        internal void ReplaceTransform(Type t)
        {
            var nt = (Transform)Activator.CreateInstance(t, true);
            Transform old = transformC;
            nt.gameObject = this;
            nt.localPos = old.localPos; nt.localRot = old.localRot; nt.localScl = old.localScl;
            nt.parentT = old.parentT;
            nt.children.AddRange(old.children);
            foreach (Transform c in nt.children) c.parentT = nt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = nt;
            components[components.IndexOf(old)] = nt;
            transformC = nt;
        }

        Component AddRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (!(transformC.GetType() == t)) ReplaceTransform(t);
                return transformC;
            }
            Component c = AddRaw(t);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        /// <summary>Awake and OnEnable for every part of this tree that is active.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToList()) if (!c.destroyed) c.Wake();
            foreach (Transform child in transformC.children.ToList()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToList()) c.Sleep();
            foreach (Transform child in transformC.children.ToList())
                if (child.gameObject.selfActive) child.gameObject.Deactivate();
            Host.StopCoroutines(this);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transformC.children.ToList()) child.gameObject.DestroyNow();
            // As in Unity, every component still answers GetComponent in OnDestroy; all are removed afterwards.
            List<Component> own = components.Where(c => !(c is Transform) && !c.destroyed).ToList();
            foreach (Component c in own) c.SendDestroyMessages();
            foreach (Component c in own) { c.destroyed = true; components.Remove(c); }
            destroyed = transformC.destroyed = true;
            Host.StopCoroutines(this);
            if (transformC.parentT != null) transformC.parentT.children.Remove(transformC);
            Host.Remove(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool inactive)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transformC.children) Collect(c.gameObject, list, inactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformC; t != null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && o == null)) return c;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour && !c.destroyed) any |= Host.Call(c, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool rootOnly = name.StartsWith("/");
            foreach (GameObject go in Host.Objects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transformC;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentT;
                    ok = t != null && t.gameObject.name == parts[i];
                }
                if (ok && (!rootOnly || t.parentT == null)) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go?.transformC;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);

        internal virtual void Wake() { }
        internal virtual void Sleep() { }
        internal void SendDestroyMessages()
        {
            Sleep();
            if (this is MonoBehaviour mb && mb.awoken) Host.Call(this, "OnDestroy", null, false);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform && !go.destroyed) { go.DestroyNow(); return; }
            SendDestroyMessages();
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, live, started;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (!awoken || go == null || !go.activeInHierarchy) return;
                if (value) Wake(); else Sleep();
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;

        internal override void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                OnAwake();
                Host.Call(this, "Awake", null, false);
            }
            if (enabledFlag && !live && !destroyed && go.activeInHierarchy)
            {
                live = true;
                Host.Call(this, "OnEnable", null, false);
            }
        }
        internal override void Sleep()
        {
            if (!live) return;
            live = false;
            Host.Call(this, "OnDisable", null, false);
        }
        /// <summary>Engine-side set-up of a built-in behaviour, before any Awake message.</summary>
        internal virtual void OnAwake() { }
    }

    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.FindMethod(GetType(), methodName);
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
        }
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(routine);
        public void StopCoroutine(string methodName) => Host.StopCoroutine(this, methodName);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);
        public bool IsInvoking() => Host.IsInvoking(this, null);
    }
}
