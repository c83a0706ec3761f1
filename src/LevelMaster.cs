using System.Collections;
using UnityEngine;

public class LevelMaster : MonoBehaviour {
    //Level slice (z rounded to 100) to its LevelSettings
    public static Hashtable _LevelSettings_Hash = new Hashtable();
}
