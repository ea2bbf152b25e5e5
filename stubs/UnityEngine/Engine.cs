// Stand-in for the Unity engine: the scene's objects and the frame loop that calls Start, Update,
// FixedUpdate, coroutines and the end-of-frame destruction, as the engine would. An exception that a
// script throws is logged and play goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        public static readonly List<GameObject> All = new List<GameObject>();
        public static readonly List<Object> PendingDestroy = new List<Object>();
        public static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        public static bool Cloning;
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo FindMessage(Type type, string name)
        {
            var key = (type, name);
            if (Messages.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            Messages[key] = found;
            return found;
        }

        public static void Call(Component component, string message)
        {
            var method = FindMessage(component.GetType(), message);
            if (method != null && method.GetParameters().Length == 0) Invoke(method, component, null);
        }

        /// <summary>Runs a script's method; what it throws is logged and the frame goes on, as in Unity.</summary>
        public static void Invoke(MethodInfo method, Component component, object[] arguments)
        {
            try
            {
                method.Invoke(component, arguments);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }

        public static void StopCoroutines(Component owner)
        {
            Coroutines.RemoveAll(c => c.Owner == (object) owner);
        }

        public static void Step()
        {
            var live = All.Where(go => go.activeInHierarchy).SelectMany(go => go.Components.ToArray())
                .Where(c => !(c is Transform)).ToList();
            foreach (var c in live)
            {
                if (c.Destroyed || c.Started || !c.Awoken || !c.IsEnabled || !c.gameObject.activeInHierarchy) continue;
                c.Started = true;
                Call(c, "Start");
            }
            foreach (var c in live)
            {
                if (c.Destroyed || !c.Started || !c.IsEnabled || !c.gameObject.activeInHierarchy) continue;
                Call(c, "Update");
                // FixedUpdate runs right after each component's own Update, once per step, unlike
                // Unity, which runs it on its own fixed timestep before the Update pass; no
                // LateUpdate is sent at all, though Unity calls it after every Update.
                Call(c, "FixedUpdate");
            }
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done || !Coroutines.Contains(coroutine) || Time.time < coroutine.ResumeAt) continue;
                coroutine.Advance();
            }
            Coroutines.RemoveAll(c => c.Done);
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var obj in batch) obj.DestroyNow();
            }
        }
    }
}
