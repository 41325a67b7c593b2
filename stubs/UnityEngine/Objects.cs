// Sostituisce Unity (stand-in semplice del motore): oggetti, componenti e gerarchia dei Transform
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, Quaternion.identity);
        }

        // Copia tutta la gerarchia, attiva, poi esegue Awake
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Clone(null);
            copy.name += "(Clone)";
            // The copy is always made active here, unlike Unity, where the clone of an inactive
            // original stays inactive.
            copy.SetActive(true);
            copy.transform.position = position;
            foreach (var c in copy.GetComponentsInChildren<Component>())
            {
                if (c.gameObject.activeInHierarchy)
                {
                    Engine.Call(c, "Awake");
                }
            }
            return copy;
        }

        /// <summary>
        /// Removal is immediate here, while Unity destroys objects only at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent = null;
            foreach (var g in obj.Tree().ToList())
            {
                g.destroyed = true;
                GameObject.all.Remove(g);
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>(); //Gli oggetti della scena, in ordine di creazione
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes. Unlike Unity, there is no OnEnable or OnDisable, and no Awake
            // for components that have not had one.
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Awake subito, o dopo la costruzione della scena che si sta caricando
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (Engine.pending != null)
            {
                Engine.pending.Add(c);
            }
            else if (activeInHierarchy)
            {
                Engine.Call(c, "Awake");
            }
            return c;
        }

        // Prima se stesso, poi i figli in profondita'
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (var c in components.Where(c => c != transform))
            {
                copy.components.Add(c.CopyTo(copy));
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Copia campo per campo sul nuovo oggetto
        internal Component CopyTo(GameObject target)
        {
            // Shallow copy: references to objects inside the copied hierarchy still point at the
            // original, whereas Unity remaps them to the clone.
            var c = (Component)MemberwiseClone();
            c.gameObject = target;
            if (c is MonoBehaviour b)
            {
                b.started = false;
            }
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // Niente scala, e la rotazione non tocca le posizioni
    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        // Cambiando genitore resta ferma nel mondo
        public Transform parent
        {
            get => _parent;
            set
            {
                if (value == _parent)
                {
                    return;
                }
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }
    }
}
