/*
 * Holds the Hover Pack item's material, transform and two trail particle systems.
 */
using UnityEngine;

public class HoverPack : MonoBehaviour {
    public Material _Material;
    public Transform _Transform;
    public ParticleSystem Trail1, Trail2;
}
