/*
 * Drives one player object every frame. The copy owned by this client reads its local input slot
 * and combines it with many timers and flags into a velocity that it applies through the
 * CharacterController. Remote copies only mirror the master's portal flag and ride platforms.
 * Every copy then runs the shared sections: death and revival, picking the nearest visible enemy
 * in range, firing locally spawned missiles configured from _PlayerStats, and switching item
 * objects on or off to match stat flags. Networked effects go through Photon RPCs, networked
 * instantiation and room custom properties, and many are guarded so only the owning client sends
 * them. Later blocks read state set earlier in the same frame (ToAttack, hits, DoDive, Hit,
 * AnimState, Do_Audio), so the block order matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Player : MonoBehaviour {
    /// <summary>
    /// Unity calls this once per rendered frame. Timers here are decremented by Time.deltaTime, so
    /// every duration below is in seconds, not frames.
    /// </summary>
    void Update(){
        // Only the owned copy stops while paused. Remote copies keep running this method, so their
        // positions, item visuals and death checks still update during a pause.
        if(MainNetwork.GamePaused && _PhotonView.isMine){
            return;
        }

        // Runs on every client, not only the owner. Whichever copy belongs to the master client,
        // with local-player index 0, publishes itself into the static MainNetwork fields each
        // frame, so other code can reach that player without searching.
        if(_PhotonView.owner.IsMasterClient == true && LocalPlayer == 0){
            MainNetwork.MasterClientPlayer = _Transform;
            MainNetwork.MasterClientPlayerScript = this;
        }
        
        // These two locals are reused by several sections. The NPC check, the targeting pass, the
        // electric field, the magic stick, the head plant and the glitch laser all overwrite hits.
        // Multithreading relies on the filtered array the targeting pass leaves behind.
        Collider[] hits;
        float RangeCheck;

        // Everything in this block runs only on the owning client. It reads input for the
        // LocalPlayer slot of MyInputManager, builds moveDirection from the movement state, and
        // applies it once with _CharacterController.Move further down.
        if(_PhotonView.isMine){// My Player Client
            //Controls (Gamepad and keyboard supported)
            Input_MoveDir = Mathf.Clamp(MyInputManager.Input_MoveDir[LocalPlayer].x, -1f, 1f);
            // An open menu only zeroes horizontal input. A pending jump press is not cleared here,
            // unlike the chat and drop-item case below.
            if(MainMenu.Open == true){
                Input_MoveDir = 0f;
            }
            //Chatting
            IsTyping = false;
            // IsTyping is cleared every frame and set again only while a chat is open, so the
            // typing indicator near the end of Update follows the chat state with no extra
            // bookkeeping. Only local-player index 0 can show it.
            if(MainNetwork.DoChat > 0 && LocalPlayer == 0){
                IsTyping = true;
            }

            // While an item is being dropped, chat is open or everyone is dead, input is zeroed
            // and the pending jump press is consumed. The spider is also released from the
            // ceiling, and setting the delay to the current time restarts the 0.2 second wait
            // before it can stick again.
            if(MainNetwork.DoDropItem > 0 || MainNetwork.DoChat > 0 || MainNetwork.AllPlayersDead == true){
                Input_MoveDir = 0f;
                MyInputManager.Input_JumpDown[LocalPlayer] = false;
                SpiderStickToCeiling = Vector3.zero;
                SpiderStickToCeilingDelay = Time.time;
                SpiderStickToCeilingAnim = false;
            }
            //Talking To Npc
            if(Npc.PlayerIsTalkingTo != null && LocalPlayer == 0){
                // Lerp with 9 times deltaTime closes a fixed share of the remaining distance each
                // frame. At 60 fps that is about 15%, so the player glides into ClosePosToNpc and
                // slows down as it nears.
                Input_MoveDir = 0f;
                _Transform.position = Vector3.Lerp(_Transform.position, Npc.ClosePosToNpc, 9f * Time.deltaTime);

                // Any enemy hitbox within 20 units ends the conversation at once. The lerp above
                // then stops on the next frame because PlayerIsTalkingTo is null.
                hits = Physics.OverlapSphere(_Transform.position, 20f, LayerMask.GetMask("EnemyHitBox"));
                if(hits.Length > 0){
                    Npc.PlayerIsTalkingTo = null;
                }
            }
            //Stop Controls
            if(Portal.PlayerIsPorting == true || Portal_Boss.PlayerIsPorting == true || MainNetwork.DoCustomize == _Transform || MainNetwork.AllPlayersDead == true){
                // Porting, customizing or a full party wipe freezes every jump and fall speed and
                // both velocity axes. Writing them each frame keeps gravity and input from
                // building up while these states last.
                DoJump = 0;
                DoJumpStop = 1f;
                jumpspeed = 0f;
                JumpIncrease = 0f;
                JumpIncreaseTime = 0f;
                fallspeed = 0f;
                moveDirection.x = 0f;
                moveDirection.y = 0f;
                // Invincible is set to 1 every frame of the freeze, so it never runs out during a
                // portal transition. Once the freeze ends, the normal countdown gives one more
                // second of protection.
                Invincible = 1f;

                // The customization screen is the one frozen state that leaves the player
                // vulnerable, so the invincibility set just above is undone.
                if(MainNetwork.DoCustomize == _Transform){
                    Invincible = 0f;
                }
                
                // Freezing also releases a stuck spider and restarts its re-stick delay, so it
                // cannot snap back to the ceiling the moment control returns.
                SpiderStickToCeiling = Vector3.zero;
                SpiderStickToCeilingDelay = Time.time;
                SpiderStickToCeilingAnim = false;
            }
            //Show Stats
            ShowStats_Timer -= Time.deltaTime;
            // ShowStats_Timer throttles the button to one use per 0.3 seconds. Both RPCs go to all
            // clients, so every player sees the stats popup and the 1.5 squeeze on this character.
            if(MyInputManager.Input_ShowStatsDown[LocalPlayer] == true && ShowStats_Timer <= 0f){
                ShowStats_Timer = 0.3f;                
                // The stats RPC and the squeeze RPC are sent as separate messages. Each client
                // therefore runs DoShowStats and DoSqueeze independently.
                _PhotonView.RPC(nameof(DoShowStats), PhotonTargets.All);
                _PhotonView.RPC(nameof(DoSqueeze), PhotonTargets.All, 1.5f);
            }
            //Cooldown
            if(ActiveItemCooldownType == "Time"){
                // For the time-based cooldown type, one cooldown unit is added per full second
                // until the maximum is reached. With ActiveItemCooldownMax 5 and a cooldown of 0,
                // the item is ready again about five seconds after use.
                ActiveItemCooldownTimer -= Time.deltaTime;
                if(ActiveItemCooldownTimer <= 0f){
                    // Resetting to exactly 1 drops any leftover fraction of a frame, so each unit
                    // takes at least a full second regardless of frame rate.
                    ActiveItemCooldownTimer = 1f;
                    ActiveItemCooldown += 1;
                    if(ActiveItemCooldown > ActiveItemCooldownMax){
                        ActiveItemCooldown = ActiveItemCooldownMax;
                    }
                }
            }
            // ShowActiveItemReady works as an edge detector. It stays true while the cooldown is
            // charging, and on the first frame the cooldown is full it flips to false and fires
            // the ready notice once. If the cooldown is already full while the flag is false, no
            // notice is shown.
            if(ActiveItemCooldown < ActiveItemCooldownMax){
                ShowActiveItemReady = true;
            }else{
                // The notice is only shown when an active item is actually held. The flag is still
                // cleared without one, so picking up an item later will not trigger a late notice.
                if(ShowActiveItemReady == true){
                    ShowActiveItemReady = false;
                    if(_PlayerStats.CurrentActiveItem != string.Empty){
                        DoShowActiveItemReady();
                    }
                }
            }            
            //Check For Lava
            if(IsInLava == false && DisableLava <= 0f && Portal.PlayerIsPorting == false && MainNetwork.IsEndingSceneAlsoPlayersDownTakeDmg == false){
                // Lava and contact damage only run when the player is not already sinking,
                // DisableLava has run out, no portal is active and the ending-scene flag is off.
                // The three branches below are exclusive: lava directly under the feet wins, then
                // lava touching the body, then an enemy contact.
                if(Physics.Raycast(_Transform.position, Vector3.down, out hit, 1.1f, LayerMask.GetMask("Lava"))){
                    
                    // Lava Boots turn the first three lava bounces since the last ground or wall
                    // contact into harmless hops and send a message with the count left.
                    // LavaBootsNumb 0 shows "3"; at 3 the damage path runs instead. The counter is
                    // reset where LastTouchY is set.
                    if(_PlayerStats.LavaBoots == true && LavaBootsNumb < 3){
                        MainNetwork._PhotonView.RPC("SendMsg", PhotonTargets.All, _PhotonView.viewID, (3 - LavaBootsNumb).ToString(), 0f, false);
                    }else{
                        // Hit 2 drives the flashing, camera split and shake. Invincible 3 blocks
                        // the side-lava and enemy branches below for three seconds. Do_Audio 3 is
                        // a request that the audio section plays once.
                        Hit = 2f;
                        Invincible = 3f;                        

                        TakeDmg();

                        Do_Audio = 3;
                    }

                    // Every lava hit from below launches the player upward at jumpspeed 70 with a
                    // random sideways speed up to 30 either way. It also cancels dive, double jump
                    // count, saw massacre, dash and jump boost, so no earlier movement state
                    // carries over.
                    DoJump = 1;
                    DoJumpStop = 1f;
                    jumpspeed = 70f;
                    fallspeed = 0f;
                    // Random.Range with float bounds returns a value between -1 and 1, so the
                    // sideways kick is anywhere from -30 to 30 and may be close to zero.
                    moveDirection.x = 30f * Random.Range(-1f, 1f);
                    DoDiveDelay = 0.5f;
                    DoDive = false;
                    DoDoubleJump = 0;
                    Do_SawMassacre = 0f;
                    DashVal = 0f;
                    JumpIncrease = 0f;

                    // The boots case repeats the condition from above because LavaBootsNumb is
                    // only incremented afterwards. It replaces the 70 launch with a softer 40 and
                    // clears IsInLava, so the player bounces off instead of sinking.
                    if(_PlayerStats.LavaBoots == true && LavaBootsNumb < 3){
                        IsInLava = false;
                        DoJump = 1;
                        DoJumpStop = 1f;
                        jumpspeed = 40f;
                        fallspeed = 0f;        
                        DoDiveDelay = 0.5f;        
                        DoDive = false;
                        DoDoubleJump = 0;
                    }

                    //Stats
                    if(_PlayerStats.LavaBoots == true){
                        // The counter grows on every lava bounce while boots are worn, including
                        // bounces that already dealt damage. It only falls back to 0 through
                        // ground or wall contact.
                        LavaBootsNumb = LavaBootsNumb + 1;
                    }

                    MainNetwork.GameOverStats("LavaBaths");
                
                }else if(Physics.CheckSphere(_Transform.position, 1f, LayerMask.GetMask("Lava")) == true && Invincible <= 0f && Portal.PlayerIsPorting == false){
                    
                    // Side contact uses a sphere of radius 1 and is skipped while invincible, so
                    // repeated overlap cannot deal damage every frame. Boots block this damage
                    // entirely and do not use the three-bounce budget.
                    if(_PlayerStats.LavaBoots == false){
                        Hit = 2f;
                        Invincible = 3f;

                        TakeDmg();

                        Do_Audio = 3;
                    }
                    
                    DoJump = 1;
                    DoJumpStop = 1f;
                    // The side bounce is weaker than the bounce from below: jumpspeed between 20
                    // and 28.
                    jumpspeed = 20f * Random.Range(1f, 1.4f);
                    fallspeed = 0f;
                    // A second sphere shifted one unit right checks which side the lava is on.
                    // Lava to the right pushes the player left at 30; otherwise the push goes
                    // right, which is also the choice when lava lies only below or to the left.
                    if(Physics.CheckSphere(_Transform.position + Vector3.right, 1f, LayerMask.GetMask("Lava")) == true){
                        moveDirection.x = -30f;
                    }else{
                        moveDirection.x = 30f;
                    }
                    Do_SawMassacre = 0f;
                    JumpIncrease = 0f;
                    
                    //Stats
                    MainNetwork.GameOverStats("LavaBaths");

                    DashVal = 0f;
                }else if(Physics.SphereCast(_Transform.position - new Vector3(0f, 0f, 30f), 0.5f, Vector3.forward, out hit, 35.5f, LayerMask.GetMask("EnemyHitBox", "EnemyProjectile")) && Invincible <= 0f && Portal.PlayerIsPorting == false && Hit == 0f && hit.collider.transform.gameObject.name != "VirusBossHitBox"){

                    // Enemy contact is found by casting a 0.5 radius sphere from 30 units behind
                    // the player along +z for 35.5 units. That covers hitboxes on other depth
                    // layers in front of or behind the player. Contact also needs Hit to be
                    // exactly 0 (the countdown below clamps it), and colliders named
                    // VirusBossHitBox are ignored.
                    Hit = 2f;
                    Invincible = 3f;

                    // TakeDmg and the hit setup match the lava branches, but enemy contact also
                    // calls DoMoneyOnHit, which the lava branches never do.
                    TakeDmg();
                    // DoMoneyOnHit is called right after TakeDmg here and in the glitch-zone
                    // branch; only these two damage paths call it in this method.
                    DoMoneyOnHit();

                    Do_Audio = 3;

                    DoJump = 1;
                    DoJumpStop = 1f;
                    jumpspeed = 50f;
                    fallspeed = 0f;
                    // Knockback pushes away from the contact point. A hit point left of the player
                    // sends it right at 0 to 40; otherwise it goes left. The random factor can
                    // make the push nearly zero.
                    if(hit.point.x < _Transform.position.x){
                        moveDirection.x =  20f * Random.Range(0f, 2f);
                    }else{
                        moveDirection.x = -20f * Random.Range(0f, 2f);
                    }
                    JumpIncrease = 0f;

                    DoDiveDelay = 0.5f;
                    DoDive = false;

                    // Being hit knocks a clinging spider off the ceiling and restarts the re-stick
                    // delay.
                    if(SpiderStickToCeiling != Vector3.zero){
                        SpiderStickToCeilingDelay = Time.time;
                        SpiderStickToCeiling = Vector3.zero;
                    }
                
                }
            }

            Physics.Raycast(_Transform.position - Vector3.up - Vector3.forward, Vector3.forward, out hit, 2f, LayerMask.GetMask("AlteredFloor"));
            
            //Hit And Cam FX
            if(Hit > 0f){
                // Hit counts down and is clamped to exactly 0. The enemy-contact branch and the
                // landing squeeze both test Hit == 0, and without the clamp those checks would
                // almost never pass.
                Hit -= Time.deltaTime;
                if(Hit <= 0f){
                    Hit = 0f;
                }
                
                if(IsInLava == false){
                    // The camera split follows the remaining hit time. With Hit at 2, Rnd_amount
                    // is 0.8 and visibility 1.5. The amount reaches 0 when Hit drops to 1.2, and
                    // visibility stays at 1 below Hit 1. These effects are skipped while sinking
                    // in lava, where Hit is held at 0.6 each frame.
                    Cam._MyRgbSplit.Rnd_amount = Mathf.Clamp(Hit - 1.2f, 0f, 1.5f);
                    Cam._MyRgbSplit.visibility = Mathf.Clamp(Hit, 1f, 1.5f);
                }

                // Any active hit time ends an NPC conversation, so the talk-pull cannot hold a
                // player who is being damaged.
                Npc.PlayerIsTalkingTo = null;
            }

            //Lava Disable
            DisableLava = Mathf.Clamp01(DisableLava - Time.deltaTime);

            //Bombs
            if(isDead == false){
                // The bomb press is consumed whenever it is seen outside portals and
                // customization, even if no bomb can be thrown, so a press with zero bombs is
                // simply lost.
                if(Portal.PlayerIsPorting == false && Portal_Boss.PlayerIsPorting == false && MainNetwork.DoCustomize != _Transform && MyInputManager.Input_BombDown[LocalPlayer] == true){
                    MyInputManager.Input_BombDown[LocalPlayer] = false;

                    // Each player's bomb count is stored in the room custom properties under
                    // viewID plus "Bombs", and the int cast needs that key to be present with an
                    // int value. The tutorial and CrazyBombs skip the count check entirely.
                    if((int)PhotonNetwork.room.CustomProperties[_PhotonView.viewID + "Bombs"] > 0 || Current_LevelSettings.IsTutorial == true || CrazyBombs == true){
                        _PhotonView.RPC(nameof(DoBomb), PhotonTargets.All, _Transform.position, 2f, 1f);
                        // SuperBombs add eight more bomb RPCs at random offsets inside a 60 by 60
                        // square around the player. Each gets a random second argument between 0.8
                        // and 1.8 instead of the 2 used for the main bomb.
                        if(_PlayerStats.AbilitiesCount["SuperBombs"] > 0){
                            for(int bx = 8; bx > 0; bx--){
                                _PhotonView.RPC(nameof(DoBomb), PhotonTargets.All, _Transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * 30f, Random.Range(0.8f, 1.8f), 1f);
                            }
                        }

                        // The count only goes down outside the tutorial, outside the Hub event and
                        // without CrazyBombs. In those cases bombs are free and the BombsUsed stat
                        // is not recorded.
                        if(!Current_LevelSettings.IsTutorial == true && Current_LevelSettings.Event != "Hub" && CrazyBombs == false){
                            //Update Number Of Bombs
                            ExitGames.Client.Photon.Hashtable BombsHash = new ExitGames.Client.Photon.Hashtable();
                            // The new value is read from the room properties and written back as
                            // count minus one through SetCustomProperties, so the count is shared
                            // with all clients in the room.
                            BombsHash.Add(_PhotonView.viewID + "Bombs", (int)PhotonNetwork.room.CustomProperties[_PhotonView.viewID + "Bombs"] - 1);
                            PhotonNetwork.room.SetCustomProperties(BombsHash);
                            
                            MainNetwork.GameOverStats("BombsUsed");
                        }
                        
                        if(CrazyBombs == false){
                            // The "Bombs left" message is sent whenever CrazyBombs is off,
                            // including in the tutorial and the Hub where the count does not
                            // change.
                            MainNetwork._PhotonView.RPC("SendMsg", PhotonTargets.All, _PhotonView.viewID, "Bombs left: " + ((int)PhotonNetwork.room.CustomProperties[_PhotonView.viewID + "Bombs"]).ToString(), 0f, false);    
                        }
                    }
                }
            }

            //Use Active Item
            if(isDead == false){
                // The active-item press is consumed before the readiness check, so pressing during
                // cooldown does nothing and is not queued for later.
                if(Portal.PlayerIsPorting == false && Portal_Boss.PlayerIsPorting == false && MainNetwork.DoCustomize != _Transform && MyInputManager.Input_ActiveItemDown[LocalPlayer] == true){
                    MyInputManager.Input_ActiveItemDown[LocalPlayer] = false;

                    // The item needs a full cooldown and a non-empty item name. Setting the
                    // cooldown to 0 restarts charging, and for the time type that means
                    // ActiveItemCooldownMax seconds.
                    if(ActiveItemCooldown >= ActiveItemCooldownMax && _PlayerStats.CurrentActiveItem != string.Empty){
                        //Start Item Cooldown
                        ActiveItemCooldown = 0;
                        //Do Active Item
                        _PhotonView.RPC(nameof(DoActiveItem), PhotonTargets.All, _PlayerStats.CurrentActiveItem);
                    }
                }
            }            

            //Check if Grounded
            if(Physics.CheckBox(_Transform.position + new Vector3(0f, -0.5f, 0f), new Vector3(0.98f, 0.52f, 0.2f), Quaternion.identity, 1) == true){
                //Just Landed
                if(isGrounded == false){
                    // These lines run only on the first grounded frame after being airborne. They
                    // start the 0.2 second landing squash, open a 0.2 second JumpIncrease window
                    // and request the landing sound.
                    LandingSqueezeTime = 0.2f;
                    JumpIncreaseTime = 0.2f;

                    Do_Audio = 2;
                }
                
                // The ground box is centered half a unit below the player with half extents 0.98,
                // 0.52 and 0.2, so it reaches just over one unit down on layer mask 1 (the Default
                // layer). Standing on it clears fall speed and vertical velocity so gravity does
                // not build up while grounded.
                isGrounded = true;
                fallspeed = 0f;
                moveDirection.y = 0f;
                //Last Stable Position, used for boss hazards and being stuck
                if(Portal.PlayerIsPorting == false){
                    // LastStablePos is the fallback position for the lava respawn and the revival
                    // teleport. It is sampled at most once per second and never during a portal
                    // transfer.
                    LastStablePos_Timer -= Time.deltaTime;
                    // A position counts as stable only when ground lies within 1.1 units under
                    // both points one unit left and right. That keeps respawns away from ledges.
                    // Both rays write into the shared hit field.
                    if(IsInLava == false && LastStablePos_Timer <= 0f && Physics.Raycast(_Transform.position + Vector3.left, Vector3.down, out hit, 1.1f, 1) && Physics.Raycast(_Transform.position + Vector3.right, Vector3.down, out hit, 1.1f, 1)){
                        LastStablePos_Timer = 1f;
                        LastStablePos = _Transform.position;
                    }
                }

                // The owner resets IsStandingOnPlatform_ID to -1 in both branches every frame. The
                // remote-copy block further down only follows a platform when this ID is not -1.
                IsStandingOnPlatform_ID = -1;
            }else{
                isGrounded = false;
                // Clearing the timer while airborne lets the first stable landing position be
                // saved immediately instead of waiting up to a second.
                LastStablePos_Timer = 0f;

                IsStandingOnPlatform_ID = -1;
            }
            
            //Check Ceiling
            if(isGrounded == false){
                // Two upward rays at x plus and minus 0.49 catch a ceiling over either half of the
                // body. A ceiling hit ends the rise (DoJump 0), so the fall logic takes over on
                // the same frame.
                if(Physics.Raycast(_Transform.position - new Vector3(0.49f, 0f, 0f), Vector3.up, out hit, 1.1f, 1) || Physics.Raycast(_Transform.position + new Vector3(0.49f, 0f, 0f), Vector3.up, out hit, 1.1f, 1)){
                    DoJump = 0;
                    
                    // The spider sticks to the ceiling only after 0.2 seconds have passed since
                    // its last release, while horizontal input is inside plus or minus 0.5, and
                    // when a center ray also hits. It then hangs 1.2 units below the hit point.
                    if(_CharacterName == "Spider" && Time.time >= SpiderStickToCeilingDelay + 0.2f && Input_MoveDir > -0.5f && Input_MoveDir < 0.5f && Physics.Raycast(_Transform.position, Vector3.up, out hit, 1.1f, 1)){
                        SpiderStickToCeiling = hit.point - Vector3.up * 1.2f;
                    }
                }
            }

            //Check If Touching Wall
            walltouch_forAnim = 0;

            // The left box spans from about -1.04 to +0.04 on x and is checked first, so a player
            // touching walls on both sides counts as touching the left wall.
            if(Physics.CheckBox(_Transform.position + new Vector3(-0.5f, 0f, 0f), new Vector3(0.54f, 0.7f, 0.2f), Quaternion.identity, 1) == true){
                //Just Touched Wall
                if(isGrounded == false){
                    // Wall contact in the air cancels horizontal speed. wallreleaseDelay is only
                    // set on the first frame of contact, so it is not renewed while sliding.
                    moveDirection.x = 0f;

                    // The 0.2 second delay starts when walltouch changes from 0 to a side, and it
                    // blocks horizontal input until it runs out or contact ends.
                    if(walltouch == 0){
                        wallreleaseDelay = 0.2f;
                    }

                    walltouch = -1;
                }

                // walltouch_forAnim is set even on the ground, so idle and Nibble wall poses still
                // react to a wall the player stands against, while walltouch itself is only set in
                // the air.
                walltouch_forAnim = -1;
            }else if(Physics.CheckBox(_Transform.position + new Vector3(0.5f, 0f, 0f), new Vector3(0.54f, 0.7f, 0.2f), Quaternion.identity, 1) == true){
                //Just Touched Wall
                if(isGrounded == false){
                    moveDirection.x = 0f;

                    if(walltouch == 0){
                        wallreleaseDelay = 0.2f;
                    }

                    walltouch = 1;
                }

                walltouch_forAnim = 1;
            }else{
                // With no wall on either side walltouch returns to 0. Grounded wall contact leaves
                // walltouch unchanged here, but the double-jump reset below sets it to 0 on the
                // ground.
                walltouch = 0; 
            }

            //PotH Related
            if(isGrounded == true || walltouch != 0){
                // Touching ground or a wall records LastTouchY and refills the Lava Boots bounce
                // budget.
                LastTouchY = _Transform.position.y;
                LavaBootsNumb = 0;
            }

            //Wall Release (Cant move after releasing from the wall)
            wallreleaseDelay -= Time.deltaTime;
            // The delay counts down only while the wall is touched and is cleared as soon as
            // contact ends. While it is positive, the movement sections ignore input because they
            // require wallreleaseDelay to be 0.
            if(wallreleaseDelay <= 0f || walltouch == 0){
                wallreleaseDelay = 0f;
            }
            // Horizontal speed is zeroed for the whole delay, so in the first 0.2 seconds of a
            // wall touch the player cannot push away from the wall.
            if(wallreleaseDelay > 0f){
                moveDirection.x = 0f;
            }

            //Melon IBA Related
            if(JumpIncreaseTime > 0f){
                // JumpIncreaseTime is opened for 0.2 seconds on landing. When it runs out,
                // JumpIncrease is cleared, so any bonus it carries lasts only that window.
                JumpIncreaseTime -= Time.deltaTime;
                if(JumpIncreaseTime <= 0f){
                    JumpIncreaseTime = 0f;
                    JumpIncrease = 0f;
                }
            }

            //Reset Double Jump
            if(isGrounded == true){
                // Landing restores all jumps and clears wall contact. Touching a wall also refills
                // jumps, which is what makes chained wall jumps possible.
                DoDoubleJump = 0;
                walltouch = 0;
            }
            // This runs after the ground reset, so a player grounded while touching a wall has
            // walltouch 0 here and this check does not fire.
            if(walltouch != 0){
                DoDoubleJump = 0;
            }            

            //Boosted Jumps
            if(_PlayerStats.BoostedJumps == true){
                // The charge ramp is hidden at the start of every frame and re-enabled only on
                // frames where the jump button is charging, so it never stays visible after
                // charging stops.
                _PlayerItems.BoostedJumpsRamp_Renderer.enabled = false;

                // BoostedJumps_Active stays on for the whole rise of a boosted jump. While it is
                // on, releasing the button does not cut the jump short in the jump-stop step.
                if(DoJump == 0){
                    BoostedJumps_Active = false;
                }

                // Charging runs whenever jump is held and no rise is in progress, including while
                // falling. The value grows 1.2 per second and is full after about 0.83 seconds,
                // while the material cutoff of 1 minus the value reveals the ramp.
                if(DoJump == 0 && MyInputManager.Input_Jump[LocalPlayer] == true){
                    BoostedJumps_Val += 1.2f * Time.deltaTime;

                    _PlayerItems.BoostedJumpsRamp_Renderer.enabled = true;
                    _PlayerItems.BoostedJumpsRamp_Renderer.material.SetFloat("_Cutoff", 1f - BoostedJumps_Val);
                    _PlayerItems.BoostedJumpsRamp_Renderer.material.color = Color.Lerp(_Color, Color.white, 0.5f);

                    // Once fully charged the ramp color pulses between 30% and 80% toward white,
                    // flickering six times a second through PingPong at speed 12.
                    if(BoostedJumps_Val >= 1f){
                        _PlayerItems.BoostedJumpsRamp_Renderer.material.color = Color.Lerp(_Color, Color.white, 0.3f + (Mathf.PingPong(Time.time * 12f, 1f) * 0.5f));
                    }
                }else if(BoostedJumps_Val >= 1f && MyInputManager.Input_JumpUp[LocalPlayer] == true){
                    // Releasing jump with a full charge launches at jumpspeed 95. That is above
                    // the normal jump floor of 60 to 65, and the Active flag protects it from the
                    // release-triggered jump stop.
                    BoostedJumps_Active = true;

                    _PhotonView.RPC(nameof(DoBoostedJumps), PhotonTargets.All);
                    DoJump = 1;
                    DoJumpStop = 1f;
                    jumpspeed = 95f;
                    DoDive_PressedDown = -1;
                    DidDive = false;
                    fallspeed = 0f;

                    Do_Audio = 1;
                }
                // Any active rise throws away a partial charge, so the charge only builds from a
                // standstill or during a fall.
                if(DoJump >= 1){
                    BoostedJumps_Val = 0f;
                }
                // Letting go of the button also empties the charge. It runs after the launch check
                // above, so a full charge released on this frame has already fired.
                if(MyInputManager.Input_Jump[LocalPlayer] == false){
                    BoostedJumps_Val = 0f;
                }

            }else{
                // Without Boosted Jumps the ramp stays hidden.
                _PlayerItems.BoostedJumpsRamp_Renderer.enabled = false;
            }

            //Emit Spikes
            _PlayerItems.EmitSpikes_Timer = Mathf.Clamp01(_PlayerItems.EmitSpikes_Timer - Time.deltaTime);

            //Jump
            if(Portal.PlayerIsPorting == false && Portal_Boss.PlayerIsPorting == false && MainNetwork.DoCustomize != _Transform && Npc.PlayerCloseToNpc == false && Npc.PlayerIsTalkingTo == null && Do_SawMassacre <= 0f && SpiderStickToCeiling == Vector3.zero){
                //Jump
                if(MyInputManager.Input_JumpDown[LocalPlayer] == true && IsInLava == false && walltouch == 0){
                    // Without ExtraJump, a jump is allowed while the count is at most 1 before the
                    // increment: one jump from the ground plus one in the air. With ExtraJump the
                    // limit is 1 plus the ability count, so a count of 2 allows four jumps before
                    // landing.
                    if((_PlayerStats.ExtraJump == false && DoDoubleJump <= 1) || (_PlayerStats.ExtraJump == true && DoDoubleJump <= 1 + _PlayerStats.AbilitiesCount["ExtraJump"])){
                        // The press is consumed only when a jump is actually allowed.
                        MyInputManager.Input_JumpDown[LocalPlayer] = false;

                        // The ground jump also counts, so after one normal jump DoDoubleJump is 1
                        // and any later press is an air jump.
                        DoDoubleJump = DoDoubleJump + 1;
                        DoJump = 1;
                        DoJumpStop = 1f;

                        // jumpspeed is raised to at least 60 but never lowered, so a jump pressed
                        // during a faster rise keeps the higher speed. For example, a boosted jump
                        // at 95 stays at 95.
                        if(jumpspeed <= 60f){
                            jumpspeed = 60f;
                        }

                        // The first jump gets a floor of 65, later air jumps only 60.
                        if(DoDoubleJump == 1 && jumpspeed <= 65f){
                            jumpspeed = 65f;
                        }

                        DoDive_PressedDown = -1;
                        DidDive = false;
                        fallspeed = 0f;
                        
                        Do_Audio = 1;
                        // Air jumps request sound 4, which the audio section plays at a fixed
                        // higher pitch, instead of the normal jump sound.
                        if(DoDoubleJump > 1){
                            Do_Audio = 4;
                        }

                        BoostedJumps_Active = false;
                        
                        //Show Jump Shots
                        if(_PlayerStats.JumpShots == true || _PlayerStats.SpikyJumpShots == true){
                            // Jump shots only fire when there is no ground within two units below,
                            // which in practice means air jumps.
                            if(Physics.Raycast(_Transform.position, Vector3.down, out hit, 2f, 1) == false){
                                _PhotonView.RPC(nameof(DoJumpShots), PhotonTargets.All, _Transform.position, Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                            }
                        }

                        //Emit Spikes
                        if(_PlayerStats.SpikyJumpShots == false){
                            // Without SpikyJumpShots, spikes are emitted only on grounded jumps
                            // and at most once a second, using EmitSpikes_Timer which decays at
                            // one per second each frame.
                            if(_PlayerStats.EmitSpikes == true && isGrounded == true && _PlayerItems.EmitSpikes_Timer <= 0f){
                                _PlayerItems.EmitSpikes_Timer = 1f;
                                _PhotonView.RPC(nameof(DoEmitSpikes), PhotonTargets.All, _Transform.position - Vector3.up * 0.9f, Vector3.up, Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                            }
                        }else{
                            // With SpikyJumpShots, every allowed jump emits spikes from slightly
                            // above the body with no timer. The sender's real time in tenths of a
                            // second is passed along so every client gets the same number.
                            _PhotonView.RPC(nameof(DoEmitSpikes), PhotonTargets.All, _Transform.position + Vector3.up * 0.4f, Vector3.up, Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                        }

                        //Hook Rope
                        if(Rope_Pos != Vector3.zero){
                            // Jumping always releases an attached hook rope on all clients.
                            _PhotonView.RPC(nameof(DoHookRopeEnd), PhotonTargets.All);
                        }

                        //Explosive Pooper
                        if(_PlayerStats.ExplosivePooper == true && Physics.CheckSphere(_Transform.position, 2.77f, LayerMask.GetMask("Default", "Lava")) == false){
                            // The pooper is only spawned when nothing on the Default or Lava
                            // layers lies within 2.77 units, so it is skipped near ground or
                            // walls. It uses Photon's networked instantiation, so it is created
                            // once for everyone.
                            PhotonNetwork.Instantiate("ExplosivePooper", _Transform.position, Quaternion.identity, 0);
                        }

                        //Somersault Shots
                        if(_PlayerStats.SomersaultShots == true){
                            // SomersaultShots fire on every allowed jump, ground jumps included.
                            // The spin section uses the same flag to spin from the first jump.
                            DoSomersaultShots();
                        }

                        //Stats
                        MainNetwork.GameOverStats("Jumps");
                    }
                }

                //Wall Jump
                if(MyInputManager.Input_JumpDown[LocalPlayer] == true && isGrounded == false && DoJump == 0 && walltouch != 0){
                    // A wall jump needs the player airborne, not rising and touching a wall. It
                    // runs after the normal jump check, which is skipped while walltouch is not 0.
                    MyInputManager.Input_JumpDown[LocalPlayer] = false;

                    DoJump = 1;
                    DoJumpStop = 1f;
                    jumpspeed = 60f;
                    fallspeed = 0f;
                    // The push is 35 away from the wall: walltouch -1 (left wall) gives +35,
                    // walltouch 1 gives -35.
                    moveDirection.x = 35f * (walltouch * -1);
                    JumpIncrease = 0f;

                    Do_Audio = 1;

                    // The wall jump counts as the first jump, so without ExtraJump exactly one air
                    // jump is left after it.
                    DoDoubleJump = 1;
                    DoDive_PressedDown = -1;
                    DidDive = false;

                    BoostedJumps_Active = false;

                    //Emit Spikes
                    if(_PlayerStats.EmitSpikes == true && _PlayerItems.EmitSpikes_Timer <= 0f){
                        _PlayerItems.EmitSpikes_Timer = 1f;
                        // Wall-jump spikes start 0.9 units toward the wall and point away from it.
                        // They share the one-second EmitSpikes_Timer with the grounded jump
                        // spikes.
                        _PhotonView.RPC(nameof(DoEmitSpikes), PhotonTargets.All, _Transform.position - Vector3.right * 0.9f * walltouch, Vector3.right * walltouch * -1f, Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                    }

                    //Hook Rope
                    if(Rope_Pos != Vector3.zero){
                        _PhotonView.RPC(nameof(DoHookRopeEnd), PhotonTargets.All);
                    }

                    //Stats
                    MainNetwork.GameOverStats("Jumps");
                }
            }
            
            //Jump Stop
            if(DoJumpStop > 1f && DoJump == 1){
                // While DoJumpStop is above 1 it grows by 60 per second, so the brake on the rise
                // keeps getting stronger after the button is released.
                DoJumpStop += 60f * Time.deltaTime;
            }else if(MyInputManager.Input_JumpUp[LocalPlayer] == true && DoJump == 1 && BoostedJumps_Active == false){
                // Releasing jump during a normal rise starts the brake at just over 1, which at 60
                // fps is about 2. The next branch then adds roughly 1 per frame. Boosted jumps are
                // excluded so they keep their full height.
                DoJumpStop = 1f + 60f * Time.deltaTime;
            }

            //Jump physiscs
            if(DoJump == 1){
                // The rise slows by 200 times DoJumpStop per second. A 65 jump with no brake
                // reaches its apex after about 0.33 seconds; a brake that has grown to 5 removes
                // the same speed five times as fast.
                jumpspeed -= 200f * DoJumpStop * Time.deltaTime;

                if(jumpspeed <= 0f){
                    jumpspeed = 0f;
                    DoJump = 0;                
                }
                
                // Vertical velocity comes straight from jumpspeed only while rising. At the apex
                // DoJump becomes 0 and the fall section writes moveDirection.y instead.
                moveDirection.y = jumpspeed;
            }

            //Make Air Moevement More Steady
            makeMovementSteady = 1f * _PlayerStats.AirControl;

            if(isGrounded == true){
                // On the ground the response factor is a fixed 2.5. In the air it is
                // _PlayerStats.AirControl, so air handling scales with that stat.
                makeMovementSteady = 2.5f;
            }

            //Move horizontally
            float MoveSpeed = _PlayerStats.MoveSpeed;

            //Move right
            if(Input_MoveDir > 0f && wallreleaseDelay == 0f && IsInLava == false){
                // The target speed is MoveSpeed times the stick value. When already faster in that
                // direction, speed drops at 140 times the factor per second down to the target.
                // Otherwise it rises at the same rate. With MoveSpeed 22 and input 0.5 on the
                // ground, the target is 11 and the rate is 350 per second.
                if(moveDirection.x >= MoveSpeed * Input_MoveDir){
                    moveDirection.x -= 140f * makeMovementSteady * Time.deltaTime;
                    if(moveDirection.x <= MoveSpeed * Input_MoveDir){
                        moveDirection.x = MoveSpeed * Input_MoveDir;
                    }
                }else{
                    // Accelerating is not clamped to the target here. On the frame it overshoots,
                    // the branch above takes over and clamps it back to the target.
                    moveDirection.x += 140f * makeMovementSteady * Time.deltaTime;
                }
                
                // A final cap at full MoveSpeed applies while steering right, so a faster
                // knockback or wall-jump push in that direction is cut to MoveSpeed as soon as the
                // stick is pushed.
                if(moveDirection.x >= MoveSpeed){
                    moveDirection.x = MoveSpeed;
                }
            }
            //Move left
            if(Input_MoveDir < 0f && wallreleaseDelay == 0f && IsInLava == false){
                // Mirror of the right-movement step, with the comparisons reversed and the cap at
                // minus MoveSpeed.
                if(moveDirection.x <= MoveSpeed * Input_MoveDir){
                    moveDirection.x += 140f * makeMovementSteady * Time.deltaTime;
                    if(moveDirection.x >= MoveSpeed * Input_MoveDir){
                        moveDirection.x = MoveSpeed * Input_MoveDir;
                    }
                }else{
                    moveDirection.x -= 140f * makeMovementSteady * Time.deltaTime;
                }
                
                // Cap for leftward steering, matching the cap on the right side.
                if(moveDirection.x <= -MoveSpeed){
                    moveDirection.x = -MoveSpeed;
                }
            }

            //decelerate
            if(Input_MoveDir == 0f && wallreleaseDelay == 0f && isGrounded == true){
                // With no input on the ground, speed decays toward zero at 120 times the ground
                // factor of 2.5, that is 300 per second, and stops exactly at 0 without
                // overshooting.
                if(moveDirection.x > 0f){
                    moveDirection.x -= 120f * makeMovementSteady * Time.deltaTime;
                    if(moveDirection.x <= 0f){
                        moveDirection.x = 0f;
                    }
                }
                
                if(moveDirection.x < 0f){
                    moveDirection.x += 120f * makeMovementSteady * Time.deltaTime;
                    if(moveDirection.x >= 0f){
                        moveDirection.x = 0f;
                    }
                }
            }
            // In the air without input, drift decays at a flat 60 per second, not scaled by
            // AirControl, so knockbacks and wall-jump pushes carry much further in the air.
            if(Input_MoveDir == 0f && wallreleaseDelay == 0f && isGrounded == false){
                if(moveDirection.x > 0f){
                    moveDirection.x -= 60f * Time.deltaTime;
                    if(moveDirection.x <= 0f){
                        moveDirection.x = 0f;
                    }
                }
                
                if(moveDirection.x < 0f){
                    moveDirection.x += 60f * Time.deltaTime;
                    if(moveDirection.x >= 0f){
                        moveDirection.x = 0f;
                    }
                }
            }

            //Fall (previously known as gravity)
            DoHover = false;
            // Gravity only acts while airborne, not rising and not sinking in lava. Fall speed
            // grows by 50 per second and is capped by the limits below.
            if(isGrounded == false && DoJump == 0 && IsInLava == false){
                fallspeed -= 50f * Time.deltaTime;

                // Holding jump with the Hover Pack caps the fall at 3.5 per second and sets
                // DoHover, which drives the pack visuals later in this method.
                if(_PlayerStats.HoverPack == true && MyInputManager.Input_Jump[LocalPlayer] == true){
                    DoHover = true;

                    if(fallspeed <= -3.5f){
                        fallspeed = -3.5f;
                    }
                }

                // Once the rope is fully extended, steering away from the anchor caps the fall at
                // 7 per second. Any other direction keeps the normal 35 cap.
                if(_PlayerStats.HookRope == true && Rope_Pos != Vector3.zero && Rope_Anim >= 1f){
                    if(Input_MoveDir < 0f && _Transform.position.x < Rope_Pos.x){
                        if(fallspeed <= -7f){
                            fallspeed = -7f;
                        }
                    }else if(Input_MoveDir > 0f && _Transform.position.x > Rope_Pos.x){
                        if(fallspeed <= -7f){
                            fallspeed = -7f;
                        }
                    }else{
                        // Without steering away, the hook rope case falls back to the same 35 per
                        // second limit as plain falling.
                        if(fallspeed <= -35f){
                            fallspeed = -35f;
                        }
                    }
                }

                // Terminal fall speed is 35 per second in every case.
                if(fallspeed <= -35f){
                    fallspeed = -35f;
                }

                // Sliding on a wall caps the fall at 8 per second. The Spider does not slide at
                // all because its fall speed is forced to 0.
                if(walltouch != 0){
                    if(fallspeed <= -8f){
                        fallspeed = -8f;
                    }

                    //Spider Ability
                    if(_CharacterName == "Spider"){
                        // The Spider's fall speed is held at 0 while it touches a wall, so it
                        // hangs in place until it jumps or leaves the wall.
                        fallspeed = 0f;
                    }
                }

                moveDirection.y = fallspeed;
            }

            //Dive
            if(MyInputManager.Input_MoveDir[LocalPlayer].y >= 0f){
                // DoDive_PressedDown tracks the down stick. 0 means it is not held; 1 means it was
                // pushed down since last being released; -1 is set by jumps and blocks diving
                // until the stick comes back up. Holding down through a jump therefore does not
                // start a dive.
                DoDive_PressedDown = 0;
            }
            if(MyInputManager.Input_MoveDir[LocalPlayer].y < 0f && DoDive_PressedDown == 0){
                DoDive_PressedDown = 1;
            }
            // While blocked by a jump, any running dive is cancelled at once.
            if(DoDive_PressedDown == -1){
                DoDive = false;
                DidDive = false;
            }

            // DoDiveDelay is set to 0.5 after lava and enemy hits and after each stomp, and a new
            // dive cannot start until it has decayed to 0.
            DoDiveDelay = Mathf.Clamp01(DoDiveDelay - Time.deltaTime);

            if(isGrounded == false && IsInLava == false){
                if(MyInputManager.Input_MoveDir[LocalPlayer].y < 0f){
                    // A dive starts in the air, outside lava, on a fresh down press, after the
                    // delay, and only while fewer than three stomp bounces have happened since the
                    // bounce count was last reset.
                    if(DoDive == false && DoDiveDelay <= 0f && DiveBounces < 3 && DoDive_PressedDown == 1){
                        DoDive = true;
                        DidDive = true;
                    }
                }else{
                    // Letting go of down ends the dive, unless an enemy hitbox lies in the capsule
                    // 6.5 units below (radius 1.1, swept through depth). In that case the dive
                    // keeps going so the stomp lands.
                    if(DoDive == true && !Physics.CapsuleCast(_Transform.position - new Vector3(0f, 0f, 30f), _Transform.position - Vector3.up * 6.5f - new Vector3(0f, 0f, 30f), 1.1f, Vector3.forward, 35.5f, LayerMask.GetMask("EnemyHitBox"))){
                        DoDive = false;

                        // Ending a dive that has not bounced leaves the player falling at 30 per
                        // second, keeping most of the downward speed instead of stopping in
                        // mid-air.
                        if(DidDive == true){
                            DidDive = false;
                            fallspeed = -30f;
                            moveDirection.y = fallspeed;
                        }
                    }
                }
            }

            // Landing, portals, the portal animation, saw massacre and customization all reset the
            // dive and its bounce count, which re-enables diving after three bounces.
            if(isGrounded == true || Portal.PlayerIsPorting == true || Portal_Boss.PlayerIsPorting == true || WentThroughPortalAnim == true || Do_SawMassacre > 0f || MainNetwork.DoCustomize == _Transform){
                DoDive = false;
                DidDive = false;
                DiveBounces = 0;
            }

            //Stop Dive On Wall 
            if(walltouch != 0){
                // Wall contact also refills the three-bounce budget, but it does not cancel a dive
                // in progress.
                DidDive = false;
                DiveBounces = 0;
            }

            //Dive Stuff
            if(DoDive == true){
                // A dive overrides gravity and jumping. Both speeds are zeroed so nothing carries
                // over when the dive ends, and a clinging spider is released.
                fallspeed = 0f;
                jumpspeed = 0f;

                if(SpiderStickToCeiling != Vector3.zero){
                    SpiderStickToCeilingDelay = Time.time;
                    SpiderStickToCeiling = Vector3.zero;
                }                
                
                // The dive drops at a fixed 42.5 per second, faster than the 35 terminal fall
                // speed.
                moveDirection.y = -42.5f;

                //Hook Rope
                if(Rope_Pos != Vector3.zero){
                    _PhotonView.RPC(nameof(DoHookRopeEnd), PhotonTargets.All);
                }

                //Protection
                if(Physics.CapsuleCast(_Transform.position - new Vector3(0f, 0f, 30f), _Transform.position - Vector3.up * 6.5f - new Vector3(0f, 0f, 30f), 1.1f, Vector3.forward, 35.5f, LayerMask.GetMask("EnemyHitBox"))){
                    // While an enemy lies in the capsule below, half a second of invincibility is
                    // renewed every frame, so diving into an enemy cannot trigger contact damage.
                    Invincible = 0.5f;
                }                

                // A 1.1 radius sphere cast from half a unit below the body, swept through depth,
                // finds the enemy that is stomped. Each stomp ends the dive and bounces the player
                // up.
                if(Physics.SphereCast(_Transform.position - Vector3.up * 0.5f - new Vector3(0f, 0f, 30f), 1.1f, Vector3.forward, out hit, 35.5f, LayerMask.GetMask("EnemyHitBox"))){
                    
                    ChallengesManager.SetStompChallenge();

                    DiveBounces = DiveBounces + 1;

                    DoDive = false;

                    DoJump = 1;
                    DoJumpStop = 1f;
                    // Each bounce is stronger than the last: 50, 55 and 60 for the first three.
                    // After the third, new dives are blocked until the count resets.
                    jumpspeed = 50f + (5f * (DiveBounces - 1));
                    Invincible = 0.2f;
                    DoDiveDelay = 0.5f;
                    DidDive = false;
                    DoDoubleJump = 0;

                    // The stomp damages the enemy directly on this client through EnemyVars, not
                    // by RPC. Every collider on the EnemyHitBox layer needs a HitBox whose Enemy
                    // carries an EnemyVars component.
                    hit.collider.transform.GetComponent<HitBox>().Enemy.GetComponent<EnemyVars>().DealDamage(_PlayerStats.Damage * 1f);
                    hit.collider.transform.GetComponent<HitBox>().Enemy.GetComponent<EnemyVars>().DoHitEffect();

                    // The hit effect grows with the chain: size 1.0, then 1.1, then 1.4 on the
                    // third bounce.
                    float sizeval = 1f + (0.1f * (DiveBounces - 1));
                    if(DiveBounces == 3){
                        sizeval = 1.4f;
                    }
                    _PhotonView.RPC(nameof(DiveHitEffect), PhotonTargets.All, hit.point, sizeval);

                    //Bombs
                    if(_PlayerStats.BlastingBoots == true){
                        // Blasting Boots send an explosion request through MainNetwork as
                        // "Key:value" strings with size 7 and damage 5, placed three units below
                        // the player.
                        List<string> datalist = new List<string>();
                        datalist.Add("Size:" + 7);
                        datalist.Add("Dmg:" + 5);
                        datalist.Add("Color:" + _HSV_Value);
                        MainNetwork._PhotonView.RPC("DoExplodeNew", PhotonTargets.All, _PhotonView.viewID, _Transform.position - Vector3.up * 3f, datalist.ToArray());
                    }

                    //splash stomps
                    if(_PlayerStats.SplashStomps == true || _PlayerStats.ExplosiveSplashes == true){
                        // This seed uses the time in hundredths of a second, unlike the tenths
                        // used by the other effect RPCs.
                        _PhotonView.RPC(nameof(DoSplashStomps), PhotonTargets.All, _Transform.position, Mathf.RoundToInt(Time.realtimeSinceStartup * 100f));
                    }

                    //safety duck
                    if(_PlayerStats.SafetyDuck == true){
                        // The safety duck RPC is sent on every stomp while SafetyDuck is held.
                        _PhotonView.RPC(nameof(DoSafetyDuck), PhotonTargets.All, _Transform.position);
                    }

                    //Missile Boots
                    if(_PlayerStats.MissileBoots == true){
                        // Random.Range with int bounds excludes the maximum, so two or three
                        // missiles are spawned. Each carries its color, owner and optional madness
                        // flag as strings in the networked instantiation data.
                        for(int mb = Random.Range(2, 4); mb > 0; mb--){
                            List<object> mblist = new List<object>();
                            mblist.Add("Color:" + Mathf.Repeat(_HSV_Value + 0.3435f, 1f));
                            mblist.Add("PlayerID:" + _PhotonView.viewID);
                            if(_PlayerStats.MissileMadness == true){
                                mblist.Add("MissileMadness");
                            }
                            PhotonNetwork.Instantiate("MissileBoots", _Animation_Transform.position + Vector3.up, Quaternion.Euler(0f, 0f, 90f + Random.Range(-20f, 20f)), 0, mblist.ToArray());
                        }
                    }
                }
            }

            //Dash
            if(DashVal > 0f){
                // While DashVal is positive the dash replaces the whole velocity. Jump, fall and
                // dive are cancelled so they do not resume afterwards.
                jumpspeed = 0f;
                fallspeed = 0f;
                DoDive = false;
                
                DashVal -= 4.5f * Time.deltaTime;
                if(DashVal <= 0f){
                    DashVal = 0f;
                }

                // Invincibility follows the dash and adds a 0.3 second margin, so the player stays
                // safe slightly longer than the dash lasts.
                Invincible = DashVal + 0.3f;

                // Dash speed is 120 times DashVal clamped to between 0.25 and 1. Starting from 1
                // it decays at 4.5 per second, so the dash lasts about 0.22 seconds and never goes
                // slower than 30.
                moveDirection = DashDir * Mathf.Clamp(DashVal, 0.25f, 1f) * 1f * 120;
            }else if(DashVal > -1f){
                // After a dash DashVal keeps falling from 0 to -1 over about 1.33 seconds. The
                // dash block itself only runs while it is positive. Lava and enemy hits set it to
                // 0, which restarts this slide.
                DashVal -= 0.75f * Time.deltaTime;
                if(DashVal <= -1f){
                    DashVal = -1f;
                }
            }

            //Slight horizontal speed when hitting a wall at the top
            if(!Physics.Raycast(_Transform.position, Vector3.up, out hit, 1.1f, 1)){
                // With open space above but a wall at head height on the left, horizontal speed is
                // pushed to at least +1, nudging the player away from that wall.
                if(Physics.Raycast(_Transform.position + Vector3.up, Vector3.left, out hit, 1f, 1)){
                    if(moveDirection.x <= 0f){
                        moveDirection.x = 1f;
                    }
                }
                // Mirror of the left check. Since it runs second, a player with walls at head
                // height on both sides ends up with -1.
                if(Physics.Raycast(_Transform.position + Vector3.up, Vector3.right, out hit, 1f, 1)){
                    if(moveDirection.x >= 0f){
                        moveDirection.x = -1f;
                    }
                }
            }

            //Pickupables Massacre
            if(Do_SawMassacre > 0f){
                // Saw massacre replaces the whole velocity with SawMassacreDirLerp, overriding
                // dash, dive and input for as long as it lasts.
                moveDirection = SawMassacreDirLerp;
            }

            //Do Slow
            DoSlow = Mathf.Clamp01(DoSlow - Time.deltaTime);

            //Spider
            if(_CharacterName == "Spider" && SpiderStickToCeiling != Vector3.zero){
                // A stuck spider is pinned to its ceiling point every frame with zero velocity and
                // no jump state. The jump section is skipped while this point is set.
                _Transform.position = SpiderStickToCeiling;
                moveDirection = Vector3.zero;
                DoJump = 0;
                DoDoubleJump = 0;
                // A firm horizontal push of at least 0.5 either way releases the spider and
                // restarts the 0.2 second re-stick delay.
                if(Input_MoveDir <= -0.5f || Input_MoveDir >= 0.5f){
                    if(SpiderStickToCeiling != Vector3.zero){
                        SpiderStickToCeilingDelay = Time.time;
                        SpiderStickToCeiling = Vector3.zero;
                    }                
                }
            }
            
            // The animation flag is worked out after any release above, so a spider let go this
            // frame no longer uses the ceiling pose.
            SpiderStickToCeilingAnim = false;
            if(_CharacterName == "Spider" && SpiderStickToCeiling != Vector3.zero){
                SpiderStickToCeilingAnim = true;
            }

            //Apply
            _CharacterController.Move((moveDirection - moveDirection * 0.5f * DoSlow) * Time.deltaTime);

            //Bounds Detection
            if(_Transform.position.x <= Current_LevelSettings.LevelBounds.center.x - Current_LevelSettings.LevelBounds.extents.x - 80f){
                // The player may leave the level bounds by at most 80 units on either side. With a
                // center of 0 and an x extent of 100, x is held between -180 and 180, and z is
                // reset to ZPos.
                _Transform.position = new Vector3(Current_LevelSettings.LevelBounds.center.x - Current_LevelSettings.LevelBounds.extents.x - 80f, _Transform.position.y, ZPos);
            }
            if(_Transform.position.x >= Current_LevelSettings.LevelBounds.center.x + Current_LevelSettings.LevelBounds.extents.x + 80f){
                _Transform.position = new Vector3(Current_LevelSettings.LevelBounds.center.x + Current_LevelSettings.LevelBounds.extents.x + 80f, _Transform.position.y, ZPos);
            }
            // z is forced back to ZPos every frame, whatever the controller did, so the player
            // always stays on its own depth layer.
            _Transform.position = new Vector3(_Transform.position.x, _Transform.position.y, ZPos);

            //Lava Position
            if(IsInLava == true){
                // While sinking, the saved lava position moves down 0.6 units per second and
                // overwrites the position set by the controller.
                IsInLava_Pos += Vector3.down * 0.6f * Time.deltaTime;

                _Transform.position = IsInLava_Pos;

                // When IsInLava_Timer runs out, the player is teleported on all clients to
                // LastStablePos, takes damage and gets three seconds of invincibility.
                IsInLava_Timer -= Time.deltaTime;
                if(IsInLava_Timer <= 0f){
                    IsInLava = false;
                    Hit = 2f;
                    Invincible = 3f;

                    // The teleport goes through an RPC so every client moves this player, instead
                    // of only the local transform changing.
                    _PhotonView.RPC(nameof(DoTeleportTo), PhotonTargets.All, LastStablePos);

                    TakeDmg();

                    Do_Audio = 3;

                    // The spawn effect is created with a local Instantiate on this client only and
                    // is tinted with the player color.
                    GameObject SpawnEffect_Clone = (GameObject)Instantiate(Resources.Load("Portal_SpawnEffect"), LastStablePos, Quaternion.identity);
                    SpawnEffect_Clone.GetComponent<Renderer>().material.color = _Color;
                }
            }

            //Wall Collision
            if(IsInLava == false && Physics.Raycast(LastPos - Vector3.forward * 2f, _Transform.position - (LastPos - Vector3.forward * 2f), out hit, Vector3.Distance(_Transform.position, LastPos - Vector3.forward * 2f), LayerMask.GetMask("Default")) == true){
                // A Default-layer ray from two units in front of the last position to the current
                // one catches geometry crossed during this frame. If anything is hit, the move is
                // undone.
                _Transform.position = LastPos;
            }
            // LastPos is updated after the check, so next frame's test covers exactly one frame of
            // movement.
            LastPos = _Transform.position;

            //GlitchHSVTimer
            if(Current_LevelSettings.Glitch == "HSVLevelGlitch" || PhotonNetwork.room.CustomProperties.ContainsKey("GlitchesOnly")){
                // Glitch zones are active on HSVLevelGlitch levels or when the room has a
                // GlitchesOnly key. Inside one, GlitchHSVTimer grows 0.5 per second and deals
                // damage after two seconds. Invincibility sends it to the draining branch, so time
                // spent invincible works against the count.
                if(Physics.CheckCapsule(_Transform.position - Vector3.forward * 30f, _Transform.position + Vector3.forward * 10f, 1.3f, LayerMask.GetMask("GlitchHSV")) == true && Invincible <= 0f){
                    GlitchHSVTimer += 0.5f * Time.deltaTime;
                    if(GlitchHSVTimer >= 1f){
                        GlitchHSVTimer = 0f;

                        Hit = 2f;
                        Invincible = 3f;

                        TakeDmg();
                        DoMoneyOnHit();

                        Do_Audio = 3;

                        DoJump = 1;
                        DoJumpStop = 1f;
                        jumpspeed = 50f;
                        fallspeed = 0f;
                        // Unlike enemy knockback, the glitch knockback always pushes right, at a
                        // speed between 0 and 40.
                        moveDirection.x = 20f * Random.Range(0f, 2f);
                        JumpIncrease = 0f;
                    }
                }else{
                    // Outside a zone, or while invincible, the timer drains three times faster
                    // than it fills: 1.5 per second.
                    GlitchHSVTimer = Mathf.Clamp01(GlitchHSVTimer - 1.5f * Time.deltaTime);
                }
            }else{
                GlitchHSVTimer = 0f;
            }

            //Nibble Body Parts
            if(_CharacterName == "Nibble"){
                // Nibble's body part folder is upright by default and rotated 90 degrees while
                // pressed against a wall.
                Nibble_BodypartsFolder.localEulerAngles = new Vector3(0f, 0f, 0f);
                if(walltouch_forAnim != 0){
                    Nibble_BodypartsFolder.localEulerAngles = new Vector3(0f, 0f, 90f);
                }
            }

            //Set Animation State
            if(isGrounded == true && Input_MoveDir != 0f){
                // AnimState is written only here, on the owning client. Grounded movement gives 1;
                // standing still or pressing into a wall overrides it with 2. Airborne gives 11
                // while rising, 12 while falling, and 21 or 22 on the left or right wall. A boss
                // portal overrides everything with -10.
                AnimState = 1;
            }
            if(isGrounded == true){
                if(Input_MoveDir == 0f || walltouch_forAnim != 0){
                    // The ground wall check uses walltouch_forAnim because walltouch itself is
                    // forced to 0 on the ground.
                    AnimState = 2;
                }
            }
            if(isGrounded == false){
                // The air states are tested in sequence and the wall tests come last, so a wall
                // pose replaces a rising or falling pose when both could apply.
                if(DoJump != 0 && walltouch == 0){
                    AnimState = 11;
                }
                if(DoJump == 0 && walltouch == 0){
                    AnimState = 12;
                }
                if(walltouch == -1){
                    AnimState = 21;
                }
                if(walltouch == 1){
                    AnimState = 22;
                }
            }
            // A boss portal transfer overrides every state worked out above.
            if(Portal_Boss.PlayerIsPorting == true){
                AnimState = -10;
            }
        }
        
        //Non-client Controls
        if(_PhotonView.isMine == false){
            // A non-master client copies the master player's remote portal flag into the static
            // Portal.PlayerIsPorting. All the portal checks above then follow the master's
            // transfer. Free roam turns this off.
            if(MainNetwork.FreeRoam == false && PhotonNetwork.isMasterClient == false && _PhotonView.owner.IsMasterClient == true){
                Portal.PlayerIsPorting = Remote_PlayerIsPorting;
            }

            //Standing On Platform
            if(IsStandingOnPlatform_ID != -1){
                // The platform is looked up by view ID only when the ID changes, and its Cube
                // transform is cached for later frames.
                if(IsStandingOnPlatform_oldID != IsStandingOnPlatform_ID){
                    IsStandingOnPlatform_oldID = IsStandingOnPlatform_ID;
                    // PhotonView.Find must return a view with a Platform component for this ID, or
                    // the lookup fails.
                    IsStandingOnPlatform_Transform = PhotonView.Find(IsStandingOnPlatform_ID).transform.GetComponent<Platform>().Cube;
                }

                // The remote copy is pinned to the cached platform's Cube plus the stored x and y
                // offset, taking the platform's z, so it rides moving platforms smoothly.
                if(IsStandingOnPlatform_Transform != null){
                    _Transform.position = IsStandingOnPlatform_Transform.position + new Vector3(IsStandingOnPlatform_RelPos.x, IsStandingOnPlatform_RelPos.y, 0f);
                }
            }
        }
        
        //Death Checker
        if(_PlayerStats.Health > 0){
            // Revival is noticed on any copy as health above 0 while still marked dead. The flag
            // flips back, and TimesRevived is recorded by every client that runs this copy.
            if(isDead == true){
                //Player has revived
                isDead = false;

                MainNetwork.GameOverStats("TimesRevived");

                //Emergency teleport fix
                if(_PhotonView.isMine == true && _Transform.position.y < -9000f){
                    // Dead players are parked near -10000 on y, so a revived owner still below
                    // -9000 is sent back to LastStablePos on all clients.
                    _PhotonView.RPC(nameof(DoTeleportTo), PhotonTargets.All, LastStablePos);
                }
            }

            //Destroy ghost
            if(GhostPlayer != null){
                // A ghost left over from the death is removed through Photon as soon as health is
                // above 0. GhostPlayer is only assigned on the owning client.
                PhotonNetwork.Destroy(GhostPlayer.gameObject);
            }
        }
        // Death is detected once, on the first frame health is 0 or below. Every copy marks itself
        // dead, but only the owner spawns the effect and the ghost.
        if(isDead == false && _PlayerStats.Health <= 0){
            //Player has died
            isDead = true;

            //On the client's side
            if(_PhotonView.isMine == true){
                // The death effect RPC uses the position before the player is parked off-screen
                // further down.
                _PhotonView.RPC(nameof(DoDeathEffect), PhotonTargets.All, _Transform.position);
                // Hit 1.5 makes the owner's camera and colour effects play the death as a hit.
                Hit = 1.5f;

                //Ghost
                int CurrLevel = Mathf.RoundToInt(_Transform.position.z / 100f) * 100;
                // The level key is z rounded to the nearest 100: z 237 gives 2.37, rounded to 2,
                // times 100 gives 200. The hashtable needs an entry for that key. A ghost is only
                // spawned when that level still has enemies.
                if(((LevelSettings)LevelMaster._LevelSettings_Hash[CurrLevel]).EnemyCount > 0){
                    // The ghost receives the hue, object name, local-player index and view ID as
                    // instantiation data.
                    GameObject ghost = PhotonNetwork.Instantiate("PlayerGhost", _Transform.position, Quaternion.identity, 0, new object[] { _HSV_Value, gameObject.name, LocalPlayer, _PhotonView.viewID});
                    GhostPlayer = ghost.transform;
                }

                ChallengesManager.SetDie50TimesChallenge();
            }
        }
        if(isDead == true){
            // Every frame while dead, the player is moved to -10000, -10000 at its current depth.
            _Transform.position = new Vector3(-10000f, -10000f, _Transform.position.z);
        }

        //Attack
        RangeCheck = 12.5f;
        // The auto-aim radius is 12.5, and 25 while a damage boost is active.
        if(DoDmgBoost > 0f){
            RangeCheck *= 2f;
        }

        // Targeting runs on every client for every copy. Each client therefore fires its own local
        // missiles for remote players as well, and the isMine flag passed to the missile tells
        // them apart.
        hits = Physics.OverlapSphere(_Transform.position, RangeCheck, LayerMask.GetMask("EnemyHitBox"));
        // ToAttack is cleared every frame, so all sections below that check it see null when no
        // enemy is in range or in sight.
        ToAttack = null;
        for(int hhh = 0; hhh < hits.Length; hhh++){
            // Line of sight is a Default-layer ray from the player to each hitbox's transform.
            // Blocked entries are set to null in place, which the nearest-target loop and
            // Multithreading both skip.
            if(Physics.Raycast(_Transform.position, hits[hhh].transform.position - _Transform.position, out hit, Vector3.Distance(_Transform.position, hits[hhh].transform.position), 1)){
                hits[hhh] = null;
            }
        }

        RangeCheck = 9999f;
        // The nearest visible hitbox is chosen by 2D distance to the closest point of its bounds.
        // Vector2 conversion drops z, so depth is ignored.
        for(int hhh = 0; hhh < hits.Length; hhh++){
            if(hits[hhh] != null){
                //Hit
                if(ToAttack == null){
                    ToAttack = hits[hhh].transform;
                    // The first non-null hitbox sets the starting best distance. The strict
                    // less-than below then keeps the earliest hitbox when distances are equal.
                    RangeCheck = Vector2.Distance(_Transform.position, hits[hhh].bounds.ClosestPoint(_Transform.position));
                }

                // Distance is measured to the closest point of the collider's bounds, not its
                // center, so large enemies count as close as soon as their edge is near.
                if(Vector2.Distance(_Transform.position, hits[hhh].bounds.ClosestPoint(_Transform.position)) < RangeCheck){
                    ToAttack = hits[hhh].transform;
                    RangeCheck = Vector2.Distance(_Transform.position, hits[hhh].bounds.ClosestPoint(_Transform.position));
                }
            }
        }
        
        // DmgBoost decays one per second and is clamped between 0 and 99.
        DoDmgBoost = Mathf.Clamp(DoDmgBoost - Time.deltaTime, 0f, 99f);

        AttackTimer -= Time.deltaTime;
        // AttackTimer keeps falling while there is no target, so a shot fires on the first frame
        // an enemy comes into range.
        if(AttackTimer <= 0f && ToAttack != null){
            // The shot interval is 0.3 divided by FireRate: FireRate 2 gives 0.15 seconds. A
            // damage boost multiplies it by 0.6, giving 0.09.
            AttackTimer = 0.3f / _PlayerStats.FireRate;
            if(DoDmgBoost > 0f){ AttackTimer *= 0.6f; }
            // Each shot pops the body to 1.4 scale. The squeeze section eases it back to 1 at a
            // rate of 16.
            _Animation_Pivot.localScale = Vector3.one * 1.4f;
            
            MainNetwork.GameOverStats("ShotsFired");
            // The main missile is created with a local Instantiate on each client, and every field
            // below is set on that local copy.
            GameObject missile__ = (GameObject)Instantiate(Resources.Load("Missile"), _Transform.position, Quaternion.identity);
            Missile missileScript__ = missile__.GetComponent<Missile>();
                
            missileScript__.PlayerID = _PhotonView.viewID;
            // The missile takes the owner flag from the view. Owned copies fire missiles marked
            // isMine; remote copies fire ones that are not.
            missileScript__.isMine = _PhotonView.isMine;
            missileScript__._Color = _Color;
            // TargetDir is the raw, unnormalized offset to the target.
            missileScript__.TargetDir = ToAttack.position - _Transform.position;
            // The default size is 1.3 by 1.3 with a depth of 2. Later upgrades scale or replace
            // it.
            missileScript__.DefaultSize = new Vector3(0.65f, 0.65f, 1f) * 2f;
            missileScript__.ShotSpeed = _PlayerStats.ShotSpeed;
            missileScript__.Damage = _PlayerStats.Damage;
            missileScript__._HSV_Value = _HSV_Value;
            // Gravity 10 and GravitySpeed -40 are the main missile's values. The hook rope
            // missiles below use 15 and -70.
            missileScript__.Gravity = 10f;
            missileScript__.GravitySpeed = -40f;
            missileScript__.Range = 30f;
            missileScript__._LevelSettings = Current_LevelSettings;
            missileScript__._Player = _Transform;
            missileScript__._PlayerScript = this;

            //Electric Gun
            if(_PlayerStats.ElectricGun == true && _PhotonView.isMine == true){
                if(Random.value <= 0.15f){
                    // Only the owner rolls the 15% chance per shot. The angle to the target is
                    // sent in degrees along with a random int between 0 and 99998, so all clients
                    // draw the same bolt.
                    _PhotonView.RPC(nameof(DoElectricGun), PhotonTargets.All, _Transform.position, Mathf.Atan2(ToAttack.position.y - _Transform.position.y, ToAttack.position.x - _Transform.position.x) * Mathf.Rad2Deg, Random.Range(0, 99999));
                }
            }

            //Upgrades
            if(_PlayerStats.DemonicScepter == true){
                // The size and color upgrades run in order, and later ones override earlier ones.
                // StakeLauncher replaces the size outright, discarding the Scepter, Hammer,
                // Furious and Tough Coins changes, while BigShots comes afterwards and still
                // multiplies by 2.5.
                missileScript__._Color = _Color * 0.5f;
                missileScript__.DefaultSize *= 1.8f;
            }

            // Heavy Hammer needs no horizontal input and the same ground box used for landing. It
            // gives 1.7 times size and 1.35 times damage.
            if(_PlayerStats.HeavyHammer == true && Input_MoveDir == 0f && Physics.CheckBox(_Transform.position + new Vector3(0f, -0.5f, 0f), new Vector3(0.98f, 0.52f, 0.2f), Quaternion.identity, 1) == true){
                missileScript__.DefaultSize *= 1.7f;
                missileScript__.Damage *= 1.35f;
            }

            if(_PlayerStats.Furious == true){
                // Furious adds 0.15 per stack on every axis, depth included: five stacks add 0.75.
                missileScript__.DefaultSize += Vector3.one * 0.15f * FuriousStacks;
            }

            // Tough Coins add 0.2 per stack, and only while stacks are above 0.
            if(_PlayerStats.ToughCoins == true && ToughCoinsStacks > 0){
                missileScript__.DefaultSize += Vector3.one * 0.2f * ToughCoinsStacks;
            }

            if(_PlayerStats.SpikedPendant == true){
                missileScript__._Color = Color.Lerp(Color.HSVToRGB(Mathf.Repeat(_HSV_Value + 0.15f, 1f), 1f, 1f), Color.white, 0.1f);
            }

            // While the crit ring timer runs, the shot color moves toward white by half of
            // CritRing_FireRateScale.
            if(_PlayerStats.CritRing == true && CritRing_Timer > 0f){
               missileScript__._Color = Color.Lerp(missileScript__._Color, Color.white, CritRing_FireRateScale * 0.5f); 
            }

            // Stake Launcher shots are always 2.1 by 0.5 by 1 before BigShots.
            if(_PlayerStats.StakeLauncher == true){
                missileScript__.DefaultSize = new Vector3(2.1f, 0.5f, 1f);
            }

            // BigShots scales whatever size came before, stakes included.
            if(_PlayerStats.BigShots == true){
                missileScript__.DefaultSize *= 2.5f;
            }

            if(_PlayerStats.MoneyPower == true){
                missileScript__.MoneyPower = true;
                // MoneyPower strength is coins divided by 100, clamped: 40 coins gives 0.4, and
                // 100 or more gives 1.
                missileScript__.MoneyPower_Amount = Mathf.Clamp01(_PlayerStats.Coins / 100f);
            }

            //DmgBoost
            if(DoDmgBoost > 0f){
                // Each damage-boost effect has its own check. The first pushes the color 80% of
                // the way toward its inverse.
                missileScript__._Color = Color.Lerp(missileScript__._Color, Color.white - missileScript__._Color, 0.8f);
            }
            if(DoDmgBoost > 0f){
               // Adding two unit vectors gives a direction halfway between them. A random rotation
               // of up to 20 degrees therefore spreads shots by up to 10 degrees, and the result
               // is no longer unit length.
               missileScript__.TargetDir = missileScript__.TargetDir.normalized + Quaternion.Euler(0f, 0f, Random.Range(-20f, 20f)) * missileScript__.TargetDir.normalized;
            }
            if(DoDmgBoost > 0f){
                // Boosted shots move twice as fast, and the next check doubles their range to 60.
                missileScript__.ShotSpeed = _PlayerStats.ShotSpeed * 2f;
            }
            if(DoDmgBoost > 0f){
                missileScript__.Range = 60f;
            }

            //Crit
            if(Random.value <= _PlayerStats.CritChance/100f || DoDeterminedShots > 0){
                // A crit happens with CritChance percent probability, or always while
                // DoDeterminedShots remains. It applies after Heavy Hammer, so damage 10 with the
                // hammer becomes 13.5, then 20.25 on a normal crit.
                if(_PlayerStats.InfinitySword == true){
                    missileScript__.Damage *= 2f;
                }else{
                    missileScript__.Damage *= 1.5f;
                }
                missileScript__.DoCrit = true;

                // Each guaranteed crit uses up one determined shot. Random crits do not use them
                // up.
                if(DoDeterminedShots > 0){
                    DoDeterminedShots = DoDeterminedShots - 1;
                }
            }

            //Missile special abilities
            missileScript__.PiercingShots = _PlayerStats.PiercingShots;
            // The flags are copied from the stats first. RainbowShots below may then switch on one
            // more for a single shot.
            missileScript__.SplitShots = _PlayerStats.SplitShots;
            missileScript__.ShortRangePowerShots = _PlayerStats.ShortRangePowerShots;
            missileScript__.ShieldedShots = _PlayerStats.ShieldedShots;
            missileScript__.StakeLauncher = _PlayerStats.StakeLauncher;
            missileScript__.FastShots = _PlayerStats.FastShots;
            missileScript__.PlopShots = _PlayerStats.PlopShots;
            missileScript__.ExplodingShots = _PlayerStats.ExplodingShots;
            missileScript__.ElectricShots = _PlayerStats.ElectricShots;
            missileScript__.PoisonShots = _PlayerStats.PoisonShots;
            missileScript__.CritRing = _PlayerStats.CritRing;
            // 80% of rainbow shots get a random hue and one extra flag picked from seven equal
            // ranges of a random value between 0 and 1. The last range reaches 1, so every roll
            // picks one.
            if(_PlayerStats.RainbowShots == true && Random.value < 0.8f){
                missileScript__._Color = Color.HSVToRGB(Random.value, 1f, 1f);
                float random = Random.value;
                // Each of the seven flags has a one-in-seven chance, about 14.3%.
                float Chances = 1f/7f;
                if(random <= Chances * 1f){
                    missileScript__.PiercingShots = true;
                }else if(random <= Chances * 2f){
                    missileScript__.SplitShots = true;
                }else if(random <= Chances * 3f){
                    missileScript__.ShortRangePowerShots = true;
                    // The short-range roll also doubles shot speed, unlike the other six flags.
                    missileScript__.ShotSpeed *= 2f;
                }else if(random <= Chances * 4f){
                    missileScript__.ShieldedShots = true;
                }else if(random <= Chances * 5f){
                    missileScript__.PlopShots = true;
                }else if(random <= Chances * 6f){
                    missileScript__.ExplodingShots = true;
                }else if(random <= Chances * 7f){
                    missileScript__.HomingShots = true;
                }
            }
            // Homing shots lock onto the current target after a random delay of 0.1 to 0.4
            // seconds.
            if(_PlayerStats.HomingShots == true || missileScript__.HomingShots == true){
                missileScript__.HomingShots = true;
                missileScript__.Target = ToAttack;
                // The delay is random per shot, so homing shots in the same volley do not all turn
                // at once.
                missileScript__.HomingShots_Delayed = Random.Range(0.1f, 0.4f);
            }

            // BuffedShots trigger with a chance of 0.2 per ability count: 60% at a count of 3, and
            // certain from 5 up.
            if(_PlayerStats.BuffedShots == true && Random.value <= 0.2f * _PlayerStats.AbilitiesCount["BuffedShots"]){
                missileScript__.DefaultSize.x *= 1.2f;
                missileScript__.DefaultSize.y *= 1.6f;
                missileScript__.Damage *= 1.2f;
                missileScript__._Color = Color.Lerp(missileScript__._Color, Color.white - missileScript__._Color, 0.8f);
            }

            //Multithreading
            if(_PlayerStats.Multithreading == true){
                // The HashSet starts with the target's enemy, so only one extra missile goes to
                // each other enemy, even when an enemy has several hitboxes in range.
                HashSet<Transform> list_MultithreadingEnemies = new HashSet<Transform>();
                list_MultithreadingEnemies.Add(ToAttack.GetComponent<HitBox>().Enemy);
                for(int v = 0; v < hits.Length; v++){
                    // Only hitboxes left in hits by the line-of-sight pass are used, that is, the
                    // non-null entries.
                    if(hits[v] != null && ToAttack != hits[v] && list_MultithreadingEnemies.Contains(hits[v].transform.GetComponent<HitBox>().Enemy) == false){
                        list_MultithreadingEnemies.Add(hits[v].transform.GetComponent<HitBox>().Enemy);

                        // Each clone is made from the main missile after all its settings above.
                        // Then only direction, homing delay, size, color and damage are changed.
                        GameObject missile_mult_clone = Instantiate(missile__, _Transform.position, Quaternion.identity);
                        Missile missileScript__mult = missile_mult_clone.GetComponent<Missile>();
                        missileScript__mult.TargetDir = hits[v].transform.position - _Transform.position;
                        missileScript__mult.TargetDir.z = 0f;
                        missileScript__mult.HomingShots_Delayed = Random.Range(0.2f, 0.5f);
                        // Clones are 0.65 times the size with half the damage, and their color is
                        // doubled to tell them apart.
                        missileScript__mult.DefaultSize = missileScript__mult.DefaultSize * 0.65f;
                        missileScript__mult._Color = missileScript__mult._Color * 2f;
                        missileScript__mult.Damage = missileScript__mult.Damage * 0.5f;
                    }
                }
            }

            //Triple Shots
            if(_PlayerStats.TripleShots == true){
                // Triple Shots add two clones aimed 20 degrees to either side of the target, with
                // depth removed from the direction.
                GameObject mF1 = Instantiate(missile__, _Transform.position, Quaternion.identity);
                Missile mT1 = mF1.GetComponent<Missile>();
                mT1.TargetDir = ToAttack.position - _Transform.position;
                mT1.TargetDir.z = 0f;
                // The target direction is normalized before rotating, so both side shots point
                // exactly 20 degrees off the target line.
                mT1.TargetDir = Quaternion.Euler(0f, 0f, -20f) * mT1.TargetDir.normalized;
                mT1.HomingShots_Delayed = Random.Range(0.2f, 0.5f);

                GameObject mF2 = Instantiate(missile__, _Transform.position, Quaternion.identity);
                Missile mT2 = mF2.GetComponent<Missile>();
                mT2.TargetDir = ToAttack.position - _Transform.position;
                mT2.TargetDir.z = 0f;
                mT2.TargetDir = Quaternion.Euler(0f, 0f, 20f) * mT2.TargetDir.normalized;
                mT2.HomingShots_Delayed = Random.Range(0.2f, 0.5f);

                // The two extra missiles are added to the ShotsFired stat here.
                MainNetwork.GameOverStats("ShotsFired", 2);
            }

            //Double Shots
            if(_PlayerStats.DoubleShots == true){
                // The clone is moved one unit along the +90 degree perpendicular and the main
                // missile one unit along -90, giving two parallel shots two units apart. Earlier
                // clones are not moved.
                GameObject mF1 = Instantiate(missile__, _Transform.position, Quaternion.identity);
                mF1.GetComponent<Missile>().HomingShots_Delayed = Random.Range(0.2f, 0.5f);
                // The perpendicular comes from rotating the normalized target direction about z,
                // so the offset is always exactly one unit.
                mF1.transform.position = mF1.transform.position + Quaternion.Euler(0f, 0f, 90f)  * (ToAttack.position - _Transform.position).normalized;

                // Moving the main missile here changes where it starts, but the clones made above
                // already have their own positions.
                missile__.transform.position = missile__.transform.position + Quaternion.Euler(0f, 0f, -90f) * (ToAttack.position - _Transform.position).normalized;       

                MainNetwork.GameOverStats("ShotsFired", 1);         
            }

            //Lucky (cant be me)
            if(_PlayerStats.ExtraShot == true){
                // Extra Shot has a chance of 0.15 plus count divided by 6 times 0.85: about 29% at
                // a count of 1, and certain at 6.
                if(Random.value <= 0.15f + (_PlayerStats.AbilitiesCount["ExtraShot"] / 6f) * 0.85f){
                    GameObject lk_clone = Instantiate(missile__, _Transform.position, Quaternion.identity);
                    Missile mT2 = lk_clone.GetComponent<Missile>();
                    mT2._Color *= 1.5f;
                    mT2.ShotSpeed *= 1.1f;
                    mT2.HomingShots_Delayed = Random.Range(0.2f, 0.5f);

                    // The extra shot is turned 11 degrees counterclockwise when the target is to
                    // the right and 11 degrees clockwise when it is to the left.
                    if(mT2.TargetDir.x > 0f){
                        mT2.TargetDir = Quaternion.Euler(0f, 0f, 11f) * mT2.TargetDir;
                    }else{
                        mT2.TargetDir = Quaternion.Euler(0f, 0f, -11f) * mT2.TargetDir;
                    }
                }
            }

            //Random Shots
            if(_PlayerStats.RandomShots == true){
                // Seeding Unity's shared random generator with the rounded sum of x and y makes
                // the random direction depend only on where the player stands: the same spot gives
                // the same direction.
                Random.InitState(Mathf.RoundToInt(_Transform.position.x + _Transform.position.y));
                GameObject rs_clone = Instantiate(missile__, _Transform.position, Quaternion.identity);
                rs_clone.GetComponent<Missile>().TargetDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
                // The generator is reseeded from real time in tenths of a second. This affects
                // every later Random call in the game, not only this block.
                Random.InitState(Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                rs_clone.GetComponent<Missile>().HomingShots_Delayed = Random.Range(0.2f, 0.5f);
                MainNetwork.GameOverStats("ShotsFired", 1);
            }

            //Swirl Shots
            if(_PlayerStats.SwirlShots == true){
                // Swirl shots fire along an angle taken from shared network time. The same angle
                // turns the swirl visual below, so the shot leaves along the visual's current
                // rotation.
                Missile ss_miss1 = Instantiate(missile__, _Transform.position, Quaternion.identity).GetComponent<Missile>();
                // The direction starts from Vector3.up and is rotated about z, so its length is
                // always one.
                ss_miss1.GetComponent<Missile>().TargetDir = Quaternion.Euler(0f, 0f, 360f * MyFunctions.MyFunctions.NetworkTime01(0.20123f)) * Vector3.up;
                ss_miss1.GetComponent<Missile>().Damage = ss_miss1.GetComponent<Missile>().Damage * 0.75f;
                ss_miss1.GetComponent<Missile>().HomingShots_Delayed = Random.Range(0.2f, 0.5f);

                ss_miss1._Color = ss_miss1._Color * 0.7f;
                ss_miss1.DefaultSize = ss_miss1.DefaultSize * 0.75f;
            }
        }

        //Fire Feet
        if(_PlayerStats.FireFeet == true && Physics.Raycast(_Transform.position, Vector3.down, out hit, 1.03f, LayerMask.GetMask("Default")) && !Physics.Raycast(new Vector3(Mathf.Round(_Transform.position.x), hit.point.y + 0.5f, _Transform.position.z), Vector3.forward, out hit, 2.1f, LayerMask.GetMask("FireFeet"))){//When Player is grounded (!)

            // A fire tile is spawned at the rounded x position only when Default ground lies
            // within 1.03 units below and no FireFeet object sits at that spot, so each grid
            // column gets at most one tile at a time.
            GameObject FireFeetClone = (GameObject)Instantiate(Resources.Load("FireFeet"), new Vector3(Mathf.Round(_Transform.position.x), hit.point.y - 0.3f, _Transform.position.z), Quaternion.identity);
            ParticleSystem.EmissionModule emission = FireFeetClone.GetComponent<FireFeet>()._ParticleSystem.emission;
            // Each tile emits 0.75 to 3 particles per second and gets a random gravity modifier
            // between -0.8 and -1.2.
            emission.rateOverTime = Random.Range(0.5f, 2f) * 1.5f;
            ParticleSystem.MainModule main = FireFeetClone.GetComponent<FireFeet>()._ParticleSystem.main;
            main.gravityModifier = Random.Range(-0.8f, -1.2f);
            // The hue moves 0.15 per extra stack and wraps around: a count of 1 gives hue 0, 3
            // gives 0.3. Extra stacks stop counting at 6.
            float ColorVal = Mathf.Repeat(1f + 0.15f*Mathf.Clamp(_PlayerStats.AbilitiesCount["FireFeet"] - 1, 0, 5), 1f);
            main.startColor = new ParticleSystem.MinMaxGradient(Color.HSVToRGB(ColorVal, 1f, 1f), Color.HSVToRGB(Mathf.Repeat(ColorVal + 0.1f, 1f), 1f, 1f));
            FireFeetClone.GetComponent<FireFeet>()._ParticleSystem.Play();
            // Tile damage is 1 plus the number of extra stacks, capped at 5, so it ranges from 1
            // to 6.
            FireFeetClone.GetComponent<FireFeet>().Dmg = 1f + 1f*Mathf.Clamp(_PlayerStats.AbilitiesCount["FireFeet"] - 1, 0, 5);
        }

        //Drone 1
        if(_PlayerStats.Drone_001){
            // Each drone is created once with a local Instantiate on every client when its stat
            // turns on, and destroyed when it turns off. isMine tells the owned copy apart.
            if(_PlayerItems.Drone1 == null){
                _PlayerItems.Drone1 = (GameObject)Instantiate(Resources.Load("Drone1"), _Transform.position, Quaternion.identity);
                _PlayerItems.Drone1.GetComponent<Drone1>().ToFollow = _Transform;
                _PlayerItems.Drone1.GetComponent<Drone1>().isMine = _PhotonView.isMine;
                _PlayerItems.Drone1.GetComponent<Drone1>()._Color = Color.HSVToRGB(Mathf.Repeat(_HSV_Value + 0.4f, 1f), 1f, 1f);
                // The offset rotates up times 3 by -90 degrees to (3, 0, 0), squashes y by 0.6 and
                // adds 3 up, giving (3, 3, 0). Drone 2 rotates by +90 to get (-3, 3, 0).
                _PlayerItems.Drone1.GetComponent<Drone1>().RelPos = Quaternion.Euler(0f, 0f, -90f) * Vector3.up * 3f;
                _PlayerItems.Drone1.GetComponent<Drone1>().RelPos.y = _PlayerItems.Drone1.GetComponent<Drone1>().RelPos.y * 0.6f;
                _PlayerItems.Drone1.GetComponent<Drone1>().RelPos += new Vector3(0f, 3f, 0f);
                _PlayerItems.Drone1.GetComponent<Drone1>().speed = 1f;
            }
        }else{
            // Turning the stat off destroys the drone. The next frame's null check allows a new
            // one if the stat comes back.
            if(_PlayerItems.Drone1 != null){
                Destroy(_PlayerItems.Drone1);
            }
        }

        //Drone 2
        if(_PlayerStats.Drone_113){
            if(_PlayerItems.Drone2 == null){
                _PlayerItems.Drone2 = (GameObject)Instantiate(Resources.Load("Drone2"), _Transform.position, Quaternion.identity);
                _PlayerItems.Drone2.GetComponent<Drone2>().ToFollow = _Transform;
                _PlayerItems.Drone2.GetComponent<Drone2>().isMine = _PhotonView.isMine;
                _PlayerItems.Drone2.GetComponent<Drone2>()._Color = Color.HSVToRGB(Mathf.Repeat(_HSV_Value - 0.223f, 1f), 1f, 1f);
                // Drone 2 mirrors drone 1's offset to the left side, at a slower speed of 0.8.
                _PlayerItems.Drone2.GetComponent<Drone2>().RelPos = Quaternion.Euler(0f, 0f, 90f) * Vector3.up * 3f;
                _PlayerItems.Drone2.GetComponent<Drone2>().RelPos.y = _PlayerItems.Drone2.GetComponent<Drone2>().RelPos.y * 0.6f;
                _PlayerItems.Drone2.GetComponent<Drone2>().RelPos += new Vector3(0f, 3f, 0f);
                _PlayerItems.Drone2.GetComponent<Drone2>().speed = 0.8f;
            }
        }else{
            if(_PlayerItems.Drone2 != null){
                Destroy(_PlayerItems.Drone2);
            }
        }

        //Drone 3
        if(_PlayerStats.Drone_303){
            if(_PlayerItems.Drone3 == null){
                _PlayerItems.Drone3 = (GameObject)Instantiate(Resources.Load("Drone3"), _Transform.position, Quaternion.identity);
                _PlayerItems.Drone3.GetComponent<Drone3>().ToFollow = _Transform;
                _PlayerItems.Drone3.GetComponent<Drone3>().isMine = _PhotonView.isMine;
                _PlayerItems.Drone3.GetComponent<Drone3>()._Color = Color.HSVToRGB(Mathf.Repeat(_HSV_Value - 0.44f, 1f), 1f, 1f);
                // With no rotation, drone 3's offset is (0, 3, 0), squashed to 1.8, plus 3, which
                // places it 4.8 units straight above the player.
                _PlayerItems.Drone3.GetComponent<Drone3>().RelPos = Quaternion.Euler(0f, 0f, 0f) * Vector3.up * 3f;
                _PlayerItems.Drone3.GetComponent<Drone3>().RelPos.y = _PlayerItems.Drone3.GetComponent<Drone3>().RelPos.y * 0.6f;
                _PlayerItems.Drone3.GetComponent<Drone3>().RelPos += new Vector3(0f, 3f, 0f);
                _PlayerItems.Drone3.GetComponent<Drone3>().speed = 0.6f;
            }
        }else{
            if(_PlayerItems.Drone3 != null){
                Destroy(_PlayerItems.Drone3);
            }
        }

        //Electric Field
        if(_PlayerStats.ElectricField == true){
            // The field is switched on once, and its color is set only at that moment. Size grows
            // 0.5 per extra stack, starting from 2.2.
            if(_PlayerItems.ElectricField_GameObject.activeSelf == false){
                _PlayerItems.ElectricField_GameObject.SetActive(true);
                _PlayerItems.ElectricField_Script._Material.color = Color.HSVToRGB(Mathf.Repeat(_HSV_Value - 0.1f, 1f), 1f, 1f);
            }
            // Size and alpha are set every frame, so a change in the ElectricField stack count
            // takes effect right away.
            _PlayerItems.ElectricField_Script.Size = 2.2f + 0.5f * (_PlayerStats.AbilitiesCount["ElectricField"] - 1);
            _PlayerItems.ElectricField_Script.Alpha = 0.075f;

            // The field ticks every 0.1 seconds on every client, for owned and remote copies
            // alike.
            _PlayerItems.ElectricField_Script.AttackTimer -= Time.deltaTime;
            if(_PlayerItems.ElectricField_Script.AttackTimer <= 0f){
                _PlayerItems.ElectricField_Script.AttackTimer = 0.1f;

                HashSet<Transform> dmghit = new HashSet<Transform>();
                // The damage radius is half the world x scale of ScaleRef, so it follows the
                // visual size instead of the Size value.
                hits = Physics.OverlapSphere(_Transform.position, _PlayerItems.ElectricField_Script.ScaleRef.lossyScale.x * 0.5f, LayerMask.GetMask("EnemyHitBox"));
                for(int b = 0; b < hits.Length; b++){
                    Collider hit = hits[b];
                    // The HashSet makes sure an enemy with several hitboxes in range takes damage
                    // once per tick.
                    if(dmghit.Contains(hit.transform.GetComponent<HitBox>().Enemy) == false){
                        dmghit.Add(hit.transform.GetComponent<HitBox>().Enemy);

                        EnemyVars EnemyVarsScript = hit.transform.GetComponent<HitBox>().Enemy.GetComponent<EnemyVars>();
                        // Only the owner deals the damage: 0.3 per stack per tick, so two stacks
                        // give 6 damage per second. Every client shows the hit effect.
                        if(_PhotonView.isMine){
                            EnemyVarsScript.DealDamage(0.3f + (0.3f * (_PlayerStats.AbilitiesCount["ElectricField"] - 1)));
                        }
                        EnemyVarsScript.DoHitEffect();
                    }
                }
            }
        }else{
            if(_PlayerItems.ElectricField_GameObject.activeSelf == true){
                _PlayerItems.ElectricField_GameObject.SetActive(false);
            }
        }

        //Homing Missile
        if(_PlayerStats.HomingMissile == true && _PhotonView.isMine == true){
            // The owner keeps at most one homing missile alive. Every second it checks whether a
            // new one is needed, and while one exists it rechecks every 0.3 seconds.
            _PlayerItems.HomingMissile1_Timer -= Time.deltaTime;
            if(_PlayerItems.HomingMissile1_Timer <= 0f){
                _PlayerItems.HomingMissile1_Timer = 1f;

                if(_PlayerItems.HomingMissile1 != null){
                    // This shorter interval overrides the one-second reset above whenever a
                    // missile already exists.
                    _PlayerItems.HomingMissile1_Timer = 0.3f;
                }
                // A new missile needs a target and no live missile. It is given the enemy's view
                // ID, color and owner in the networked instantiation data.
                if(ToAttack != null && _PlayerItems.HomingMissile1 == null){
                    List<object> hmlist = new List<object>();
                    hmlist.Add("EnemyID:" + ToAttack.GetComponent<HitBox>().Enemy.GetComponent<PhotonView>().viewID);
                    hmlist.Add("Color:" + Mathf.Repeat(_HSV_Value + 0.3152f, 1f));
                    hmlist.Add("PlayerID:" + _PhotonView.viewID);
                    if(_PlayerStats.MissileMadness == true){
                        hmlist.Add("MissileMadness");
                    }
                    _PlayerItems.HomingMissile1 = PhotonNetwork.Instantiate("NewHomingMissile", _Transform.position, Quaternion.Euler(0f, 0f, 90f + Random.Range(-20f, 20f)), 0, hmlist.ToArray());
                }
            }
        }

        //Super Missile
        if(_PlayerStats.SuperMissile == true && _PhotonView.isMine == true){
            // The super missile is rechecked every 0.7 seconds and, like the homing missile, only
            // one exists at a time.
            _PlayerItems.SuperMissile_Timer -= Time.deltaTime;
            if(_PlayerItems.SuperMissile_Timer <= 0f){
                _PlayerItems.SuperMissile_Timer = 0.7f;

                // The data matches the homing missile's, with a different hue offset.
                if(ToAttack != null && _PlayerItems.SuperMissile == null){
                    List<object> hmlist = new List<object>();
                    hmlist.Add("EnemyID:" + ToAttack.GetComponent<HitBox>().Enemy.GetComponent<PhotonView>().viewID);
                    hmlist.Add("Color:" + Mathf.Repeat(_HSV_Value + 0.5442f, 1f));
                    hmlist.Add("PlayerID:" + _PhotonView.viewID);
                    if(_PlayerStats.MissileMadness == true){
                        hmlist.Add("MissileMadness");
                    }
                    _PlayerItems.SuperMissile = PhotonNetwork.Instantiate("SuperMissile", _Transform.position, Quaternion.Euler(0f, 0f, 90f + Random.Range(-20f, 20f)), 0, hmlist.ToArray());
                }
            }
        }

        //Spinning Mace
        if(_PlayerStats.SpinningMace == true){
            // The mace is a child object that is switched on with the stat and tinted once, when
            // it is switched on.
            if(_PlayerItems.SpinningMace_GameObject.activeSelf == false){
                _PlayerItems.SpinningMace_GameObject.SetActive(true);
                _PlayerItems.SpinningMace_GameObject.GetComponent<SpinningMacePlayer>()._Color = Color.HSVToRGB(Mathf.Repeat(_HSV_Value - 0.23f, 1f), 1f, 1f);
                _PlayerItems.SpinningMace_GameObject.GetComponent<SpinningMacePlayer>().isMine = _PhotonView.isMine;
            }
        }else{
            if(_PlayerItems.SpinningMace_GameObject.activeSelf == true){
                _PlayerItems.SpinningMace_GameObject.SetActive(false);
            }
        }

        //Hover Pack
        if(_PlayerStats.HoverPack == true){
            // The hover pack's color and trail colors are set only when it is switched on. Its
            // scale starts at zero so it appears only while hovering.
            if(_PlayerItems.HoverPack_GameObject.activeSelf == false){
                _PlayerItems.HoverPack_GameObject.SetActive(true);

                _PlayerItems.HoverPack_Script._Material.color = _Color * 0.8f;
                _PlayerItems.HoverPack_Script._Transform.localScale = Vector3.zero;
                _PlayerItems.HoverPack_Script.Trail1.startColor = _Color * 0.8f;
                _PlayerItems.HoverPack_Script.Trail2.startColor = _Color * 0.8f;
            }

            // DoHover is set by the fall section on the owner only, so other clients see the pack
            // grow only if DoHover reaches them some other way.
            if(DoHover == true){
                _PlayerItems.HoverPack_Script._Transform.localScale = Vector3.Lerp(_PlayerItems.HoverPack_Script._Transform.localScale, Vector3.one, 10f * Time.deltaTime);
                // Both trails are started together based on the first trail's state.
                if(_PlayerItems.HoverPack_Script.Trail1.isPlaying == false){
                    _PlayerItems.HoverPack_Script.Trail1.Play();
                    _PlayerItems.HoverPack_Script.Trail2.Play();
                }
            }else{
                _PlayerItems.HoverPack_Script._Transform.localScale = Vector3.Lerp(_PlayerItems.HoverPack_Script._Transform.localScale, Vector3.zero, 6f * Time.deltaTime);
                if(_PlayerItems.HoverPack_Script.Trail1.isPlaying == true){
                    _PlayerItems.HoverPack_Script.Trail1.Stop();
                    _PlayerItems.HoverPack_Script.Trail2.Stop();
                }
            }
        }else{
            if(_PlayerItems.HoverPack_GameObject.activeSelf == true){
                _PlayerItems.HoverPack_GameObject.SetActive(false);
            }
        }

        //Kamikaze Bomb
        if(_PhotonView.isMine == true){
            // The owner keeps a single networked kamikaze bomb that carries its view ID, and
            // removes it through Photon when the stat is lost.
            if(_PlayerStats.KamikazeBomb == true){
                if(_PlayerItems.KamikazeBomb_GameObject == null){
                    // The reference is kept in _PlayerItems so the null check above stops a second
                    // bomb from being created.
                    GameObject KamikazeBomb_Clone = PhotonNetwork.Instantiate("KamikazeBomb", _Transform.position, Quaternion.identity, 0, new object[] { _PhotonView.viewID });
                    _PlayerItems.KamikazeBomb_GameObject = KamikazeBomb_Clone;
                }
            }else{
                // Destroying through Photon removes the bomb on every client. After that the null
                // check allows a new one.
                if(_PlayerItems.KamikazeBomb_GameObject != null){
                    PhotonNetwork.Destroy(_PlayerItems.KamikazeBomb_GameObject);
                }
            }
        }

        //Melee Drone
        if(_PhotonView.isMine == true){
            if(_PlayerStats.MeleeDrone == true){
                if(_PlayerItems.MeleeDrone_GameObject == null){
                    GameObject MeleeDrone_Clone = PhotonNetwork.Instantiate("MeleeDrone", _Transform.position, Quaternion.identity, 0, new object[] { _PhotonView.viewID });
                    _PlayerItems.MeleeDrone_GameObject = MeleeDrone_Clone;
                }
            }else{
                if(_PlayerItems.MeleeDrone_GameObject != null){
                    PhotonNetwork.Destroy(_PlayerItems.MeleeDrone_GameObject);
                }
            }
        }

        //Burst Shots
        if(_PlayerStats.BurstShots == true && _PhotonView.isMine == true){
            // Burst shots fire every 2.5 seconds at a target. Without a target, the timer retries
            // every half second.
            _PlayerItems.BurstShots_Timer -= Time.deltaTime;
            if(_PlayerItems.BurstShots_Timer <= 0f){
                if(ToAttack != null){
                    _PlayerItems.BurstShots_Timer = 2.5f;
                    _PhotonView.RPC(nameof(DoBurstShots), PhotonTargets.All, _Transform.position, (ToAttack.position - _Transform.position).normalized, Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                }else{
                    // The short retry means a burst fires within half a second of a target
                    // appearing.
                    _PlayerItems.BurstShots_Timer = 0.5f;
                }
            }
        }

        //Projectile Shield
        if(_PlayerStats.ProjectileShield == true){
            if(_PlayerItems.ProjectileShield_GameObject.activeSelf == false){
                _PlayerItems.ProjectileShield_GameObject.SetActive(true);
                // Both shield renderers get the same hue-shifted color with 0.3 taken off alpha.
                // It is set once, when the shield is switched on.
                _PlayerItems.ProjectileShield_GameObject.GetComponent<ProjectileShield>().Renderers[0].material.color = (Color.HSVToRGB(Mathf.Repeat(_HSV_Value - 0.732f, 1f), 1f, 1f) - new Color(0f, 0f, 0f, 0.3f));
                _PlayerItems.ProjectileShield_GameObject.GetComponent<ProjectileShield>().Renderers[1].material.color = (Color.HSVToRGB(Mathf.Repeat(_HSV_Value - 0.732f, 1f), 1f, 1f) - new Color(0f, 0f, 0f, 0.3f));
            }
        }else{
            if(_PlayerItems.ProjectileShield_GameObject.activeSelf == true){
                _PlayerItems.ProjectileShield_GameObject.SetActive(false);
            }
        }

        //Snow Flakes
        if(_PlayerStats.SnowFlakes == true && _PhotonView.isMine == true && ToAttack != null){
            // The snowflake timer only counts down while a target exists. The next drop comes
            // after a random 4 to 12 seconds.
            _PlayerItems.SnowFlakes_Timer = _PlayerItems.SnowFlakes_Timer - Time.deltaTime;
            if(_PlayerItems.SnowFlakes_Timer <= 0f){
                // The random interval is drawn when a drop fires, so spacing between drops varies.
                _PlayerItems.SnowFlakes_Timer = Random.Range(4f, 12f);
                _PhotonView.RPC(nameof(DoSnowFlakes), PhotonTargets.All, _Transform.position);
            }

        }

        //Gatling Gun
        if(_PlayerStats.GatlingGun == true && _PhotonView.isMine == true){
            // The gatling gun charges for two seconds of having a target and then sends the start
            // RPC.
            if(ToAttack != null){
                _PlayerItems.GatlingGun_ChargeTimer = _PlayerItems.GatlingGun_ChargeTimer - Time.deltaTime;
                
                if(_PlayerItems.GatlingGun_ChargeTimer <= 0f){
                    // Setting the charge to 2 here and in the firing block below keeps the gun
                    // from charging again while it is firing.
                    _PlayerItems.GatlingGun_ChargeTimer = 2f;
                    _PhotonView.RPC(nameof(DoGatlingGun), PhotonTargets.All);
                }
            }
        }else{
            _PlayerItems.GatlingGunCharge_Renderer.enabled = false;
        }
        // The firing block runs on every client while GatlingGun_ShootTimer is positive. It holds
        // the charge at 2 and fires every 0.1 seconds.
        if(_PlayerItems.GatlingGun_ShootTimer > 0f){
            _PlayerItems.GatlingGun_ChargeTimer = 2f;
            _PlayerItems.GatlingGunCharge_Renderer.enabled = false;

            _PlayerItems.GatlingGun_ShootTimer -= Time.deltaTime;
            _PlayerItems.GatlingGun_FireTimer -= Time.deltaTime;
            if(_PlayerItems.GatlingGun_FireTimer <= 0f){
                _PlayerItems.GatlingGun_FireTimer = 0.1f;

                // The last known target direction is kept when the target is lost, so the burst
                // keeps going the same way.
                if(ToAttack != null){
                    _PlayerItems.GatlingGun_ToAttackDir = (ToAttack.position - _Transform.position).normalized;
                }
                // A zero direction, meaning no target has been seen yet, skips firing.
                if(_PlayerItems.GatlingGun_ToAttackDir != Vector3.zero){
                    Missile missileScript__ = ((GameObject)Instantiate(Resources.Load("Missile"), _Transform.position, Quaternion.identity)).GetComponent<Missile>();
                    missileScript__.isMine = _PhotonView.isMine;
                    missileScript__._Color = Color.HSVToRGB(Mathf.Repeat(_HSV_Value + 0.723f, 1f), 1f, 1f);
                    // Each shot spreads up to 26 degrees either way and deals 30% of base damage.
                    missileScript__.TargetDir = Quaternion.Euler(0f, 0f, Random.Range(-26f, 26f)) * _PlayerItems.GatlingGun_ToAttackDir;
                    missileScript__.DefaultSize = new Vector3(1.25f, 0.7f, 1f) * 1f;
                    missileScript__.ShotSpeed = 1.6f;
                    missileScript__.Damage = _PlayerStats.Damage * 0.3f;
                    missileScript__._HSV_Value = Mathf.Repeat(_HSV_Value + 0.3f, 1f);
                    missileScript__.Range = 30f;
                }
            }
        }

        //Magic Stick
        if(_PlayerStats.MagicStick == true && _PhotonView.isMine == true && ToAttack != null){
            // Every 8 seconds while a target exists, the owner looks for one enemy within 15 units
            // to send to the master client. The timer resets even when no enemy qualifies.
            _PlayerItems.MagicStick_Timer = _PlayerItems.MagicStick_Timer - Time.deltaTime;            
            if(_PlayerItems.MagicStick_Timer <= 0f){
                _PlayerItems.MagicStick_Timer = 8f;
                // This overwrites hits, so sections after this one no longer see the targeting
                // results.
                hits = Physics.OverlapSphere(_Transform.position, 15f, LayerMask.GetMask("EnemyHitBox"));
                List<Transform> transformlist = new List<Transform>();
                foreach(Collider t in hits){
                    Transform enemy = t.transform.GetComponent<HitBox>().Enemy;
                    EnemyVars enemyvarsscript = enemy.GetComponent<EnemyVars>();
                    // The bounds start from the enemy's first renderer and grow to include all of
                    // them, so _Renderer needs at least one entry.
                    Bounds enemybounds = enemyvarsscript._Renderer[0].bounds;
                    foreach(Renderer t1 in enemyvarsscript._Renderer){
                        enemybounds.Encapsulate(t1.bounds);
                    }
                    // The bounds center's depth is snapped to the nearest multiple of 100, placing
                    // it on a level's depth layer for the checks below.
                    enemybounds.center = new Vector3(enemybounds.center.x, enemybounds.center.y, Mathf.Round(enemybounds.center.z / 100f) * 100f);

                    // Candidates must be new to the list, must not have Jumpy, EvilBat or Mimic in
                    // their object name, and need a clear Default-layer line to their bounds
                    // center.
                    if(transformlist.Contains(enemy) == false && enemy.gameObject.name.Contains("Jumpy") == false && enemy.gameObject.name.Contains("EvilBat") == false && enemy.gameObject.name.Contains("Mimic") == false && !Physics.Raycast(_Transform.position, enemybounds.center - _Transform.position, out hit, Vector3.Distance(_Transform.position, enemybounds.center), 1)){
                        // The box uses 70% of the bounds extents and must not overlap Default
                        // geometry, so enemies sitting inside walls are skipped.
                        if(Physics.CheckBox(enemybounds.center, enemybounds.extents * 0.7f, Quaternion.identity, 1) == false){
                            // Bosses are excluded. The enemy must allow a bomb instakill and must
                            // not have a running golden amulet timer.
                            if(enemyvarsscript.IsBoss == false && enemyvarsscript.BombsInstakill == true && enemyvarsscript.GoldenAmulet_Timer <= 0f){
                                transformlist.Add(enemy);
                            }
                        }else{
                            print("NJJHBJHBNUNJHBNJHBHBBH");
                        }
                    }
                }
                // One candidate is picked at random, and its view ID and this player's view ID are
                // sent to the master client only.
                if(transformlist.Count > 0){
                    MainNetwork._PhotonView.RPC("DoMagicStick", PhotonTargets.MasterClient, transformlist[Random.Range(0, transformlist.Count)].GetComponent<PhotonView>().viewID, _PhotonView.viewID);
                }
            }
        }

        //Spiked Ball
        if(_PlayerStats.SpikedBall == true && _PhotonView.isMine == true){
            // The spiked ball timer keeps falling while there is no target, so a ball is thrown on
            // the first frame a target appears.
            _PlayerItems.SpikedBall_Timer = _PlayerItems.SpikedBall_Timer - Time.deltaTime;
            if(_PlayerItems.SpikedBall_Timer <= 0f && ToAttack != null){
                _PlayerItems.SpikedBall_Timer = Random.Range(0.7f, 3f);
                // The ball spawns 1.5 units above the player. Its data holds the raw target
                // offset, the value 26, twice the base damage and a hue.
                PhotonNetwork.Instantiate("SpikedBall", _Transform.position + Vector3.up * 1.5f, Quaternion.identity, 0, new object[] { (ToAttack.position - _Transform.position), 26f, _PlayerStats.Damage * 2f, Mathf.Repeat(_HSV_Value + 0.752f, 1f) });
            }
        }

        //Grenades
        if(_PlayerStats.Grenade == true && _PhotonView.isMine == true){
            // The grenade timer keeps falling without a target, and the grenade is thrown once one
            // appears.
            _PlayerItems.Grenade_Timer = _PlayerItems.Grenade_Timer - Time.deltaTime;
            if(_PlayerItems.Grenade_Timer <= 0f && ToAttack != null){
                // The interval is 1.5 divided by the Grenade count capped at 6: a count of 1 gives
                // 1.5 seconds, 3 gives 0.5, and 6 or more gives 0.25.
                _PlayerItems.Grenade_Timer = 1.5f / Mathf.Clamp(_PlayerStats.AbilitiesCount["Grenade"], 0, 6);
                Vector3 direction = ToAttack.position - _Transform.position;
                direction.z = 0f;
                direction = direction.normalized;
                // Throw distance is 1 plus 0.25 per extra stack, capped at 6 extra stacks, so it
                // ranges from 1 to 2.5.
                float Distance = 1f + 0.25f * Mathf.Clamp(_PlayerStats.AbilitiesCount["Grenade"] - 1, 0, 6);
                float Damage = 5f;
                // The grenade is thrown only when a 4 by 4 by 4 box four units toward the target
                // is free of Default geometry. It spawns two units out. The timer is reset even
                // when the throw is blocked.
                if(Physics.CheckBox(_Transform.position + direction.normalized * 4f, Vector3.one * 2f, Quaternion.identity, LayerMask.GetMask("Default")) == false){
                    _PhotonView.RPC(nameof(DoGrenade), PhotonTargets.All, _Transform.position + direction * 2f, direction, Distance, Damage, Mathf.RoundToInt(Time.realtimeSinceStartup * 10f));
                }
            }
        }

        //Laser Cannon
        if(_PlayerStats.LaserCannon == true){
            // The cannon is tinted once when switched on, with alpha lowered by 0.33.
            if(_PlayerItems.LaserCannonParent_GameObject.activeSelf == false){
                _PlayerItems.LaserCannonParent_GameObject.SetActive(true);
                _PlayerItems.LaserCannon_Transform.GetComponent<Renderer>().material.color = _Color - new Color(0f, 0f, 0f, 0.33f);
            }
            // While the cannon is not firing, it faces the last horizontal input. Its x scale
            // copies the z scale's size, positive for left and negative for right.
            if(LaserCannonIsRunning == false){
                if(Input_MoveDir < 0f){
                    _PlayerItems.LaserCannon_Transform.localScale = new Vector3(_PlayerItems.LaserCannon_Transform.localScale.z, _PlayerItems.LaserCannon_Transform.localScale.z, _PlayerItems.LaserCannon_Transform.localScale.z);
                }
                if(Input_MoveDir > 0f){
                    _PlayerItems.LaserCannon_Transform.localScale = new Vector3(-_PlayerItems.LaserCannon_Transform.localScale.z, _PlayerItems.LaserCannon_Transform.localScale.z, _PlayerItems.LaserCannon_Transform.localScale.z);
                }
            }
        }else{
            if(_PlayerItems.LaserCannonParent_GameObject.activeSelf == true){
                _PlayerItems.LaserCannonParent_GameObject.SetActive(false);
            }
        }

        //Head Plant
        if(_PlayerStats.HeadPlant == true){
            // Animation speeds are set once when the plant is switched on: 1.5 for idle, 12 for
            // idle2 and 22 for attack.
            if(_PlayerItems.HeadPlantParent_GameObject.activeSelf == false){
                _PlayerItems.HeadPlantParent_GameObject.SetActive(true);
                _PlayerItems.HeadPlantParent_Script.Head_Renderer.material.color = _Color * 0.75f;
                _PlayerItems.HeadPlant_Animation["idle"].speed = 1.5f;
                _PlayerItems.HeadPlant_Animation["idle2"].speed = 12f;
                _PlayerItems.HeadPlant_Animation["attack"].speed = 22f;
            }

            // The attack timer only counts down on the owner and only while no bite is playing, so
            // bites are at least a second apart.
            if(_PhotonView.isMine == true && _PlayerItems.HeadPlant_DoAttackAnim <= 0f){
                _PlayerItems.HeadPlant_AttackTimer = _PlayerItems.HeadPlant_AttackTimer - Time.deltaTime;
                if(_PlayerItems.HeadPlant_AttackTimer <= 0f){
                    _PlayerItems.HeadPlant_AttackTimer = 1f;
                    if(ToAttack != null){
                        _PhotonView.RPC(nameof(DoHeadPlant), PhotonTargets.All, ToAttack.GetComponent<HitBox>().Enemy.GetComponent<PhotonView>().viewID);
                    }
                }
            }

            // Outside a bite, the plant bobs above the head: higher and faster while moving,
            // slower and lower while standing still.
            if(_PlayerItems.HeadPlant_DoAttackAnim <= 0f){
                //Not in anim
                if(Input_MoveDir < 0f || Input_MoveDir > 0f){
                    // While moving, the pivot target moves between 0.6 and 6.6 units up, five
                    // times a second, and the pivot follows at a rate of 3.
                    _PlayerItems.HeadPlant_Pivot.localPosition = Vector3.Lerp(_PlayerItems.HeadPlant_Pivot.localPosition, Vector3.up * (0.6f + Mathf.SmoothStep(0f, 1f, Mathf.PingPong(Time.time * 5f, 1f)) * 6f), 3f * Time.deltaTime);
                    _PlayerItems.HeadPlant_Animation.CrossFade("idle2");
                }else{
                    // While standing, the pivot target moves between 3.1 and 4.1 units up, once a
                    // second.
                    _PlayerItems.HeadPlant_Pivot.localPosition = Vector3.Lerp(_PlayerItems.HeadPlant_Pivot.localPosition, Vector3.up * (3.1f + Mathf.SmoothStep(0f, 1f, Mathf.PingPong(Time.time * 1f, 1f))), 3f * Time.deltaTime);
                    _PlayerItems.HeadPlant_Animation.CrossFade("idle");
                }
                // The wire midpoint trails the pivot, offset two units to the left, at a rate of
                // 2.
                _PlayerItems.HeadPlant_WireMidPoint.localPosition = Vector3.Lerp(_PlayerItems.HeadPlant_WireMidPoint.localPosition, _PlayerItems.HeadPlant_Pivot.localPosition - Vector3.right * 2f, 2f * Time.deltaTime);
                // The plant shrinks back to its resting scale of about 0.265 after a bite.
                _PlayerItems.HeadPlant_Pivot.localScale = Vector3.Lerp(_PlayerItems.HeadPlant_Pivot.localScale, Vector3.one * 0.2652134f, 4f * Time.deltaTime);
                _PlayerItems.HeadPlant_Pivot.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(_PlayerItems.HeadPlant_Pivot.localEulerAngles.z, 0f, 3f * Time.deltaTime));
                _PlayerItems.HeadPlant_DirTimer -= Time.deltaTime;
                // Facing is checked every 0.4 seconds, and only when the plant is within 6 units
                // of the body, so it does not flip in the middle of a move.
                if(_PlayerItems.HeadPlant_DirTimer <= 0f){
                    _PlayerItems.HeadPlant_DirTimer = 0.4f;

                    // A target to the left flips the parent to a negative x scale. The bite's
                    // angle math below assumes this mirroring.
                    if(ToAttack != null && Vector2.Distance(_Animation_Transform.position, _PlayerItems.HeadPlant_Pivot.position) < 6f){
                        if(_Animation_Transform.position.x > ToAttack.position.x){
                            _PlayerItems.HeadPlantParent_Transform.localScale = new Vector3(-0.5f, 0.5f, 0.5f);
                        }else{
                            _PlayerItems.HeadPlantParent_Transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                    }
                }
            }
            // DoAttackAnim falls 1.5 per second. While it is positive, the plant moves along the
            // line from three units above the body toward its target, reaching it as the value
            // nears 0.
            if(_PlayerItems.HeadPlant_DoAttackAnim > 0f){
                _PlayerItems.HeadPlant_DoAttackAnim = _PlayerItems.HeadPlant_DoAttackAnim - 1.5f * Time.deltaTime;
                if(_PlayerItems.HeadPlant_ToAttack != null){
                    _PlayerItems.HeadPlant_Animation.CrossFade("attack", 0.2f);
                    // The point on that line is taken at 1 minus DoAttackAnim, and the pivot
                    // chases it at a rate of 35 for a fast lunge.
                    _PlayerItems.HeadPlant_Pivot.position = Vector3.Lerp(_PlayerItems.HeadPlant_Pivot.position, Vector3.Lerp(_Animation_Transform.position + Vector3.up * 3f, _PlayerItems.HeadPlant_ToAttack.position, 1f - _PlayerItems.HeadPlant_DoAttackAnim), 35f * Time.deltaTime);
                    // Local z is zeroed after moving in world space, so the plant stays on the
                    // player's depth layer.
                    _PlayerItems.HeadPlant_Pivot.localPosition = new Vector3(_PlayerItems.HeadPlant_Pivot.localPosition.x, _PlayerItems.HeadPlant_Pivot.localPosition.y, 0f);
                    _PlayerItems.HeadPlant_Pivot.localScale = Vector3.Lerp(_PlayerItems.HeadPlant_Pivot.localScale, Vector3.one * 0.5f, 4f * Time.deltaTime);
                    // Aiming at a target on the left mirrors the x difference to match the flipped
                    // parent, so the head still turns toward the target.
                    if(_Transform.position.x < _PlayerItems.HeadPlant_ToAttack.position.x){
                        _PlayerItems.HeadPlant_Pivot.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(_PlayerItems.HeadPlant_Pivot.localEulerAngles.z, Mathf.Atan2(_PlayerItems.HeadPlant_ToAttack.position.y - _PlayerItems.HeadPlant_Pivot.position.y, _PlayerItems.HeadPlant_ToAttack.position.x - _PlayerItems.HeadPlant_Pivot.position.x) * Mathf.Rad2Deg, 3f * Time.deltaTime));
                    }else{
                        _PlayerItems.HeadPlant_Pivot.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(_PlayerItems.HeadPlant_Pivot.localEulerAngles.z, Mathf.Atan2(_PlayerItems.HeadPlant_ToAttack.position.y - _PlayerItems.HeadPlant_Pivot.position.y, (_PlayerItems.HeadPlant_ToAttack.position.x - _PlayerItems.HeadPlant_Pivot.position.x) * -1f) * Mathf.Rad2Deg, 3f * Time.deltaTime));
                    }


                    //Damage
                    _PlayerItems.HeadPlant_DamageTimer = _PlayerItems.HeadPlant_DamageTimer - Time.deltaTime;
                    // The plant bites every 0.3 seconds during the lunge.
                    if(_PlayerItems.HeadPlant_DamageTimer <= 0f){
                        _PlayerItems.HeadPlant_DamageTimer = 0.3f;

                        // Only hitboxes within three units of the mouth are checked.
                        hits = Physics.OverlapSphere(_PlayerItems.HeadPlant_MouthPivot.position, 3f, LayerMask.GetMask("EnemyHitBox"));
                        for(int dh1 = 0; dh1 < hits.Length; dh1++){
                            Collider hit1 = hits[dh1];
                            // Only hitboxes that belong to the plant's own target's enemy count.
                            // The loop stops at the first match, so one bite hits once. The owner
                            // deals twice base damage; every client shows the effect and plays the
                            // sound.
                            if(hit1.GetComponent<HitBox>().Enemy == _PlayerItems.HeadPlant_ToAttack.GetComponent<HitBox>().Enemy){
                                EnemyVars EnemyVarsScript = hit1.transform.GetComponent<HitBox>().Enemy.GetComponent<EnemyVars>();
                                if(_PhotonView.isMine){
                                    EnemyVarsScript.DealDamage(_PlayerStats.Damage * 2f);
                                }
                                EnemyVarsScript.DoHitEffect();
                                _PlayerItems.HeadPlant_Audio.pitch = Random.Range(1.05f, 1.3f) * 1.2f;
                                _PlayerItems.HeadPlant_Audio.Play();
                                // Breaking here stops a second hitbox of the same enemy from
                                // taking damage in the same bite.
                                break;
                            }
                        }
                    }
                }else{
                    // If the target is gone, the bite ends at once and the plant returns to
                    // bobbing.
                    _PlayerItems.HeadPlant_DoAttackAnim = 0f;
                }
            }
        }else{
            if(_PlayerItems.HeadPlantParent_GameObject.activeSelf == true){
                _PlayerItems.HeadPlantParent_GameObject.SetActive(false);
            }
        }

        //Swirl Shots
        if(_PlayerStats.SwirlShots == true){
            // The swirl object is tinted once when it is switched on.
            if(_PlayerItems.SwirlShots_GameObject.activeSelf == false){
                _PlayerItems.SwirlShots_GameObject.SetActive(true);
                _PlayerItems.SwirlShots_GameObject.transform.GetChild(0).GetComponent<Renderer>().material.color = _Color * 0.6f;
            }
            // It turns with the same network-time angle used when firing swirl shots, so the
            // visual and the shots line up on every client.
            _PlayerItems.SwirlShots_GameObject.transform.localEulerAngles = new Vector3(0f, 0f, 360f * MyFunctions.MyFunctions.NetworkTime01(0.20123f));
        }else{
            if(_PlayerItems.SwirlShots_GameObject.activeSelf == true){
                _PlayerItems.SwirlShots_GameObject.SetActive(false);
            }
        }

        //TNT
        if(_PlayerStats.TNT == true && _PhotonView.isMine == true && ToAttack != null){
            // TNT is requested from the master client every 5 to 10 seconds while a target exists.
            _PlayerItems.TNT_Timer = _PlayerItems.TNT_Timer - Time.deltaTime;            
            if(_PlayerItems.TNT_Timer <= 0f){
                _PlayerItems.TNT_Timer = Random.Range(5f, 10f);

                // The throw direction points up with an x of plus or minus 1 toward the target's
                // side.
                Vector3 spawndir = Vector3.up;
                if(_Transform.position.x < ToAttack.position.x){
                    spawndir.x = 1f;
                }else{
                    spawndir.x = -1f;
                }
                // The master client receives only this player's view ID and the direction.
                MainNetwork._PhotonView.RPC("DoTNT", PhotonTargets.MasterClient, _PhotonView.viewID, spawndir);
            }
        }

        //CritRing
        if(_PlayerStats.CritRing == true && CritRing_Timer > 0f){
            // When the crit ring timer runs out, the fire-rate scale is cleared and the stats are
            // recalculated with SetStats(false).
            CritRing_Timer = CritRing_Timer - Time.deltaTime;
            if(CritRing_Timer <= 0f){
                CritRing_FireRateScale = 0f;
                _PlayerStats.SetStats(false);
            }
        }

        //Furious
        if(_PlayerStats.Furious == true && FuriousTimer > 0){
            // When Furious runs out, all stacks are cleared and the stats recalculated.
            FuriousTimer = FuriousTimer - Time.deltaTime;
            if(FuriousTimer <= 0){
                FuriousStacks = 0;
                _PlayerStats.SetStats(false);
            }
        }

        //Tough Coins
        if(_PlayerStats.ToughCoins == true && ToughCoinsTimer > 0){
            // When Tough Coins runs out, all stacks are cleared and the stats recalculated.
            ToughCoinsTimer = ToughCoinsTimer - Time.deltaTime;
            if(ToughCoinsTimer <= 0){
                ToughCoinsStacks = 0;
                _PlayerStats.SetStats(false);
            }
        }

        //Hook Rope
        if(_PlayerStats.HookRope == true && Portal.PlayerIsPorting == true){
            // A portal transfer drops the rope anchor, which also hides the rope in the else
            // branch below.
            Rope_Pos = Vector3.zero;
        }
        if(_PlayerStats.HookRope == true && Rope_Pos != Vector3.zero){
            if(_PlayerItems.HookRope_GameObject.activeSelf == false){
                _PlayerItems.HookRope_GameObject.SetActive(true);
            }
            if(Rope_Pos == Vector3.zero){
                Rope_Anim = 0f;
                Rope_Dist = 0f;
            }

            // The rope extends at 17 per second, reaching full length in about 0.06 seconds.
            Rope_Anim = Mathf.Clamp01(Rope_Anim + Time.deltaTime * 17f);

            //Position
            if(_PhotonView.isMine == true && Rope_Anim >= 1f){
                // The rope length is taken when the rope is fully out and Rope_Dist is 0 or less.
                // After that it is fixed.
                if(Rope_Dist <= 0f){
                    Rope_Dist = Vector2.Distance(Rope_Pos, _Transform.position);
                }

                DoDoubleJump = 0;

                // The rope only stops the player from moving further away. Anyone beyond the
                // length is pulled back onto the circle around the anchor, while moving closer is
                // free. Hanging also refills jumps.
                if(Vector2.Distance(Rope_Pos, _Transform.position) > Rope_Dist){
                    _Transform.position = Rope_Pos + (_Transform.position - Rope_Pos).normalized * Rope_Dist;
                }
            }

            //Rope visual
            _PlayerItems.HookRope_Rope.transform.localScale = new Vector3(((Vector2.Distance(Rope_Pos, _Animation_Transform.position)) * 0.5f - 1f) * Rope_Anim, 0.4f, 1f);
            // The rope is turned toward the anchor. Its x scale is half the distance minus 1,
            // scaled by Rope_Anim: 10 units away gives 4 when fully out.
            _PlayerItems.HookRope_Rope.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(Rope_Pos.y - _Animation_Transform.position.y, Rope_Pos.x - _Animation_Transform.position.x) * Mathf.Rad2Deg);
            _PlayerItems.HookRope_Rope_Renderer.material.mainTextureScale = new Vector2(1, Vector2.Distance(Rope_Pos, _Animation_Transform.position) * 4f);
            _PlayerItems.HookRope_Rope_Renderer.material.color = _Color - new Color(0f, 0f, 0f, 0.7f);

            //Hook Visual
            _PlayerItems.HookRope_Hook.transform.position = _Animation_Transform.position + (Rope_Pos - _Animation_Transform.position).normalized * Vector2.Distance(Rope_Pos, _Animation_Transform.position) * Rope_Anim;
            // The hook travels from the body toward the anchor as Rope_Anim grows, and faces the
            // same angle as the rope.
            _PlayerItems.HookRope_Hook.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(Rope_Pos.y - _Animation_Transform.position.y, Rope_Pos.x - _Animation_Transform.position.x) * Mathf.Rad2Deg);
            _PlayerItems.HookRope_Hook_Renderer.material.color = _Color - new Color(0f, 0f, 0f, 0.5f);

            //Shoot projectiles
            _PlayerItems.HookRope_AttackTimer = _PlayerItems.HookRope_AttackTimer - Time.deltaTime;            
            // While hooked, every client fires a local missile every 0.13 seconds from the
            // animation parent, in a random direction, with heavier gravity.
            if(_PlayerItems.HookRope_AttackTimer <= 0f){
                _PlayerItems.HookRope_AttackTimer = 0.13f;
                Missile missileScript__ = ((GameObject)Instantiate(Resources.Load("Missile"), _Animation_Parent.position, Quaternion.identity)).GetComponent<Missile>();
                missileScript__.isMine = _PhotonView.isMine;
                missileScript__._Color = _Color * 0.8f;
                // The direction is up rotated by a random 0 to 360 degrees, so shots spray all
                // around the player.
                missileScript__.TargetDir = Quaternion.Euler(0f, 0f, Random.value * 360f) * Vector3.up;
                missileScript__.DefaultSize = new Vector3(1.3f, 1.3f, 1f) * 1f;
                missileScript__.ShotSpeed = 1.2f;
                missileScript__.Damage = _PlayerStats.Damage;
                missileScript__.Gravity = 15f;
                missileScript__.GravitySpeed = -70f;
            }
        }else{
            if(_PlayerItems.HookRope_GameObject.activeSelf == true){
                _PlayerItems.HookRope_GameObject.SetActive(false);
            }
        }

        //Whimsical Star
        if(_PlayerStats.WhimsicalStar == true && _PhotonView.isMine == true){
            //Summon All
            while(_PlayerItems.WhimsicalStar_List.Count < 4){
                // The owner tops the list up to four networked stars. Each gets its index from the
                // current list count, 0 to 3.
                GameObject ws_clone = PhotonNetwork.Instantiate("WhimsicalStar", _Transform.position, Quaternion.identity, 0, new object[] { _PhotonView.viewID, _HSV_Value, _PlayerItems.WhimsicalStar_List.Count });
                _PlayerItems.WhimsicalStar_List.Add(ws_clone);
            }
        }else{
            //Delete All
            while(_PlayerItems.WhimsicalStar_List.Count > 0){
                // The else branch runs whenever the condition above fails, including on remote
                // copies. It removes stars from the front of the list through Photon until the
                // list is empty.
                PhotonNetwork.Destroy(_PlayerItems.WhimsicalStar_List[0]);     
                _PlayerItems.WhimsicalStar_List.RemoveAt(0);
            }   
        }

        //Cacophony
        if(_PlayerStats.Cacophony == true && _PhotonView.isMine == true && ToAttack != null){
            // Cacophony fires every 2.5 seconds toward the target, sending the raw offset.
            CacophonyTimer = CacophonyTimer - Time.deltaTime;
            if(CacophonyTimer <= 0f){
                CacophonyTimer = 2.5f;
                _PhotonView.RPC(nameof(DoCacophony), PhotonTargets.All, _Transform.position, (ToAttack.position - _Transform.position));
            }
        }

        //Glitch Laser
        if(_PlayerStats.GlitchLaser == true && _PlayerItems.GlitchBossLaser_Timer > 0f){
            // The laser only runs while GlitchBossLaser_Timer is positive and counts it down. Its
            // color flickers ten times a second and its angle follows GlitchBossLaser_Rot at a
            // rate of 3.
            if(_PlayerItems.GlitchBossLaser_GameObject.activeSelf == false){
                _PlayerItems.GlitchBossLaser_GameObject.SetActive(true);
            }

            _PlayerItems.GlitchBossLaser_Timer = _PlayerItems.GlitchBossLaser_Timer - Time.deltaTime;

            _PlayerItems.GlitchBossLaser_Renderer.SetBlendShapeWeight(0, 50f + 40f * (-1f + Mathf.PingPong(Time.time * 10f, 1f) * 2f));
            _PlayerItems.GlitchBossLaser_Renderer.material.color = Color.Lerp(Color.white, _Color, Mathf.PingPong(Time.time * 10f, 1f));
            _PlayerItems.GlitchBossLaser_Renderer.materials[1].SetColor("_ASEOutlineColor", Color.Lerp(Color.white, _Color, Mathf.PingPong(Time.time * 10f - 0.5f, 1f)) * 0.5f);
            _PlayerItems.GlitchBossLaser_LaserGlowRenderer.material.color = Color.Lerp(_PlayerItems.GlitchBossLaser_LaserGlowRenderer.material.color, _PlayerItems.GlitchBossLaser_Renderer.material.color, 10f * Time.deltaTime);
            _PlayerItems.GlitchBossLaser_RotLerp = Mathf.LerpAngle(_PlayerItems.GlitchBossLaser_RotLerp, _PlayerItems.GlitchBossLaser_Rot, 3f * Time.deltaTime);
            _PlayerItems.GlitchBossLaser_Transform.eulerAngles = Vector3.forward * _PlayerItems.GlitchBossLaser_RotLerp;

            // The length rises and falls with the timer. Above 1 it is the distance from 5,
            // clamped to 1, times 0.7, so 4.5 gives 0.35 and 4 or less gives 0.7. Below 1 it
            // shrinks to 0 with the timer.
            if(_PlayerItems.GlitchBossLaser_Timer >= 1f){
                _PlayerItems.GlitchBossLaser_Length = Mathf.Clamp01(Mathf.Abs(_PlayerItems.GlitchBossLaser_Timer - 5f)) * 0.7f;
            }else{
                _PlayerItems.GlitchBossLaser_Length = _PlayerItems.GlitchBossLaser_Timer * 0.7f;
            }

            // Bend and bend reduction come from network time, so every client bends the laser the
            // same way. Bend swings between -8 and 8 degrees, reduction between 0.35 and -0.35.
            _PlayerItems.GlitchBossLaser_Bend = (-1f + Mathf.SmoothStep(0f, 1f, Mathf.PingPong(MyFunctions.MyFunctions.NetworkTime999(), 1f)) * 2f) * 8f;
            _PlayerItems.GlitchBossLaser_BendReduce = (-1f + Mathf.SmoothStep(0f, 1f, Mathf.PingPong(MyFunctions.MyFunctions.NetworkTime999() * 2f, 1f)) * 2f) * -0.35f;

            // The hit list is cleared every frame, but damage is only dealt on hit ticks, so an
            // enemy can be hit once per tick across all joints.
            _PlayerItems.GlitchBossLaser_EnemiesHit.Clear();

            _PlayerItems.GlitchBossLaser_LaserHitTimer = _PlayerItems.GlitchBossLaser_LaserHitTimer - Time.deltaTime;
            
            // The loop walks the joint chain through each joint's first child until a joint has no
            // children.
            float Reducer = 1f;
            Transform Joint = _PlayerItems.GlitchBossLaser_Joint1;
            while(Joint != null){
                // Each joint is bent by Bend times Reducer and placed three times Length along its
                // parent's x axis.
                Joint.localEulerAngles = new Vector3(0f, 0f, (_PlayerItems.GlitchBossLaser_Bend * Reducer));
                Joint.localPosition = new Vector3(3f * _PlayerItems.GlitchBossLaser_Length, 0f, 0f);

                // Reducer falls by BendReduce at each joint, so when the reduction is positive the
                // bend shrinks toward the tip.
                Reducer = Reducer - _PlayerItems.GlitchBossLaser_BendReduce;

                // Damage ticks every 0.05 seconds. On a tick, each joint checks a 6 by 6 by 60 box
                // around itself.
                if(_PlayerItems.GlitchBossLaser_LaserHitTimer <= 0f){
                    hits = Physics.OverlapBox(Joint.position, new Vector3(3f, 3f, 30f), Quaternion.identity, LayerMask.GetMask("EnemyHitBox"));
                    if(hits.Length > 0){
                        foreach(Collider t in hits){
                            // Layer 12 hitboxes are damaged once per enemy per tick: 3.5 from the
                            // owner, a hit effect on all clients, plus local particles removed
                            // after two seconds.
                            if(t.gameObject.layer == 12 && _PlayerItems.GlitchBossLaser_EnemiesHit.Contains(t.transform.GetComponent<HitBox>().Enemy.gameObject) == false){

                                _PlayerItems.GlitchBossLaser_EnemiesHit.Add(t.transform.GetComponent<HitBox>().Enemy.gameObject);

                                EnemyVars EnemyVarsScript = t.transform.GetComponent<HitBox>().Enemy.GetComponent<EnemyVars>();
                                if(_PhotonView.isMine){
                                    EnemyVarsScript.DealDamage(3.5f);
                                }
                                EnemyVarsScript.DoHitEffect();

                                GameObject EmoExplode_Clone = (GameObject)Instantiate(Resources.Load("GlitchLaserHitParticles"), Vector3.Lerp(Joint.position, t.transform.position, 0.5f) - new Vector3(0f, 0f, 10f), Quaternion.identity);
                                EmoExplode_Clone.GetComponent<ParticleSystem>().startColor = Color.Lerp(Color.white, _Color, 0.8f);
                                EmoExplode_Clone.GetComponent<ParticleSystem>().Play();
                                Destroy(EmoExplode_Clone, 2f);
                            }
                        }
                    }
                }

                if(Joint.childCount > 0){
                    Joint = Joint.GetChild(0);
                }else{
                    Joint = null;
                }   
            }

            // The hit timer is reset only after the whole chain has run, so every joint checks on
            // the same tick.
            if(_PlayerItems.GlitchBossLaser_LaserHitTimer <= 0f){
                _PlayerItems.GlitchBossLaser_LaserHitTimer = 0.05f;
            }
        }else{
            if(_PlayerItems.GlitchBossLaser_GameObject.activeSelf == true){
                _PlayerItems.GlitchBossLaser_GameObject.SetActive(false);
            }
        }

        //Safety Duck
        if(_PlayerStats.SafetyDuck == true){
            // The duck is switched on with the stat and only grows to show itself while diving.
            if(_PlayerItems.SafetyDuck_GameObject.activeSelf == false){
                _PlayerItems.SafetyDuck_GameObject.SetActive(true);
            }

            if(DoDive == true){
                // While diving, the duck pulses between 3.7 and 4.3 scale, ten times a second.
                _PlayerItems.SafetyDuck_GameObject.transform.localScale = Vector3.Lerp(_PlayerItems.SafetyDuck_GameObject.transform.localScale, Vector3.one * (4f + 0.3f * (-1f + Mathf.PingPong(Time.time * 10f, 1f) * 2f)), 22f * Time.deltaTime);
                _PlayerItems.SafetyDuck_Renderer.material.color = Color.Lerp(_Color, Color.white, Mathf.PingPong(Time.time * 10f, 1f) * 0.5f);

                // A capsule of radius 4.25 running 20 units in front of and behind the animation
                // parent finds enemy projectiles.
                hits = Physics.OverlapCapsule(_Animation_Parent.position - Vector3.forward * 20f, _Animation_Parent.position + Vector3.forward * 20f, 4.25f, LayerMask.GetMask("EnemyProjectile"));
                if(hits.Length > 0){
                    foreach(Collider t in hits){
                        // Only layer 13 colliders whose parent's name contains "Projectile" count,
                        // and their parent object is removed immediately on this client.
                        if(t.gameObject.layer == 13 && t.gameObject.transform.parent != null && t.gameObject.transform.parent.gameObject.name.Contains("Projectile")){

                            DestroyImmediate(t.gameObject.transform.parent.gameObject);
                        }
                    }
                }
            }else{
                // When not diving, the duck shrinks at 40 scale units per second.
                _PlayerItems.SafetyDuck_GameObject.transform.localScale = Vector3.MoveTowards(_PlayerItems.SafetyDuck_GameObject.transform.localScale, Vector3.zero, 40f * Time.deltaTime);
            }
        }else{
            if(_PlayerItems.SafetyDuck_GameObject.activeSelf == true){
                _PlayerItems.SafetyDuck_GameObject.SetActive(false);
            }
        }

        //Plasma Gun
        if(_PlayerStats.PlasmaGun == true && _PhotonView.isMine == true && ToAttack != null){
            // A plasma blast is spawned through Photon every three seconds while a target exists,
            // carrying the raw target offset.
            PlasmaGunTimer = PlasmaGunTimer - Time.deltaTime;
            if(PlasmaGunTimer <= 0f){
                PlasmaGunTimer = 3f;

                GameObject ss_miss1 = PhotonNetwork.Instantiate("PlasmaGunEff", _Transform.position, Quaternion.identity, 0, new object[] { ToAttack.position - _Transform.position });
            }
        }

        //Crazy Bombs
        if(CrazyBombs == true){
            // Crazy bombs particles run on every client while the flag is set.
            if(_PlayerItems.CrazyBombs_Particles.isPlaying == false){
                _PlayerItems.CrazyBombs_Particles.Play();
            }
            if(_PhotonView.isMine == true){
                // The owner repeats the "Crazy bombs!" message to everyone every two seconds.
                CrazyBombsMsgTimer = CrazyBombsMsgTimer - Time.deltaTime;
                if(CrazyBombsMsgTimer <= 0f){
                    CrazyBombsMsgTimer = 2f;
                    MainNetwork._PhotonView.RPC("SendMsg", PhotonTargets.All, _PhotonView.viewID, "Crazy\nbombs!", 1f, false);
                }
            }
        }else{
            if(_PlayerItems.CrazyBombs_Particles.isPlaying == true){
                _PlayerItems.CrazyBombs_Particles.Stop();
            }
        }

        //Glitch Pixel
        if(_CharacterName == "GlitchPixel"){
            // The Glitch Pixel effect spins at 50 degrees per second.
            if(_PlayerItems.GlitchPixelEff_GameObject.activeSelf == false){
                _PlayerItems.GlitchPixelEff_GameObject.SetActive(true);
            }
            _PlayerItems.GlitchPixelEff_GameObject.transform.Rotate(0f, 0f, 50f * Time.deltaTime, Space.Self);
        }else{
            if(_PlayerItems.GlitchPixelEff_GameObject.activeSelf == true){
                _PlayerItems.GlitchPixelEff_GameObject.SetActive(false);
            }
        }

        //Nibble
        if(_CharacterName == "Nibble" && _PhotonView.isMine == false){
            // On remote Nibble copies, the NibbleRnd room property keyed by view ID is compared
            // with the local value.
            if(PhotonNetwork.room.CustomProperties.ContainsKey(_PhotonView.viewID + "NibbleRnd")){
                // The check repeats every frame, and DoSetChar runs again whenever the values
                // differ.
                if(NibbleRnd != (int)PhotonNetwork.room.CustomProperties[_PhotonView.viewID + "NibbleRnd"]){
                    DoSetChar("Nibble", 0);
                }
            }
        }

        //Outline
        if(_PhotonView.isMine == true && MainNetwork.ExtraPlayerOutline == true){
            // The outline settings go on the last shared material. With ExtraPlayerOutline on, the
            // owner gets a light outline color and z -17.
            _Animation_Renderer.sharedMaterials[_Animation_Renderer.sharedMaterials.Length - 1].SetColor("_ASEOutlineColor", Color.Lerp(_Color, Color.white, 0.65f));
            _Animation_Renderer.sharedMaterials[_Animation_Renderer.sharedMaterials.Length - 1].SetFloat("_ASEOutlineZ", -17f);
        }else{
            // Every other case sets the outline z to 999.
            _Animation_Renderer.sharedMaterials[_Animation_Renderer.sharedMaterials.Length - 1].SetFloat("_ASEOutlineZ", 999f);            
        }

        //Glitch HSV Stuff
        if(GlitchHSVTimer > 0f){
            // Particle rate is 70 times the glitch timer, so a half-full timer emits 35 per
            // second.
            if(_PlayerItems.GlitchHSV_Particles.isPlaying == false){
                _PlayerItems.GlitchHSV_Particles.Play();
            }
            ParticleSystem.EmissionModule em = _PlayerItems.GlitchHSV_Particles.emission;
            em.rateOverTimeMultiplier = GlitchHSVTimer * 70f;

            // Holding Hit at 0.1 or more keeps the hit flash and shake running. It also blocks
            // enemy contact damage (which needs Hit 0) and the landing squash while the timer is
            // above 0.
            if(Hit <= 0.1f){
                Hit = 0.1f;
            }

            // The sound starts only on the owner. Its volume is 0.7 times the timer and its pitch
            // rises from 1 to 2.
            if(_PlayerItems.GlitchHSV_Audio.isPlaying == false && _PhotonView.isMine == true){
                _PlayerItems.GlitchHSV_Audio.Play();
            }
            _PlayerItems.GlitchHSV_Audio.volume = GlitchHSVTimer * 0.7f;
            _PlayerItems.GlitchHSV_Audio.pitch = 1f + GlitchHSVTimer * 1f;
            
        }else{
            if(_PlayerItems.GlitchHSV_Particles.isPlaying == true){
                _PlayerItems.GlitchHSV_Particles.Stop();
            }
            if(_PlayerItems.GlitchHSV_Audio.isPlaying == true){
                _PlayerItems.GlitchHSV_Audio.Stop();
            }
        }

        //Trails
        if(_PhotonView.isMine == false){
            // Trail length eases toward 0.4 seconds for remote copies and 2 seconds for the owner.
            PlayerTrail.time = Mathf.Lerp(PlayerTrail.time, 0.4f, 4f * Time.deltaTime);
        }else{
            PlayerTrail.time = Mathf.Lerp(PlayerTrail.time, 2f, 4f * Time.deltaTime);
        }


        //Animation States
        if(AnimState == 1){
            if(Input_MoveDir < 0f){
                _Animation.CrossFade("runLeft", 0.1f);
                // Run speed scales with MoveSpeed over 22, with input clamped between 0.3 and 1,
                // and with 10% per Furious stack. At MoveSpeed 22, full input and 5 stacks it is
                // RunSpeed times 1.5.
                _Animation["runLeft"].speed = RunSpeed * _PlayerStats.MoveSpeed/22f * Mathf.Clamp(Mathf.Abs(Input_MoveDir), 0.3f, 1f) * (1f + (FuriousStacks/10f));
                if(DoXMirrorScale){
                    // Mirroring uses the y scale as the size. Left is positive times
                    // DoXMirrorScaleDir and right is negative, which turns the model without
                    // changing its size.
                    _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * DoXMirrorScaleDir, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                }
            }
            if(Input_MoveDir > 0f){
                _Animation.CrossFade("runRight", 0.1f);
                _Animation["runRight"].speed = RunSpeed * _PlayerStats.MoveSpeed/22f * Mathf.Clamp(Mathf.Abs(Input_MoveDir), 0.3f, 1f) * (1f + (FuriousStacks/10f));
                if(DoXMirrorScale){
                    _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * -1f * DoXMirrorScaleDir, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                }
            }
        }
        if(AnimState == 2){
            _Animation["idle"].speed = IdleSpeed * (1f + (FuriousStacks/10f));
            _Animation.CrossFade("idle", 0.2f);
        }
        if(isGrounded == false){
            if(AnimState == 11){
                _Animation.CrossFade("jumpUp", 0.05f);
            }
            if(AnimState == 12){
                if(Input_MoveDir < 0f){
                    _Animation.CrossFade("jumpLeft", 0.2f);

                    if(DoXMirrorScale){
                        _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * DoXMirrorScaleDir, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                    }
                }else if(Input_MoveDir > 0f){
                    _Animation.CrossFade("jumpRight", 0.2f);

                    if(DoXMirrorScale){
                        _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * -1f * DoXMirrorScaleDir, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                    }
                }else{
                    _Animation.CrossFade("jumpUpIdle", 0.2f);
                }
            }
            if(AnimState == 21){
                _Animation.CrossFade("wallLeft", 0.01f);

                if(DoXMirrorScale){
                    _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * -1f * DoXMirrorScaleDir, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                    // Luna's wall pose is mirrored the other way round from the other characters'.
                    if(_CharacterName == "Luna"){//Make Luna unsync from wall
                        _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * -1f * DoXMirrorScaleDir * -1f, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                    }
                }
            }
            if(AnimState == 22){
                _Animation.CrossFade("wallRight", 0.01f);

                if(DoXMirrorScale){
                    _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * DoXMirrorScaleDir, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                    if(_CharacterName == "Luna"){//Make Luna unsync from wall
                        _Animation_Transform.localScale = new Vector3(_Animation_Transform.localScale.y * DoXMirrorScaleDir * -1f, _Animation_Transform.localScale.y, _Animation_Transform.localScale.y);
                    }
                }
            }
        }
        if(AnimState == -10){
            _Animation.CrossFade("jumpUpIdle", 0.2f);
        }
        //SPIN
        if(DoDive == false && Do_SawMassacre <= 0f){
            // When the jump count changes, the spin is reset and its direction is taken from the
            // input at that moment: left spins the other way.
            if(DoDoubleJumpSpinReset != DoDoubleJump){
                DoDoubleJumpSpinReset = DoDoubleJump;
                DoubleJumpRot = 0f;
                DoubleJumpDir = 1f;
                if(Input_MoveDir < 0f){
                    DoubleJumpDir = -1f;
                }
            }
            // Spinning starts on the second jump, or on the first when SomersaultShots is held.
            // The rotation eases toward one full turn.
            if(DoDoubleJump >= 2 || (DoDoubleJump >= 1 && _PlayerStats.SomersaultShots == true)){
                // The target angle is -360 times the direction, and the rotation closes on it at a
                // rate of 4.
                DoubleJumpRot = Mathf.Lerp(DoubleJumpRot, 360f * -DoubleJumpDir, 4f * Time.deltaTime);
                _Animation_Pivot.localEulerAngles = new Vector3(0f, 0f, DoubleJumpRot);
            }else{
                // Without a spin the pivot is reset upright and the direction recalculated each
                // frame, so the next spin starts clean.
                _Animation_Pivot.localEulerAngles = new Vector3(0f, 0f, 0f);
                DoubleJumpRot = 0f;
                DoubleJumpDir = 1f;
                if(Input_MoveDir < 0f){
                    DoubleJumpDir = -1f;
                }
            }
        }

        if(DoDive == true){
            // A dive spins the model at 1500 degrees per second and emits particles by distance.
            // When not diving, the dive sound is stopped.
            _Animation_Pivot.Rotate(0f, 0f, 1500f * -DoubleJumpDir * Time.deltaTime, Space.Self);
            DiveParticles_EmissionModule.rateOverDistanceMultiplier = 4f;
        }else{
            DiveParticles_EmissionModule.rateOverDistanceMultiplier = 0f;
            if(Audio_Dive.isPlaying == true){
                Audio_Dive.Stop();
            }
        }

        if(Do_SawMassacre > 0f){
            // Saw massacre spins at 3500 degrees per second with its own particles.
            _Animation_Pivot.Rotate(0f, 0f, 3500f * Time.deltaTime, Space.Self);
            SawMassacreParticles_EmissionModule.rateOverDistanceMultiplier = 4f;
        }else{
            SawMassacreParticles_EmissionModule.rateOverDistanceMultiplier = 0f;
        }

        if(SpiderStickToCeilingAnim == true){
            // The ceiling pose turns the model -90 degrees and reuses the left-wall animation.
            _Animation_Pivot.localEulerAngles = new Vector3(0f, 0f, -90f);
            _Animation.CrossFade("wallLeft", 0.01f);
        }

        //Audio
        if(Do_Audio == 1){
            // Each Do_Audio request plays once and then turns negative, so the sound does not
            // repeat next frame. 1 is a jump at a random pitch between 0.9 and 1.
            Do_Audio = -1;
            Audio_Jump.pitch = Random.Range(0.9f, 1f);
            Audio_Jump.Play();
        }
        // Code 4 is an air jump: the same clip at a fixed pitch of 1.23.
        if(Do_Audio == 4){
            Do_Audio = -4;
            Audio_Jump.pitch = 1.23f;
            Audio_Jump.Play();
        }
        // Code 2 is the landing impact.
        if(Do_Audio == 2){
            Do_Audio = -2;
            Audio_JumpFloorImpact.Play();
        }
        // Code 3 is a hit: two clips, the second 0.2 seconds later, each at a random pitch.
        if(Do_Audio == 3){
            Do_Audio = -3;

            Audio_Hit.pitch = Random.Range(0.8f, 1.2f);
            Audio_Hit.Play();

            Audio_HitB.pitch = Random.Range(1f, 1.2f);
            Audio_HitB.PlayDelayed(0.2f);
        }


        if(Input_MoveDir != 0f && AnimState == 1){
            // Footsteps speed up with MoveSpeed and input. A step plays every 0.2 normalized
            // seconds, except for Bob and GlitchPixel.
            AudioWalkTimer -= Time.deltaTime * _PlayerStats.MoveSpeed/22f * Mathf.Clamp(Mathf.Abs(Input_MoveDir), 0.3f, 1f);
            if(AudioWalkTimer <= 0f && _CharacterName != "Bob" && _CharacterName != "GlitchPixel"){
                AudioWalkTimer = 0.2f;
                Audio_Walk.pitch = Random.Range(0.7f, 0.9f);
                Audio_Walk.Play();
            }
        }

        //Effects
        if(Hit > 0f){
            // Body color follows a priority order: hit flash, then invincibility blink, then the
            // slow tint, then the three-bounce blink, then the low-health pulse, then the plain
            // color.
            _Animation_Renderer.material.color = Color.Lerp(_Color, Color.white - _Color, Mathf.PingPong(Time.time * 8f, 1f) * 0.7f);
            Hit_shakingTimer -= Time.deltaTime;
            if(Hit_shakingTimer <= 0f){
                Hit_shakingTimer = 0.05f;
                // A new random shake offset of up to 0.4 is chosen every 0.05 seconds and scaled
                // by the remaining hit time.
                Hit_shakingVec = new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0f);
            }
            // The pivot eases toward the shake offset at a rate of 33, and the landing squash is
            // cancelled during a hit.
            _Animation_Pivot.localPosition = Vector3.Lerp(_Animation_Pivot.localPosition, Hit_shakingVec * Hit, Time.deltaTime * 33f);
            LandingSqueezeTime = 0f;
        }else{
            // Invincibility without hit time blinks toward white at up to 90%.
            if(Invincible > 0f){
                _Animation_Renderer.material.color = Color.Lerp(_Color, Color.white, Mathf.PingPong(Time.time * 8f, 1f) * 0.9f);
            }else{
                if(DoSlow > 0f){
                    _Animation_Renderer.material.color = Color.Lerp(_Color, Color.white, 0.5f);
                }else{
                    // Three stomp bounces blink the body between its color and dark gray.
                    if(DiveBounces >= 3){
                        _Animation_Renderer.material.color = Color.Lerp(_Color, Color.white * 0.3f, Mathf.PingPong(Time.time * 8f, 1f));
                    }else{
                        // At exactly 1 health, the body flashes inverted during the top 30% of a
                        // roughly 1.33 second cycle.
                        if(_PlayerStats.Health == 1){
                            //Low Health
                            if(Mathf.PingPong(Time.time * 1.5f, 1f) > 0.7f){
                                _Animation_Renderer.material.color = Color.Lerp(_Color, Color.white - _Color, Mathf.PingPong(Time.time * 8f, 1f) * 0.7f);
                            }else{
                                _Animation_Renderer.material.color = _Color;
                            }
                        }else{
                            _Animation_Renderer.material.color = _Color;
                        }
                    }
                }                
            }
        }
        // The renderer needs at least three materials. The second is tinted 70% toward white and
        // the third gets a dark outline.
        _Animation_Renderer.materials[1].color = Color.Lerp(_Color, Color.white, 0.7f);

        _Animation_Renderer.materials[2].SetColor("_ASEOutlineColor", _Color * 0.35f);


        if(DashVal > 0f){
            DashParticles_EmissionModule.rateOverDistanceMultiplier = 5f;
            // The dash sound plays once per dash: the flag is cleared when it plays and re-armed
            // once the dash ends.
            if(DoAudio_Dash == true){
                DoAudio_Dash = false;
                Audio_Dash.pitch = Random.Range(1.2f, 1.4f);
                Audio_Dash.Play();
            }
        }else{
            DashParticles_EmissionModule.rateOverDistanceMultiplier = 0f;
            // Re-arming here means the next dash plays its sound again.
            DoAudio_Dash = true;
        }

        // BombShake shakes the model like a hit, at a faster rate of 53, and also cancels the
        // landing squash.
        if(BombShake > 0f){
            BombShake -= Time.deltaTime;

            Hit_shakingTimer -= Time.deltaTime;
            if(Hit_shakingTimer <= 0f){
                Hit_shakingTimer = 0.05f;
                Hit_shakingVec = new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0f);
            }
            _Animation_Pivot.localPosition = Vector3.Lerp(_Animation_Pivot.localPosition, Hit_shakingVec * BombShake, Time.deltaTime * 53f);
            LandingSqueezeTime = 0f;
        }

        //squeeze
        if(WentThroughPortalAnim == true){
            // The portal animation runs its timer down at 1.5 per second. At the end, the owner
            // sends a 1.5 squeeze to everyone.
            WentThroughPortalAnim_Timer -= Time.deltaTime * 1.5f;
            if(WentThroughPortalAnim_Timer <= 0f){
                WentThroughPortalAnim = false;
                if(_PhotonView.isMine == true){
                    _PhotonView.RPC("DoSqueeze", PhotonTargets.All, 1.5f);
                }
            }
            // During the animation, input and jump presses are cleared, the position is held at
            // WentThroughPortalAnim_Pos and speeds are zeroed, on every copy.
            Input_MoveDir = 0f;
            MyInputManager.Input_JumpDown[LocalPlayer] = false;
            _Transform.position = WentThroughPortalAnim_Pos;
            jumpspeed = 0f;
            fallspeed = 0f;
            moveDirection.x = 0f;
        }

        // The landing squash needs Hit to be exactly 0. Only the owner counts it down, and leaving
        // the ground ends it early.
        if(LandingSqueezeTime > 0f && Hit == 0f){
            if(_PhotonView.isMine == true){            
                LandingSqueezeTime -= Time.deltaTime;
                if(LandingSqueezeTime <= 0f || isGrounded == false){
                    LandingSqueezeTime = 0f;
                }
            }
            // The model flattens to half height and moves down 0.25.
            _Animation_Pivot.localScale = Vector3.Lerp(_Animation_Pivot.localScale, new Vector3(1f, 0.5f, 1f), Time.deltaTime * 33f);
            _Animation_Pivot.localPosition = Vector3.Lerp(_Animation_Pivot.localPosition, new Vector3(0f, -0.25f, 0f), Time.deltaTime * 33f);
        }else{
            if(WentThroughPortalAnim == true){
                // During the portal animation the model grows from nothing as the timer falls.
                // From a timer of 1, that takes about 0.67 seconds.
                _Animation_Pivot.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, 1f - WentThroughPortalAnim_Timer);
            }else{
                _Animation_Pivot.localScale = Vector3.Lerp(_Animation_Pivot.localScale, Vector3.one, Time.deltaTime * 16f);
                _Animation_Pivot.localPosition = Vector3.Lerp(_Animation_Pivot.localPosition, Vector3.zero, Time.deltaTime * 16f);
            }
        }

        //Lava
        if(IsInLava == true){
            // Hit is held at 0.6 while sinking in lava, which keeps the hit flash and shake
            // running.
            Hit = 0.6f;

            // The lava sound and particles each fire once per dip; their flags are re-armed when
            // the player leaves lava.
            if(PlayLavaSound == true){
                PlayLavaSound = false;
                Audio_Lava.Play();
            }

            if(DoLavaParticles == true){
                DoLavaParticles = false;
                GameObject ls = (GameObject)Instantiate(Resources.Load("PlayerInLavaParticles"), _Transform.position - Vector3.up * 2f - Vector3.forward * 20f, Quaternion.Euler(-90f, 0f, 0f));
                // The particles take the lava color of the level found by rounding z to the
                // nearest 100.
                ls.GetComponent<ParticleSystem>().startColor = ((LevelSettings)LevelMaster._LevelSettings_Hash[Mathf.RoundToInt(_Transform.position.z / 100f) * 100]).Lava_Blocks_Color;
                Destroy(ls, 5f);
            }
        }else{
            DoLavaParticles = true;
            PlayLavaSound = true;
            if(_PhotonView.isMine == true){
                // Outside lava, the owner and remote copies get different shader position and
                // outline depth values.
                _Animation_Renderer.material.SetVector("_Position", new Vector4(0, 0, -19f, 0));
                _Animation_Renderer.materials[1].SetVector("_Position", new Vector4(0, 0, -19f, 0));
                _Animation_Renderer.materials[2].SetFloat("_ASEOutlineZ", -18f);
            }else{
                _Animation_Renderer.material.SetVector("_Position", new Vector4(0, 0, -1.63f, 0));
                _Animation_Renderer.materials[1].SetVector("_Position", new Vector4(0, 0, -1.63f, 0));
                _Animation_Renderer.materials[2].SetFloat("_ASEOutlineZ", -1f);
            }
        }

        //Glitch Class
        if(_Animation_Renderer.material.name == "Glitch 2"){
            // A Glitch 2 skin counts its timer down to -1, then restarts it at a random 0 to 0.5
            // with a random sign.
            Skin_GlitchTimer -= Time.deltaTime;
            if(Skin_GlitchTimer <= -1f){
                Skin_GlitchTimer = Random.Range(0f, 0.5f);
                Skin_GlitchVal = 1f;
                if(Random.value <= 0.5f){
                    Skin_GlitchVal = -1f;
                }
            }

            // The glitch amount is the timer clamped to between 0 and 1, times 1.7 and the sign:
            // bursts of up to 0.85 that fade, then a pause of about a second.
            _Animation_Renderer.material.SetFloat("_GlitchAmount", Mathf.Clamp01(Skin_GlitchTimer) * 1.7f * Skin_GlitchVal);
        }

        //Invincible
        if(Invincible > 0f){
            // Invincibility counts down on every copy and is clamped at 0.
            Invincible -= Time.deltaTime;
            if(Invincible <= 0f){
                Invincible = 0f;
            }
        }

        //isTyping Stuff
        if(IsTyping == true){
            // The typing indicator is switched on and off only when its state changes.
            if(_PlayerItems.ShowIsTyping.activeSelf == false){
                _PlayerItems.ShowIsTyping.SetActive(true);
            }
        }else{
            if(_PlayerItems.ShowIsTyping.activeSelf == true){
                _PlayerItems.ShowIsTyping.SetActive(false);
            }
        }
        if(_PhotonView.isMine == false){
            // Remote copies add up time in IsSendingData. After more than one second without it
            // being set back elsewhere, the copy is moved far away.
            IsSendingData = IsSendingData + Time.deltaTime;
            if(IsSendingData > 1f){
                _Transform.position = new Vector3(-10000f, -10000f, -10000f);//Send player away to do not interrupt other players
            }
        }
    }
}
