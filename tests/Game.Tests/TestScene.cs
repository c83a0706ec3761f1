using System.Collections.Generic;
using UnityEngine;
using Xunit;

//The scene is static, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//One shared helper: a fresh scene with a floor (top at y 0), the game's statics as at start, and the player
public static class TestScene {
    public static LevelSettings Level;

    public static Player New(Vector3 PlayerPos, int EnemyCount = 0){
        MainNetwork.GamePaused = false;
        MainNetwork.AllPlayersDead = false;
        MainNetwork.IsEndingSceneAlsoPlayersDownTakeDmg = false;
        MainNetwork.FreeRoam = false;
        MainNetwork.DoChat = 0;
        MainNetwork.DoDropItem = 0;
        MainNetwork.DoCustomize = null;
        MainNetwork.GameOverStats_Count.Clear();
        MyInputManager.Input_MoveDir = new Vector2[4];
        MyInputManager.Input_Jump = new bool[4];
        MyInputManager.Input_JumpDown = new bool[4];
        MyInputManager.Input_JumpUp = new bool[4];
        MyInputManager.Input_BombDown = new bool[4];
        MyInputManager.Input_ActiveItemDown = new bool[4];
        MyInputManager.Input_ShowStatsDown = new bool[4];
        MainMenu.Open = false;
        Npc.PlayerIsTalkingTo = null;
        Npc.PlayerCloseToNpc = false;
        Portal.PlayerIsPorting = false;
        Portal_Boss.PlayerIsPorting = false;
        PhotonNetwork.room.CustomProperties.Clear();
        LevelMaster._LevelSettings_Hash.Clear();
        Random.InitState(1);

        Level = Scene.New(200f, EnemyCount);
        Scene.Box("Floor", "Default", new Vector3(0f, -1f, 0f), new Vector3(200f, 2f, 2f));
        return Scene.SpawnPlayer(PlayerPos);
    }

    //Move input of local player 0
    public static void Move(float x, float y = 0f){
        MyInputManager.Input_MoveDir[0] = new Vector2(x, y);
    }

    //Turns abilities on as picking up items does
    public static void Give(Player player, params string[] Abilities){
        foreach(string name in Abilities){
            player._PlayerStats.AbilitiesCount[name] += 1;
        }
        player._PlayerStats.SetStats(false);
    }

    //The floating messages in the scene
    public static List<string> Messages(){
        List<string> texts = new List<string>();
        foreach(TextMesh t in Object.FindObjectsOfType<TextMesh>()){
            texts.Add(t.text);
        }
        return texts;
    }

    public static int Count<T>() where T : Object {
        return Object.FindObjectsOfType<T>().Length;
    }
}
