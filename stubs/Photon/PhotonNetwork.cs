//Stand-in for Photon networking: PhotonNetwork and Room, offline with this client as the master.
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public static class PhotonNetwork {
    public static bool isMasterClient = true;
    public static Room room = new Room();
    public static double time { get { return Time.time; } }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null){
        GameObject prefab = (GameObject)Resources.Load(prefabName);
        //Every networked prefab carries a view
        if(prefab.GetComponent<PhotonView>() == null){
            prefab.AddComponent<PhotonView>();
        }
        GameObject copy = UnityEngine.Object.Instantiate(prefab, position, rotation);
        copy.GetComponent<PhotonView>().instantiationData = data;
        return copy;
    }

    public static void Destroy(GameObject targetGo){
        UnityEngine.Object.Destroy(targetGo);
    }
}

public class Room {
    public Hashtable CustomProperties = new Hashtable();

    //Merges; a null value removes the key
    public void SetCustomProperties(Hashtable propertiesToSet){
        foreach(KeyValuePair<object, object> pair in propertiesToSet){
            if(pair.Value == null){
                CustomProperties.Remove(pair.Key);
            }else{
                CustomProperties[pair.Key] = pair.Value;
            }
        }
    }
}
