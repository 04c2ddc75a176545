// Stand-in for the Unity engine: its frame loop, and the host's side of it (scenes, keys, the mouse).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene;
        static bool loading;
        static GameObject held;

        // The objects in the scene, in creation order; prefabs are not among them.
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // Starts the engine afresh on a scene, as launching the game does: nothing is kept from before.
        public static void Start(string scene){
            objects.ForEach(o => o.kept = false);
            Input.pressed.Clear();
            Time.timeScale = 1;
            Load(scene);
        }

        // Takes an object and its children out of the scene, to serve as a prefab.
        public static GameObject Prefab(GameObject prefab){
            foreach (GameObject o in Tree(prefab))
                objects.Remove(o);
            return prefab;
        }

        public static void Press(KeyCode key) => Input.pressed.Add(key);

        public static void MouseDown(GameObject target){
            held = target;
            // Sends OnMouseDown straight to the given object, whatever Input.mousePosition says,
            // unlike Unity, which sends it only to a collider under the mouse.
            Send(target, "OnMouseDown");
        }

        public static void MouseUp(){
            if (held != null)
                Send(held, "OnMouseUp");
            held = null;
        }

        public static void Frame(){
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.awoken && !b.started).ToList()){
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
                b.Send("Update");
            if (held != null && held.activeInHierarchy)
                Send(held, "OnMouseDrag");
            // Physics steps once per frame, after Update and the drag message, unlike Unity, which
            // steps it on a fixed timestep before Update.
            Physics();
            foreach (Animator animator in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Animator>()).Where(a => a != null).ToList())
                animator.Advance();
            foreach (GameObject o in destroying.SelectMany(Tree).ToList()){
                o.destroyed = true;
                o.transform.parent?.children.Remove(o.transform);
                objects.Remove(o);
            }
            destroying.Clear();
            touching.RemoveWhere(pair => pair.Item1 == null || pair.Item2 == null);
            Input.down.Clear();
        }

        static void Physics(){
            List<GameObject> active = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)){
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.deltaTime);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = active.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++){
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 between = a.transform.position - b.transform.position;
                    if (between.magnitude > a.radius + b.radius){
                        touching.Remove((a, b));
                    } else if (touching.Add((a, b))){
                        // Any two overlapping colliders get OnTriggerEnter2D, with no trigger flag
                        // or Rigidbody2D needed as in Unity, and no exit or stay message is ever
                        // sent.
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
        }

        internal static void Send(GameObject target, string message, params object[] args){
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                b.Send(message, args);
        }

        internal static void Destroy(GameObject target){
            if (!destroying.Contains(target))
                destroying.Add(target);
        }

        // Awake on each behaviour of the object and its children that is active and not yet awake.
        internal static void Wake(GameObject target){
            if (loading || !objects.Contains(target))
                return;
            foreach (GameObject o in Tree(target).ToList())
                Awaken(o);
        }

        static void Awaken(GameObject target){
            if (!target.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()){
                b.awoken = true;
                b.Send("Awake");
            }
        }

        // Destroys at once every object not kept by DontDestroyOnLoad, builds the scene and wakes it.
        internal static void Load(string scene){
            HashSet<GameObject> kept = objects.Where(o => o.kept).SelectMany(Tree).ToHashSet();
            foreach (GameObject o in objects.Where(o => !kept.Contains(o)).ToList()){
                o.destroyed = true;
                objects.Remove(o);
            }
            destroying.Clear();
            touching.Clear();
            held = null;
            activeScene = scene;
            loading = true;
            scenes[scene]();
            loading = false;
            foreach (GameObject o in objects.ToList())
                Awaken(o);
        }

        static IEnumerable<GameObject> Tree(GameObject root) =>
            root.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(root);
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// Each frame counts as exactly 1/60 second times timeScale, unlike Unity, where deltaTime
        /// is the measured frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public enum KeyCode { Escape, Mouse1 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }
}
