using UnityEngine;

public class MyInputManager : MonoBehaviour {
    //Input of the local players 0 to 3: the input device writes it, the players read it and consume the Down flags
    public static Vector2[] Input_MoveDir = new Vector2[4];
    public static bool[] Input_Jump = new bool[4];
    public static bool[] Input_JumpDown = new bool[4];
    public static bool[] Input_JumpUp = new bool[4];
    public static bool[] Input_BombDown = new bool[4];
    public static bool[] Input_ActiveItemDown = new bool[4];
    public static bool[] Input_ShowStatsDown = new bool[4];
}
