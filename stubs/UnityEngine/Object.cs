//Stand-in for the Unity engine: the base of every engine object (name, destroy, copy with Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// A destroyed flag makes objects compare as null, and Instantiate clones a GameObject tree,
    /// maps each original to its copy, copies component fields through that map so references
    /// inside the tree land on the clones, then runs Engine.Awake on the copies not destroyed.
    /// </summary>
    public class Object {
        internal string _Name;
        internal bool _Destroyed;

        public virtual string name { get { return _Name; } set { _Name = value; } }

        //A destroyed object equals null, as in Unity
        static bool IsNull(Object o){
            return ReferenceEquals(o, null) || o._Destroyed;
        }
        public static bool operator ==(Object a, Object b){
            if(IsNull(a) || IsNull(b)){
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b){ return !(a == b); }
        public static implicit operator bool(Object o){ return !IsNull(o); }
        public override bool Equals(object o){ return ReferenceEquals(this, o); }
        public override int GetHashCode(){ return base.GetHashCode(); }

        internal virtual void DestroyNow(){
            _Destroyed = true;
        }

        /// <summary>
        /// A zero delay destroys the object at once here, while Unity defers destruction until
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f){
            if(t > 0f){
                Engine.Pending.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }else{
                obj.DestroyNow();
            }
        }
        public static void DestroyImmediate(Object obj){
            obj.DestroyNow();
        }

        //The live objects of a type: GameObjects or components of active objects in the scene
        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> l = new List<T>();
            foreach(GameObject g in Engine.Scene){
                if(g.activeInHierarchy == true){
                    if(g is T){
                        l.Add((T)(Object)g);
                    }
                    foreach(Component c in g.Components){
                        if(c is T){
                            l.Add((T)(Object)c);
                        }
                    }
                }
            }
            return l.ToArray();
        }

        /// <summary>
        /// Casts to GameObject, so passing a component fails here, where Unity copies the
        /// component's GameObject and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original){
            return Instantiate(original, ((GameObject)original).transform.position, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object{
            return (T)Instantiate((Object)original, position, rotation);
        }

        //The rotation is accepted and not kept: Transform has no rotation here
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
            GameObject src = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> olds = new List<Component>();
            List<Component> news = new List<Component>();
            GameObject copy = CopyTree(src, null, map, olds, news);
            copy.name = src.name + "(Clone)";
            //Fill the fresh components once every copy exists, so references can point at the copies
            for(int i = 0; i < olds.Count; i++){
                CopyFields(olds[i], news[i], map);
                news[i].Copied();
            }
            copy.transform.position = position;
            //Awake, parents first, components in their order
            for(int i = 0; i < news.Count; i++){
                if(news[i]._Destroyed == false){
                    Engine.Awake(news[i]);
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> olds, List<Component> news){
            GameObject g = new GameObject(src.name);
            g.layer = src.layer;
            g.activeSelf = src.activeSelf;
            map[src] = g;
            foreach(Component c in src.Components){
                Component n = g.transform;
                if(c is Transform == false){
                    n = (Component)Activator.CreateInstance(c.GetType());
                    g.Attach(n);
                }
                map[c] = n;
                olds.Add(c);
                news.Add(n);
            }
            if(parent != null){
                g.transform.Link(parent);
            }
            foreach(Transform child in src.transform.Children){
                CopyTree(child.gameObject, g.transform, map, olds, news);
            }
            return g;
        }

        //Engine types copy all their state; the game's scripts follow Unity's serialization rule
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map){
            for(Type t = src.GetType(); t != typeof(Component); t = t.BaseType){
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
                    if(f.IsDefined(typeof(NonSerializedAttribute), false)){
                        continue;
                    }
                    if(engine == true){
                        f.SetValue(dst, Remap(f.GetValue(src), map));
                    }else if(f.IsPublic == true && Serialized(f.FieldType) == true){
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
                    }
                }
            }
        }

        static bool Plain(Type t){
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }
        static bool Serialized(Type t){
            if(t.IsArray){
                return Plain(t.GetElementType());
            }
            if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)){
                return Plain(t.GetGenericArguments()[0]);
            }
            return Plain(t);
        }

        //Arrays and lists become new containers
        static object CopyValue(object v, Dictionary<Object, Object> map){
            if(v is Array){
                Array a = (Array)((Array)v).Clone();
                for(int i = 0; i < a.Length; i++){
                    a.SetValue(Remap(a.GetValue(i), map), i);
                }
                return a;
            }
            if(v is IList){
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach(object o in (IList)v){
                    l.Add(Remap(o, map));
                }
                return l;
            }
            return Remap(v, map);
        }

        static object Remap(object v, Dictionary<Object, Object> map){
            Object o = v as Object;
            Object n;
            if(ReferenceEquals(o, null) == false && map.TryGetValue(o, out n)){
                return n;
            }
            return v;
        }
    }
}
