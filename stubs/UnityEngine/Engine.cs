//Stand-in for the Unity engine: the scene and its frame loop, prefabs from Resources, and PlayerPrefs in memory.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        //Live scene objects and their scripts, in creation order
        internal static List<GameObject> Scene = new List<GameObject>();
        internal static List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
        //Timed destroys: the object and the Time.time it is due at
        internal static List<KeyValuePair<Object, float>> Pending = new List<KeyValuePair<Object, float>>();
        //Awake, Start and Update of each script type, found by name, private or public
        static Dictionary<Type, MethodInfo[]> Methods = new Dictionary<Type, MethodInfo[]>();
        static string[] MethodNames = new string[] { "Awake", "Start", "Update" };

        static void Call(MonoBehaviour m, int which){
            MethodInfo[] found;
            if(Methods.TryGetValue(m.GetType(), out found) == false){
                found = new MethodInfo[3];
                for(int i = 0; i < 3; i++){
                    //Walk up to MonoBehaviour, since a private method of a base class counts too
                    for(Type t = m.GetType(); found[i] == null && t != typeof(MonoBehaviour); t = t.BaseType){
                        found[i] = t.GetMethod(MethodNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    }
                }
                Methods[m.GetType()] = found;
            }
            if(found[which] != null){
                found[which].Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static void Awake(Component c){
            if(c is MonoBehaviour){
                Call((MonoBehaviour)c, 0);
            }
        }

        static bool Runs(MonoBehaviour m){
            return m._Destroyed == false && m.enabled == true && m.gameObject.activeInHierarchy == true;
        }

        public static void Step(float deltaTime){
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>(Scripts);
            //Start once, before the first Update
            foreach(MonoBehaviour m in scripts){
                if(m.Started == false && Runs(m) == true){
                    m.Started = true;
                    Call(m, 1);
                }
            }
            foreach(MonoBehaviour m in scripts){
                if(Runs(m) == true){
                    Call(m, 2);
                }
            }
            //Due timed destroys
            for(int i = Pending.Count - 1; i >= 0; i--){
                if(Time.time >= Pending[i].Value){
                    Object o = Pending[i].Key;
                    Pending.RemoveAt(i);
                    o.DestroyNow();
                }
            }
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
        }

        //Empties the scene, for tests
        public static void Clear(){
            foreach(GameObject g in new List<GameObject>(Scene)){
                g.DestroyNow();
            }
            Scene.Clear();
            Scripts.Clear();
            Pending.Clear();
            Resources.Prefabs.Clear();
            Time.time = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.deltaTime = 0f;
        }
    }

    public static class Resources {
        internal static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        //A prefab made once per path, outside the scene, carrying the game's script of that name where one exists
        public static Object Load(string path){
            GameObject g;
            if(Prefabs.TryGetValue(path, out g) == false){
                g = new GameObject(path, false);
                foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies()){
                    if(Array.Exists(a.GetReferencedAssemblies(), r => r.Name == "UnityEngine") == false){
                        continue;
                    }
                    foreach(Type t in a.GetTypes()){
                        if(t.Name == path && typeof(MonoBehaviour).IsAssignableFrom(t) && g.Find(t) == null){
                            g.AddComponent(t);
                        }
                    }
                }
                Prefabs[path] = g;
            }
            return g;
        }
    }

    public static class PlayerPrefs {
        static Dictionary<string, int> Ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0){
            int v;
            return Ints.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value){ Ints[key] = value; }
    }
}
