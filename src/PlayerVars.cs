/*
 * Declares the Player's state and its lifecycle. Awake caches the components and the particle
 * emission modules. Start records the starting position, derives the colour from the hue and looks
 * up the level by its z slice; on the owning client it also sets a bomb count of 3 in the room
 * properties unless one exists. OnPhotonSerializeView writes sixteen values on the owner and reads
 * them back in the same order into remote copies. TakeDmg, DoMoneyOnHit and DoSetChar change stats
 * or character, and rerun SetStats when a stack changes.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView), typeof(CharacterController), typeof(PlayerStats), typeof(PlayerItems))]
public partial class Player : MonoBehaviour {
    //Components (set in Awake)
    [System.NonSerialized] public Transform _Transform;
    /// <summary>
    /// isMine on this view decides every owner-only branch in Player.
    /// </summary>
    [System.NonSerialized] public PhotonView _PhotonView;
    [System.NonSerialized] public PlayerStats _PlayerStats;
    [System.NonSerialized] public PlayerItems _PlayerItems;
    [System.NonSerialized] public CharacterController _CharacterController;

    //Prefab Parts
    public Animation _Animation;
    public Transform _Animation_Parent;
    public Transform _Animation_Pivot;
    public Transform _Animation_Transform;
    public Transform Nibble_BodypartsFolder;
    public Renderer _Animation_Renderer;
    public TrailRenderer PlayerTrail;
    public ParticleSystem DiveParticles;
    public ParticleSystem DashParticles;
    public ParticleSystem SawMassacreParticles;
    /// <summary>
    /// Copies of the emission modules taken in Awake; in Unity these structs still drive their
    /// particle systems.
    /// </summary>
    [System.NonSerialized] public ParticleSystem.EmissionModule DiveParticles_EmissionModule;
    [System.NonSerialized] public ParticleSystem.EmissionModule DashParticles_EmissionModule;
    [System.NonSerialized] public ParticleSystem.EmissionModule SawMassacreParticles_EmissionModule;

    //Audio
    public AudioSource Audio_Dash;
    public AudioSource Audio_Dive;
    public AudioSource Audio_Hit;
    public AudioSource Audio_HitB;
    public AudioSource Audio_Jump;
    public AudioSource Audio_JumpFloorImpact;
    public AudioSource Audio_Lava;
    public AudioSource Audio_Walk;
    public int Do_Audio;
    public float AudioWalkTimer;
    public bool DoAudio_Dash;
    public bool PlayLavaSound;

    //Runtime References
    [System.NonSerialized] public Transform ToAttack;
    [System.NonSerialized] public Transform GhostPlayer;
    [System.NonSerialized] public Transform IsStandingOnPlatform_Transform;
    [System.NonSerialized] public LevelSettings Current_LevelSettings;

    //Player
    public int LocalPlayer;
    public string _CharacterName;
    public int NibbleRnd;
    /// <summary>
    /// A hue from 0 to 1. Start turns it into _Color, and SpawnMissile hands it to shots.
    /// </summary>
    public float _HSV_Value;
    public Color _Color;
    public float ZPos;
    public bool isDead;
    public bool IsTyping;
    public float IsSendingData;
    public bool Remote_PlayerIsPorting;
    public RaycastHit hit;

    //Movement
    public Vector3 moveDirection;
    /// <summary>
    /// Sent to remote copies; DoActiveItem reads its sign to pick the dash side.
    /// </summary>
    public float Input_MoveDir;
    public bool isGrounded;
    public int walltouch;
    public int walltouch_forAnim;
    public float wallreleaseDelay;
    public float makeMovementSteady;
    public float fallspeed;
    public float jumpspeed;
    public int DoJump;
    public float DoJumpStop;
    public int DoDoubleJump;
    public float JumpIncrease;
    public float JumpIncreaseTime;
    public float LastTouchY;
    /// <summary>
    /// DoTeleportTo sets this together with the position.
    /// </summary>
    public Vector3 LastPos;
    public Vector3 LastStablePos;
    public float LastStablePos_Timer;
    public float DoSlow;
    public bool DoHover;
    public bool BoostedJumps_Active;
    public float BoostedJumps_Val;
    public Vector3 SpiderStickToCeiling;
    public float SpiderStickToCeilingDelay;
    public bool SpiderStickToCeilingAnim;
    /// <summary>
    /// Sent to remote copies together with IsStandingOnPlatform_RelPos. It starts at -1, like the
    /// old ID.
    /// </summary>
    public int IsStandingOnPlatform_ID = -1;
    public int IsStandingOnPlatform_oldID = -1;
    public Vector3 IsStandingOnPlatform_RelPos;

    //Dive And Dash
    public bool DoDive;
    public bool DidDive;
    public int DoDive_PressedDown;
    public float DoDiveDelay;
    /// <summary>
    /// The example reads a value above 0 as a landed stomp.
    /// </summary>
    public int DiveBounces;
    /// <summary>
    /// DoActiveItem sets this to 1 for a dash; it is also sent to remote copies.
    /// </summary>
    public float DashVal;
    public Vector3 DashDir;
    public float Do_SawMassacre;
    public Vector3 SawMassacreDirLerp;

    //Damage And Hazards
    public float Hit;
    public float Invincible;
    public float Hit_shakingTimer;
    public Vector3 Hit_shakingVec;
    /// <summary>
    /// DoBomb sets this to 0.5 on every client.
    /// </summary>
    public float BombShake;
    public bool IsInLava;
    public Vector3 IsInLava_Pos;
    public float IsInLava_Timer;
    public bool DoLavaParticles;
    public float DisableLava;
    public int LavaBootsNumb;
    public float GlitchHSVTimer;
    public bool CrazyBombs;
    public float CrazyBombsMsgTimer;

    //Attack And Items
    public float AttackTimer;
    /// <summary>
    /// DmgBoost sets this to 5.
    /// </summary>
    public float DoDmgBoost;
    /// <summary>
    /// DeterminedShots sets this to 5.
    /// </summary>
    public int DoDeterminedShots;
    public float CritRing_Timer;
    /// <summary>
    /// SetStats multiplies FireRate_Base by one plus this value.
    /// </summary>
    public float CritRing_FireRateScale;
    /// <summary>
    /// TakeDmg raises this while Furious is on and sets FuriousTimer to 5.
    /// </summary>
    public int FuriousStacks;
    public float FuriousTimer;
    /// <summary>
    /// DoMoneyOnHit raises this by one for each coin it spends.
    /// </summary>
    public int ToughCoinsStacks;
    public float ToughCoinsTimer;
    public float CacophonyTimer;
    public float PlasmaGunTimer;
    public bool LaserCannonIsRunning;
    /// <summary>
    /// DoHookRopeEnd sets these three fields to zero.
    /// </summary>
    public Vector3 Rope_Pos;
    public float Rope_Anim;
    public float Rope_Dist;
    public float ShowStats_Timer;

    //Active Item
    public int ActiveItemCooldown;
    public int ActiveItemCooldownMax = 10;
    public string ActiveItemCooldownType = "Time";
    public float ActiveItemCooldownTimer;
    public bool ShowActiveItemReady;

    //Animation
    public int AnimState;
    public float RunSpeed = 1f;
    public float IdleSpeed = 1f;
    public bool DoXMirrorScale = true;
    public float DoXMirrorScaleDir = 1f;
    public int DoDoubleJumpSpinReset;
    public float DoubleJumpRot;
    public float DoubleJumpDir;
    /// <summary>
    /// Sent to remote copies.
    /// </summary>
    public float LandingSqueezeTime;
    public bool WentThroughPortalAnim;
    public float WentThroughPortalAnim_Timer;
    public Vector3 WentThroughPortalAnim_Pos;
    public float Skin_GlitchTimer;
    public float Skin_GlitchVal;

    /// <summary>
    /// Awake runs before Start, so Start and the RPCs can use the cached components. DiveParticles,
    /// DashParticles and SawMassacreParticles must be assigned on the prefab.
    /// </summary>
    void Awake(){
        _Transform = transform;
        _PhotonView = GetComponent<PhotonView>();
        _PlayerStats = GetComponent<PlayerStats>();
        _PlayerItems = GetComponent<PlayerItems>();
        _CharacterController = GetComponent<CharacterController>();

        DiveParticles_EmissionModule = DiveParticles.emission;
        DashParticles_EmissionModule = DashParticles.emission;
        SawMassacreParticles_EmissionModule = SawMassacreParticles.emission;
    }

    void Start(){
        // ZPos keeps the z position the player started at.
        ZPos = _Transform.position.z;
        LastPos = _Transform.position;
        LastStablePos = _Transform.position;
        // The colour has full saturation and value at the stored hue. The lookup below rounds z to
        // a slice of 100, so z 40 gives key 0 and z 60 gives key 100. That level must have
        // registered its key first, or the cast yields null.
        _Color = Color.HSVToRGB(_HSV_Value, 1f, 1f);

        //Level (looked up by its slice of 100 on z)
        Current_LevelSettings = (LevelSettings)LevelMaster._LevelSettings_Hash[Mathf.RoundToInt(_Transform.position.z / 100f) * 100];

        //Bombs (the count lives in the room properties, so every client sees it)
        if(_PhotonView.isMine == true && PhotonNetwork.room.CustomProperties.ContainsKey(_PhotonView.viewID + "Bombs") == false){
            // The key is the view ID followed by "Bombs", the same key Scene.Bombs reads. The
            // ContainsKey check leaves an existing count untouched.
            ExitGames.Client.Photon.Hashtable BombsHash = new ExitGames.Client.Photon.Hashtable();
            BombsHash.Add(_PhotonView.viewID + "Bombs", 3);
            PhotonNetwork.room.SetCustomProperties(BombsHash);
        }
    }

    /// <summary>
    /// The reading branch must take the values in exactly the order and with the types the writing
    /// branch sent them; Health, for instance, goes out as an int and is cast back to int.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
        if(stream.isWriting == true){
            stream.SendNext(_Transform.position);
            stream.SendNext(Input_MoveDir);
            stream.SendNext(AnimState);
            stream.SendNext(isGrounded);
            stream.SendNext(walltouch);
            stream.SendNext(DoDoubleJump);
            stream.SendNext(DoDive);
            stream.SendNext(DashVal);
            stream.SendNext(Hit);
            stream.SendNext(Invincible);
            stream.SendNext(LandingSqueezeTime);
            stream.SendNext(IsTyping);
            stream.SendNext(_PlayerStats.Health);
            // The owner sends the static Portal.PlayerIsPorting, and remote copies store it in
            // Remote_PlayerIsPorting.
            stream.SendNext(Portal.PlayerIsPorting);
            stream.SendNext(IsStandingOnPlatform_ID);
            stream.SendNext(IsStandingOnPlatform_RelPos);
        }else{
            // Remote copies take the position directly from the stream.
            _Transform.position = (Vector3)stream.ReceiveNext();
            Input_MoveDir = (float)stream.ReceiveNext();
            AnimState = (int)stream.ReceiveNext();
            isGrounded = (bool)stream.ReceiveNext();
            walltouch = (int)stream.ReceiveNext();
            DoDoubleJump = (int)stream.ReceiveNext();
            DoDive = (bool)stream.ReceiveNext();
            DashVal = (float)stream.ReceiveNext();
            Hit = (float)stream.ReceiveNext();
            Invincible = (float)stream.ReceiveNext();
            LandingSqueezeTime = (float)stream.ReceiveNext();
            IsTyping = (bool)stream.ReceiveNext();
            _PlayerStats.Health = (int)stream.ReceiveNext();
            Remote_PlayerIsPorting = (bool)stream.ReceiveNext();
            IsStandingOnPlatform_ID = (int)stream.ReceiveNext();
            IsStandingOnPlatform_RelPos = (Vector3)stream.ReceiveNext();

            //Data arrived, so the copy is not sent away
            IsSendingData = 0f;
        }
    }

    public void TakeDmg(){
        // Each call costs exactly one health, whatever the source; for example 3 becomes 2.
        _PlayerStats.Health = _PlayerStats.Health - 1;

        //Furious (Update ends the stacks when the timer runs out)
        if(_PlayerStats.Furious == true){
            FuriousStacks = FuriousStacks + 1;
            FuriousTimer = 5f;
            // Rerunning SetStats brings the flags and FireRate up to date after the stack changes.
            _PlayerStats.SetStats(false);
        }
    }

    public void DoMoneyOnHit(){
        //Tough Coins (a hit costs a coin and gives a stack)
        if(_PlayerStats.ToughCoins == true && _PlayerStats.Coins > 0){
            // A hit with Tough Coins turns one coin into one stack, for example 3 coins and 0
            // stacks become 2 coins and 1 stack, and restarts the 5 s timer.
            _PlayerStats.Coins = _PlayerStats.Coins - 1;
            ToughCoinsStacks = ToughCoinsStacks + 1;
            ToughCoinsTimer = 5f;
            _PlayerStats.SetStats(false);
        }
    }

    public void DoShowActiveItemReady(){
        // Shows, for example, "Dash ready!" for 1 s on all clients.
        MainNetwork._PhotonView.RPC("SendMsg", PhotonTargets.All, _PhotonView.viewID, _PlayerStats.CurrentActiveItem + " ready!", 1f, false);
    }

    public void DoSomersaultShots(){
        //Ring of 6
        for(int s = 0; s < 6; s++){
            // Six shots from the player's position at 0, 60, …, 300 degrees from up.
            SpawnMissile(_Transform.position, Quaternion.Euler(0f, 0f, 60f * s) * Vector3.up);
        }
    }

    public void DoSetChar(string CharName, int ShowEffect){
        _CharacterName = CharName;

        //Nibble (the owner rolls its look, remote copies read it from the room properties)
        if(CharName == "Nibble"){
            if(_PhotonView.isMine == true){
                // An int range that excludes its upper bound, so the look is 0 to 99. It is stored
                // under the view ID followed by "NibbleRnd".
                NibbleRnd = Random.Range(0, 100);
                ExitGames.Client.Photon.Hashtable NibbleHash = new ExitGames.Client.Photon.Hashtable();
                NibbleHash.Add(_PhotonView.viewID + "NibbleRnd", NibbleRnd);
                PhotonNetwork.room.SetCustomProperties(NibbleHash);
            }else if(PhotonNetwork.room.CustomProperties.ContainsKey(_PhotonView.viewID + "NibbleRnd")){
                // When the owner's value is not in the room yet, the remote copy keeps its
                // previous NibbleRnd.
                NibbleRnd = (int)PhotonNetwork.room.CustomProperties[_PhotonView.viewID + "NibbleRnd"];
            }
        }

        if(ShowEffect == 1){
            // DoSqueeze is called here directly, so only this client squeezes, to a scale of (1.5,
            // about 0.667, 1).
            DoSqueeze(1.5f);
        }
    }
}
