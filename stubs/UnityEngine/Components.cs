// Stand-in for the Unity engine: the components, assets and services the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // An orthographic camera looking along z, its view 10 units high on a 800 x 600 screen.
    public class Camera : Component
    {
        const float width = 800, height = 600, orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        const float PixelsPerUnit = height / (2 * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 p){
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + width / 2, (p.y - c.y) * PixelsPerUnit + height / 2, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p){
            Vector3 c = transform.position;
            return new Vector3((p.x - width / 2) / PixelsPerUnit + c.x, (p.y - height / 2) / PixelsPerUnit + c.y, p.z + c.z);
        }
    }

    // Plays the clip the scene gives a trigger: a length in frames, where it moves the object, and the
    // method it calls by name on the object's behaviours when it ends (an animation event).
    public class Animator : Component
    {
        class Clip
        {
            public int frames;
            public string endEvent;
            public Vector3? moveTo;
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        Clip playing;
        float frame;
        Vector3 from;

        public void AddClip(string trigger, int frames, string endEvent = null, Vector3? moveTo = null) =>
            clips[trigger] = new Clip { frames = frames, endEvent = endEvent, moveTo = moveTo };

        public void SetTrigger(string name){
            if (!clips.TryGetValue(name, out Clip clip))
                return;
            playing = clip;
            frame = 0;
            from = transform.position;
        }

        internal void Advance(){
            if (playing == null)
                return;
            Clip clip = playing;
            frame += Time.timeScale;
            if (clip.moveTo is Vector3 to)
                transform.position = from + (to - from) * Math.Min(1, frame / clip.frames);
            if (frame < clip.frames)
                return;
            playing = null;
            if (clip.endEvent != null)
                Engine.Send(gameObject, clip.endEvent);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    // A circle of the given radius; objects whose circles newly overlap get OnTriggerEnter2D.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        // Reads Resources/<path>.png beside the build; null when it is missing.
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;

        public float fillAmount{
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
