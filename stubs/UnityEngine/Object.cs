// Stand-in for the Unity engine (UnityEngine.Object): the root of every engine object, with
// deferred Destroy and Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool Destroyed;
        internal bool DestroyPending;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>The object goes at the end of the current frame; null is ignored.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.DestroyPending) return;
            obj.DestroyPending = true;
            Engine.PendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            Destroyed = true;
        }

        /// <summary>Clones a GameObject (or a component's GameObject) under the given parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var go = original as GameObject ?? ((Component) (Object) original).gameObject;
            var clone = Cloner.Clone(go, parent);
            if (original is GameObject) return (T) (Object) clone;
            return (T) (Object) clone.GetComponent(original.GetType());
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // Only the name is returned here; Unity's ToString also appends the type in
            // parentheses, as in "Ball (UnityEngine.GameObject)".
            return name;
        }
    }

    /// <summary>Copies a tree of GameObjects with their components' serialized fields, as Instantiate does.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            Engine.Cloning = true;
            var clone = CopyTree(original, map);
            foreach (var pair in map)
            {
                var source = pair.Key as Component;
                if (source == null || source is Transform) continue;
                CopyFields(source, (Component) pair.Value, map);
            }
            clone.transform.SetParent(parent);
            Engine.Cloning = false;
            clone.UpdateActivation();
            return clone;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            // Every copy keeps its source's name here, whereas Unity's Instantiate appends
            // "(Clone)" to the root object's name.
            var clone = new GameObject(original.name, false);
            clone.ActiveSelfValue = original.activeSelf;
            clone.layer = original.layer;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (var component in original.Components)
            {
                if (component is Transform) continue;
                var copy = (Component) Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform)
                CopyTree(child.gameObject, map).transform.SetParent(clone.transform);
            return clone;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked NonSerialized is still copied here, while Unity leaves
                    // it at its default in the clone.
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (obj != null) return map.TryGetValue(obj, out var copy) ? copy : obj;
            var array = value as Array;
            if (array != null)
            {
                var copyArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copyArray.SetValue(Remap(array.GetValue(i), map), i);
                return copyArray;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copyList = (IList) Activator.CreateInstance(value.GetType());
                foreach (var item in list) copyList.Add(Remap(item, map));
                return copyList;
            }
            // Any other reference, such as an instance of a serializable plain class, is shared
            // with the original here; Unity's serialization gives the clone its own copy.
            return value;
        }
    }
}
