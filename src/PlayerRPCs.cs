/*
 * Spawns shots and plays effects on every client that runs these PUN RPCs. SpawnMissile builds one
 * Missile from the Missile resource with the player's colour, speed and damage. SpawnSpread builds
 * several at seeded random angles so each client gets the same spread, while ring and fan RPCs
 * turn Dir by fixed steps. The damage RPCs find enemies by overlap on the EnemyHitBox layer, call
 * DealDamage only on the owning client, and play the hit effect on every client. The remaining
 * RPCs set timers and state fields on the player or its items.
 */
using UnityEngine;

public partial class Player : MonoBehaviour {
    //Missile set up like the Hook Rope shots; callers adjust the rest
    Missile SpawnMissile(Vector3 Pos, Vector3 Dir){
        // Instantiate returns an Object, hence the cast; the loaded prefab must carry a Missile
        // component.
        Missile missile = ((GameObject)Instantiate(Resources.Load("Missile"), Pos, Quaternion.identity)).GetComponent<Missile>();
        missile.isMine = _PhotonView.isMine;
        missile._Color = _Color;
        missile.TargetDir = Dir;
        // (0.65, 0.65, 1) doubled gives (1.3, 1.3, 2).
        missile.DefaultSize = new Vector3(0.65f, 0.65f, 1f) * 2f;
        missile.ShotSpeed = _PlayerStats.ShotSpeed;
        missile.Damage = _PlayerStats.Damage;
        missile._HSV_Value = _HSV_Value;
        return missile;
    }

    [PunRPC]
    void DoShowStats(){
        if(_PhotonView.isMine == true){
            // Only the owner sends, so each call produces one message. It goes to all clients
            // through the network manager's SendMsg and is shown for 1 s.
            MainNetwork._PhotonView.RPC("SendMsg", PhotonTargets.All, _PhotonView.viewID, "Dmg: " + _PlayerStats.Damage + "\nFire rate: " + _PlayerStats.FireRate + "\nSpeed: " + _PlayerStats.MoveSpeed + "\nCrit: " + _PlayerStats.CritChance + "%", 1f, false);
        }
    }

    [PunRPC]
    void DoSqueeze(float Amount){
        //Update eases it back to one
        _Animation_Pivot.localScale = new Vector3(Amount, 1f / Amount, 1f);
    }

    [PunRPC]
    void DoBomb(Vector3 Pos, float Size, float Dmg){
        BombShake = 0.5f;

        //Only the owner deals damage, every client plays the hit effect
        foreach(EnemyVars EnemyVarsScript in EnemyVars.Hit(Physics.OverlapSphere(Pos, 5f * Size, LayerMask.GetMask("EnemyHitBox")))){
            // Hit lists each enemy once, so an enemy with several hitboxes takes damage only once
            // per bomb.
            if(_PhotonView.isMine){
                if(EnemyVarsScript.BombsInstakill == true && EnemyVarsScript.IsBoss == false){
                    // Damage equal to current health brings it to 0, which DealDamage treats as
                    // death. Bosses always take the other branch.
                    EnemyVarsScript.DealDamage(EnemyVarsScript.Health);
                }else{
                    // With Dmg 1 and Damage 1 this deals 10, so a 30-health enemy falls to three
                    // bombs. The radius is 5 × Size.
                    EnemyVarsScript.DealDamage(10f * Dmg * _PlayerStats.Damage);
                }
            }
            EnemyVarsScript.DoHitEffect();
        }
    }

    [PunRPC]
    void DoActiveItem(string ItemName){
        if(ItemName == "Dash"){
            DashVal = 1f;
            DashDir = Vector3.right;
            // Dashes right unless the move input is negative; exactly zero counts as right.
            if(Input_MoveDir < 0f){
                DashDir = Vector3.left;
            }
        }
        if(ItemName == "DmgBoost"){
            DoDmgBoost = 5f;
        }
        if(ItemName == "DeterminedShots"){
            DoDeterminedShots = 5;
        }
    }

    [PunRPC]
    void DoBoostedJumps(){
        _Animation_Pivot.localScale = new Vector3(0.6f, 1.6f, 1f);
    }

    //Count missiles within ±Spread degrees of Dir. The seed makes the spread the same on every
    //client; reseeding from real time afterwards restores varied rolls, as Random Shots does.
    Missile[] SpawnSpread(Vector3 Pos, Vector3 Dir, int Count, float Spread, int Seed){
        // A Count of 0 gives an empty array, and the random state is still reseeded.
        Missile[] spread = new Missile[Count];
        // Random.Range on floats can return either bound, so the angles lie in [-Spread, Spread].
        Random.InitState(Seed);
        for(int s = 0; s < Count; s++){
            spread[s] = SpawnMissile(Pos, Quaternion.Euler(0f, 0f, Random.Range(-Spread, Spread)) * Dir);
        }
        Random.InitState(Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
        return spread;
    }

    [PunRPC]
    void DoJumpShots(Vector3 Pos, int Seed){
        // Five shots within 45° of straight down.
        SpawnSpread(Pos, Vector3.down, 5, 45f, Seed);
    }

    [PunRPC]
    void DoEmitSpikes(Vector3 Pos, Vector3 Dir, int Seed){
        SpawnSpread(Pos, Dir, 6, 60f, Seed);
    }

    [PunRPC]
    void DoSplashStomps(Vector3 Pos, int Seed){
        Missile[] splash = SpawnSpread(Pos, Vector3.up, 6, 80f, Seed);
        for(int s = 0; s < splash.Length; s++){
            // Each splash shot explodes only when Explosive Splashes is on.
            splash[s].ExplodingShots = _PlayerStats.ExplosiveSplashes;
        }
    }

    [PunRPC]
    void DoBurstShots(Vector3 Pos, Vector3 Dir, int Seed){
        SpawnSpread(Pos, Dir, 5, 15f, Seed);
    }

    [PunRPC]
    void DoSnowFlakes(Vector3 Pos){
        //Ring of 8
        for(int s = 0; s < 8; s++){
            // Angles of 0, 45, …, 315 degrees from up, every shot white.
            SpawnMissile(Pos, Quaternion.Euler(0f, 0f, 45f * s) * Vector3.up)._Color = Color.white;
        }
    }

    [PunRPC]
    void DoCacophony(Vector3 Pos, Vector3 Dir){
        for(int s = -1; s <= 1; s++){
            // s = -1, 0 and 1 give -20°, 0° and 20° around the normalized Dir, and each shot is
            // twice the default size, (2.6, 2.6, 4).
            Missile cacophony = SpawnMissile(Pos, Quaternion.Euler(0f, 0f, 20f * s) * Dir.normalized);
            cacophony.DefaultSize = cacophony.DefaultSize * 2f;
        }
    }

    [PunRPC]
    void DoElectricGun(Vector3 Pos, float Angle, int Seed){
        //The bolt's length comes from the seed so every client hits the same enemies
        Random.InitState(Seed);
        // The bolt is 12 to 18 units long, along Angle measured from right, and the capsule radius
        // is 1.
        Vector3 BoltEnd = Pos + Quaternion.Euler(0f, 0f, Angle) * Vector3.right * Random.Range(12f, 18f);
        Random.InitState(Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));

        foreach(EnemyVars EnemyVarsScript in EnemyVars.Hit(Physics.OverlapCapsule(Pos, BoltEnd, 1f, LayerMask.GetMask("EnemyHitBox")))){
            if(_PhotonView.isMine){
                // Deals twice the player's Damage to each enemy touched.
                EnemyVarsScript.DealDamage(2f * _PlayerStats.Damage);
            }
            EnemyVarsScript.DoHitEffect();
        }
    }

    [PunRPC]
    void DoGrenade(Vector3 Pos, Vector3 Dir, float Distance, float Damage, int Seed){
        //Landing point, up to 1 unit sideways of the throw
        Random.InitState(Seed);
        // (-Dir.y, Dir.x) is Dir turned 90°. For Dir pointing right and Distance 1, the landing is
        // 8 units right and up to 1 unit up or down.
        Vector3 GrenadeLanding = Pos + Dir * 8f * Distance + new Vector3(-Dir.y, Dir.x, 0f) * Random.Range(-1f, 1f);
        Random.InitState(Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));

        if(_PhotonView.isMine == true){
            // Only the owner sends the explosion, with size 4, damage and hue passed as name:value
            // strings.
            MainNetwork._PhotonView.RPC("DoExplodeNew", PhotonTargets.All, _PhotonView.viewID, GrenadeLanding, new string[] { "Size:" + 4, "Dmg:" + Damage, "Color:" + _HSV_Value });
        }
    }

    [PunRPC]
    void DoGatlingGun(){
        _PlayerItems.GatlingGun_ShootTimer = 2f;
        _PlayerItems.GatlingGun_FireTimer = 0f;
    }

    [PunRPC]
    void DoHeadPlant(int EnemyID){
        // PhotonView.Find resolves the caller's view ID, and the first HitBox under that enemy
        // becomes the target.
        _PlayerItems.HeadPlant_ToAttack = PhotonView.Find(EnemyID).GetComponentInChildren<HitBox>().transform;
        _PlayerItems.HeadPlant_DoAttackAnim = 1f;
    }

    [PunRPC]
    void DoHookRopeEnd(){
        Rope_Pos = Vector3.zero;
        Rope_Anim = 0f;
        Rope_Dist = 0f;
    }

    [PunRPC]
    void DoTeleportTo(Vector3 Pos){
        // Position and LastPos both move to the new spot.
        _Transform.position = Pos;
        LastPos = Pos;
    }

    [PunRPC]
    void DiveHitEffect(Vector3 Pos, float Size){
        GameObject DiveHit_Clone = (GameObject)Instantiate(Resources.Load("DiveHitEffect"), Pos, Quaternion.identity);
        // Scales the prefab's own scale by Size and removes the clone after 1 s.
        DiveHit_Clone.transform.localScale = DiveHit_Clone.transform.localScale * Size;
        Destroy(DiveHit_Clone, 1f);
    }

    [PunRPC]
    void DoDeathEffect(Vector3 Pos){
        GameObject Death_Clone = (GameObject)Instantiate(Resources.Load("PlayerDeathEffect"), Pos, Quaternion.identity);
        // The death effect takes the player's colour and is removed after 2 s.
        Death_Clone.GetComponent<Renderer>().material.color = _Color;
        Destroy(Death_Clone, 2f);

        Audio_Hit.Play();
    }

    [PunRPC]
    void DoSafetyDuck(Vector3 Pos){
        if(_PhotonView.isMine == true){
            // Only the owning client sets Invincible.
            Invincible = 1f;
        }
    }
}
