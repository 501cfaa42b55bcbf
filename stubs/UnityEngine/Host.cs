// A stand-in for Unity's player loop (Unity is not rebuilt): the host registers scenes, holds keys and runs frames of simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public IEnumerator it;
            public double until;
            public int frame;
            public bool done;
        }

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        public static IEnumerable<GameObject> Objects => objects;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static string pendingScene;
        internal static double time;
        internal static int frame;
        internal static System.Random random;
        public static bool Quit { get; internal set; }

        // Starts afresh, as a new run of the program: no objects, no time, the saved PlayerPrefs read again.
        public static void Reset()
        {
            objects.ToList().ForEach(g => g.Destroy());
            held.Clear();
            down.Clear();
            contacts.Clear();
            pendingScene = null;
            time = 0;
            frame = 0;
            random = new System.Random(1);
            Quit = false;
            PlayerPrefs.prefs = null;
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.fullScreen = true;
        }

        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(m => m.enabled && m.gameObject.activeInHierarchy);

        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour m in Behaviours().Where(m => !m.started).ToList())
            {
                m.started = true;
                Message(m, "Start");
            }
            // Physics runs once a frame with that frame's deltaTime, before Update. Unity instead
            // steps physics on a fixed timestep, apart from frames.
            Physics(deltaTime);
            foreach (MonoBehaviour m in Behaviours()) Message(m, "Update");
            foreach (MonoBehaviour m in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(m => m.routines != null))
            {
                m.routines.RemoveAll(r => r.done);
                foreach (Routine r in m.routines.ToList())
                    if (!r.done && r.frame < frame && time + 1e-6 >= r.until) Advance(m, r);
            }
            List<KeyCode> keys = down.ToList();
            down.Clear();
            foreach (KeyCode key in keys.DefaultIfEmpty(KeyCode.None))
            {
                // OnGUI gets one key event for each key pressed this frame, or one event with no
                // key. Unity also sends layout and repaint events.
                Event.current = new Event { isKey = key != KeyCode.None, keyCode = key };
                foreach (MonoBehaviour m in Behaviours()) Message(m, "OnGUI");
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => g.Destroy());
                contacts.Clear();
                Scenes[scene]();
            }
        }

        internal static void Advance(MonoBehaviour m, Routine r)
        {
            try
            {
                r.frame = frame;
                if (!r.it.MoveNext()) r.done = true;
                else r.until = time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.Log(e.ToString());
            }
            if (r.done) m.routines.Remove(r);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Message(Component c, string name, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.ToString());
            }
        }

        /// <summary>
        /// The box is centred on the transform position and has the collider's size, ignoring the
        /// offset, rotation and scale that Unity applies.
        /// </summary>
        static Rect Box(Collider2D c) => new Rect(c.transform.position, c.size);

        static void Physics(float deltaTime)
        {
            List<Collider2D> colliders = objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            foreach (Rigidbody2D rb in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(rb => rb != null && !rb.isKinematic).Distinct())
            {
                // Force is added straight to velocity, ignoring mass, and there is no gravity,
                // unlike Unity.
                rb.velocity += (rb.GetComponent<ConstantForce2D>()?.force ?? Vector2.zero) * deltaTime;
                rb.position += rb.velocity * deltaTime;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Overlapping boxes are never pushed apart and only raise trigger messages,
                    // whatever the colliders' settings. Unity makes non-trigger colliders collide
                    // and sends them collision messages.
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Box(a).Overlaps(Box(b)))
                    {
                        now.Add((a, b));
                        if (!contacts.Contains((a, b))) entered.Add((a, b));
                    }
                }
            contacts = now;
            // A pair that stops overlapping gets no OnTriggerExit2D, unlike Unity.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Trigger(a, b, "OnTriggerEnter2D");
                Trigger(b, a, "OnTriggerEnter2D");
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                Trigger(a, b, "OnTriggerStay2D");
                Trigger(b, a, "OnTriggerStay2D");
            }
        }

        static void Trigger(Collider2D self, Collider2D other, string message)
        {
            if (!self.enabled || !other.enabled || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour m in self.GetComponents<MonoBehaviour>().Where(m => m.enabled)) Message(m, message, other);
        }

        internal static Collider2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Collider2D first = null;
            float best = float.MaxValue;
            foreach (Collider2D c in objects.SelectMany(g => g.components.OfType<Collider2D>()))
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Box(c).Crossed(start, end);
                if (t < best)
                {
                    best = t;
                    first = c;
                }
            }
            return first;
        }

        struct Rect
        {
            readonly Vector2 min, max;

            public Rect(Vector2 center, Vector2 size)
            {
                min = center - size * 0.5f;
                max = center + size * 0.5f;
            }

            public bool Overlaps(Rect o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y;

            // Where along start→end (0 to 1) the segment first meets the box, or MaxValue.
            public float Crossed(Vector2 start, Vector2 end)
            {
                float from = 0f, to = 1f;
                float[] s = { start.x, start.y }, d = { end.x - start.x, end.y - start.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
                for (int i = 0; i < 2; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (s[i] < lo[i] || s[i] > hi[i]) return float.MaxValue;
                        continue;
                    }
                    float t1 = (lo[i] - s[i]) / d[i], t2 = (hi[i] - s[i]) / d[i];
                    from = Math.Max(from, Math.Min(t1, t2));
                    to = Math.Min(to, Math.Max(t1, t2));
                }
                return from <= to ? from : float.MaxValue;
            }
        }
    }
}
