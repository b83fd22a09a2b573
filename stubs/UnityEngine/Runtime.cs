// Stand-in for the game engine's script runtime (UnityEngine): message methods by reflection, the
// Awake/OnEnable/Start/Update/OnDisable/OnDestroy lifecycle, coroutines, Invoke, deferred Destroy and
// the frame loop that EngineHost drives. Plain working replacement, not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// In this stub a yielded WaitForFixedUpdate gets no special handling: it resumes like a plain
    /// one-frame yield, after Update on the next Step. In Unity it resumes after the next physics
    /// step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool endOfFrame;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    internal static class EngineCore
    {
        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        private class DestroyEntry
        {
            public Object target;
            public double due;
        }

        private const double Epsilon = 1e-6;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static List<DestroyEntry> destroys = new List<DestroyEntry>();
        private static bool inStep;
        private static bool inEndOfFrame;

        private static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        private static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // ---- log ----

        internal static void Emit(string line)
        {
            EngineHost.Log.Add(line);
            Action<string> sink = EngineHost.LogSink;
            if (sink != null)
                sink(line);
        }

        private static void LogException(Exception e, object target, string method)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Emit("[error] " + e.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- lookups ----

        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
                return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            if (found != null)
                typeCache[name] = found;
            return found;
        }

        internal static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parentLink; t != null; t = t.parentLink)
                path = t.go.name + "/" + path;
            return path;
        }

        // Instance methods of that name with at most one parameter, declared in the script's classes
        // (any access level), most derived first.
        private static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (methodCache.TryGetValue((type, name), out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        list.Add(m);
                }
            }
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        private static MethodInfo NoArgMethod(Type type, string name)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                if (m.GetParameters().Length == 0)
                    return m;
            }
            return null;
        }

        private static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (Exception e)
            {
                LogException(e, target, m.Name);
                return null;
            }
        }

        // Calls a parameterless method by name; returns its result (null if it has none).
        internal static object CallByName(object target, string name)
        {
            MethodInfo m = NoArgMethod(target.GetType(), name);
            return m == null ? null : Call(target, m, null);
        }

        internal static bool HasMethod(object target, string name)
        {
            return NoArgMethod(target.GetType(), name) != null;
        }

        // To every MonoBehaviour on the object that has the method (0 or 1 parameter); ignored otherwise.
        internal static void SendMessage(GameObject go, string name, object arg)
        {
            // When no component has the method, this stub does nothing. In Unity, the default
            // RequireReceiver option of GameObject.SendMessage logs an error in that case.
            if (Object.IsNull(go))
                return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                MethodInfo m = PickMethod(Methods(mb.GetType(), name), arg);
                if (m == null)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                Call(mb, m, ps.Length == 0 ? null : new object[] { Argument(arg, ps[0].ParameterType) });
            }
        }

        private static MethodInfo PickMethod(MethodInfo[] methods, object arg)
        {
            if (arg != null)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg))
                        return m;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                    return m;
            }
            return methods.Length > 0 ? methods[0] : null;
        }

        private static object Argument(object arg, Type type)
        {
            if (arg != null && type.IsInstanceOfType(arg))
                return arg;
            if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
            {
                try
                {
                    return Convert.ChangeType(arg, type);
                }
                catch (Exception)
                {
                }
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        // ---- lifecycle ----

        // Brings every behaviour of the object and its children in line with its activity.
        internal static void Refresh(GameObject go)
        {
            if (go == null || go.destroyed || go.IsAsset)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour)
                    UpdateState((Behaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.go);
        }

        // Awake on first activity, then OnEnable / OnDisable as activity and `enabled` change.
        internal static void UpdateState(Behaviour b)
        {
            GameObject go = b.go;
            if (b.destroyed || go == null || go.destroyed || go.IsAsset)
                return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (!go.IsLive)
            {
                if (b.enabledState)
                    Disable(b);
                if (mb != null)
                    StopCoroutines(mb);
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                if (mb != null)
                    CallByName(mb, "Awake");
                if (b.destroyed || !go.IsLive)
                    return;
            }
            if (b.enabled && !b.enabledState)
            {
                b.enabledState = true;
                b.EngineEnable();
                if (mb != null)
                    CallByName(mb, "OnEnable");
            }
            else if (!b.enabled && b.enabledState)
            {
                Disable(b);
            }
        }

        private static void Disable(Behaviour b)
        {
            b.enabledState = false;
            b.EngineDisable();
            if (b is MonoBehaviour)
                CallByName(b, "OnDisable");
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (owner.destroyed || owner.go == null || !owner.go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                    c.done = true;
            }
        }

        // Runs the routine to its next yield and notes what it waits for.
        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e, c.owner, "coroutine");
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.resumeFrame = inStep ? Time.frame + 1 : Time.frame;
            c.resumeTime = 0;
            c.waitFor = y as Coroutine;
            if (c.endOfFrame)
                c.resumeFrame = inStep && inEndOfFrame ? Time.frame + 1 : Time.frame;
            if (y is WaitForSeconds)
                c.resumeTime = Time.scaledTime + ((WaitForSeconds)y).seconds;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame)
                    continue;
                if (c.owner.destroyed || !c.owner.go.IsLive)
                {
                    c.done = true;
                    continue;
                }
                if (Time.frame < c.resumeFrame || Time.scaledTime + Epsilon < c.resumeTime)
                    continue;
                if (c.waitFor != null && !c.waitFor.done)
                    continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.scaledTime + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            invokes.RemoveAll(e => ReferenceEquals(e.owner, owner));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.scaledTime + Epsilon < e.due || !invokes.Remove(e))
                    continue;
                if (HasMethod(e.owner, e.method))
                    CallByName(e.owner, e.method);
                else
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add(new DestroyEntry { target = target, due = Time.scaledTime + delay });
        }

        private static void RunDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (DestroyEntry e in destroys.ToArray())
                {
                    if (Time.scaledTime + Epsilon < e.due)
                        continue;
                    destroys.Remove(e);
                    DestroyNow(e.target);
                    any = true;
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (Object.IsNull(target))
                return;
            GameObject go = target as GameObject;
            if (go != null)
            {
                if (!go.IsAsset)
                {
                    List<GameObject> tree = Subtree(go);
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is Behaviour && ((Behaviour)c).enabledState && !c.destroyed)
                                Disable((Behaviour)c);
                        }
                    }
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                                CallByName(c, "OnDestroy");
                        }
                    }
                }
                Transform t = go.transform;
                if (t.parentLink != null)
                    t.parentLink.children.Remove(t);
                t.parentLink = null;
                foreach (GameObject g in Subtree(go))
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                        Forget(c);
                }
                return;
            }
            Component comp = target as Component;
            if (comp != null)
            {
                // Destroying a Transform does nothing here and logs nothing. Unity logs an error
                // saying the Transform can't be destroyed and that Destroy should be called on the
                // game object instead.
                if (comp is Transform)
                    return;
                Behaviour b = comp as Behaviour;
                if (b != null && b.enabledState)
                    Disable(b);
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken && !comp.destroyed)
                    CallByName(comp, "OnDestroy");
                if (comp.go != null)
                    comp.go.components.Remove(comp);
                Forget(comp);
                return;
            }
            target.destroyed = true;
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
                CancelInvokes((MonoBehaviour)c);
            }
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go.transform, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform child in t.children)
                AddSubtree(child, list);
        }

        // ---- the frame ----

        internal static void Step(float dt)
        {
            inStep = true;
            Time.step = dt;
            Time.scaledStep = dt * Time.timeScale;
            Time.scaledTime += Time.scaledStep;

            RunStarts();
            Physics.Step2D();
            RunUpdates();
            ResumeCoroutines(false);
            RunInvokes();
            foreach (Animator a in Animator.all.ToArray())
                a.Advance();
            inEndOfFrame = true;
            ResumeCoroutines(true);
            inEndOfFrame = false;
            RunDestroys();

            Input.Clear();
            Time.frame++;
            Compact();
            inStep = false;
        }

        private static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (Behaviour b in behaviours.ToArray())
                {
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb == null || mb.started || !mb.enabledState || mb.destroyed || !mb.go.IsLive)
                        continue;
                    mb.started = true;
                    again = true;
                    IEnumerator routine = CallByName(mb, "Start") as IEnumerator;
                    if (routine != null)
                        StartCoroutine(mb, routine);
                }
            }
        }

        private static void RunUpdates()
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb == null || !mb.started || !mb.enabledState || mb.destroyed || !mb.go.IsLive)
                    continue;
                MethodInfo update = NoArgMethod(mb.GetType(), "Update");
                if (update != null)
                    Call(mb, update, null);
            }
        }

        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Camera.all.RemoveAll(c => c.destroyed);
            Animator.all.RemoveAll(a => a.destroyed);
            Physics.Compact();
        }

        internal static void Reset()
        {
            for (int round = 0; round < 5; round++)
            {
                List<GameObject> roots = objects.FindAll(o => !o.destroyed && o.transform.parentLink == null && !o.assetRoot);
                if (roots.Count == 0)
                    break;
                foreach (GameObject root in roots)
                    DestroyNow(root);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Camera.all.Clear();
            Animator.all.Clear();
            Physics.Reset();
            Resources.registered.Clear();
            Resources.cache.Clear();
            Input.Clear();
            Input.mouse = Vector3.zero;
            Application.requestedLevel = null;
            Application.platform = RuntimePlatform.WindowsPlayer;
            Screen.width = 1280;
            Screen.height = 720;
            Time.timeScale = 1f;
            Time.scaledTime = 0;
            Time.step = 0f;
            Time.scaledStep = 0f;
            Time.frame = 0;
            Random.source = new System.Random(0);
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Load();
            inStep = false;
            inEndOfFrame = false;
        }
    }
}
