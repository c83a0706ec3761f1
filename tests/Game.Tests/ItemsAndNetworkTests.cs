using UnityEngine;
using Xunit;

public class ItemsAndNetworkTests {
    //Sets an ability's count as picking up or dropping items does
    static void SetCount(Player player, string Ability, int Count){
        player._PlayerStats.AbilitiesCount[Ability] = Count;
        player._PlayerStats.SetStats(false);
    }

    [Fact]
    public void DronesStarsElectricFieldAndFireFeet(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));
        //Hitbox edge 1.3 from the player: out of the field's reach (1.1) at one stack, in it (1.35) at two
        EnemyVars enemy = Scene.Enemy("Enemy", new Vector3(2.3f, 1f, 0f), 100f);
        TestScene.Give(player, "Drone_001", "Drone_113", "Drone_303", "WhimsicalStar", "ElectricField");
        Scene.Run(1f);
        Assert.Equal(3, TestScene.Count<Drone>());
        Assert.Equal(4, TestScene.Count<WhimsicalStar>());
        Assert.Equal(100f, enemy.Health);

        //Two stacks: ticks of 0.6 every 0.1 s (7 frames), 9 of them in the first second
        TestScene.Give(player, "ElectricField");
        Scene.Run(1f);
        Assert.Equal(94.6f, enemy.Health, 3);

        //Dropping the items removes what they made
        SetCount(player, "Drone_113", 0);
        SetCount(player, "WhimsicalStar", 0);
        SetCount(player, "ElectricField", 0);
        Scene.Run(1f / 60f);
        Assert.Equal(2, TestScene.Count<Drone>());
        Assert.Equal(0, TestScene.Count<WhimsicalStar>());
        Assert.False(player._PlayerItems.ElectricField_GameObject.activeSelf);
        float health = enemy.Health;
        Scene.Run(1f);
        Assert.Equal(health, enemy.Health);

        //Fire Feet: one fire a tile, standing still or running (left, away from the enemy)
        SetCount(player, "FireFeet", 1);
        Scene.Run(2f);
        Assert.Equal(1, TestScene.Count<FireFeet>());
        TestScene.Move(-1f);
        Scene.Run(1f);
        Assert.Equal(1 - Mathf.RoundToInt(player.transform.position.x), TestScene.Count<FireFeet>());
    }

    [Fact]
    public void GrenadeAndHeadPlant(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));
        //The near enemy is the target: the plant bites it, the grenade flies 10 past it onto the far one
        EnemyVars near = Scene.Enemy("Near", new Vector3(0f, 3.5f, 0f), 100f);
        EnemyVars far = Scene.Enemy("Far", new Vector3(0f, 11f, 0f), 100f);
        TestScene.Give(player, "Grenade", "HeadPlant");
        Scene.Run(1f);
        //Three bites of 2 x Damage in one 0.67 s attack, one blast of 5
        Assert.Equal(94f, near.Health);
        Assert.Equal(95f, far.Health);
        //The next grenade after 1.5 s, the next bite after a 1 s rest
        Scene.Run(0.6f);
        Assert.Equal(90f, far.Health);
        Assert.Equal(94f, near.Health);
        Scene.Run(0.8f);
        Assert.Equal(90f, near.Health);
        Assert.Equal(90f, far.Health);
    }

    [Fact]
    public void DeathAndRevive(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f), 2);
        //At 0 health: parked off screen, with a ghost while the level has enemies
        Scene.Run(0.5f);
        player._PlayerStats.Health = 0;
        Scene.Run(0.5f);
        Assert.True(player.isDead);
        Assert.Equal(new Vector3(-10000f, -10000f, 0f), player.transform.position);
        Assert.NotNull(player.GhostPlayer);
        Transform ghost = player.GhostPlayer;

        //Health back: alive at its last stable spot, the ghost gone, the revive counted
        player._PlayerStats.Health = 1;
        Scene.Run(1f / 60f);
        Assert.False(player.isDead);
        Assert.True(ghost == null);
        Assert.Equal(1, MainNetwork.GameOverStats_Count["TimesRevived"]);
        Assert.InRange(player.transform.position.y, 0.5f, 1.1f);

        //No ghost once the level has no enemies left
        TestScene.Level.EnemyCount = 0;
        player._PlayerStats.Health = 0;
        Scene.Run(1f / 60f);
        Assert.True(player.isDead);
        Assert.True(player.GhostPlayer == null);
    }

    [Fact]
    public void RemoteCopy(){
        Player owner = TestScene.New(new Vector3(0f, 1f, 0f));
        //The other client's copy of the player
        Player copy = Scene.SpawnPlayer(new Vector3(-20f, 5f, 0f));
        copy._PhotonView.isMine = false;
        owner._PlayerStats.Health = 2;
        TestScene.Move(1f);
        //Each frame the owner writes its state and the copy reads it
        for(int f = 0; f < 30; f++){
            Engine.Step(1f / 60f);
            PhotonStream stream = new PhotonStream(true);
            owner.OnPhotonSerializeView(stream, new PhotonMessageInfo());
            stream.isWriting = false;
            copy.OnPhotonSerializeView(stream, new PhotonMessageInfo());
        }
        Assert.Equal(owner.transform.position, copy.transform.position);
        Assert.Equal(1f, copy.Input_MoveDir);
        Assert.Equal(1, copy.AnimState);
        Assert.Equal(2, copy._PlayerStats.Health);
        //No more data: the copy keeps still (it ignores the input), then is sent away after 1 s
        Vector3 last = copy.transform.position;
        Scene.Run(0.95f);
        Assert.Equal(last, copy.transform.position);
        Scene.Run(0.1f);
        Assert.Equal(new Vector3(-10000f, -10000f, -10000f), copy.transform.position);
    }

    [Fact]
    public void NibbleCopyTakesItsLookFromTheRoom(){
        Player owner = TestScene.New(new Vector3(0f, 1f, 0f));
        Player copy = Scene.SpawnPlayer(new Vector3(5f, 1f, 0f));
        //A copy shares its owner's view ID; it turns Nibble before the owner has rolled a look
        copy._PhotonView.isMine = false;
        copy._PhotonView.viewID = owner._PhotonView.viewID;
        copy.DoSetChar("Nibble", 0);
        owner.DoSetChar("Nibble", 0);
        //The roll reaches the copy through the room properties
        Engine.Step(1f / 60f);
        Assert.Equal(owner.NibbleRnd, copy.NibbleRnd);
    }

    [Fact]
    public void StacksEndWithTheirTimers(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));
        TestScene.Give(player, "Furious", "ToughCoins", "CritRing");
        player._PlayerStats.Coins = 1;
        player.CritRing_Timer = 1f;
        player.CritRing_FireRateScale = 0.5f;
        player._PlayerStats.SetStats(false);
        Assert.Equal(1.5f, player._PlayerStats.FireRate);
        //Each runs out on its timer: Crit Ring after 1 s, the stacks 5 s after their last hit

        //An enemy touch: a Furious stack, and a Tough Coins stack for the one coin
        EnemyVars enemy = Scene.Enemy("Enemy", new Vector3(0f, 1f, 0f), 100f);
        Engine.Step(1f / 60f);
        UnityEngine.Object.Destroy(enemy.gameObject);
        Assert.Equal(2, player._PlayerStats.Health);
        Assert.Equal(1, player.FuriousStacks);
        Assert.Equal(1, player.ToughCoinsStacks);
        Assert.Equal(0, player._PlayerStats.Coins);
        Scene.Run(1f);
        Assert.Equal(1f, player._PlayerStats.FireRate);

        //A second hit with no coin left: Furious only, and its timer starts again
        Scene.Run(2f);
        player.TakeDmg();
        player.DoMoneyOnHit();
        Assert.Equal(2, player.FuriousStacks);
        Assert.Equal(1, player.ToughCoinsStacks);
        Scene.Run(2.1f);
        Assert.Equal(0, player.ToughCoinsStacks);
        Assert.Equal(2, player.FuriousStacks);
        Scene.Run(3f);
        Assert.Equal(0, player.FuriousStacks);
    }

    [Fact]
    public void TntAndMagicStick(){
        Player player = TestScene.New(new Vector3(0f, 1f, 0f));
        //TNT goes off 4 up and toward the target; Magic Stick kills a weak enemy (BombsInstakill), not a tough one
        EnemyVars tough = Scene.Enemy("Tough", new Vector3(4f, 1f, 0f), 100f);
        EnemyVars weak = Scene.Enemy("Weak", new Vector3(-8f, 1f, 0f), 100f);
        weak.BombsInstakill = true;
        TestScene.Give(player, "TNT", "MagicStick");
        Engine.Step(1f / 60f);
        Assert.Equal(95f, tough.Health);
        Assert.True(weak == null);
        Scene.Run(4f);
        Assert.Equal(95f, tough.Health);
    }
}
