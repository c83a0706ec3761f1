//Stand-in for the Unity engine: a GameObject of the in-memory scene, holding its components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class GameObject : Object {
        internal List<Component> Components = new List<Component>();
        //Prefabs made by Resources.Load live outside the scene
        internal bool InScene;

        public Transform transform { get; private set; }
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name) : this(name, true){}

        internal GameObject(string name, bool inScene){
            this.name = name;
            InScene = inScene;
            if(inScene == true){
                Engine.Scene.Add(this);
            }
            transform = new Transform();
            Attach(transform);
        }

        public void SetActive(bool value){
            // Only the flag changes; Unity would also run OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        internal void Attach(Component c){
            c.gameObject = this;
            Components.Add(c);
            if(InScene == true && c is MonoBehaviour){
                Engine.Scripts.Add((MonoBehaviour)c);
            }
        }

        internal Component Find(Type t){
            foreach(Component c in Components){
                if(t.IsInstanceOfType(c)){
                    return c;
                }
            }
            return null;
        }

        //Missing art is a blank placeholder
        public T GetComponent<T>() where T : Component {
            Component c = Find(typeof(T));
            // Unity gives null for a missing component; here renderers, particle systems, audio
            // sources, animations and text meshes are added on demand.
            if(c == null && IsArt(typeof(T))){
                c = AddComponent(typeof(T));
            }
            return (T)c;
        }

        public T[] GetComponents<T>() where T : Component {
            List<T> l = new List<T>();
            foreach(Component c in Components){
                if(c is T){
                    l.Add((T)c);
                }
            }
            return l.ToArray();
        }

        //Self first, then the children depth-first, skipping inactive ones
        public T GetComponentInChildren<T>() where T : Component {
            if(activeSelf == false){
                return null;
            }
            T c = (T)Find(typeof(T));
            for(int i = 0; c == null && i < transform.childCount; i++){
                c = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return c;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType){
            foreach(RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true)){
                foreach(Type t in r.Types){
                    if(Find(t) == null){
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType);
            Attach(c);
            FillBlanks(c);
            if(InScene == true){
                Engine.Awake(c);
            }
            return c;
        }

        static bool IsArt(Type t){
            return typeof(Renderer).IsAssignableFrom(t) || t == typeof(ParticleSystem) || t == typeof(AudioSource) || t == typeof(Animation) || t == typeof(TextMesh);
        }

        //Null prefab parts of a game script become blank children named after the field (arrays get two)
        void FillBlanks(Component c){
            if(c.GetType().Assembly == typeof(Object).Assembly){
                return;
            }
            foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
                Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                // Unity leaves unassigned references on a script as they are; only this stub fills
                // them with placeholders.
                if(f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute), false) || (IsArt(t) == false && t != typeof(GameObject) && t != typeof(Transform) && t != typeof(Material))){
                    continue;
                }
                if(f.FieldType.IsArray){
                    Array a = Array.CreateInstance(t, 2);
                    a.SetValue(Blank(f.Name, t), 0);
                    a.SetValue(Blank(f.Name, t), 1);
                    f.SetValue(c, a);
                }else{
                    f.SetValue(c, Blank(f.Name, t));
                }
            }
        }

        object Blank(string name, Type t){
            if(t == typeof(Material)){
                return new Material();
            }
            GameObject g = new GameObject(name, InScene);
            g.transform.Link(transform);
            if(t == typeof(GameObject)){
                return g;
            }
            if(t == typeof(Transform)){
                return g.transform;
            }
            return g.AddComponent(t);
        }

        internal override void DestroyNow(){
            if(_Destroyed == true){
                return;
            }
            _Destroyed = true;
            foreach(Transform c in new List<Transform>(transform.Children)){
                c.gameObject.DestroyNow();
            }
            foreach(Component c in new List<Component>(Components)){
                c.DestroyNow();
            }
            transform.Link(null);
            Engine.Scene.Remove(this);
        }
    }
}
