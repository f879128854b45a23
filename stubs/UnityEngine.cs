// Stand-in for the Unity engine: only the members the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class SerializeField : Attribute { }

    public struct Vector3 { public float y; }

    public struct Color { public float a; }

    public class GameObject {
        public string name;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component> ();

        public GameObject(string name){ this.name = name; }

        public T AddComponent<T>() where T : Component, new(){
            T c = new T { gameObject = this };
            components.Add (c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T> ().FirstOrDefault ();

        public void SetActive(bool value){ activeSelf = value; }
    }

    public class Component {
        public GameObject gameObject;

        public T GetComponent<T>() => gameObject.GetComponent<T> ();

        public static void Destroy(Component c){ c.gameObject.components.Remove (c); }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component {
        /// <summary>
        /// A field here, so localPosition.y can be assigned directly; Unity's is a property, where
        /// that assignment does not compile.
        /// </summary>
        public Vector3 localPosition;
        List<Transform> children = new List<Transform> ();

        public void SetParent(Transform parent){ parent.children.Add (this); }

        public Transform FindChild(string name) => children.FirstOrDefault (c => c.gameObject.name == name);
    }

    public class RectTransform : Transform { }

    public static class PlayerPrefs {
        static Dictionary<string, object> prefs = new Dictionary<string, object> ();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue (key, out object v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value){ prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue (key, out object v) ? (string)v : defaultValue;
        public static void SetString(string key, string value){ prefs[key] = value; }
        public static void DeleteAll(){ prefs.Clear (); }
    }

    public static class Debug {
        public static void Log(object message){ Console.WriteLine (message); }
    }

    public static class Application {
        /// <summary>
        /// Prints the URL instead of opening it as Unity does; the tests read it back from the
        /// console.
        /// </summary>
        public static void OpenURL(string url){ Console.WriteLine (url); }
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Color color;
    }
}
