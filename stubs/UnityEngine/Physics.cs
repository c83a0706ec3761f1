//Stand-in for the Unity engine: box colliders, layer masks and physics queries over axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public class Collider : Component {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal static Vector3 Abs(Vector3 v){
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    //The box follows the transform's position and lossyScale
    public class BoxCollider : Collider {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// These bounds ignore rotation and stay axis-aligned, unlike Unity, where a rotated box's
        /// bounds grow to hold it.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), Abs(Vector3.Scale(size, transform.lossyScale))); } }
    }

    //The controller's body is a box of half size (1, 1, 1) around the position. Move goes axis by axis (x, y, z) and stops
    //each at contact with a solid box (Default layer), a skin short of it as the engine's controller keeps one; a box the
    //body already overlaps when the move starts does not stop it.
    public class CharacterController : Component {
        const float Skin = 0.001f;

        /// <summary>
        /// Unlike Unity's controller, a capsule that collides per the layer matrix and returns
        /// CollisionFlags, this body is a fixed box that only meets Default-layer boxes and returns
        /// nothing.
        /// </summary>
        public void Move(Vector3 motion){
            List<Bounds> solid = new List<Bounds>();
            foreach(Collider c in Physics.Colliders(1)){
                if(Overlaps(transform.position, c.bounds, -1) == false){
                    solid.Add(c.bounds);
                }
            }
            Vector3 p = transform.position;
            for(int axis = 0; axis < 3; axis++){
                float d = Axis(motion, axis);
                foreach(Bounds b in solid){
                    if(Overlaps(p, b, axis) == false){
                        continue;
                    }
                    if(d > 0f && Axis(p, axis) + 1f <= Axis(b.min, axis) + Skin){
                        d = Mathf.Min(d, Mathf.Max(0f, Axis(b.min, axis) - Skin - (Axis(p, axis) + 1f)));
                    }
                    if(d < 0f && Axis(p, axis) - 1f >= Axis(b.max, axis) - Skin){
                        d = Mathf.Max(d, Mathf.Min(0f, Axis(b.max, axis) + Skin - (Axis(p, axis) - 1f)));
                    }
                }
                p += new Vector3(axis == 0 ? d : 0f, axis == 1 ? d : 0f, axis == 2 ? d : 0f);
            }
            transform.position = p;
        }

        //Whether the body at p overlaps the box by more than the skin on every axis but the skipped one
        static bool Overlaps(Vector3 p, Bounds b, int skip){
            for(int axis = 0; axis < 3; axis++){
                if(axis != skip && (Axis(p, axis) + 1f <= Axis(b.min, axis) + Skin || Axis(p, axis) - 1f >= Axis(b.max, axis) - Skin)){
                    return false;
                }
            }
            return true;
        }

        static float Axis(Vector3 v, int axis){
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }

    public struct RaycastHit {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class LayerMask {
        static List<string> Names;

        //The layers: list of ProjectSettings/TagManager.asset, one "  - Name" line a layer
        public static int NameToLayer(string layerName){
            if(Names == null){
                Names = new List<string>();
                bool inLayers = false;
                foreach(string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))){
                    if(inLayers == true && line.StartsWith("  -")){
                        Names.Add(line.Substring(3).Trim());
                    }else{
                        inLayers = line.Trim() == "layers:";
                    }
                }
            }
            return layerName == string.Empty ? -1 : Names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames){
            int mask = 0;
            foreach(string n in layerNames){
                if(NameToLayer(n) >= 0){
                    mask |= 1 << NameToLayer(n);
                }
            }
            return mask;
        }
    }

    public static class Physics {
        //Enabled box colliders of active scene objects whose layer is in the mask
        internal static List<Collider> Colliders(int layerMask){
            List<Collider> l = new List<Collider>();
            foreach(GameObject g in Engine.Scene){
                // Only BoxColliders are gathered, so any other collider type is invisible to every
                // query here, unlike Unity.
                if((layerMask & (1 << g.layer)) != 0 && g.activeInHierarchy == true){
                    foreach(Component c in g.Components){
                        if(c is BoxCollider && ((BoxCollider)c).enabled == true){
                            l.Add((Collider)c);
                        }
                    }
                }
            }
            return l;
        }

        //One axis of the slab test, narrowing the entry and exit distances
        static bool Slab(float o, float d, float min, float max, ref float tIn, ref float tOut){
            if(Mathf.Abs(d) < 1e-9f){
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            tIn = Mathf.Max(tIn, Mathf.Min(t1, t2));
            tOut = Mathf.Min(tOut, Mathf.Max(t1, t2));
            return tIn <= tOut;
        }

        //A box of half size half swept from origin: a ray against each collider box grown by half.
        //A box it already overlaps at the start is not hit, as in Unity.
        static bool Cast(Vector3 origin, Vector3 half, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask){
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach(Collider c in Colliders(layerMask)){
                Bounds b = c.bounds;
                Vector3 min = b.min - half;
                Vector3 max = b.max + half;
                if(origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z){
                    continue;
                }
                float tIn = float.NegativeInfinity;
                float tOut = float.PositiveInfinity;
                if(Slab(origin.x, d.x, min.x, max.x, ref tIn, ref tOut) && Slab(origin.y, d.y, min.y, max.y, ref tIn, ref tOut) && Slab(origin.z, d.z, min.z, max.z, ref tIn, ref tOut)){
                    if(tIn >= 0f && tIn <= maxDistance && (found == false || tIn < hitInfo.distance)){
                        found = true;
                        hitInfo.distance = tIn;
                        hitInfo.collider = c;
                        hitInfo.point = b.ClosestPoint(origin + d * tIn);
                    }
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask){
            return Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask){
            return Cast(origin, Vector3.one * radius, direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The capsule is swept as the box that encloses it, so it can hit corners that Unity's
        /// rounded capsule would pass.
        /// </summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask){
            RaycastHit hitInfo;
            return Cast((point1 + point2) * 0.5f, CapsuleHalf(point1, point2, radius), direction, out hitInfo, maxDistance, layerMask);
        }

        //The capsule's box holds both end spheres
        static Vector3 CapsuleHalf(Vector3 p0, Vector3 p1, float radius){
            return Collider.Abs(p1 - p0) * 0.5f + Vector3.one * radius;
        }

        //Colliders a box (strictly) or a sphere (radius >= 0) overlaps
        static List<Collider> Overlap(Vector3 center, Vector3 half, float radius, int layerMask){
            List<Collider> l = new List<Collider>();
            foreach(Collider c in Colliders(layerMask)){
                Bounds b = c.bounds;
                if(radius >= 0f){
                    if(Vector3.Distance(b.ClosestPoint(center), center) <= radius){
                        l.Add(c);
                    }
                }else if(center.x - half.x < b.max.x && center.x + half.x > b.min.x && center.y - half.y < b.max.y && center.y + half.y > b.min.y && center.z - half.z < b.max.z && center.z + half.z > b.min.z){
                    l.Add(c);
                }
            }
            return l;
        }

        /// <summary>
        /// The orientation is ignored and the box stays axis-aligned, unlike Unity, which rotates
        /// it; OverlapBox does the same.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask){
            return Overlap(center, halfExtents, -1f, layerMask).Count > 0;
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask){
            return Overlap(position, Vector3.zero, radius, layerMask).Count > 0;
        }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask){
            return Overlap((start + end) * 0.5f, CapsuleHalf(start, end, radius), -1f, layerMask).Count > 0;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask){
            return Overlap(position, Vector3.zero, radius, layerMask).ToArray();
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask){
            return Overlap(center, halfExtents, -1f, layerMask).ToArray();
        }
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask){
            return Overlap((point0 + point1) * 0.5f, CapsuleHalf(point0, point1, radius), -1f, layerMask).ToArray();
        }
    }
}
