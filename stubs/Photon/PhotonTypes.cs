//Stand-in for Photon networking: the small types (RPC attribute, targets, player, stream of synced values).
using System;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute {
}

public enum PhotonTargets { All, MasterClient }

public class PhotonPlayer {
    //Offline there is one client, the master
    public bool IsMasterClient = true;
}

//Written by the owner's view and read by a remote copy, in the same order
public class PhotonStream {
    public bool isWriting;
    Queue<object> data = new Queue<object>();

    public PhotonStream(bool write){ isWriting = write; }
    public void SendNext(object obj){ data.Enqueue(obj); }
    public object ReceiveNext(){ return data.Dequeue(); }
}

public struct PhotonMessageInfo {
}
