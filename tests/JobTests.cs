using System;
using System.IO;
using System.Linq;
using UnityEngine;
using ControlFreak2;
using Xunit;

// The stand-in's scene is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene and plays it with the start's own commands.
public class JobTests
{
    static string Play(int mission, params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Level.Build(mission);
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
        return output.ToString();
    }

    static GameObject Find(string name)
    {
        return Engine.scene.FirstOrDefault(go => go.name == name);
    }

    static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    [Fact]
    public void CrouchKeyCrouchesThenStands()
    {
        Play(0, "key C");
        PlayerControl player = Get<PlayerControl>("PLAYER");
        CapsuleCollider body = Get<CapsuleCollider>("PLAYER");
        Assert.True(player.isCrouching);
        Assert.Equal(true, Get<Animator>("PLAYER").parameters["isCrouching"]);
        Assert.Equal(1.5f, Get<CameraController>("CAMERA RIG").AnchorOffset.y);
        Assert.Equal((0.6f, 1.32f), (body.center.y, body.height));
        Assert.Same(player.standBtnSprite, Get<TouchButtonSpriteAnimator>("CROUCH BUTTON").spriteNeutral.sprite);

        Commands.Run("key C");
        Assert.False(player.isCrouching);
        Assert.Equal(2f, Get<CameraController>("CAMERA RIG").AnchorOffset.y);
        Assert.Equal((0.94f, 1.9f), (body.center.y, body.height));
        Assert.Same(player.crouchBtnSprite, Get<TouchButtonSpriteAnimator>("CROUCH BUTTON").spriteNeutral.sprite);
    }
}
