// Stand-in for the Unity engine, not the engine: scene objects and their components, with only
// the members that the game's scripts and the host's part (example/, tests/) call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual Object Copy() => (Object)MemberwiseClone();

        // Copies the whole object: each field that points at the original or one of its components
        // points at the copy's own; arrays are copied too.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)", true, null) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            var own = new Dictionary<object, object> { [original] = copy };
            foreach (var component in original.components) own[component] = component.Copy();
            foreach (var component in original.components.Select(c => (Component)own[c]))
            {
                copy.components.Add(component);
                for (var type = component.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value != null && own.TryGetValue(value, out var mapped)) field.SetValue(component, mapped);
                        else if (value is Array array) field.SetValue(component, array.Clone());
                    }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        // A Transform type among the components takes the place of the plain Transform.
        public GameObject(string name, params Type[] components) : this(name, true, components) { }

        internal GameObject(string name, bool inScene, Type[] types)
        {
            this.name = name;
            if (types != null)
                foreach (var type in types.Where(typeof(Transform).IsAssignableFrom).DefaultIfEmpty(typeof(Transform))
                             .Concat(types.Where(t => !typeof(Transform).IsAssignableFrom(t))))
                {
                    var component = (Component)Activator.CreateInstance(type);
                    component.gameObject = this;
                    this.components.Add(component);
                }
            if (inScene) Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // Calls the method on each MonoBehaviour of the object, private ones included.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped silently, whereas Unity's SendMessage by
            // default logs an error when a message has no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 right => new Vector3(1 - 2 * (rotation.y * rotation.y + rotation.z * rotation.z),
            2 * (rotation.x * rotation.y + rotation.w * rotation.z), 2 * (rotation.x * rotation.z - rotation.w * rotation.y));
    }

    public class RectTransform : Transform { }
}
