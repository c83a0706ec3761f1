using UnityEngine;

namespace MyFunctions {
    //Network time wrapped, so every client agrees on the angle
    public static class MyFunctions {
        public static float NetworkTime01(float Speed){
            return Mathf.Repeat((float)(PhotonNetwork.time * Speed), 1f);
        }

        public static float NetworkTime999(){
            return Mathf.Repeat((float)PhotonNetwork.time, 999f);
        }
    }
}
