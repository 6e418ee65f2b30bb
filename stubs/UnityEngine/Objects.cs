// Stand-in for Unity's engine: objects, components, UI and scenes, as far as the scripts call them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only GameObjects are copied, their components by a shallow clone, so a reference to
        /// another part of the prefab still points at the original, whereas Unity remaps such
        /// references to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = (original as GameObject).Copy(null);
            copy.transform.position = position;
            return copy as T;
        }

        /// <summary>
        /// Anything but a GameObject throws here, while Unity can also destroy a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            (obj as GameObject).destroyAt = Time.time + t;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal float? destroyAt;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity also calls OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value);

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = parent;
            copy.transform.children = transform.children.Select(c => c.gameObject.Copy(copy.transform).transform).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position with no link to the parent, so moving a parent leaves its children
        /// behind, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition, sizeDelta;

        public Rect rect => new Rect { width = sizeDelta.x };
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => System.Console.Error.WriteLine(message);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center, size = new Vector3(1, 1, 1);

        public Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Renderer : Behaviour
    {
        public Bounds bounds;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // The speaker: what plays is written on standard output.
        public void PlayOneShot(AudioClip clip) => System.Console.WriteLine("sound: " + clip.name);

        public void Stop()
        {
        }
    }

    namespace Events
    {
        public class UnityEvent<T>
        {
            readonly List<System.Action<T>> listeners = new List<System.Action<T>>();

            public void AddListener(System.Action<T> call) => listeners.Add(call);
            public void Invoke(T arg) => listeners.ForEach(l => l(arg));
        }
    }

    namespace UI
    {
        public class Image : Behaviour
        {
            public Sprite sprite;
        }

        public class Text : Behaviour
        {
            public string text;
        }

        public class Toggle : Behaviour
        {
            bool on;
            public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

            public bool isOn
            {
                get => on;
                set
                {
                    if (on == value) return;
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static void LoadScene(string sceneName) => Engine.loading = sceneName;
        }
    }
}
