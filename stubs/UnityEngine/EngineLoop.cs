// Stand-in for the game engine's player loop: the start drives it one frame at a time. It calls
// the scripts' messages (Awake, Start, FixedUpdate, Update, OnGUI, OnTriggerEnter2D), runs the
// coroutines on scaled game time, copies objects for Instantiate and destroys at the end of a frame.
// No rendering, sound or physics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        internal static double time;

        /// <summary>
        /// The objects of the running scene that are live now, in the order they were made.
        /// </summary>
        public static List<GameObject> Live()
        {
            return objects.FindAll(o => o.activeInHierarchy);
        }

        /// <summary>
        /// The objects of the running scene, hidden ones too (not prefabs, not destroyed).
        /// </summary>
        public static List<GameObject> Scene()
        {
            return objects.FindAll(o => !o.destroyed && !IsPrefab(o));
        }

        /// <summary>
        /// Keeps an object and its children out of the running scene, as a template for Instantiate.
        /// </summary>
        public static void MakePrefab(GameObject template)
        {
            template.prefab = true;
        }

        /// <summary>
        /// Empties the scene, the coroutines, the input and the engine's settings.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            time = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Input.touches.Clear();
            Input.axes.Clear();
            AudioListener.pause = false;
            AudioListener.volume = 1f;
            GUILayout.drawn.Clear();
        }

        /// <summary>
        /// One frame of game time: pending Starts, then FixedUpdate (skipped while Time.timeScale
        /// is 0), Update, the coroutines, OnGUI, and last the frame's destructions.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour behaviour in Running())
                {
                    if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.started = started = true;
                        Call(behaviour, "Start", null);
                    }
                }
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Input.touches.Clear();
                Input.axes.Clear();
            }
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine) || time + 1e-6 < coroutine.resumeAt)
                {
                    continue;
                }
                if (!coroutine.owner.gameObject.activeInHierarchy || !Guard(coroutine.Resume))
                {
                    coroutines.Remove(coroutine);
                }
            }
            GUILayout.drawn.Clear();
            Send("OnGUI");
            EndFrame();
        }

        /// <summary>
        /// Carries out the frame's Destroy calls.
        /// </summary>
        public static void EndFrame()
        {
            foreach (GameObject gone in doomed.ToArray())
            {
                StopCoroutines(gone);
                gone.transform.SetParent(null);
                MarkDestroyed(gone);
            }
            doomed.Clear();
        }

        /// <summary>
        /// Two objects touch: each one's behaviours get OnTriggerEnter2D with the other's collider,
        /// when both are live and at least one of the two colliders is a trigger.
        /// </summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
            if (colliderA == null || colliderB == null || !a.activeInHierarchy || !b.activeInHierarchy
                || !(colliderA.isTrigger || colliderB.isTrigger))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Behaviours(a))
            {
                Call(behaviour, "OnTriggerEnter2D", colliderB);
            }
            foreach (MonoBehaviour behaviour in Behaviours(b))
            {
                Call(behaviour, "OnTriggerEnter2D", colliderA);
            }
        }

        /// <summary>
        /// The target's method of that name and number of parameters, private ones and those of base
        /// classes too; null when there is none.
        /// </summary>
        public static MethodInfo Method(object target, string methodName, int parameters)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == parameters)
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name, with the value when one is given; what it throws is logged,
        /// as the engine does, and the frame goes on.
        /// </summary>
        public static object Call(object target, string methodName, object value)
        {
            MethodInfo method = Method(target, methodName, value == null ? 0 : 1);
            object result = null;
            if (method != null)
            {
                Guard(() => { result = method.Invoke(target, value == null ? null : new[] { value }); return true; });
            }
            return result;
        }

        internal static void Destroy(GameObject gone)
        {
            if (gone != null && !gone.destroyed && !doomed.Contains(gone))
            {
                doomed.Add(gone);
            }
        }

        internal static MonoBehaviour[] Behaviours(GameObject gameObject)
        {
            return gameObject.GetComponents<MonoBehaviour>();
        }

        /// <summary>
        /// Awake for the behaviours of a live object and its children that have not had it yet.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Behaviours(gameObject))
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake", null);
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void StopCoroutines(GameObject gameObject)
        {
            coroutines.RemoveAll(c => IsWithin(c.owner.gameObject, gameObject));
        }

        /// <summary>
        /// Copies an object with its children and components; field values are copied (the engine's
        /// own bookkeeping aside), and those that pointed into the copied hierarchy point into the copy.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (!(pair.Key is Component))
                {
                    continue;
                }
                for (Type type = pair.Key.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.DeclaringType.Assembly != typeof(EngineLoop).Assembly)
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                        }
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.tag, original.activeSelf);
            map[original] = copy;
            foreach (Component component in original.components)
            {
                Component part = (Component)Activator.CreateInstance(component.GetType(), true);
                part.owner = copy;
                copy.components.Add(part);
                map[component] = part;
            }
            copy.transform = (Transform)map[original.transform];
            copy.transform.SetParent(parent, false);
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static bool IsPrefab(GameObject gameObject)
        {
            return gameObject.prefab || (gameObject.transform.parent != null && IsPrefab(gameObject.transform.parent.gameObject));
        }

        static bool IsWithin(GameObject gameObject, GameObject root)
        {
            return gameObject == root || (gameObject.transform.parent != null && IsWithin(gameObject.transform.parent.gameObject, root));
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject gameObject in Live())
            {
                running.AddRange(Array.FindAll(Behaviours(gameObject), b => b.enabled));
            }
            return running;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message, null);
                }
            }
        }

        static bool Guard(Func<bool> action)
        {
            try
            {
                return action();
            }
            catch (Exception error)
            {
                Exception cause = error is TargetInvocationException ? error.InnerException : error;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
                return false;
            }
        }
    }
}
