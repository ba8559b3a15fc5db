// Stand-in for the Unity engine's player loop: the scene's objects, the per-frame messages,
// Instantiate and Destroy, InvokeRepeating, trigger and collision messages, and level loading.
// The host registers the levels and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float Next;
            public float Rate;
        }

        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly HashSet<long> touching = new HashSet<long>();
        private static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int? pendingLevel;

        /// <summary>
        /// Seconds of one frame before Time.timeScale.
        /// </summary>
        public static float FrameTime = 1 / 30f;

        public static int LoadedLevel { get; private set; }

        /// <summary>
        /// Every message logged through Debug.Log and every exception a script threw, in order.
        /// </summary>
        public static event Action<string> Logged;

        public static readonly List<string> Errors = new List<string>();

        public static void RegisterLevel(int index, Action build)
        {
            levels[index] = build;
        }

        /// <summary>
        /// Takes the object and its children out of the scene: it gets no messages and Find does
        /// not see it, but it can be instantiated.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go))
            {
                g.inScene = false;
                scene.Remove(g);
            }
            return go;
        }

        /// <summary>
        /// Destroys every scene object and builds the level as registered.
        /// </summary>
        public static void LoadLevel(int index)
        {
            pendingLevel = null;
            foreach (var go in scene.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            destroyQueue.Clear();
            invocations.Clear();
            touching.Clear();
            LoadedLevel = index;
            levels[index]();
        }

        internal static void RequestLevel(int index)
        {
            pendingLevel = index;
        }

        public static IEnumerable<GameObject> Active()
        {
            return scene.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
        }

        internal static void Add(GameObject go)
        {
            scene.Add(go);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var g in Hierarchy(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        internal static void Log(string message)
        {
            if (Logged != null)
            {
                Logged(message);
            }
        }

        /// <summary>
        /// Runs one frame: starts until none is left, fixed update with the physics messages, update,
        /// agents, invokes, one GUI pass, then the destructions that are due and a pending level load.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            List<MonoBehaviour> pending;
            // Awake and Start both wait for the start of the next frame here, unlike Unity, which
            // calls Awake inside Instantiate or AddComponent for an active object. OnEnable is
            // never sent in this stub, while Unity sends it between Awake and Start.
            while ((pending = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var b in pending.Where(b => !b.awoken))
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                foreach (var b in pending.Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var go in Active())
            {
                go.entered = true;
            }

            // FixedUpdate and the contact check run once per frame here, unlike Unity, which runs
            // them on their own fixed timestep, zero or more times per frame.
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                DetectContacts();
            }
            SendAll("Update");
            MoveAgents();
            RunInvokes();
            GUI.BeginPass();
            // OnGUI gets one call per frame here, unlike Unity, which calls it once for each GUI
            // event, so several times a frame.
            SendAll("OnGUI");

            foreach (var entry in destroyQueue.Where(e => e.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
            if (pendingLevel.HasValue)
            {
                LoadLevel(pendingLevel.Value);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void SendAll(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started))
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>
        /// Calls the script's own method of that name, private ones included, the most derived
        /// first; an exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(object target, string message, params object[] args)
        {
            var type = target.GetType();
            var key = type.FullName + "." + message + args.Length;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                var error = string.Format("{0} in {1}.{2}: {3}", ex.InnerException.GetType().Name, type.Name, message, ex.InnerException.Message);
                Errors.Add(error + Environment.NewLine + ex.InnerException.StackTrace);
                Log(error);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invocations.Add(new Invocation { Target = target, Method = method, Next = Time.time + time, Rate = rate });
        }

        private static void RunInvokes()
        {
            invocations.RemoveAll(i => i.Target.destroyed);
            foreach (var i in invocations.ToList())
            {
                while (!i.Target.destroyed && i.Next <= Time.time)
                {
                    i.Next += i.Rate;
                    Send(i.Target, i.Method);
                }
            }
        }

        private static void MoveAgents()
        {
            // Agents walk straight at the destination over the ground plane at full speed here,
            // unlike Unity, which follows a path across the NavMesh with acceleration and turning.
            foreach (var agent in Active().Select(g => g.GetComponent<NavMeshAgent>()).Where(a => a != null && a.hasPath && !a.stopped))
            {
                var position = agent.transform.position;
                var step = agent.destination - position;
                step.y = 0;
                agent.transform.position = position + Vector3.ClampMagnitude(step, agent.speed * Time.deltaTime);
            }
        }

        /// <summary>
        /// Two active boxes, one of them with a Rigidbody, that begin to overlap send OnTriggerEnter
        /// to both objects' scripts when either is a trigger, else OnCollisionEnter.
        /// </summary>
        private static void DetectContacts()
        {
            // Only the first BoxCollider of each object takes part here, unlike Unity, where every
            // collider does. Only entering is reported, while Unity also sends the Stay and Exit
            // messages.
            var boxes = Active().Where(g => g.entered).Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null).ToList();
            var now = new HashSet<long>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || !a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    long key = (long)a.GetInstanceID() << 32 | (uint)b.GetInstanceID();
                    now.Add(key);
                    if (touching.Contains(key))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendToObject(a.gameObject, "OnTriggerEnter", b);
                        SendToObject(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.destroyed && go.activeInHierarchy && b.started)
                {
                    Send(b, message, arg);
                }
            }
        }

        internal static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float best = distance;
            foreach (var box in Active().Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null))
            {
                var bounds = box.bounds;
                float t;
                if (!bounds.Contains(ray.origin) && bounds.IntersectRay(ray, out t) && t <= best)
                {
                    best = t;
                    hit = new RaycastHit { collider = box, point = ray.GetPoint(t), distance = t };
                }
            }
            return hit.collider != null;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                if (component is MonoBehaviour && ((MonoBehaviour)component).awoken)
                {
                    Send(component, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)obj;
            var all = Hierarchy(go).ToList();
            // Only OnDestroy is sent here, unlike Unity, which first sends OnDisable to the
            // enabled scripts of active objects.
            foreach (var b in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList())
            {
                Send(b, "OnDestroy");
            }
            go.transform.Detach();
            foreach (var g in all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                scene.Remove(g);
            }
        }

        /// <summary>
        /// Copies the hierarchy with its components. Engine components keep all their state;
        /// scripts keep their public fields, as the engine serializes them. References into the
        /// original hierarchy point at the copy's counterparts.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneObject(original, map);
            foreach (var pair in map.ToList())
            {
                var component = pair.Key as Component;
                if (component != null && !(component is Transform))
                {
                    CopyFields(component, (Component)pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            return copy;
        }

        private static GameObject CloneObject(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType());
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (original.transform is RectTransform)
            {
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            }
            foreach (var component in original.components.Skip(1))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (var child in original.transform.children)
            {
                copy.transform.Attach(CloneObject(child.gameObject, map).transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields of any type pass this test here, dictionaries included, unlike Unity,
                    // whose serializer skips types it cannot serialize, so a Unity clone keeps its
                    // own initial value for those.
                    if (engineType || (field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), false))
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Instances of plain classes end up shared by reference between original and clone
            // here, unlike Unity, which copies fields of [Serializable] classes by value.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
