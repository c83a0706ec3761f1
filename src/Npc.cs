/*
 * Static state about which NPC the player talks to and whether the player is close to one.
 */
using UnityEngine;

public class Npc : MonoBehaviour {
    public static Transform PlayerIsTalkingTo;
    public static Vector3 ClosePosToNpc;
    public static bool PlayerCloseToNpc;
}
