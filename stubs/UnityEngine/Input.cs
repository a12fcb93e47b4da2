// Stands in for the Unity engine (no registry serves it): input, time, randomness, logging and the cursor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Static input, time, randomness, logging and cursor state; the engine's Frame sets the keys,
    /// mouse and time.
    /// </summary>
    public enum KeyCode { W, A, S, D, R, T, Space }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldLastFrame.Contains(key);
        /// <summary>
        /// Other names give 0 here, where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The name of the scene last loaded; no scene is held here, so loading only records it.</summary>
        public static string loadedScene { get; internal set; }

        public static void LoadScene(string sceneName) => loadedScene = sceneName;
    }
}
