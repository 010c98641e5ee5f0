// Stand-in for Unity's engine: the player loop, mouse messages, box collisions, coroutines,
// level loading and a text renderer, with the calls the host (the example, the tests) drives it by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        static string scene;
        static GameObject mouseTarget;
        static bool pressed, released;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;

        public static void Register(string name, Action build) => scenes[name] = build;

        // Clears the scene and runs the builder registered under that name.
        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            mouseTarget = null;
            scene = name;
            scenes[name]();
        }

        // A template (a prefab asset): never in the scene, only cloned.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            objects.Remove(go);
            return go;
        }

        public static void Press(float x, float y)
        {
            Move(x, y);
            pressed = true;
        }

        public static void Move(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Release() => released = true;
        public static void PressKey(KeyCode key) => Input.keyDown = key;

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                b.started = true;
                b.Call("Start", null);
            }
            Mouse();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
                if (!Gone(b.gameObject)) b.Call("Update", null);
            foreach (Routine r in routines.ToList())
            {
                if (Gone(r.owner.gameObject)) routines.Remove(r);
                else if (Time.time >= r.resumeAt) Resume(r);
            }
            Collide();
            foreach (GameObject go in objects.Where(Gone).ToList())
            {
                objects.Remove(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            Input.keyDown = null;
            if (pendingLevel == null) return;
            string level = pendingLevel;
            pendingLevel = null;
            Load(level);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            // Every yield must be a WaitForSeconds here; Unity also accepts null and other yield
            // instructions, which this cast rejects.
            r.resumeAt = Time.time + ((WaitForSeconds)r.body.Current).seconds;
            routines.Add(r);
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(go => !Gone(go)).SelectMany(go => go.components.OfType<MonoBehaviour>());

        static bool Gone(GameObject go) => go.destroyed || (go.transform.parent != null && Gone(go.transform.parent.gameObject));

        // OnMouseDown to the top-most GUITexture under the pointer, OnMouseDrag to it while held, OnMouseUp on release.
        static void Mouse()
        {
            if (pressed)
            {
                mouseTarget = HitTest();
                mouseTarget?.Send("OnMouseDown", null, false);
            }
            else if (released)
            {
                mouseTarget?.Send("OnMouseUp", null, false);
                mouseTarget = null;
            }
            else mouseTarget?.Send("OnMouseDrag", null, false);
            pressed = released = false;
        }

        /// <summary>
        /// Only GUITextures are hit here; Unity also sends these mouse messages to objects with
        /// colliders.
        /// </summary>
        static GameObject HitTest()
        {
            GameObject top = null;
            Vector3 m = Input.mousePosition;
            foreach (GameObject go in objects)
            {
                GUITexture g = go.guiTexture;
                if (g == null || !g.enabled) continue;
                Vector3 p = go.transform.position;
                float x = p.x * Screen.width + g.pixelInset.x, y = p.y * Screen.height + g.pixelInset.y;
                if (m.x >= x && m.x < x + g.pixelInset.width && m.y >= y && m.y < y + g.pixelInset.height
                    && (top == null || p.z > top.transform.position.z))
                    top = go;
            }
            return top;
        }

        // OnCollisionEnter to both objects when their boxes begin to overlap.
        static void Collide()
        {
            // Boxes collide here with no Rigidbody, while Unity needs a Rigidbody on at least one
            // side before it sends OnCollisionEnter.
            List<GameObject> boxes = objects.Where(go => !Gone(go) && go.collider is BoxCollider).ToList();
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach ((GameObject a, GameObject b) in now.Except(touching).ToList())
            {
                a.Send("OnCollisionEnter", new Collision { gameObject = b }, false);
                b.Send("OnCollisionEnter", new Collision { gameObject = a }, false);
            }
            touching = now;
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            // Boxes stay axis-aligned because rotation is ignored, unlike Unity, where a
            // BoxCollider turns with its transform.
            Vector3 d = a.transform.position - b.transform.position, e = HalfSize(a) + HalfSize(b);
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }

        static Vector3 HalfSize(GameObject go) => Vector3.Scale(((BoxCollider)go.collider).size, go.transform.lossyScale) * 0.5f;

        // The renderer: a text frame of what the screen would show.
        public static string Frame()
        {
            var s = new StringBuilder(FormattableString.Invariant($"[{scene}] time {Time.time:F2}"));
            Camera cam = objects.Select(go => go.Get<Camera>()).FirstOrDefault(c => c != null);
            if (cam != null) s.Append($"  camera {cam.transform.position} forward {cam.transform.forward}");
            foreach (GameObject go in objects)
            {
                GUITexture g = go.guiTexture;
                if (g != null && g.enabled)
                {
                    Vector3 p = go.transform.position;
                    s.Append(FormattableString.Invariant(
                        $"\n  gui {go.name} at ({p.x * Screen.width + g.pixelInset.x:F0}, {p.y * Screen.height + g.pixelInset.y:F0}) size {g.pixelInset.width:F0}x{g.pixelInset.height:F0} alpha {g.color.a:F1} texture {g.texture?.name}"));
                }
                if (go.guiText != null && go.guiText.enabled) s.Append($"\n  text {go.name}");
            }
            s.Append("\n  objects: " + string.Join(", ", objects.GroupBy(go => go.name).Select(n => $"{n.Key} {n.Count()}")));
            return s.ToString();
        }
    }
}
