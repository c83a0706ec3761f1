using UnityEngine;

public class ElectricField : MonoBehaviour {
    public Material _Material;
    public float Size, Alpha, AttackTimer;
    public Transform ScaleRef;

    void Update(){
        //The damage radius (ScaleRef's lossy scale) grows with the size
        ScaleRef.localScale = Vector3.one * Size;
    }
}
