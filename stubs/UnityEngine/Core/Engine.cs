// Stand-in for the Unity engine's runtime: the registry of live objects, script messages by name,
// the frame loop, coroutines, Invoke, deferred Destroy and Instantiate. Internal; EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
        }

        class PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        // live GameObjects and MonoBehaviours, in creation order
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static MonoBehaviour[] _sorted;
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<PendingDestroy> _destroys = new List<PendingDestroy>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int _deferDepth;
        static bool _inEndOfFrame;
        static bool _inFixedUpdate;
        static int _fixedStep;
        static double _fixedAccumulator;

        const double TimeEpsilon = 1e-5;

        // ---- registry ----

        // removes by reference: a destroyed Object equals null, and so equals any other destroyed one
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            DefaultExecutionOrder order = (DefaultExecutionOrder)Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder), true);
            mb._order = order == null ? 0 : order.order;
            _behaviours.Add(mb);
            _sorted = null;
        }

        static MonoBehaviour[] Sorted()
        {
            if (_sorted == null) _sorted = _behaviours.OrderBy(b => b._order).ToArray();
            return _sorted;
        }

        internal static Object[] FindObjects(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                    if (firstOnly) break;
                    continue;
                }
                foreach (Component c in go._components)
                {
                    if (c._destroyed || !type.IsInstanceOfType(c)) continue;
                    found.Add(c);
                    if (firstOnly) return found.ToArray();
                }
            }
            return found.ToArray();
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!_messages.TryGetValue(type, out cache)) _messages[type] = cache = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (cache.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            cache[name] = found;
            return found;
        }

        // calls a message by name; one that throws is logged and the caller goes on
        internal static void Send(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object result = null;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { hasArg ? arg : null } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            IEnumerator routine = result as IEnumerator;
            // Any message that returns an IEnumerator runs as a coroutine here, Awake and Update
            // included; Unity refuses those two as coroutines and runs only Start and some event
            // messages this way.
            if (routine != null && !mb._destroyed && mb._gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
        }

        static void Send(MonoBehaviour mb, string name) { Send(mb, name, null, false); }

        internal static void SendToActive(string name, object arg)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (!mb._destroyed && mb._awoken && mb._gameObject.activeInHierarchy) Send(mb, name, arg, true);
        }

        // ---- activation ----

        static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go._components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null) list.Add(mb);
            }
            foreach (Transform child in go._transform._children) CollectBehaviours(child._gameObject, list);
        }

        // Awake (first time) and OnEnable (when enabled) for a script whose object is active in hierarchy
        internal static void Wake(MonoBehaviour mb)
        {
            if (_deferDepth > 0) return;
            if (mb._destroyed || !mb._gameObject.activeInHierarchy) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnabled && !mb._destroyed && mb._gameObject.activeInHierarchy)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (_deferDepth > 0) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go, list);
            foreach (MonoBehaviour mb in list) Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb._destroyed) continue;
                StopAllCoroutines(mb);
                if (mb._onEnabled && !mb._gameObject.activeInHierarchy)
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb._destroyed || !mb._awoken || !mb._gameObject.activeInHierarchy) return;
            if (mb._enabled && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!mb._enabled && mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        // while a scene builds, Awake/OnEnable wait; then they run for the whole scene in execution order
        internal static void BeginDeferredMessages() { _deferDepth++; }

        internal static void EndDeferredMessages()
        {
            if (--_deferDepth > 0) return;
            MonoBehaviour[] waiting = Sorted().Where(mb => !mb._destroyed && mb._gameObject.activeInHierarchy
                && (!mb._awoken || (mb._enabled && !mb._onEnabled))).ToArray();
            foreach (MonoBehaviour mb in waiting) Wake(mb);
        }

        // ---- serialized fields ----

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    yield return f;
                }
            }
        }

        // as Unity's serializer: null lists, arrays and [Serializable] class fields get empty instances
        internal static void InitSerializedFields(object target) { InitSerializedFields(target, 0); }

        static void InitSerializedFields(object target, int depth)
        {
            // An object nested eight [Serializable] levels down is created but its own fields are
            // left unfilled, with no warning; Unity's serializer goes ten levels deep and warns
            // when that limit is passed.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                // A null string field stays null here; Unity's serializer turns it into an empty
                // string.
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object value = Activator.CreateInstance(t);
                    InitSerializedFields(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        // ---- Instantiate ----

        static void CollectHierarchy(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go._transform._children) CollectHierarchy(child._gameObject, list);
        }

        static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool keepLocal, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject;
            if ((object)sourceRoot == null && original is Component) sourceRoot = ((Component)original)._gameObject;
            if ((object)sourceRoot == null)
            {
                // a plain asset (material, text...): a shallow copy
                Object copy = (Object)_memberwiseClone.Invoke(original, null);
                copy._instanceId = Object.NextInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            List<GameObject> sources = new List<GameObject>();
            CollectHierarchy(sourceRoot, sources);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> clones = new List<Component>();
            BeginDeferredMessages();
            try
            {
                foreach (GameObject src in sources)
                {
                    GameObject go = new GameObject(src.name);
                    go._activeSelf = src._activeSelf;
                    go.tag = src.tag;
                    go.layer = src.layer;
                    go._transform.CopyFrom(src._transform);
                    map[src] = go;
                    map[src._transform] = go._transform;
                    if ((object)src != sourceRoot)
                    {
                        Transform p = (Transform)map[src._transform._parent];
                        go._transform._parent = p;
                        p._children.Add(go._transform);
                    }
                    foreach (Component c in src._components)
                    {
                        if (c is Transform || c._destroyed) continue;
                        // MemberwiseClone keeps every field, private and [NonSerialized] ones too;
                        // Unity's Instantiate copies only serialized fields and leaves the others
                        // at their initial values.
                        Component copy = (Component)_memberwiseClone.Invoke(c, null);
                        copy._instanceId = Object.NextInstanceId();
                        copy._gameObject = go;
                        MonoBehaviour mb = copy as MonoBehaviour;
                        if ((object)mb != null)
                        {
                            mb._awoken = false;
                            mb._onEnabled = false;
                            mb._started = false;
                        }
                        go._components.Add(copy);
                        map[c] = copy;
                        clones.Add(copy);
                    }
                }
                foreach (Component copy in clones)
                {
                    FixFields(copy, copy.GetType(), map);
                    MonoBehaviour mb = copy as MonoBehaviour;
                    if ((object)mb != null) AddBehaviour(mb);
                }

                GameObject root = (GameObject)map[sourceRoot];
                root.name = sourceRoot.name + "(Clone)";
                Transform rt = root._transform;
                Transform st = sourceRoot._transform;
                if (hasPose)
                {
                    rt.SetParent(parent, false);
                    rt.position = position;
                    rt.rotation = rotation;
                }
                else if (keepLocal)
                {
                    rt.SetParent(parent, false);
                }
                else
                {
                    rt.SetParent(parent, false);
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                }
            }
            finally
            {
                _deferDepth--;
            }
            GameObject result = (GameObject)map[sourceRoot];
            if (_deferDepth == 0 && result.activeInHierarchy) Activate(result);
            return original is GameObject ? result : (Object)map[original];
        }

        // copies the fields of a clone: references inside the cloned hierarchy go to their clones,
        // lists and arrays are new, [Serializable] classes are deep-copied, the rest is kept
        static void FixFields(object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType) continue;
                    object value = f.GetValue(target);
                    object fixedValue = FixValue(value, map);
                    if (!ReferenceEquals(value, fixedValue)) f.SetValue(target, fixedValue);
                }
            }
        }

        static object FixValue(object value, Dictionary<object, object> map)
        {
            // A null list, array or [Serializable] class field stays null in the clone; Unity's
            // Instantiate gives a serialized field of these kinds an empty instance.
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object || value is Delegate || value is string) return value;
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = (Array)source.Clone();
                map[value] = copy;
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(FixValue(source.GetValue(i), map), i);
                return copy;
            }
            if (IsList(t))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in source) copy.Add(FixValue(item, map));
                return copy;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = _memberwiseClone.Invoke(value, null);
                // Registering the copy makes two fields that shared one object share its one copy;
                // Unity's serializer stores plain [Serializable] classes by value, so its clone
                // gets a separate copy for each field.
                map[value] = copy;
                FixFields(copy, t, map);
                return copy;
            }
            return value;
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _destroys.Add(new PendingDestroy { Target = obj, Due = Time._time + t });
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj._destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go, messages);
                return;
            }
            // Destroying a Transform is quietly skipped; Unity also refuses but logs an error.
            if (obj is Transform) return;
            Component c = obj as Component;
            if ((object)c == null)
            {
                obj._destroyed = true;
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && messages)
            {
                if (mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable");
                }
                if (mb._awoken) Send(mb, "OnDestroy");
            }
            RemoveComponent(c);
        }

        static void RemoveComponent(Component c)
        {
            if (c._destroyed) return;
            c._destroyed = true;
            RemoveRef(c._gameObject._components, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                RemoveRef(_behaviours, mb);
                _sorted = null;
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        static void DestroyGameObject(GameObject go, bool messages)
        {
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(go, all);
            if (messages)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                CollectBehaviours(go, list);
                foreach (MonoBehaviour mb in list)
                {
                    if (mb._destroyed || !mb._onEnabled) continue;
                    mb._onEnabled = false;
                    Send(mb, "OnDisable");
                }
                foreach (MonoBehaviour mb in list)
                    if (!mb._destroyed && mb._awoken) Send(mb, "OnDestroy");
            }
            if (go._destroyed) return;
            Transform p = go._transform._parent;
            if ((object)p != null) RemoveRef(p._children, go._transform);
            go._transform._parent = null;
            foreach (GameObject o in all)
            {
                o._destroyed = true;
                RemoveRef(_objects, o);
                foreach (Component c in o._components.ToArray()) RemoveComponent(c);
                o._transform._destroyed = true;
            }
        }

        static void RunDestroys()
        {
            for (int i = 0; i < _destroys.Count; i++)
            {
                PendingDestroy d = _destroys[i];
                if (d.Due > Time._time + TimeEpsilon) continue;
                _destroys.RemoveAt(i--);
                DestroyNow(d.Target, true);
            }
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in _objects.ToArray())
                if (!go._destroyed && (object)go._transform._parent == null && !go._dontDestroyOnLoad) DestroyNow(go, true);
        }

        // ---- coroutines ----

        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName)
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return (IEnumerator)m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { null } : null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { _owner = mb, _routine = routine, _methodName = methodName };
            c._stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        // runs a coroutine up to its next wait
        static void Step(Coroutine c)
        {
            c._waitFor = null;
            while (!c._done)
            {
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c._done = true;
                    return;
                }
                if (c._done) return;
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0)
                    {
                        c._done = true;
                        ResumeWaiters(c);
                    }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._waitFor = MakeWait(y);
                return;
            }
        }

        // a coroutine that waits for one that has just ended goes on at once
        static void ResumeWaiters(Coroutine ended)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                Wait w = c._waitFor as Wait;
                if (!c._done && w != null && w.Kind == 4 && ReferenceEquals(w.Other, ended)) Step(c);
            }
        }

        class Wait
        {
            public int Kind; // 0 next frame, 1 scaled time, 2 end of frame, 3 fixed step, 4 other coroutine, 5 async operation
            public int Frame;
            public double Until;
            public object Other;
        }

        static Wait MakeWait(object y)
        {
            if (y is WaitForSeconds) return new Wait { Kind = 1, Frame = Time._frameCount + 1, Until = Time._time + ((WaitForSeconds)y)._seconds };
            if (y is WaitForEndOfFrame) return new Wait { Kind = 2, Frame = _inEndOfFrame ? Time._frameCount + 1 : Time._frameCount };
            if (y is WaitForFixedUpdate) return new Wait { Kind = 3, Frame = _inFixedUpdate ? _fixedStep : _fixedStep + 1 };
            if (y is Coroutine) return new Wait { Kind = 4, Other = y };
            if (y is AsyncOperation) return new Wait { Kind = 5, Other = y };
            return new Wait { Kind = 0, Frame = Time._frameCount + 1 };
        }

        static bool Ready(Wait w, int phase)
        {
            switch (w.Kind)
            {
                case 0: return phase == 0 && Time._frameCount >= w.Frame;
                case 1: return phase == 0 && Time._frameCount >= w.Frame && Time._time + TimeEpsilon >= w.Until;
                case 2: return phase == 2 && Time._frameCount >= w.Frame;
                case 3: return phase == 3 && _fixedStep >= w.Frame;
                case 4: return phase == 0 && ((Coroutine)w.Other)._done;
                default: return phase == 0 && ((AsyncOperation)w.Other)._isDone;
            }
        }

        // phase 0 after Update, 2 at the end of the frame, 3 after each FixedUpdate step
        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done) continue;
                Wait w = (Wait)c._waitFor;
                if (w != null && !Ready(w, phase)) continue;
                Step(c);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (!ReferenceEquals(c._owner, mb)) continue;
                if ((routine != null && ReferenceEquals(c._routine, routine)) || ((object)coroutine != null && ReferenceEquals(c, coroutine))
                    || (methodName != null && c._methodName == methodName))
                    c._done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in _coroutines)
                if (ReferenceEquals(c._owner, mb)) c._done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float rate)
        {
            _invokes.Add(new InvokeEntry { Owner = mb, Method = methodName, Due = Time._time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string methodName)
        {
            _invokes.RemoveAll(e => ReferenceEquals(e.Owner, mb) && (methodName == null || e.Method == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string methodName)
        {
            return _invokes.Any(e => ReferenceEquals(e.Owner, mb) && (methodName == null || e.Method == methodName));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (!_invokes.Contains(e) || e.Due > Time._time + TimeEpsilon) continue;
                if (e.Rate > 0f) e.Due += e.Rate;
                else _invokes.Remove(e);
                if (e.Owner._destroyed) continue;
                if (FindMethod(e.Owner.GetType(), e.Method) == null)
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                else
                    Send(e.Owner, e.Method);
            }
        }

        // ---- the frame ----

        static bool Runs(MonoBehaviour mb)
        {
            return !mb._destroyed && mb._started && mb._enabled && mb._gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Sorted())
            {
                if (mb._started || mb._destroyed || !mb._awoken || !mb._enabled || !mb._gameObject.activeInHierarchy) continue;
                mb._started = true;
                Send(mb, "Start");
            }
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in Sorted())
                if (Runs(mb)) Send(mb, name);
        }

        internal static void Frame()
        {
            Time._frameCount++;
            Time._deltaTime = Time.FrameStep * Time.timeScale;
            Time._time += Time._deltaTime;
            Time._unscaledTime += Time.FrameStep;
            Input.BeginFrame();

            SceneManager.BuildPending();
            RunStarts();

            _fixedAccumulator += Time._deltaTime;
            float step = Time.fixedDeltaTime;
            // The number of fixed steps in a frame is not capped; Unity limits it through
            // Time.maximumDeltaTime.
            while (step > 0f && _fixedAccumulator + TimeEpsilon >= step)
            {
                _fixedAccumulator -= step;
                _fixedStep++;
                Time._fixedTime += step;
                Time._inFixedStep = true;
                _inFixedUpdate = true;
                RunMessage("FixedUpdate");
                _inFixedUpdate = false;
                // WaitForFixedUpdate coroutines resume here, before Physics.Step; in Unity they
                // resume after the physics update and its trigger and collision messages.
                RunCoroutines(3);
                Physics.Step(step);
                Time._inFixedStep = false;
            }

            RunStarts();
            RunMessage("Update");
            RunCoroutines(0);
            RunInvokes();
            RunMessage("LateUpdate");
            _inEndOfFrame = true;
            RunCoroutines(2);
            _inEndOfFrame = false;
            // Deferred destroys run after the end-of-frame coroutines; Unity finishes them before
            // rendering, so its end-of-frame coroutines already see those objects gone.
            RunDestroys();
        }

        internal static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            _objects.Clear();
            _behaviours.Clear();
            _sorted = null;
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _deferDepth = 0;
            _inEndOfFrame = false;
            _inFixedUpdate = false;
            _fixedStep = 0;
            _fixedAccumulator = 0;
            EngineHost._quitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
            Physics.Reset();
            Social.Reset();
        }
    }
}
