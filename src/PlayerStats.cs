/*
 * Holds the player's base stats and an ability inventory kept in two forms: a count per name in
 * AbilitiesCount and a bool field per name. Callers change counts, then call SetStats. SetStats
 * syncs every flag to its count by reflection and recomputes FireRate from FireRate_Base and the
 * Player's CritRing_FireRateScale. With a scale of 0.5, for example, FireRate becomes 1.5 ×
 * FireRate_Base. When asked, SetStats also sends DoShowStats to all clients.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats : MonoBehaviour {
    //Stats
    public int Health = 3;
    /// <summary>
    /// Tough Coins spends one coin per hit in Player.DoMoneyOnHit.
    /// </summary>
    public int Coins;
    public float MoveSpeed = 22f;
    public float AirControl = 1f;
    public float Damage = 1f;
    public float FireRate = 1f;
    public float FireRate_Base = 1f;
    public float ShotSpeed = 1f;
    public float CritChance = 5f;
    /// <summary>
    /// DoActiveItem acts on "Dash", "DmgBoost" and "DeterminedShots".
    /// </summary>
    public string CurrentActiveItem = string.Empty;

    //Abilities: every name here has a count, and a flag of the same name (SuperBombs has a count only)
    public static string[] AbilityNames = new string[] {
        "BigShots", "BlastingBoots", "BoostedJumps", "BuffedShots", "BurstShots", "Cacophony", "CritRing", "DemonicScepter",
        "DoubleShots", "Drone_001", "Drone_113", "Drone_303", "ElectricField", "ElectricGun", "ElectricShots", "EmitSpikes",
        "ExplodingShots", "ExplosivePooper", "ExplosiveSplashes", "ExtraJump", "ExtraShot", "FastShots", "FireFeet", "Furious",
        "GatlingGun", "GlitchLaser", "Grenade", "HeadPlant", "HeavyHammer", "HomingMissile", "HomingShots", "HookRope",
        "HoverPack", "InfinitySword", "JumpShots", "KamikazeBomb", "LaserCannon", "LavaBoots", "MagicStick", "MeleeDrone",
        "MissileBoots", "MissileMadness", "MoneyPower", "Multithreading", "PiercingShots", "PlasmaGun", "PlopShots", "PoisonShots",
        "ProjectileShield", "RainbowShots", "RandomShots", "SafetyDuck", "ShieldedShots", "ShortRangePowerShots", "SnowFlakes", "SomersaultShots",
        "SpikedBall", "SpikedPendant", "SpikyJumpShots", "SpinningMace", "SplashStomps", "SplitShots", "StakeLauncher", "SuperBombs",
        "SuperMissile", "SwirlShots", "TNT", "ToughCoins", "TripleShots", "WhimsicalStar"
    };
    /// <summary>
    /// Static initializers run before any instance exists, so AbilityNames is filled when this
    /// runs. Every name starts at 0.
    /// </summary>
    public Dictionary<string, int> AbilitiesCount = NewAbilitiesCount();
    public bool BigShots, BlastingBoots, BoostedJumps, BuffedShots, BurstShots, Cacophony, CritRing, DemonicScepter,
        DoubleShots, Drone_001, Drone_113, Drone_303, ElectricField, ElectricGun, ElectricShots, EmitSpikes,
        ExplodingShots, ExplosivePooper, ExplosiveSplashes, ExtraJump, ExtraShot, FastShots, FireFeet, Furious,
        GatlingGun, GlitchLaser, Grenade, HeadPlant, HeavyHammer, HomingMissile, HomingShots, HookRope,
        HoverPack, InfinitySword, JumpShots, KamikazeBomb, LaserCannon, LavaBoots, MagicStick, MeleeDrone,
        MissileBoots, MissileMadness, MoneyPower, Multithreading, PiercingShots, PlasmaGun, PlopShots, PoisonShots,
        ProjectileShield, RainbowShots, RandomShots, SafetyDuck, ShieldedShots, ShortRangePowerShots, SnowFlakes, SomersaultShots,
        SpikedBall, SpikedPendant, SpikyJumpShots, SpinningMace, SplashStomps, SplitShots, StakeLauncher,
        SuperMissile, SwirlShots, TNT, ToughCoins, TripleShots, WhimsicalStar;

    static Dictionary<string, int> NewAbilitiesCount(){
        Dictionary<string, int> count = new Dictionary<string, int>();
        for(int i = 0; i < AbilityNames.Length; i++){
            // Dictionary.Add throws on a repeated key, so every entry of AbilityNames must be
            // distinct.
            count.Add(AbilityNames[i], 0);
        }
        return count;
    }

    /// <summary>
    /// Counts set directly, as in the example, take effect on the flags only through this call.
    /// </summary>
    public void SetStats(bool ShowStats){
        //Each flag is on while its count is above 0
        for(int i = 0; i < AbilityNames.Length; i++){
            // GetField finds public instance fields by exact name. SuperBombs has no bool field,
            // so flag is null and that name is skipped.
            System.Reflection.FieldInfo flag = GetType().GetField(AbilityNames[i]);
            if(flag != null){
                // Any count above 0 gives true, so a count of 2 and a count of 1 set the same
                // flag.
                flag.SetValue(this, AbilitiesCount[AbilityNames[i]] > 0);
            }
        }
        //Crit Ring speeds up the fire rate while it lasts
        FireRate = FireRate_Base * (1f + GetComponent<Player>().CritRing_FireRateScale);

        if(ShowStats == true){
            // Sent to all clients, but DoShowStats only posts the message on the owning client, so
            // the stats appear once.
            GetComponent<PhotonView>().RPC("DoShowStats", PhotonTargets.All);
        }
    }
}
