/*
 * A static flag recording whether the main menu is open.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public static bool Open;
}
