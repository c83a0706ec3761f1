//Stand-in for the Unity engine: position, scale and angles in a parent chain (no rotation math).
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// World values add up local ones along the parent chain, and Rotate only adds to the local
    /// angles and ignores relativeTo, where Unity composes a rotation in that space.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component {
        [NonSerialized] internal Transform Parent;
        [NonSerialized] internal List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        //The parents' rotation and scale are left out
        public Vector3 position {
            get { return Parent == null ? localPosition : Parent.position + localPosition; }
            set { localPosition = Parent == null ? value : value - Parent.position; }
        }
        public Vector3 lossyScale { get { return Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale); } }
        public Vector3 eulerAngles {
            get { return Parent == null ? localEulerAngles : Parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = Parent == null ? value : value - Parent.eulerAngles; }
        }

        //Setting the parent keeps the world position
        public Transform parent {
            get { return Parent; }
            set {
                Vector3 p = position;
                Link(value);
                position = p;
            }
        }

        internal void Link(Transform p){
            if(Parent != null){
                Parent.Children.Remove(this);
            }
            Parent = p;
            if(p != null){
                p.Children.Add(this);
            }
        }

        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index){ return Children[index]; }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo){
            localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }
    }
}
