// Stand-in for the game engine's Transform (UnityEngine): parent/child hierarchy with local
// position, rotation and scale; plain working replacement, not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        [NonSerialized] internal Transform parentLink;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentLink; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentLink))
                return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (parentLink != null)
                parentLink.children.Remove(this);
            parentLink = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                localScl = newParent == null ? worldScale : Vector3.Div(worldScale, newParent.lossyScale);
            }
            EngineCore.Refresh(go);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            // An index outside the range of the children list throws ArgumentOutOfRangeException
            // from the list in this stub. Unity's GetChild throws a UnityException reporting that
            // the child is out of bounds.
            return children[index];
        }

        // Direct children by name (inactive ones too); "a/b" walks down a path.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get { return parentLink == null ? localPos : parentLink.TransformPoint(localPos); }
            set { localPos = parentLink == null ? value : parentLink.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentLink == null ? localRot : parentLink.rotation * localRot; }
            set { localRot = parentLink == null ? value : Quaternion.Inverse(parentLink.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 lossyScale
        {
            get { return parentLink == null ? localScl : Vector3.Mul(parentLink.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRot * Vector3.Mul(localScl, point) + localPos;
            return parentLink == null ? p : parentLink.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentLink == null ? point : parentLink.InverseTransformPoint(point);
            return Vector3.Div(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        // Moves along the transform's own axes.
        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        // Moves along relativeTo's axes, or in world space when relativeTo is null.
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position = position + (relativeTo == null ? translation : relativeTo.TransformDirection(translation));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
