/*
 * Holds one static flag, PlayerIsPorting, shared across all Portal instances.
 */
using UnityEngine;

public class Portal : MonoBehaviour {
    public static bool PlayerIsPorting;
}
