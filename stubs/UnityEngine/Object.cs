// Stand-in for the game engine's object model (UnityEngine): objects, components, behaviours and
// transforms, with only the members that the game's scripts and the start call. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Only a GameObject is copied in this stub; Unity also accepts a component and returns the
        /// matching component of the copy, whereas here the cast gives null.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)EngineLoop.Clone(original as GameObject);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here, unlike Unity, which applies it to the copy.
            T copy = Instantiate(original);
            (copy as GameObject).transform.position = position;
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame; a second Destroy of the same object does nothing.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A component or other non-GameObject passed here is ignored in this stub, unlike
            // Unity, which removes the component.
            EngineLoop.Destroy(obj as GameObject);
        }
    }

    public enum Space { World, Self }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, destroyed;

        /// <summary>
        /// A Transform type among the components (RectTransform) takes the Transform's place.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, "Untagged", true)
        {
            Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t));
            AddComponent(transformType ?? typeof(Transform));
            foreach (Type type in components)
            {
                if (type != transformType)
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, string tag, bool active)
        {
            this.name = name;
            this.tag = tag;
            this.active = active;
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        /// <summary>
        /// Live: active with all its parents, in the scene (not a prefab) and not destroyed.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                return active && !prefab && !destroyed
                    && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                EngineLoop.Wake(this);
            }
            else
            {
                EngineLoop.StopCoroutines(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            transform = transform ?? (Transform)component;
            EngineLoop.Wake(this);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on the behaviours of a live object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // No receiver simply does nothing here, unlike Unity, whose default option logs an
            // error when no method of that name is found.
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in EngineLoop.Behaviours(this))
            {
                EngineLoop.Call(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Resume())
            {
                EngineLoop.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        /// <summary>
        /// A method that returns IEnumerator runs as a coroutine; any other is simply called.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            object result = EngineLoop.Call(this, methodName, null);
            return result is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        public void StopAllCoroutines()
        {
            EngineLoop.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }

        /// <summary>
        /// A child keeps its offset from its parent (no rotation or scale is applied).
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            // relativeTo is ignored; transforms carry no rotation in this stub.
            position += translation;
        }

        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }
    }

    public class RectTransform : Transform
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;

        internal bool Resume()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = EngineLoop.time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
