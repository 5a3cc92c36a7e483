using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void WalkMovesAlongThePlayersYaw()
    {
        Engine.Reset("Level1");
        var walker = new GameObject("Player");
        walker.SetActive(false);
        var body = walker.AddComponent<Rigidbody>();
        walker.AddComponent<Movement>();
        walker.transform.rotation = Quaternion.Euler(0, 90, 0);
        walker.SetActive(true);
        walker.SendMessage("OnMove", new InputValue(new Vector2(0, 1)));
        Engine.Run(0.1f);
        Assert.Equal(5, body.velocity.x, 3);
        Assert.Equal(0, body.velocity.z, 3);
    }
}
