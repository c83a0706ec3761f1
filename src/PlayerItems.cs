/*
 * Holds the player's per-item state: objects spawned at runtime, timers, renderers, audio and
 * transforms for items such as the Gatling Gun, Head Plant, Hook Rope and Glitch Laser. Awake adds
 * a script to five of the prefab's item objects, keeps three of those scripts in fields, and adds
 * a child under the Swirl Shots object. Player code reads and writes these fields directly; the
 * Gatling Gun and Head Plant RPCs, for example, start their timers here.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerItems : MonoBehaviour {
    //Spawned at runtime
    [System.NonSerialized] public GameObject Drone1, Drone2, Drone3, HomingMissile1, SuperMissile, KamikazeBomb_GameObject, MeleeDrone_GameObject;
    /// <summary>
    /// Starts empty on every instance.
    /// </summary>
    public List<GameObject> WhimsicalStar_List = new List<GameObject>();

    //Timers
    public float EmitSpikes_Timer, HomingMissile1_Timer, SuperMissile_Timer, BurstShots_Timer, SnowFlakes_Timer, MagicStick_Timer, SpikedBall_Timer, Grenade_Timer, TNT_Timer;

    //Boosted Jumps, Typing, Glitch
    public Renderer BoostedJumpsRamp_Renderer;
    public GameObject ShowIsTyping, GlitchPixelEff_GameObject;
    public ParticleSystem CrazyBombs_Particles, GlitchHSV_Particles;
    public AudioSource GlitchHSV_Audio;

    //Items with a script of their own
    public GameObject ElectricField_GameObject, HoverPack_GameObject, SpinningMace_GameObject, ProjectileShield_GameObject, SwirlShots_GameObject;
    /// <summary>
    /// Awake fills this with the component it adds, replacing whatever the field held before.
    /// </summary>
    public ElectricField ElectricField_Script;
    public HoverPack HoverPack_Script;

    //Gatling Gun
    public Renderer GatlingGunCharge_Renderer;
    /// <summary>
    /// DoGatlingGun sets the shoot timer to 2 and resets the fire timer to 0.
    /// </summary>
    public float GatlingGun_ChargeTimer, GatlingGun_ShootTimer, GatlingGun_FireTimer;
    public Vector3 GatlingGun_ToAttackDir;

    //Laser Cannon
    public GameObject LaserCannonParent_GameObject;
    public Transform LaserCannon_Transform;

    //Head Plant
    public GameObject HeadPlantParent_GameObject;
    /// <summary>
    /// Set in Awake from the HeadPlant component it adds.
    /// </summary>
    public HeadPlant HeadPlantParent_Script;
    public Transform HeadPlantParent_Transform, HeadPlant_Pivot, HeadPlant_WireMidPoint, HeadPlant_MouthPivot;
    public Animation HeadPlant_Animation;
    public AudioSource HeadPlant_Audio;
    /// <summary>
    /// DoHeadPlant sets HeadPlant_DoAttackAnim to 1.
    /// </summary>
    public float HeadPlant_AttackTimer, HeadPlant_DoAttackAnim, HeadPlant_DirTimer, HeadPlant_DamageTimer;
    /// <summary>
    /// DoHeadPlant sets this to the child hitbox transform of the enemy found by its view ID.
    /// </summary>
    [System.NonSerialized] public Transform HeadPlant_ToAttack;

    //Hook Rope
    public GameObject HookRope_GameObject, HookRope_Rope, HookRope_Hook;
    public Renderer HookRope_Rope_Renderer, HookRope_Hook_Renderer;
    public float HookRope_AttackTimer;

    //Glitch Laser
    public GameObject GlitchBossLaser_GameObject;
    public SkinnedMeshRenderer GlitchBossLaser_Renderer;
    public Renderer GlitchBossLaser_LaserGlowRenderer;
    public Transform GlitchBossLaser_Transform, GlitchBossLaser_Joint1;
    public float GlitchBossLaser_Timer, GlitchBossLaser_Rot, GlitchBossLaser_RotLerp, GlitchBossLaser_Length, GlitchBossLaser_Bend, GlitchBossLaser_BendReduce, GlitchBossLaser_LaserHitTimer;
    /// <summary>
    /// Starts empty on every instance.
    /// </summary>
    public List<GameObject> GlitchBossLaser_EnemiesHit = new List<GameObject>();

    //Safety Duck
    public GameObject SafetyDuck_GameObject;
    public Renderer SafetyDuck_Renderer;

    /// <summary>
    /// Awake dereferences the ElectricField, HoverPack, HeadPlantParent, SpinningMace,
    /// ProjectileShield and SwirlShots objects, so all six must be assigned on the prefab.
    /// </summary>
    void Awake(){
        //The scripts the prefab's items carry
        ElectricField_Script = ElectricField_GameObject.AddComponent<ElectricField>();
        HoverPack_Script = HoverPack_GameObject.AddComponent<HoverPack>();
        HeadPlantParent_Script = HeadPlantParent_GameObject.AddComponent<HeadPlant>();
        // The mace and shield scripts are added without being kept; they are reached through their
        // GameObjects.
        SpinningMace_GameObject.AddComponent<SpinningMacePlayer>();
        ProjectileShield_GameObject.AddComponent<ProjectileShield>();
        //Swirl Shots' ring, coloured through its first child
        new GameObject("SwirlShot").transform.parent = SwirlShots_GameObject.transform;
    }
}
