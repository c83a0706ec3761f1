/*
 * Carries one shot's settings as plain fields: owner, ability flags, colour, direction, size,
 * speed, damage, gravity, range and target. Player.SpawnMissile fills the common ones from the
 * player and its stats, and the RPCs that spawn shots adjust the rest.
 */
using UnityEngine;

//A shot's settings, as the player sets them up
public class Missile : MonoBehaviour {
    public int PlayerID;
    public bool isMine, MoneyPower, DoCrit;
    //Abilities
    public bool PiercingShots, SplitShots, ShortRangePowerShots, ShieldedShots, StakeLauncher, FastShots, PlopShots, ExplodingShots, ElectricShots, PoisonShots, CritRing, HomingShots;
    public Color _Color;
    public Vector3 TargetDir, DefaultSize;
    public float ShotSpeed, Damage, _HSV_Value, Gravity, GravitySpeed, Range, MoneyPower_Amount, HomingShots_Delayed;
    [System.NonSerialized] public LevelSettings _LevelSettings;
    [System.NonSerialized] public Transform _Player;
    [System.NonSerialized] public Player _PlayerScript;
    public Transform Target;
}
