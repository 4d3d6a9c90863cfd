// Stand-in for Unity's messaging, coroutines and Instantiate: methods called by name
// (SendMessage, animation events, lifecycle), coroutines with their yield instructions, and the
// copy of an object tree with references inside the tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StubHost
{
    internal static class Messages
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking that many parameters, private ones included.</summary>
        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (cache.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            return cache[(type, name, args)] = m;
        }

        /// <summary>Calls a lifecycle method; an exception is logged as Unity does and play goes on.</summary>
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = Find(b.GetType(), name, args.Length);
            return m == null ? null : Invoke(b, m, args);
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, $"{b.GetType().Name}.{m.Name}"); return null; }
        }

        internal static void LogException(Exception e, string where) =>
            Engine.Output($"[exception] {where}: {e.GetType().Name}: {e.Message}\n{e.StackTrace}");

        internal static void Send(GameObject g, string name, object value, bool hasValue)
        {
            if (!g.Live) return;
            bool received = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed) continue;
                var m = hasValue ? Find(b.GetType(), name, 1) ?? Find(b.GetType(), name, 0) : Find(b.GetType(), name, 0) ?? Find(b.GetType(), name, 1);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
                if (Invoke(b, m, args) is IEnumerator e) b.StartCoroutine(e);
            }
            if (!received) Debug.LogError($"SendMessage {name} has no receiver!");
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (!owner || !owner.gameObject.Live)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner?.name}' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.Where(c => c.owner == (object)owner).ToList()) { co.done = true; running.Remove(co); }
        }

        /// <summary>Resumes every coroutine whose wait is over: after the updates, or at the end of the frame.</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (var co in running.ToList())
            {
                // Only a destroyed owner ends a coroutine here; Unity also stops a behaviour's
                // coroutines when its game object is deactivated, which this stub does not.
                if (co.done || co.owner.destroyed) { running.Remove(co); continue; }
                if (co.endOfFrame != endOfFrame) continue;
                if (co.frame >= Engine.Frame && !endOfFrame) continue;
                bool ready = co.wait switch
                {
                    null => true,
                    WaitForSeconds w => Time.time >= co.resumeAt,
                    AsyncOperation op => op.isDone,
                    Coroutine other => other.done,
                    _ => true,
                };
                if (ready) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Messages.LogException(e, $"coroutine of {co.owner.GetType().Name}"); Finish(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Engine.Frame;
                co.endOfFrame = y is WaitForEndOfFrame;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine co) { co.done = true; running.Remove(co); }
    }

    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Cloner).Assembly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var root = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy = null;
                Engine.Build(() =>
                {
                    copy = CopyTree(root, map);
                    copy.name = root.name + "(Clone)";
                    foreach (var pair in map.ToList())
                        if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                    copy.transform.localPosition = position ?? root.transform.position;
                    copy.transform.localRotation = rotation ?? root.transform.rotation;
                    if (parent != null) copy.transform.SetParent(parent, true);
                });
                return map[original];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, new Dictionary<Object, Object>());
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag };
            copy.activeSelfFlag = g.activeSelfFlag;
            map[g] = copy;
            foreach (var c in g.components.Where(c => !c.destroyed))
            {
                if (c is Transform t)
                {
                    if (t.GetType() != typeof(Transform)) copy.AddComponent(t.GetType());
                    map[t] = copy.transform;
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = copy;
                copy.components.Add(nc);
                if (nc is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var child in g.transform.children.ToList())
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentTf = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity would serialise: the game's public and [SerializeField] fields, and the
        /// stand-ins' own state; references to objects inside the copied tree point at the copies.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool own = t.Assembly == stubs;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly && !own || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!own && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
            if (from is ICopiedState s) s.CopiedTo(to, o => Map(o, map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct passes this test, while Unity serialises a struct of the game's own only
            // when it carries [Serializable], so fields of such structs are copied here that
            // Unity's Instantiate does not copy.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
                || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(object));
        }

        internal static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return o is not null && map.TryGetValue(o, out var m) ? m : o;
                case Array a when !a.GetType().GetElementType().IsPrimitive:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                    return na;
                case Array a: return a.Clone();
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Map(x, map));
                    return nl;
                // An instance of a [Serializable] class is passed on as it is, so the original and
                // the copy share it, where Unity's Instantiate gives the copy its own instance.
                default: return v;
            }
        }
    }

    /// <summary>A stand-in component whose state needs more than a field copy when instantiated.</summary>
    internal interface ICopiedState { void CopiedTo(Object copy, Func<object, object> map); }
}
