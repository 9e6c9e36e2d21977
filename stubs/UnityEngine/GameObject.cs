// A stand-in for the Unity engine: the objects of a scene and the scripts' base class,
// with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class GameObject {
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        // A new object joins the loaded scene, as in Unity.
        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// GetComponent&lt;Transform&gt;() gives null in this stub, because the transform is kept
        /// outside the component list; Unity returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Component {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool enabled = true;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal void CopyTo(GameObject obj) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = obj;
            obj.components.Add(copy);
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// The child is not taken out of its previous parent's children, unlike Unity, which moves
        /// it.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class MonoBehaviour : Component {
        // The object leaves the scene at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.Destroyed.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components) {
                component.CopyTo(copy);
            }
            return copy;
        }

        public static void print(object message) => Console.WriteLine(message);
    }
}
