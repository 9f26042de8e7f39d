// Stand-in for the Unity engine (not Unity's code): Object, its lifetime and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed;
            bool bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Unity's ToString puts the type in parentheses after the name, as "Cube
        /// (UnityEngine.GameObject)"; this stub returns the name alone.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Destroys a GameObject or component at the end of the frame; null is ignored.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T c = (T)Clone(original, null);
            Transform t = c is GameObject g ? g.transform : ((Component)(Object)c).transform;
            t.position = position;
            t.rotation = rotation;
            return c;
        }

        private static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                GameObject g = (GameObject)Clone(comp.gameObject, parent);
                return g.GetComponent(comp.GetType());
            }
            if (!(original is GameObject go))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(go, map);
            var pairs = new List<KeyValuePair<Component, Component>>();
            foreach (var kv in map)
                if (kv.Key is Component a) pairs.Add(new KeyValuePair<Component, Component>(a, (Component)kv.Value));
            foreach (var p in pairs)
                if (!(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            clone.name = go.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            foreach (object o in map.Keys)
                if (o is GameObject) Host.Register((GameObject)map[o]);
            clone.ActivateTree();
            return clone;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            // Unity gives the clone the source's activeSelf unchanged; here an inactive source
            // with prefab set yields an active clone.
            dst.activeSelfField = src.activeSelfField || src.prefab;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            dt.localPositionField = st.localPositionField;
            dt.localRotationField = st.localRotationField;
            dt.localEulerField = st.localEulerField;
            dt.localScaleField = st.localScaleField;
            map[st] = dt;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = dst;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentField = dt;
                dt.children.Add(cc.transform);
            }
            return dst;
        }

        private static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (engineType) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, engine)) continue;
                    if (engine && (f.Name == "<gameObject>k__BackingField" || f.Name == "started" || f.Name == "awoken" || f.Name == "coroutines")) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map, f.FieldType, engine));
                }
            }
        }

        private static object Remap(object v, Dictionary<object, object> map, Type type, bool engine)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Array arr)
            {
                Type et = arr.GetType().GetElementType();
                Array n = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(Remap(arr.GetValue(i), map, et, engine), i);
                return n;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) l.Add(Remap(e, map, vt.GetGenericArguments()[0], engine));
                return l;
            }
            // Any other reference, such as an instance of a [Serializable] class or a Dictionary,
            // is shared with the clone as it stands; Unity's serializer gives the clone its own
            // copy of a serializable class and leaves fields of types it cannot serialize, such as
            // Dictionary, at their defaults.
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity's HeaderAttribute keeps it in a header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor runs; Unity's CreateInstance also calls Awake and OnEnable on
            // the new object.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
