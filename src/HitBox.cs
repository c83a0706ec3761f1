using UnityEngine;

public class HitBox : MonoBehaviour {
    //The enemy this hitbox collider belongs to
    public Transform Enemy;
}
