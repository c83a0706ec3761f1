/*
 * Holds the renderer of the Head Plant item's head.
 */
using UnityEngine;

public class HeadPlant : MonoBehaviour {
    public Renderer Head_Renderer;
}
