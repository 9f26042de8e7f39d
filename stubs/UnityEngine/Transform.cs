// Stand-in for the Unity engine (not Unity's code): Transform with a parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localEulerField;
        internal Vector3 localScaleField = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Vector3 euler = eulerAngles;
            bool flat = FlatChain();
            if (parentField != null) parentField.children.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            if (flat && p != null && p.FlatChain()) eulerAngles = euler; else rotation = rot;
            Vector3 ps = p != null ? p.lossyScale : Vector3.one;
            localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        private static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public int childCount => children.Count;
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }

        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScaleField;
                if (parentField == null) return s;
                Vector3 p = parentField.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = localScaleField;
            Vector3 local = localRotationField * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + localPositionField;
            return parentField == null ? local : parentField.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(localRotationField) * (p - localPositionField);
            Vector3 s = localScaleField;
            return new Vector3(Div(r.x, s.x), Div(r.y, s.y), Div(r.z, s.z));
        }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; localEulerField = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        /// <summary>Reads back as set, each angle in [0, 360).</summary>
        public Vector3 localEulerAngles
        {
            get { return localEulerField; }
            set
            {
                localEulerField = new Vector3(Mathf.Repeat360(value.x), Mathf.Repeat360(value.y), Mathf.Repeat360(value.z));
                localRotationField = Quaternion.Euler(value);
            }
        }

        /// <summary>True when this transform and its parents turn only about z.</summary>
        private bool FlatChain()
        {
            for (Transform t = this; t != null; t = t.parentField)
                if (t.localEulerField.x != 0 || t.localEulerField.y != 0) return false;
            return true;
        }

        public Vector3 eulerAngles
        {
            get
            {
                if (parentField == null) return localEulerField;
                if (!FlatChain()) return rotation.eulerAngles;
                float z = 0;
                for (Transform t = this; t != null; t = t.parentField) z += t.localEulerField.z;
                return new Vector3(0, 0, Mathf.Repeat360(z));
            }
            set
            {
                if (parentField == null) { localEulerAngles = value; return; }
                if (value.x == 0 && value.y == 0 && parentField.FlatChain())
                    localEulerAngles = new Vector3(0, 0, value.z - parentField.eulerAngles.z);
                else rotation = Quaternion.Euler(value);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>
        /// This stub ignores relativeTo and always turns in the transform's own axes, multiplying
        /// the local rotation by the new turn. Unity turns about the world axes when given
        /// Space.World.
        /// </summary>
        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            if (x == 0 && y == 0 && localEulerField.x == 0 && localEulerField.y == 0)
                localEulerAngles = new Vector3(0, 0, localEulerField.z + z);
            else localRotation = localRotationField * Quaternion.Euler(x, y, z);
        }
    }
}
