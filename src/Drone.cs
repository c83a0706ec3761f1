using UnityEngine;

//What the three drones share
public class Drone : MonoBehaviour {
    [System.NonSerialized] public Transform ToFollow;
    public bool isMine;
    public Color _Color;
    //Position relative to the player it follows
    public Vector3 RelPos;
    public float speed;
}
