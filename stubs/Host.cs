// Stand-in of the Unity engine (not the engine itself): the engine's part of running a scene, which
// the host program (example/) drives: frames, the script lifecycle by reflection, Invoke,
// coroutines, Destroy, Instantiate and scene loads. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// The scene builders by name; SceneManager.LoadScene builds the scene of that name again.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Set by Application.Quit: the host ends.</summary>
        public static bool quit;

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static string sceneToLoad;
        private static double now;
        private static readonly List<Timed> invokes = new List<Timed>();
        private static readonly List<Timed> coroutines = new List<Timed>();
        private static readonly Dictionary<GameObject, double> destroyAt = new Dictionary<GameObject, double>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
        }

        /// <summary>
        /// One frame of step seconds: Start for new scripts, Update for all, then due Invoke calls,
        /// due coroutines in the order they were started, the frame's destroys and a scene load.
        /// </summary>
        public static void Frame(float step, bool mouseDown = false)
        {
            Input.buttonDown = mouseDown;
            Time.deltaTime = step * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;

            List<MonoBehaviour> scripts = ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(s => s.live).ToList();
            // Only Start and Update run each frame; this stub never calls FixedUpdate or
            // LateUpdate, which Unity also calls.
            foreach (MonoBehaviour script in scripts.Where(s => s.live && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.live))
            {
                Call(script, "Update");
            }
            foreach (Timed call in invokes.ToList().Where(c => c.due <= now))
            {
                if (invokes.Remove(call))
                {
                    Call(call.owner, call.method);
                }
            }
            foreach (Timed routine in coroutines.ToList().Where(c => c.due <= now))
            {
                if (coroutines.Contains(routine))
                {
                    Step(routine);
                }
            }
            foreach (GameObject go in destroyAt.Where(d => d.Value <= now).Select(d => d.Key).ToList())
            {
                DestroyNow(go);
            }
            Input.buttonDown = false;
            if (sceneToLoad != null)
            {
                LoadScene(sceneToLoad);
            }
        }

        /// <summary>
        /// Destroys the current scene's objects and builds the scene of that name.
        /// </summary>
        public static void LoadScene(string name)
        {
            sceneToLoad = null;
            while (roots.Count > 0)
            {
                DestroyNow(roots[0].gameObject);
            }
            scenes[name]();
        }

        /// <summary>
        /// The active objects of the scene, each before its children, in hierarchy order.
        /// </summary>
        public static IEnumerable<GameObject> ActiveObjects() => roots.ToList().SelectMany(t => ActiveTree(t.gameObject));

        /// <summary>
        /// Sets a field by name, private [SerializeField] ones too, as the scene loader does.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            Type type = target.GetType();
            FieldInfo info = null;
            for (; info == null; type = type.BaseType)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info.SetValue(target, value);
        }

        internal static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            if (!go.activeSelf)
            {
                return Enumerable.Empty<GameObject>();
            }
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => ActiveTree(c.gameObject)));
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!script.awoken && go.activeInHierarchy)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
                if (script.enabled && !script.live && go.activeInHierarchy)
                {
                    script.live = true;
                    Call(script, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().Where(s => s.live).ToList())
            {
                script.live = false;
                coroutines.RemoveAll(c => c.owner == script);
                Call(script, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void Call(MonoBehaviour script, string name)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(type, name)] = method;
            }
            try
            {
                method?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and goes on with the frame.
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
            => invokes.Add(new Timed { owner = owner, method = method, due = now + delay });

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Timed started = new Timed { owner = owner, routine = routine };
            coroutines.Add(started);
            Step(started);
        }

        private static void Step(Timed routine)
        {
            if (routine.routine.MoveNext())
            {
                // Anything but WaitForSeconds, null included, makes the routine due in the same
                // frame, so a routine started in Start or Update that yields null is stepped a
                // second time before that frame ends, unlike Unity, which resumes it on the next
                // frame.
                routine.due = now + (routine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            }
            else
            {
                coroutines.Remove(routine);
            }
        }

        internal static void Destroy(GameObject go, float delay)
        {
            double due = now + delay;
            if (!destroyAt.TryGetValue(go, out double earlier) || due < earlier)
            {
                destroyAt[go] = due;
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            // Scripts get OnDisable here but never OnDestroy, unlike Unity, which also calls
            // OnDestroy on the scripts of a destroyed object.
            Deactivate(go);
            go.transform.SetParent(null);
            roots.Remove(go.transform);
            MarkDestroyed(go);
            invokes.RemoveAll(c => c.owner.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            destroyAt.Remove(go);
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3 position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, copies);
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy)
            {
                Activate(copy);
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType(), original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                copies[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies the public and [SerializeField] fields; references into the copied hierarchy
        /// point at their copies.
        /// </summary>
        private static void CopyFields(Object original, Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = original.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        object value = field.GetValue(original);
                        if (value is Object reference && copies.TryGetValue(reference, out Object inside))
                        {
                            value = inside;
                        }
                        field.SetValue(copy, value);
                    }
                }
            }
        }
    }
}
