// Host side of the engine stand-in (not part of the engine's API): what the engine's player would do,
// used only by example/ and tests/ to build scenes, drive frames and feed input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string prefsFile;

        // Every Debug line and every sound played.
        public static List<string> Log { get; } = new List<string>();

        // Every AudioSource.Play / PlayOneShot as "clipname@volume".
        public static List<string> Sounds { get; } = new List<string>();

        // Where log lines are printed too (null = silent).
        public static Action<string> LogSink { get; set; } = Console.WriteLine;

        // Resources folder on disk for text assets (<DataFolder>/<path>.csv, .txt, .json or .bytes).
        public static string DataFolder { get; set; }

        // When set, PlayerPrefs loads it now (if it exists) and PlayerPrefs.Save() writes it.
        public static string PrefsFile
        {
            get { return prefsFile; }
            set
            {
                prefsFile = value;
                PlayerPrefs.Load();
            }
        }

        // The last scene name passed to Application.LoadLevel (null after Reset).
        public static string RequestedScene
        {
            get { return Application.requestedLevel; }
        }

        public static void Reset()
        {
            EngineCore.Reset();
            Log.Clear();
            Sounds.Clear();
        }

        // One frame: Start, 2D physics, Update, coroutines and Invoke, animation events,
        // end-of-frame coroutines, destroys; then the frame's input is cleared.
        public static void Step(float dt = 1f / 30f)
        {
            EngineCore.Step(dt);
        }

        // An asset object (not in the scene): no messages, updates or physics for it or its children.
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.assetRoot = true;
            return go;
        }

        public static void RegisterPrefab(string path, Object prefab)
        {
            Resources.registered[path] = prefab;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.platform = platform;
        }

        // Mouse button 0 goes down at that screen position during the next step.
        public static void Click(Vector3 screenPos)
        {
            Input.mouse = screenPos;
            Input.buttonDown[0] = true;
        }

        // One touch in phase Began at that screen position during the next step.
        public static void Touch(Vector2 screenPos)
        {
            UnityEngine.Touch t = new UnityEngine.Touch();
            t.phase = TouchPhase.Began;
            t.position = screenPos;
            Input.touches.Add(t);
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return EngineCore.objects.FindAll(o => !o.destroyed && !o.IsAsset);
        }

        // A scene object (active or not) by name, or by "Root/Child" path from a root object.
        public static GameObject Find(string pathOrName)
        {
            int slash = pathOrName.IndexOf('/');
            foreach (GameObject go in EngineCore.objects)
            {
                if (go.destroyed || go.IsAsset)
                    continue;
                if (slash < 0)
                {
                    if (go.name == pathOrName)
                        return go;
                }
                else if (go.transform.parentLink == null && go.name == pathOrName.Substring(0, slash))
                {
                    Transform found = go.transform.Find(pathOrName.Substring(slash + 1));
                    if (found != null)
                        return found.gameObject;
                }
            }
            return null;
        }
    }
}
