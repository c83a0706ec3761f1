/*
 * Holds an enemy's health, boss and bomb flags, and its hit sound. Hit maps overlap colliders back
 * to their enemies through each collider's HitBox.Enemy and lists each enemy once. DealDamage
 * subtracts health and destroys the enemy over the network once health reaches zero or below.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class EnemyVars : MonoBehaviour {
    public float Health;
    public bool IsBoss, BombsInstakill;
    public float GoldenAmulet_Timer;
    public Renderer[] _Renderer;
    public AudioSource Audio_Hit;

    //The enemies behind these hitboxes, each once even with several hitboxes
    public static List<EnemyVars> Hit(Collider[] hits){
        List<EnemyVars> enemies = new List<EnemyVars>();
        for(int i = 0; i < hits.Length; i++){
            EnemyVars enemy = hits[i].transform.GetComponent<HitBox>().Enemy.GetComponent<EnemyVars>();
            if(enemies.Contains(enemy) == false){
                enemies.Add(enemy);
            }
        }
        return enemies;
    }

    public void DealDamage(float Dmg){
        Health -= Dmg;
        if(Health <= 0f){
            PhotonNetwork.Destroy(gameObject);
        }
    }

    public void DoHitEffect(){
        Audio_Hit.Play();
    }
}
