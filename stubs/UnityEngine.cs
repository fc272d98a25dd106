// Stand-in for the Unity engine, the host of the scripts in src/. It is no engine: it holds only
// the members the scripts call, plus the few a host needs to drive them (marked "host side"), and
// records what the scripts ask of it (prefs, sounds, clips, levels, quit) so that the example can
// print it and a test can check it. Nothing is drawn, played or loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject
    {
        // Host side: the objects of the current scene. The host clears it to drop a scene that is
        // replaced.
        public static List<GameObject> scene = new List<GameObject>();

        public string name;
        // Host side: whether the object is active.
        public bool active = true;
        public Transform transform = new Transform();
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return scene.Find(o => o.active && o.name == name);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Host side.
        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        // Host side.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (GameObject child in scene.FindAll(o => o.transform.parent == transform))
            {
                child.SetActiveRecursively(state);
            }
        }
    }

    public class Transform
    {
        public Quaternion rotation;
        // Host side: the transform this one hangs under, for SetActiveRecursively.
        public Transform parent;
    }

    /// <summary>
    /// Only the angles are stored; nothing is rotated.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;
    }

    public class Texture
    {
        public string name;
    }

    public class Texture2D : Texture
    {
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class GUITexture : Component
    {
        public Texture texture;
        // The button's rectangle, in screen pixels.
        public Rect pixelInset;

        public bool HitTest(Vector2 point)
        {
            return point.x >= pixelInset.x && point.x < pixelInset.x + pixelInset.width
                && point.y >= pixelInset.y && point.y < pixelInset.y + pixelInset.height;
        }
    }

    public class GUIText : Component
    {
        public string text;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        // Host side: the names of the clips played, in order. The host clears it.
        public static List<string> played = new List<string>();

        public AudioClip clip;

        public void Play()
        {
            played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
        }
    }

    /// <summary>
    /// One clip at a time: Play replaces the clip that was playing.
    /// </summary>
    public class Animation : Component
    {
        private string clip;

        // Host side.
        public bool isPlaying
        {
            get { return clip != null; }
        }

        public void Play(string animation)
        {
            clip = animation;
        }

        public bool IsPlaying(string animation)
        {
            return clip == animation;
        }

        // Host side: ends the clip, as the engine does when its length has run out.
        public void Stop()
        {
            clip = null;
        }
    }

    /// <summary>
    /// Kept in memory. A missing key reads as 0.
    /// </summary>
    public static class PlayerPrefs
    {
        // Host side.
        public static SortedDictionary<string, int> saved = new SortedDictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            saved.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            saved[key] = value;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // Host side: the touches and the keys pressed this frame.
        public static List<Touch> touches = new List<Touch>();
        public static List<KeyCode> keysDown = new List<KeyCode>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        // Settable by the host.
        public static RuntimePlatform platform;
        // Host side: the level asked for and whether quit was asked. The host clears them.
        public static string levelAsked;
        public static bool quitAsked;

        public static void LoadLevel(string name)
        {
            levelAsked = name;
        }

        public static void Quit()
        {
            quitAsked = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
