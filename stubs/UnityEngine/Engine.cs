// Stands in for the Unity engine (no registry serves it): the engine's own part, the scene and its frames.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            started.Clear();
            Input.held.Clear();
            Time.frameCount = 0;
            Cursor.lockState = CursorLockMode.None;
            SceneManager.loadedScene = null;
        }

        /// <summary>Start on each script before its first Update, Update on every active one, then destroyed objects go.</summary>
        public static void Frame(float deltaTime, IEnumerable<KeyCode> held, float mouseX = 0, float mouseY = 0)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Input.heldLastFrame = Input.held;
            Input.held = new HashSet<KeyCode>(held);
            (Input.mouseX, Input.mouseY) = (mouseX, mouseY);
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts)
                if (script.gameObject.activeInHierarchy && started.Add(script))
                    Call(script, "Start");
            foreach (var script in scripts)
                if (script.gameObject.activeInHierarchy)
                    Call(script, "Update");
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
        }

        /// <summary>Calls a method by name, private ones too; a script's exception is logged and play goes on.</summary>
        internal static void Call(MonoBehaviour script, string methodName, params object[] args)
        {
            var method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
