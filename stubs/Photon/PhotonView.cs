//Stand-in for Photon networking: PhotonView, a networked object's ID, owner and RPCs (all run on this one client).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour {
    public int viewID;
    public bool isMine = true;
    [NonSerialized] public PhotonPlayer owner;
    [NonSerialized] public object[] instantiationData;

    static int lastViewID;
    static PhotonPlayer master = new PhotonPlayer();
    static List<PhotonView> views = new List<PhotonView>();
    //Per script type: its [PunRPC] methods by name
    static Dictionary<Type, Dictionary<string, MethodInfo>> rpcMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

    void Awake(){
        // Each view numbers itself here, counting up from 1 within this process, instead of taking
        // an ID allocated by Photon.
        lastViewID++;
        viewID = lastViewID;
        if(owner == null){
            owner = master;
        }
        views.Add(this);
    }

    public static PhotonView Find(int viewID){
        for(int i = views.Count - 1; i >= 0; i--){
            //A destroyed view equals null
            if(views[i] == null){
                views.RemoveAt(i);
            }else if(views[i].viewID == viewID){
                return views[i];
            }
        }
        return null;
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters){
        // Photon would send this call on to the master, but here it is dropped; while
        // isMasterClient stays true, the call runs on this client.
        if(target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient == false){
            return;
        }
        bool found = false;
        MonoBehaviour[] scripts = gameObject.GetComponents<MonoBehaviour>();
        for(int i = 0; i < scripts.Length; i++){
            MethodInfo method;
            if(RPCMethods(scripts[i].GetType()).TryGetValue(methodName, out method) == true){
                method.Invoke(scripts[i], BindingFlags.DoNotWrapExceptions, null, parameters, null);
                found = true;
            }
        }
        if(found == false){
            print("PhotonView " + viewID + " has no [PunRPC] method " + methodName);
        }
    }

    static Dictionary<string, MethodInfo> RPCMethods(Type type){
        Dictionary<string, MethodInfo> methods;
        if(rpcMethods.TryGetValue(type, out methods) == false){
            methods = new Dictionary<string, MethodInfo>();
            foreach(MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)){
                if(m.IsDefined(typeof(PunRPC), true) == true && methods.ContainsKey(m.Name) == false){
                    methods.Add(m.Name, m);
                }
            }
            rpcMethods.Add(type, methods);
        }
        return methods;
    }
}
