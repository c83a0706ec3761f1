/*
 * Stores the camera's MyRgbSplit in a static field during Awake.
 */
using UnityEngine;

[RequireComponent(typeof(MyRgbSplit))]
public class Cam : MonoBehaviour {
    public static MyRgbSplit _MyRgbSplit;

    void Awake(){
        _MyRgbSplit = GetComponent<MyRgbSplit>();
    }
}
