using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class EnemyVars : MonoBehaviour {
    public float Health;
    public bool IsBoss, BombsInstakill;
    public float GoldenAmulet_Timer;
    public Renderer[] _Renderer;
    public AudioSource Audio_Hit;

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
