using UnityEngine;

//Builds a small scene as the engine would load one: the managers, a level, boxes, enemies and the player
public static class Scene {
    //An empty scene with the network manager, the camera and one level at z 0
    public static LevelSettings New(float LevelWidth, int EnemyCount){
        Engine.Clear();
        new GameObject("MainNetwork").AddComponent<MainNetwork>();
        new GameObject("Cam").AddComponent<Cam>();

        LevelSettings Level = new GameObject("LevelSettings").AddComponent<LevelSettings>();
        Level.LevelBounds = new Bounds(Vector3.zero, new Vector3(LevelWidth, 100f, 10f));
        Level.EnemyCount = EnemyCount;
        return Level;
    }

    //A box collider on a layer (Default for floors and walls, Lava, ...)
    public static GameObject Box(string Name, string Layer, Vector3 Pos, Vector3 Size){
        GameObject box = new GameObject(Name);
        box.layer = LayerMask.NameToLayer(Layer);
        box.transform.position = Pos;
        box.AddComponent<BoxCollider>().size = Size;
        return box;
    }

    //An enemy with a 2 x 2 hitbox child that points back at it
    public static EnemyVars Enemy(string Name, Vector3 Pos, float Health){
        GameObject enemy = new GameObject(Name);
        enemy.transform.position = Pos;
        EnemyVars vars = enemy.AddComponent<EnemyVars>();
        vars.Health = Health;

        GameObject hitbox = Box(Name + "HitBox", "EnemyHitBox", Pos, new Vector3(2f, 2f, 2f));
        hitbox.transform.parent = enemy.transform;
        hitbox.AddComponent<HitBox>().Enemy = enemy.transform;
        return vars;
    }

    //The player, spawned over the network as the game does
    public static Player SpawnPlayer(Vector3 Pos){
        return PhotonNetwork.Instantiate("Player", Pos, Quaternion.identity, 0).GetComponent<Player>();
    }

    //Bombs left in the room properties
    public static int Bombs(Player player){
        return (int)PhotonNetwork.room.CustomProperties[player._PhotonView.viewID + "Bombs"];
    }

    //Frames at 60 per second
    public static void Run(float Seconds){
        for(int f = Mathf.RoundToInt(Seconds * 60f); f > 0; f--){
            Engine.Step(1f / 60f);
        }
    }
}
