// Stand-in for the game engine's services and components (UnityEngine): time, screen, input, log,
// preferences, camera, audio, colliders, sprites, animators and immediate-mode GUI, with only the
// members that the game's scripts and the start call. They keep state; they draw and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    /// <summary>
    /// The start sets the screen's size in pixels before the scene starts.
    /// </summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>
    /// What the start puts here holds for the next physics step.
    /// </summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>
        /// The live camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>(); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * HalfWidth()) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * HalfWidth(), (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }

        float HalfWidth()
        {
            return orthographicSize * (Screen.width * rect.width) / (Screen.height * rect.height);
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No sound device: a source only keeps its state.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPaused;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Pause()
        {
            isPaused = true;
        }

        public void UnPause()
        {
            isPaused = false;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>
    /// A named placeholder for an animation controller.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    /// <summary>
    /// Immediate-mode GUI: a text field returns what the start has typed and a button whether the
    /// start has pressed it, once each; what was drawn in the last frame is kept in drawn.
    /// </summary>
    public static class GUILayout
    {
        public static readonly List<string> drawn = new List<string>();
        public static string typed;
        public static string pressed;

        public static void Space(float pixels)
        {
        }

        public static void Label(string text)
        {
            drawn.Add(text);
        }

        public static string TextField(string text)
        {
            text = typed ?? text;
            typed = null;
            drawn.Add("[" + text + "]");
            return text;
        }

        public static bool Button(string text)
        {
            drawn.Add("<" + text + ">");
            bool down = pressed == text;
            if (down)
            {
                pressed = null;
            }
            return down;
        }
    }
}
