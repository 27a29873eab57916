// Stand-in for the Unity engine (UnityEngine), which can't run here. GameObjects know their
// name, active state and components; Find and FindObjectOfType search the objects made;
// SendMessage and InvokeRepeating call methods by name under one lock, so the game stays
// single-threaded; Debug.Log writes to standard output. The Android bridge is a device
// stand-in: Settings$Secure getString of "android_id" answers the ANDROID_ID environment variable.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly object mainThread = new object();
        internal const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        bool destroyed;

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Objects on inactive GameObjects are returned too, unlike Unity, which by default leaves
        /// them out.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in GameObject.all)
            {
                if (gameObject is T)
                    found.Add(gameObject as T);
                foreach (Component component in gameObject.components)
                {
                    if (component is T)
                        found.Add(component as T);
                }
            }
            return found.ToArray();
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, unlike Unity, which defers it to the end of the
            // frame.
            obj.destroyed = true;
            obj.OnDestroyed();
        }

        internal virtual void OnDestroyed()
        {
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.destroyed;
            bool bIsNull = (object)b == null || b.destroyed;
            return (aIsNull && bIsNull) || (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            all.Add(this);
        }

        public bool activeSelf { get; private set; }

        public static GameObject Find(string name)
        {
            // Inactive objects are found too, unlike Unity's Find, which returns only active ones.
            return all.Find(gameObject => gameObject.name == name);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Component AddComponent(Type componentType)
        {
            // Awake is not called on the new component here, unlike Unity, which calls it during
            // AddComponent.
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(string type)
        {
            return components.Find(component => component.GetType().Name == type);
        }

        // Unity passes one value at most; here each argument of the method is passed.
        public void SendMessage(string methodName, params object[] args)
        {
            lock (mainThread)
            {
                foreach (Component component in components.ToArray())
                {
                    MethodInfo method = component.GetType().GetMethod(methodName, AnyInstance);
                    // A message no component can take is silently dropped here, unlike Unity,
                    // which by default logs an error.
                    if (method != null)
                        method.Invoke(component, args);
                }
            }
        }

        internal override void OnDestroyed()
        {
            all.Remove(this);
            foreach (Component component in components)
                Destroy(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public string name
        {
            get { return gameObject.name; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        readonly List<Timer> timers = new List<Timer>();

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo method = GetType().GetMethod(methodName, AnyInstance);
            // Timers ignore Time.timeScale here, unlike Unity, whose repeated invokes stop while
            // timeScale is zero.
            timers.Add(new Timer(state =>
            {
                lock (mainThread)
                {
                    if (this != null)
                        method.Invoke(this, null);
                }
            }, null, TimeSpan.FromSeconds(time), TimeSpan.FromSeconds(repeatRate)));
        }

        internal override void OnDestroyed()
        {
            foreach (Timer timer in timers)
                timer.Dispose();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
    }

    // A handle to an object on the device's Java side.
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.provider.Settings$Secure" && methodName == "getString" && (string)args[1] == "android_id")
                return (T)(object)Environment.GetEnvironmentVariable("ANDROID_ID");
            return default(T);
        }
    }
}
