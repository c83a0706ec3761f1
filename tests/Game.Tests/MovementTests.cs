using System.Collections.Generic;
using UnityEngine;
using Xunit;

//Running, jumping, walls, diving and what freezes the controls, through Player.Update
public class MovementTests {
    //A fresh jump press, held
    static void Jump(){
        MyInputManager.Input_JumpDown[0] = true;
        MyInputManager.Input_Jump[0] = true;
    }

    [Fact]
    public void Run(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));
        //Right bound at -75 + 5 + 80 = 10
        TestScene.Level.LevelBounds = new Bounds(new Vector3(-75f, 0f, 0f), new Vector3(10f, 100f, 10f));

        //Up to MoveSpeed in 4 frames, and no further
        TestScene.Move(1f);
        Scene.Run(4f / 60f);
        Assert.Equal(player._PlayerStats.MoveSpeed, player.moveDirection.x);
        float x = player.transform.position.x;
        Scene.Run(0.1f);
        Assert.Equal(x + 2.2f, player.transform.position.x, 3);

        //Letting go stops it on the ground
        TestScene.Move(0f);
        Scene.Run(0.2f);
        x = player.transform.position.x;
        Scene.Run(0.1f);
        Assert.Equal(0f, player.moveDirection.x);
        Assert.Equal(x, player.transform.position.x);
        Assert.True(player.isGrounded);

        //The level bounds hold it
        TestScene.Move(1f);
        Scene.Run(1f);
        Assert.Equal(10f, player.transform.position.x);
    }

    [Fact]
    public void Jumps(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));

        //A ground jump rises, lands and is counted; the press is used up
        Jump();
        Scene.Run(0.2f);
        Assert.False(MyInputManager.Input_JumpDown[0]);
        Assert.Equal(1, player.DoJump);
        Assert.True(player.transform.position.y > 8f);
        Scene.Run(1.5f);
        Assert.True(player.isGrounded);
        Assert.Equal(1f, player.transform.position.y, 2);
        Assert.Equal(1, MainNetwork.GameOverStats_Count["Jumps"]);

        //One air jump; a third press is refused and waits
        Jump();
        Scene.Run(0.1f);
        Jump();
        Scene.Run(0.1f);
        Jump();
        Scene.Run(0.1f);
        Assert.Equal(2, player.DoDoubleJump);
        Assert.True(MyInputManager.Input_JumpDown[0]);
        Assert.Equal(3, MainNetwork.GameOverStats_Count["Jumps"]);

        //An Extra Jump stack allows one more
        TestScene.Give(player, "ExtraJump");
        Scene.Run(0.1f);
        Assert.Equal(3, player.DoDoubleJump);
        Assert.False(MyInputManager.Input_JumpDown[0]);

        //Letting go of jump cuts the rise (a held jump rises for 0.3 s, to about y 9)
        Scene.Run(2f);
        Jump();
        Scene.Run(1f / 60f);
        MyInputManager.Input_Jump[0] = false;
        MyInputManager.Input_JumpUp[0] = true;
        Scene.Run(1f / 60f);
        MyInputManager.Input_JumpUp[0] = false;
        Scene.Run(0.1f);
        Assert.Equal(0, player.DoJump);
        Assert.True(player.transform.position.y < 5f);
    }

    [Fact]
    public void Walls(){
        //A wall face at x 2, 2 right of the player in the air
        Player player = TestScene.New(new Vector3(0f, 15f, 0f));
        Scene.Box("Wall", "Default", new Vector3(3f, 10f, 0f), new Vector3(2f, 20f, 2f));

        //Pressed against it, the player slides down with its side at the face; the fall is capped at -8
        TestScene.Move(1f);
        Scene.Run(0.25f);
        for(int f = 0; f < 30; f++){
            Engine.Step(1f / 60f);
            Assert.Equal(1, player.walltouch);
            Assert.False(player.isGrounded);
            Assert.Equal(1f, player.transform.position.x, 2);
        }
        Assert.Equal(-8f, player.moveDirection.y);

        //A wall jump pushes away from the wall
        TestScene.Move(0f);
        Jump();
        Scene.Run(1f / 60f);
        Assert.Equal(1, player.DoJump);
        Assert.Equal(-34f, player.moveDirection.x);
        Scene.Run(0.2f);
        Assert.True(player.transform.position.x < -2f);
        Assert.Equal(1, MainNetwork.GameOverStats_Count["Jumps"]);

        //Running back into it stops the player at the face, down on the floor
        TestScene.Move(1f);
        Scene.Run(3f);
        Assert.True(player.isGrounded);
        Assert.Equal(1f, player.transform.position.x, 2);
        Assert.Equal(1f, player.transform.position.y, 2);
    }

    [Fact]
    public void DiveAndStomp(){
        Player player = TestScene.New(new Vector3(0f, 12f, 0f));
        player._PlayerStats.Damage = 2f;
        EnemyVars enemy = Scene.Enemy("Enemy", new Vector3(0f, 1f, 0f), 10f);

        //Down held from the first frame in the air: dives, bounces, dives again after 0.5 s
        TestScene.Move(0f, -1f);
        List<float> Bounces = new List<float>();
        int Dives = 0;
        for(int f = 0; f < 126; f++){
            bool Diving = player.DoDive;
            int Stomps = player.DiveBounces;
            Engine.Step(1f / 60f);
            if(player.DoDive == true && Diving == false){
                Dives++;
            }
            if(player.DiveBounces > Stomps){
                Bounces.Add(player.jumpspeed);
                //Steer away after the third
                if(player.DiveBounces == 3){
                    TestScene.Move(1f, -1f);
                }
            }
        }
        Assert.Equal(new List<float> { 50f, 55f, 60f }, Bounces);
        Assert.Equal(3, Dives);
        Assert.Equal(4f, enemy.Health);

        //Landing resets the count
        Scene.Run(1f);
        Assert.True(player.isGrounded);
        Assert.Equal(0, player.DiveBounces);
    }

    [Fact]
    public void JumpRules(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));

        //Down held through a jump does not dive
        TestScene.Move(0f, -1f);
        Scene.Run(0.1f);
        Jump();
        for(int f = 0; f < 12; f++){
            Engine.Step(1f / 60f);
            Assert.False(player.DoDive);
        }

        //A fresh press does
        TestScene.Move(0f);
        Scene.Run(1f / 60f);
        TestScene.Move(0f, -1f);
        Scene.Run(1f / 60f);
        Assert.True(player.DoDive);
        Assert.Equal(-42.5f, player.moveDirection.y);

        //A ceiling (bottom at y 4) ends the rise
        Scene.Run(1f);
        Scene.Box("Ceiling", "Default", new Vector3(0f, 5f, 0f), new Vector3(4f, 2f, 2f));
        Jump();
        Scene.Run(0.1f);
        Assert.Equal(0, player.DoJump);
        Assert.True(player.transform.position.y < 4f);
    }

    [Fact]
    public void Freezes(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));
        TestScene.Move(1f);
        Jump();

        //Pause: the owner's Update does nothing, the press waits
        MainNetwork.GamePaused = true;
        Scene.Run(0.2f);
        Assert.Equal(0f, player.transform.position.x);
        Assert.True(MyInputManager.Input_JumpDown[0]);
        MainNetwork.GamePaused = false;

        //Chat: no moving, the press is dropped
        MainNetwork.DoChat = 1;
        Scene.Run(0.2f);
        Assert.Equal(0f, player.transform.position.x);
        Assert.False(MyInputManager.Input_JumpDown[0]);
        Assert.Equal(0, player.DoJump);
        Assert.True(player.IsTyping);
        MainNetwork.DoChat = 0;

        //Talking to an NPC: eased to its spot, no jump
        Npc.PlayerIsTalkingTo = TestScene.Level.transform;
        Npc.ClosePosToNpc = new Vector3(-3f, 1f, 0f);
        Jump();
        Scene.Run(1f);
        Assert.Equal(-3f, player.transform.position.x, 1);
        Assert.Equal(0, player.DoJump);
        Npc.PlayerIsTalkingTo = null;

        //Porting: no jump, and only a creep to the side
        Portal.PlayerIsPorting = true;
        Scene.Run(0.2f);
        Assert.Equal(0, player.DoJump);
        Assert.True(player.moveDirection.x < 6f);
        Portal.PlayerIsPorting = false;

        //Controls back: the waiting press jumps
        Scene.Run(0.1f);
        Assert.Equal(1, player.DoJump);
        Assert.Equal(22f, player.moveDirection.x);
    }
}
