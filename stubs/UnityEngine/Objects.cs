// Stand-in for the Unity engine (not Unity): objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the whole object (the component's object for a component) with its components
        /// and children; references inside it point at the copy. Copies get Awake.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(map, null);
            foreach (Component c in map.Values.OfType<Component>())
            {
                c.Remap(map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                Host.Wake(go);
            }
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            Host.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component component ? component.gameObject : target as GameObject;
            go.transform.root.gameObject.persistent = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Host.Running().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool persistent;
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A prefab and its children are not part of the running game; destroyed objects neither.
        /// </summary>
        internal bool live => !destroyed && !transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            active = value;
            foreach (GameObject go in Descendants())
            {
                Host.Wake(go);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            component.go = this;
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.Running().FirstOrDefault(go => go.tag == tag);
        }

        internal IEnumerable<GameObject> Descendants()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Descendants()));
        }

        internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components.Where(c => c != transform))
            {
                Component clone = component.Clone();
                clone.go = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            Component clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.awoken = false;
                behaviour.started = false;
            }
            return clone;
        }

        /// <summary>
        /// Points the copy's references to copied objects at their copies, and gives it its own
        /// arrays.
        /// </summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(GetType()))
            {
                object value = field.GetValue(this);
                if (value is Object o && map.TryGetValue(o, out Object mapped))
                {
                    field.SetValue(this, mapped);
                }
                else if (value is Array array)
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        if (copy.GetValue(i) is Object element && map.TryGetValue(element, out Object mappedElement))
                        {
                            copy.SetValue(mappedElement, i);
                        }
                    }
                    field.SetValue(this, copy);
                }
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fieldsByType.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != typeof(Component); t = t.BaseType)
                {
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields = fieldsByType[type] = found.ToArray();
            }
            return fields;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Message(GetType(), methodName).Invoke(this, null));
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Scale(parentTransform.lossyScale, localPosition, false);
            set => localPosition = parentTransform == null ? value : Scale(parentTransform.lossyScale, Inverse(parentTransform.rotation) * (value - parentTransform.position), true);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Inverse(parentTransform.rotation) * value;
        }

        internal Vector3 lossyScale => parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale, false);
        internal Transform root => parentTransform == null ? this : parentTransform.root;

        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Setting the parent keeps the world position and rotation, as Unity does.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        static Vector3 Scale(Vector3 s, Vector3 v, bool divide)
        {
            return divide ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        }

        static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int lastFrame;
    }
}
