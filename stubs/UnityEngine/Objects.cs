// Stand-in for Unity's engine (not Unity itself): game objects, components, messages and the frame loop,
// with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            // Unlike Unity, a destroyed object is not taken as null afterwards: references to it
            // still compare unequal to null.
            if (obj != null) pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject prefab = original as GameObject;
            // Unity names the copy after the original with (Clone) and copies the scripts' field
            // values; here the name is kept and each script is new.
            GameObject copy = new GameObject(prefab.name) { tag = prefab.tag };
            foreach (Component c in prefab.components.OfType<MonoBehaviour>())
                copy.AddComponent(c.GetType());
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) scene.Add(this);
        }

        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object uses gives an empty array here, whereas Unity throws for a tag
            // that is not defined.
            return scene.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }

        // As Unity does: every script of this object that has the method, public or not, is called.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo[] methods = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == methodName && m.GetParameters().Length <= 1).ToArray();
                MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (method == null) continue;
                received = true;
                try
                {
                    method.Invoke(c, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
                catch (TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name + "!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Transform : Component
    {
        public Vector3 eulerAngles { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class Behaviour : Component
    {
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            if (PlayerLoop.Step(coroutine)) PlayerLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    // The engine's frame: Start, Update, coroutines, OnGUI, then what was destroyed is taken away.
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static IReadOnlyList<GameObject> Objects { get { return GameObject.scene; } }

        public static void RunFrame()
        {
            Time.NextFrame();
            Input.NextFrame();
            foreach (MonoBehaviour script in ActiveScripts())
            {
                // Awake and OnEnable are never called here, unlike Unity.
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
                Call(script, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!Alive(coroutine.owner)) coroutines.Remove(coroutine);
                else if (Time.time >= coroutine.resumeAt && !Step(coroutine)) coroutines.Remove(coroutine);
            }
            TakeAwayDestroyed();
            GUI.BeginFrame();
            foreach (MonoBehaviour script in ActiveScripts())
            {
                GUI.current = script.gameObject;
                Call(script, "OnGUI");
            }
            GUI.EndFrame();
            TakeAwayDestroyed();
        }

        // Removes every object of the scene, between two runs in one process.
        public static void Clear()
        {
            GameObject.scene.Clear();
            coroutines.Clear();
            Object.pendingDestroy.Clear();
        }

        internal static bool Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext()) return false;
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                return false;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays a coroutine; any other yielded value resumes it next
            // frame, so yielding a nested routine does not wait for it as in Unity.
            coroutine.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
            return true;
        }

        private static bool Alive(MonoBehaviour script)
        {
            return script.gameObject.components.Contains(script) && GameObject.scene.Contains(script.gameObject);
        }

        private static List<MonoBehaviour> ActiveScripts()
        {
            return GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Call(MonoBehaviour script, string methodName)
        {
            if (!Alive(script)) return;
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null) return;
            try
            {
                method.Invoke(script, null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.Log(ex.InnerException);
            }
        }

        private static void TakeAwayDestroyed()
        {
            foreach (Object obj in Object.pendingDestroy.ToArray())
            {
                if (obj is GameObject) GameObject.scene.Remove((GameObject)obj);
                else if (obj is Component) ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            Object.pendingDestroy.Clear();
        }
    }
}
