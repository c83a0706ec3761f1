using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class FireFeet : MonoBehaviour {
    public ParticleSystem _ParticleSystem;
    public float Dmg;

    //The fire's box on the FireFeet layer, in front of it, where Player's check looks before laying another on this tile
    void Awake(){
        gameObject.layer = LayerMask.NameToLayer("FireFeet");
        BoxCollider Box = GetComponent<BoxCollider>();
        Box.size = new Vector3(1f, 1f, 1f);
        Box.center = new Vector3(0f, 0.8f, 1f);
    }
}
