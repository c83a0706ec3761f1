/*
 * Runs a scripted four-second session. It builds a level 200 units wide with a floor, a wall, a
 * lava box and two enemies of 30 health, and gives the player Triple Shots and a Dash. It then
 * steps the engine at 60 frames per second while a phase machine writes local player 0's input
 * into MyInputManager. Each frame the phase sets the move and button flags before Engine.Step, so
 * the player reads that frame's input. One-shot Down flags are raised only on the frame a phase
 * begins. A status line prints every quarter second of game time, and the game-over counts print
 * at the end.
 */
using System.Collections.Generic;
using UnityEngine;

//The engine's part: a small scene, the player, and frames with scripted input
public static class Program {
    public static void Main(){
        Scene.New(200f, 2);
        Scene.Box("Floor", "Default", new Vector3(0f, -1f, 0f), new Vector3(200f, 2f, 2f));
        Scene.Box("Wall", "Default", new Vector3(40f, 5f, 0f), new Vector3(2f, 10f, 2f));
        Scene.Box("Lava", "Lava", new Vector3(-40f, 0.5f, 0f), new Vector3(6f, 1f, 2f));
        EnemyVars EnemyA = Scene.Enemy("EnemyA", new Vector3(6f, 1f, 0f), 30f);
        EnemyVars EnemyB = Scene.Enemy("EnemyB", new Vector3(11f, 1f, 0f), 30f);
        Player player = Scene.SpawnPlayer(new Vector3(-20f, 1f, 0f));

        //Triple Shots, and Dash as the active item with a full cooldown
        player._PlayerStats.AbilitiesCount["TripleShots"] = 1;
        // SetStats turns each ability flag on from its count, so the TripleShots flag only becomes
        // true after this call.
        player._PlayerStats.SetStats(false);
        player._PlayerStats.CurrentActiveItem = "Dash";
        player.ActiveItemCooldown = player.ActiveItemCooldownMax;

        //Input phases: 0 run, 1 jump, 2 air jump, 3 steer and dive onto enemy A, 4 back off and land, 5 bomb, 6 dash, 7 idle
        int Phase = 0;
        float PhaseTime = 0f;
        float NextLine = 0.25f;
        while(Time.time < 4f){
            Vector3 pos = player.transform.position;
            Vector2 move = Vector2.zero;
            if(Phase == 0){
                move.x = 1f;
                if(Time.time >= 0.6f){
                    Phase = 1;
                    MyInputManager.Input_JumpDown[0] = true;
                }
            }else if(Phase == 1 || Phase == 2){
                move.x = 1f;
                if(Phase == 1 && Time.time >= 0.85f){
                    Phase = 2;
                    MyInputManager.Input_JumpDown[0] = true;
                }
                if(Phase == 2 && Time.time >= 1.1f){
                    Phase = 3;
                }
            }else if(Phase == 3){
                // Steers with half the horizontal gap, clamped to ±1. At 4 units away the value is
                // 2 and is clamped to full speed 1; at 1 unit away it is 0.5, so the player slows
                // as it lines up.
                move.x = Mathf.Clamp((EnemyA.transform.position.x - pos.x) * 0.5f, -1f, 1f);
                // Once a dive has started, down stays held even if the player drifts more than 1.5
                // units away.
                if(Mathf.Abs(EnemyA.transform.position.x - pos.x) < 1.5f || player.DoDive == true){
                    move.y = -1f;
                }
                if(player.DiveBounces > 0){
                    Phase = 4;
                    PhaseTime = Time.time;
                    Print("Stomped " + EnemyA.name);
                }
            }else if(Phase == 4){
                move.x = -0.25f;
                // Waits for both landing and 0.3 s since the stomp, whichever comes later.
                if(player.isGrounded == true && Time.time > PhaseTime + 0.3f){
                    Phase = 5;
                    PhaseTime = Time.time;
                    MyInputManager.Input_BombDown[0] = true;
                    Print("Bomb");
                }
            }else if(Phase == 5){
                if(Time.time > PhaseTime + 0.5f){
                    Phase = 6;
                    PhaseTime = Time.time;
                    // The move goes left on the same frame the item is pressed, because
                    // DoActiveItem picks a left dash only while the player's Input_MoveDir is
                    // below zero.
                    move.x = -1f;
                    MyInputManager.Input_ActiveItemDown[0] = true;
                    Print("Dash");
                }
            }else if(Phase == 6 && Time.time > PhaseTime + 0.1f){
                Phase = 7;
            }
            MyInputManager.Input_MoveDir[0] = move;
            // Jump is held through both jump phases and released from phase 3 on.
            MyInputManager.Input_Jump[0] = Phase == 1 || Phase == 2;

            Engine.Step(1f / 60f);

            //A line every 0.25 s of game time
            if(Time.time >= NextLine - 0.001f){
                NextLine += 0.25f;
                Print("pos " + player.transform.position + "  anim " + player.AnimState + "  health " + player._PlayerStats.Health + "  enemies " + EnemyA.Health + " / " + EnemyB.Health + "  bombs " + Scene.Bombs(player));
            }
        }

        //Game over tally
        foreach(KeyValuePair<string, int> stat in MainNetwork.GameOverStats_Count){
            System.Console.WriteLine(stat.Key + ": " + stat.Value);
        }
    }

    static void Print(string Line){
        // The time is padded to five characters, so 0.25 prints as " 0.25s" and 3.50 as " 3.50s".
        System.Console.WriteLine(Time.time.ToString("0.00").PadLeft(5) + "s  " + Line);
    }
}
