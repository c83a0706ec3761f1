//Stand-in for the Unity engine: components, behaviours, scripts and the RequireComponent attribute.
using System;

namespace UnityEngine {
    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

        //Called on a copy made by Instantiate once its fields are filled
        internal virtual void Copied(){}

        internal override void DestroyNow(){
            _Destroyed = true;
            gameObject.Components.Remove(this);
            if(this is MonoBehaviour){
                Engine.Scripts.Remove((MonoBehaviour)this);
            }
        }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool Started;

        public static void print(object message){
            // Writes to standard output, whereas Unity's print logs through Debug.Log.
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public Type[] Types;
        public RequireComponent(params Type[] types){
            Types = types;
        }
    }
}
