// Stand-in for Unity's engine: the player loop, plain box physics and the scenes that the host registers.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene, loading;

        public static void Load(string name)
        {
            objects.ToList().ForEach(Kill);
            Physics.touching.Clear();
            loading = null;
            scene = name;
            scenes[name]();
        }

        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            original.transform.children.ForEach(c => Prefab(c.gameObject));
            return original;
        }

        /// <summary>
        /// Exactly one FixedUpdate and one physics step run per frame, each advancing by 0.02
        /// seconds times timeScale, and Update sees that same deltaTime; Unity may run several or
        /// no FixedUpdate calls per frame and gives Update the real frame time.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Scripts().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in Scripts().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            Each("Update");
            objects.Where(o => o.destroyAt <= Time.time).ToList().ForEach(Kill);
            if (loading != null)
            {
                Load(loading);
            }
        }

        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static IEnumerable<MonoBehaviour> Scripts() => Active<MonoBehaviour>();

        static void Each(string message) => Scripts().Where(b => b.enabled && b.started).ToList().ForEach(b => Call(b, message));

        static void Kill(GameObject o)
        {
            if (objects.Remove(o))
            {
                o.transform.children.ForEach(c => Kill(c.gameObject));
                o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnDestroy"));
            }
        }

        internal static void Send(GameObject o, string message, object value)
        {
            o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, value));
        }

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Only x and y are compared, so depth never matters, unlike Unity's 3D colliders.
        /// </summary>
        static bool Overlap(Bounds a, Bounds b) => a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        /// <summary>
        /// Bodies move by velocity alone, with no gravity, unlike a Unity Rigidbody by default; a
        /// solid overlap either lifts the body onto the other box's top and zeroes its vertical
        /// speed or puts its x back.
        /// </summary>
        internal static void Step()
        {
            IEnumerable<Collider> all = Engine.Active<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Engine.Active<Rigidbody>())
            {
                Transform t = body.transform;
                Vector3 old = t.position;
                t.position += body.velocity * Time.deltaTime;
                IEnumerable<Collider> own = body.gameObject.components.OfType<Collider>();
                foreach (Collider a in own.Where(c => !c.isTrigger))
                {
                    foreach (Collider b in all.Where(c => !c.isTrigger && c.gameObject != body.gameObject && Overlap(a.bounds, c.bounds)))
                    {
                        if (a.bounds.min.y - t.position.y + old.y >= b.bounds.max.y - 0.01f)
                        {
                            t.position += new Vector3(0, b.bounds.max.y - a.bounds.min.y, 0);
                            body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                        }
                        else
                        {
                            t.position = new Vector3(old.x, t.position.y, t.position.z);
                        }
                    }
                }
                foreach (Collider a in own)
                {
                    now.UnionWith(all.Where(b => (a.isTrigger || b.isTrigger) && b.gameObject != body.gameObject && Overlap(a.bounds, b.bounds)).Select(b => (a, b)));
                }
            }
            foreach ((Collider a, Collider b) in now.Except(touching).ToList())
            {
                Engine.Send(a.gameObject, "OnTriggerEnter", b);
                Engine.Send(b.gameObject, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in touching.Except(now).Where(p => Engine.objects.Contains(p.Item1.gameObject) && Engine.objects.Contains(p.Item2.gameObject)).ToList())
            {
                Engine.Send(a.gameObject, "OnTriggerExit", b);
                Engine.Send(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            foreach (Collider c in Engine.Active<Collider>().Where(c => !c.isTrigger))
            {
                Vector3 min = c.bounds.min, max = c.bounds.max;
                if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
                {
                    continue;
                }
                float near = 0, far = maxDistance;
                Clip(origin.x, direction.x, min.x, max.x, ref near, ref far);
                Clip(origin.y, direction.y, min.y, max.y, ref near, ref far);
                if (near <= far)
                {
                    return true;
                }
            }
            return false;
        }

        static void Clip(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0)
            {
                far = o < min || o > max ? -1 : far;
                return;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
        }
    }
}
