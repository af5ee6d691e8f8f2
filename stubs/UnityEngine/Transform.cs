// Stand-in for UnityEngine.Transform and RectTransform: every transform the stand-in makes is a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => _parent;
        public int childCount => _children.Count;
        public Transform GetChild(int pIndex) => _children[pIndex];

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.localToWorldMatrix.inverse.MultiplyPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        internal Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 pAxis, float pAngle) => localRotation = localRotation * Quaternion.AngleAxis(pAngle, pAxis);

        public void LookAt(Vector3 pWorldPosition) => rotation = Quaternion.LookRotation(pWorldPosition - position, Vector3.up);

        public void SetParent(Transform pParent) => SetParent(pParent, true);

        public void SetParent(Transform pParent, bool pWorldPositionStays)
        {
            if (pParent == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = pParent;
            pParent?._children.Add(this);
            if (pWorldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = pParent == null ? Vector3.one : pParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            World.Refresh(gameObject);
        }

        private static float Div(float pA, float pB) => pB == 0 ? pA : pA / pB;
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Three unlinked fields here; in Unity sizeDelta always equals offsetMax minus offsetMin,
        /// and setting one moves the others.
        /// </summary>
        public Vector2 sizeDelta, offsetMin, offsetMax;

        /// <summary>
        /// Here this is just the x and y of localPosition; Unity measures it from the anchors, so
        /// the two differ unless the anchor point sits on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
