using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CombatTests {
    static int MessagesOf(string Text){
        int n = 0;
        foreach(string t in TestScene.Messages()){
            if(t == Text){
                n++;
            }
        }
        return n;
    }

    //5 Hazards: an enemy hitbox costs health once, then invincibility, and knocks the player away
    [Fact]
    public void EnemyTouchHurtsOnceAndKnocksAway(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f), 1);
        EnemyVars enemy = Scene.Enemy("Enemy", new Vector3(1.3f, 1f, 0f), 30f);
        Scene.Run(0.3f);
        Assert.Equal(2, player._PlayerStats.Health);
        Assert.True(player.transform.position.x < 0f);
        Assert.True(player.transform.position.y > 2f);

        //The enemy stays on the player: Hit, then Invincible keep the health until 3 s after the touch
        for(int f = 0; f < 180; f++){
            if(f == 150){
                Assert.Equal(2, player._PlayerStats.Health);
            }
            enemy.transform.position = player.transform.position;
            Engine.Step(1f / 60f);
        }
        Assert.Equal(1, player._PlayerStats.Health);
    }

    //5 Hazards: lava costs health and bounces; Lava Boots take three touches with a message instead
    [Fact]
    public void LavaHurtsAndBouncesBootsTakeThree(){
        Player player = TestScene.New(new Vector3(0f, 3f, 0f));
        Scene.Box("Lava", "Lava", new Vector3(0f, 0.25f, 0f), new Vector3(80f, 0.5f, 2f));
        float top = 0f;
        for(int f = 0; f < 30; f++){
            Engine.Step(1f / 60f);
            top = Mathf.Max(top, player.transform.position.y);
        }
        Assert.Equal(2, player._PlayerStats.Health);
        Assert.True(top > 10f);

        player = TestScene.New(new Vector3(0f, 3f, 0f));
        Scene.Box("Lava", "Lava", new Vector3(0f, 0.25f, 0f), new Vector3(80f, 0.5f, 2f));
        TestScene.Give(player, "LavaBoots");
        List<string> seen = new List<string>();
        while(player._PlayerStats.Health == 3 && Time.time < 5f){
            Engine.Step(1f / 60f);
            foreach(string t in TestScene.Messages()){
                if(seen.Contains(t) == false){
                    seen.Add(t);
                }
            }
        }
        Assert.Equal(new string[] { "3", "2", "1" }, seen.ToArray());
        Assert.Equal(2, player._PlayerStats.Health);
        Assert.Equal(4, MainNetwork.GameOverStats_Count["LavaBaths"]);
    }

    //6 Bombs: a press spends one room bomb, hurts the enemies in range and says "Bombs left: N"; none left, nothing
    [Fact]
    public void BombSpendsOneAndHurtsInRange(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f), 2);
        EnemyVars near = Scene.Enemy("Near", new Vector3(8f, 1f, 0f), 30f);
        EnemyVars far = Scene.Enemy("Far", new Vector3(14f, 1f, 0f), 30f);
        MyInputManager.Input_BombDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.Equal(2, Scene.Bombs(player));
        Assert.Equal(20f, near.Health);
        Assert.Equal(30f, far.Health);
        Assert.Equal(1, MessagesOf("Bombs left: 2"));

        //With none left a press does nothing and is consumed
        PhotonNetwork.room.CustomProperties[player._PhotonView.viewID + "Bombs"] = 0;
        MyInputManager.Input_BombDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.False(MyInputManager.Input_BombDown[0]);
        Assert.Equal(0, Scene.Bombs(player));
        Assert.Equal(20f, near.Health);
        Assert.Equal(1, TestScene.Count<TextMesh>());
    }

    //6 Bombs: Super Bombs add eight more, each hitting an enemy that spans the level
    [Fact]
    public void SuperBombsAddEight(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f), 1);
        EnemyVars wide = Scene.Enemy("Wide", new Vector3(0f, 1f, 0f), 1000f);
        wide.GetComponentInChildren<BoxCollider>().size = new Vector3(200f, 200f, 2f);
        TestScene.Give(player, "SuperBombs");
        MyInputManager.Input_BombDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.Equal(1000f - 9f * 10f, wide.Health);
        Assert.Equal(2, Scene.Bombs(player));
    }

    //Room bombs are not counted in the Tutorial or with Crazy Bombs; a bomb kill removes the enemy;
    //BombsInstakill kills a non-boss outright but not a boss
    [Fact]
    public void BombRules(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f), 3);
        EnemyVars weak = Scene.Enemy("Weak", new Vector3(3f, 1f, 0f), 10f);
        EnemyVars tough = Scene.Enemy("Tough", new Vector3(-3f, 1f, 0f), 1000f);
        tough.BombsInstakill = true;
        EnemyVars boss = Scene.Enemy("Boss", new Vector3(5f, 1f, 0f), 1000f);
        boss.BombsInstakill = true;
        boss.IsBoss = true;
        TestScene.Level.IsTutorial = true;
        MyInputManager.Input_BombDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.Equal(3, Scene.Bombs(player));
        Assert.Equal(1, MessagesOf("Bombs left: 3"));
        Assert.True(weak == null);
        Assert.True(tough == null);
        Assert.Equal(990f, boss.Health);
        Assert.Equal(1, TestScene.Count<EnemyVars>());

        //Crazy Bombs: bombs with none left, uncounted and unannounced
        TestScene.Level.IsTutorial = false;
        PhotonNetwork.room.CustomProperties[player._PhotonView.viewID + "Bombs"] = 0;
        player.CrazyBombs = true;
        MyInputManager.Input_BombDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.Equal(0, Scene.Bombs(player));
        Assert.Equal(980f, boss.Health);
        Assert.Equal(0, MessagesOf("Bombs left: 0"));
    }

    //7 Active item: it needs a full cooldown and a held item; Dash moves fast; the cooldown refills with time
    [Fact]
    public void ActiveItemDashAndCooldown(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f));
        player.ActiveItemCooldown = player.ActiveItemCooldownMax;
        MyInputManager.Input_ActiveItemDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.False(MyInputManager.Input_ActiveItemDown[0]);
        Assert.Equal(10, player.ActiveItemCooldown);

        player._PlayerStats.CurrentActiveItem = "Dash";
        player.ActiveItemCooldown = 9;
        MyInputManager.Input_ActiveItemDown[0] = true;
        Engine.Step(1f / 60f);
        Assert.Equal(0f, player.transform.position.x);

        player.ActiveItemCooldown = 10;
        MyInputManager.Input_ActiveItemDown[0] = true;
        Scene.Run(0.25f);
        Assert.True(player.transform.position.x > 12f);
        Assert.Equal(0, player.ActiveItemCooldown);

        //One a second, then "Dash ready!" at the full ten
        Scene.Run(5f);
        Assert.Equal(5, player.ActiveItemCooldown);
        Scene.Run(5f);
        Assert.Equal(10, player.ActiveItemCooldown);
        Assert.Equal(1, MessagesOf("Dash ready!"));
    }

    //8 Auto-attack: the nearest enemy in sight is the target; the interval follows FireRate; crits; Triple Shots
    [Fact]
    public void AutoAttackAimsAndFires(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f), 2);
        //The far one comes first in the scene, so the nearest is a choice
        Scene.Enemy("Far", new Vector3(-8f, 1f, 0f), 1000f);
        Scene.Enemy("Near", new Vector3(4f, 1f, 0f), 1000f);
        player._PlayerStats.CritChance = 0f;
        Scene.Run(1f);
        Assert.Equal("NearHitBox", player.ToAttack.name);
        Assert.Equal(4, TestScene.Count<Missile>());
        foreach(Missile m in UnityEngine.Object.FindObjectsOfType<Missile>()){
            Assert.True(m.TargetDir.x > 0f);
            Assert.Equal(1f, m.Damage);
        }

        //A wall hides the near one; FireRate 2 halves the interval; every shot crits; three missiles a shot
        player = TestScene.New(new Vector3(0f, 0.78f, 0f), 2);
        Scene.Enemy("Near", new Vector3(4f, 1f, 0f), 1000f);
        Scene.Enemy("Far", new Vector3(-8f, 1f, 0f), 1000f);
        Scene.Box("Wall", "Default", new Vector3(2f, 5f, 0f), new Vector3(1f, 10f, 2f));
        player._PlayerStats.FireRate_Base = 2f;
        player._PlayerStats.CritChance = 100f;
        player._PlayerStats.Damage = 2f;
        TestScene.Give(player, "TripleShots");
        Scene.Run(1f);
        Assert.Equal("FarHitBox", player.ToAttack.name);
        //Six shots (0.15 s comes out as ten frames) of three missiles
        Assert.Equal(18, TestScene.Count<Missile>());
        foreach(Missile m in UnityEngine.Object.FindObjectsOfType<Missile>()){
            Assert.True(m.TargetDir.x < 0f);
            Assert.Equal(3f, m.Damage);
        }
    }

    //A missile made homing by Rainbow Shots, and its Triple Shots copies, get the target (about 1 shot in 9, seeded by TestScene.New)
    [Fact]
    public void RainbowHomingShotsGetTarget(){
        Player player = TestScene.New(new Vector3(0f, 0.78f, 0f), 1);
        Scene.Enemy("Enemy", new Vector3(4f, 1f, 0f), 1000f);
        player._PlayerStats.FireRate_Base = 10f;
        TestScene.Give(player, "RainbowShots", "TripleShots");
        Scene.Run(2f);
        int homing = 0;
        foreach(Missile m in UnityEngine.Object.FindObjectsOfType<Missile>()){
            if(m.HomingShots == true){
                homing++;
                Assert.Equal(player.ToAttack, m.Target);
            }
        }
        Assert.True(homing > 0);
    }

    //13 Show stats: the button shows the stats message, at most once per 0.3 s
    [Fact]
    public void ShowStatsAtMostEvery300ms(){
        TestScene.New(new Vector3(0f, 0.78f, 0f));
        //The press is held: it is not consumed
        MyInputManager.Input_ShowStatsDown[0] = true;
        Scene.Run(1f);
        Assert.Equal(4, MessagesOf("Dmg: 1\nFire rate: 1\nSpeed: 22\nCrit: 5%"));
    }
}
