using UnityEngine;

public class LevelSettings : MonoBehaviour {
    public bool IsTutorial;
    public string Event, Glitch;
    public Bounds LevelBounds;
    public int EnemyCount;
    public Color Lava_Blocks_Color;

    void Awake(){
        //Register under the level slice, the key players look levels up by
        LevelMaster._LevelSettings_Hash[Mathf.RoundToInt(transform.position.z / 100f) * 100] = this;
    }
}
