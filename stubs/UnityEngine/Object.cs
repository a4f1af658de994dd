// 引擎替身（stand-in for the Unity engine）：GameObject 与组件，只有 src/ 调用到的成员。
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models objects, components and GameObjects as plain lists registered with PlayerLoop.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Removes the component at once, whereas Unity delays destruction until after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // 组件从物体上移除；材质等其他对象留给垃圾回收
            if (obj is Component component) component.gameObject.components.Remove(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartCoroutine(routine); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // 引擎在添加组件时调用它的 Awake，Start 留到它的第一帧之前
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            PlayerLoop.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var component in components)
                if (component is T found) return found;
            return null;
        }

        public static GameObject Find(string name) { return PlayerLoop.objects.Find(o => o.name == name); }

        /// <summary>
        /// A missing receiver is ignored here, while Unity's default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToArray()) PlayerLoop.Send(component, methodName, value);
        }
    }
}
