// Stand-in for the Unity engine: objects, components and the transform hierarchy, with only the
// members the scripts in src/ call and the few the example and tests use to build scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable 660, 661
    /// <summary>
    /// Base of everything the engine owns: a name, and equal to null once destroyed.
    /// </summary>
    public class Object
    {
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsGone => false;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.IsGone) && (b is null || b.IsGone);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Copy(original as GameObject, position, rotation);
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj as GameObject);

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live<T>().ToArray();
        }
    }

    /// <summary>
    /// An object in the scene: a tag, an active flag, a transform and its components.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        private bool active = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool IsGone => destroyed;

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        public bool CompareTag(string otherTag) => tag == otherTag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Add(typeof(T));
            if (activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool IsGone => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Place and turn about z, relative to the parent.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        internal float localAngle;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                float worldAngle = Angle;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                Angle = worldAngle;
            }
        }

        internal float Angle
        {
            get => localAngle + (parent == null ? 0 : parent.Angle);
            set => localAngle = value - (parent == null ? 0 : parent.Angle);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : new Quaternion(-parent.Angle) * (value - parent.position);
        }

        public Quaternion rotation { get => new Quaternion(Angle); set => Angle = value.angle; }

        public Vector3 up => rotation * new Vector3(0, 1);

        public Transform root => parent == null ? this : parent.root;

        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Rotate(float x, float y, float z) => localAngle += z;
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Base of the scripts: the engine sends it messages by name and runs its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    /// <summary>
    /// A data asset.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// Blank placeholder art that carries only its name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Shows a sprite at its object's place.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Marks a private field that the editor sets and Instantiate copies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Editor layout only.
    /// </summary>
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Editor layout only.
    /// </summary>
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    /// <summary>
    /// Editor menu entry only.
    /// </summary>
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }
}
