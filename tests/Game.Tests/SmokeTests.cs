using UnityEngine;
using Xunit;

public class SmokeTests {
    [Fact]
    public void Lands(){
        Player player = TestScene.New(new Vector3(0f, 3f, 0f));
        Scene.Run(1f);
        Assert.True(player.isGrounded);
        Assert.Equal(3, Scene.Bombs(player));
    }
}
