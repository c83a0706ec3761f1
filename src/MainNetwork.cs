/*
 * Keeps the game's shared static state and runs the networked messages as RPCs. Awake stores this
 * object's PhotonView in a static field, which DoTNT later uses to broadcast, so Awake must run
 * first. DoTNT turns a player's stats into "Name:Value" strings and sends them with a position to
 * every client's DoExplodeNew, which parses them back, damages the enemy hitboxes in range and
 * plays the effect.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class MainNetwork : MonoBehaviour {
    //Game State
    public static bool GamePaused, AllPlayersDead, IsEndingSceneAlsoPlayersDownTakeDmg, FreeRoam, ExtraPlayerOutline;
    public static int DoChat, DoDropItem;
    public static Transform DoCustomize, MasterClientPlayer;
    public static Player MasterClientPlayerScript;
    public static PhotonView _PhotonView;

    //Game Over Tally (Jumps, LavaBaths, BombsUsed, ShotsFired, TimesRevived)
    public static Dictionary<string, int> GameOverStats_Count = new Dictionary<string, int>();

    void Awake(){
        // The field is static, so each MainNetwork that wakes overwrites it with its own view.
        _PhotonView = GetComponent<PhotonView>();
    }

    /// <summary>
    /// A missing stat starts at 0, so calling GameOverStats("Jumps") twice on a new tally gives 2.
    /// </summary>
    public static void GameOverStats(string Stat, int Amount = 1){
        if(GameOverStats_Count.ContainsKey(Stat) == false){
            GameOverStats_Count[Stat] = 0;
        }
        GameOverStats_Count[Stat] += Amount;
    }

    //Floating text over a player
    [PunRPC]
    public void SendMsg(int PlayerID, string Msg, float ExtraTime, bool Big){
        // The text appears 3 units above the object of the view with that ID.
        GameObject msg = (GameObject)Instantiate(Resources.Load("Msg"), PhotonView.Find(PlayerID).transform.position + Vector3.up * 3f, Quaternion.identity);
        msg.GetComponent<TextMesh>().text = Msg;
        if(Big == true){
            msg.transform.localScale = msg.transform.localScale * 2f;
        }
        // The lifetime is 2 s plus ExtraTime, so ExtraTime 0.5 keeps it 2.5 s.
        Destroy(msg, 2f + ExtraTime);
    }

    [PunRPC]
    public void DoExplodeNew(int PlayerID, Vector3 Pos, string[] Data){
        // Any name absent from Data leaves its value at 0, and unknown names are ignored.
        float Size = 0f;
        float Dmg = 0f;
        float Hue = 0f;
        //Data is "Name:Value"; the values were built with the current culture, so they are parsed with it
        for(int i = 0; i < Data.Length; i++){
            string[] pair = Data[i].Split(':');
            if(pair[0] == "Size"){
                Size = float.Parse(pair[1]);
            }else if(pair[0] == "Dmg"){
                Dmg = float.Parse(pair[1]);
            }else if(pair[0] == "Color"){
                Hue = float.Parse(pair[1]);
            }
        }

        //Each enemy is hit once; only the client that owns the player deals the damage, every client plays the hit effect
        bool isMine = PhotonView.Find(PlayerID).isMine;
        // Only colliders on the EnemyHitBox layer within Size of Pos count.
        foreach(EnemyVars EnemyVarsScript in EnemyVars.Hit(Physics.OverlapSphere(Pos, Size, LayerMask.GetMask("EnemyHitBox")))){
            if(isMine == true){
                EnemyVarsScript.DealDamage(Dmg);
            }
            EnemyVarsScript.DoHitEffect();
        }

        //Effect
        GameObject explosion = (GameObject)Instantiate(Resources.Load("Explosion"), Pos, Quaternion.identity);
        explosion.GetComponent<Renderer>().material.color = Color.HSVToRGB(Hue, 1f, 1f);
        Destroy(explosion, 1f);
    }

    //Run on the master client
    [PunRPC]
    public void DoMagicStick(int EnemyID, int PlayerID){
        EnemyVars EnemyVarsScript = PhotonView.Find(EnemyID).GetComponent<EnemyVars>();
        EnemyVarsScript.DealDamage(EnemyVarsScript.Health);
    }

    //Run on the master client
    [PunRPC]
    public void DoTNT(int PlayerID, Vector3 SpawnDir){
        Player player = PhotonView.Find(PlayerID).GetComponent<Player>();
        List<string> datalist = new List<string>();
        datalist.Add("Size:" + 6);
        // With a Damage stat of 2 this sends "Dmg:10"; the explosion radius is always 6.
        datalist.Add("Dmg:" + 5f * player._PlayerStats.Damage);
        datalist.Add("Color:" + player._HSV_Value);
        // Normalizing makes the blast land 4 units from the player whatever SpawnDir's length.
        // Targeting All runs the explosion on every client, this one included.
        _PhotonView.RPC("DoExplodeNew", PhotonTargets.All, PlayerID, player.transform.position + SpawnDir.normalized * 4f, datalist.ToArray());
    }
}
