/*
 * Drives the player with simulated keys and mouse motion: walking into a wall, sliding along it,
 * crouching under a ceiling, mouse look with its pitch limits and inversion, and the flashlight
 * toggle. Pausing through timeScale 0 blocks both mouse look and the flashlight.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : HostTest
{
    private readonly Game game;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own Game.
    /// </summary>
    public PlayerTests()
    {
        game = new Game();
    }

    [Fact]
    public void WalkingMovesAlongFacingUntilAWallAndCrouchNeedsHeadroom()
    {
        // The wall is centred at z 2 and is 0.2 deep, so its face is at z 1.9; holding W stops the
        // player somewhere between z 0.5 and 1.4.
        GameObject wall = Game.Child("Wall", null, typeof(BoxCollider));
        wall.tag = "Wall";
        wall.transform.position = new Vector3(0, 1, 2);
        wall.GetComponent<BoxCollider>().size = new Vector3(10, 4, 0.2f);
        Transform player = game.player.transform;
        AudioSource feet = game.player.GetComponent<AudioSource>();
        UnityHost.Frame();

        UnityHost.Hold(KeyCode.W);
        UnityHost.Frame();
        // Footsteps alternate: the first step plays the first left clip, and 0.8 s later the first
        // right clip is playing.
        Assert.Same(game.controller.walkSoundsLeft[0], feet.clip);
        UnityHost.Run(0.8f);
        Assert.Same(game.controller.walkSoundsRight[0], feet.clip);
        UnityHost.Run(2f);
        float stopped = player.position.z;
        Assert.InRange(stopped, 0.5f, 1.4f);
        // Adding D while pressed against the wall moves the player sideways only, so z stays put
        // to three decimals.
        UnityHost.Hold(KeyCode.D);
        UnityHost.Run(1f);
        Assert.Equal(stopped, player.position.z, 3);
        Assert.True(player.position.x > 0.5f);
        UnityHost.Release(KeyCode.W);
        UnityHost.Release(KeyCode.D);

        CapsuleCollider capsule = game.player.GetComponent<CapsuleCollider>();
        GameObject ceiling = Game.Child("Ceiling", null, typeof(BoxCollider));
        // The ceiling sits 1.2 above the player. Crouching gives height 1 and centre -0.5, and a
        // second C under it keeps height 1. Standing back up to height 2 and centre 0 only works
        // once the ceiling is gone.
        ceiling.transform.position = player.position + new Vector3(0, 1.2f, 0);
        UnityHost.Press(KeyCode.C);
        UnityHost.Frame();
        Assert.Equal((1f, -0.5f), (capsule.height, capsule.center.y));
        UnityHost.Press(KeyCode.C);
        UnityHost.Frame();
        Assert.Equal(1f, capsule.height);
        ceiling.SetActive(false);
        UnityHost.Press(KeyCode.C);
        UnityHost.Frame();
        Assert.Equal((2f, 0f), (capsule.height, capsule.center.y));
    }

    [Fact]
    public void MouseTurnsBodyAndCameraWithinPitchLimits()
    {
        PlayerPrefs.SetFloat("lookSensitivity", 0.5f);
        UnityHost.SetMouse(1, 1);
        UnityHost.Frame();
        // With sensitivity 0.5, a mouse move of (1, 1) turns body and camera 15 degrees in yaw and
        // pitches the camera to 345, that is 15 degrees upward, at eye height 1.5.
        Assert.Equal(15f, game.player.transform.eulerAngles.y, 3);
        Assert.Equal((345f, 15f), (game.cam.transform.eulerAngles.x, game.cam.transform.eulerAngles.y));
        Assert.Equal(1.5f, game.cam.transform.position.y, 3);

        UnityHost.Run(1f);
        // Holding the motion for a second stops pitch at 300, the upward limit; with invertYAxis
        // set, one frame carries it to 60, the downward limit.
        Assert.Equal(300f, game.cam.transform.eulerAngles.x, 3);
        PlayerPrefs.SetInt("invertYAxis", 1);
        UnityHost.Frame();
        Assert.Equal(60f, game.cam.transform.eulerAngles.x, 3);

        // Mouse look is ignored while timeScale is 0, so yaw is unchanged after a frame.
        Time.timeScale = 0;
        float yaw = game.player.transform.eulerAngles.y;
        UnityHost.Frame();
        Assert.Equal(yaw, game.player.transform.eulerAngles.y);
    }

    [Fact]
    public void FlashlightKeyTogglesLightUnlessPaused()
    {
        GameObject flashlight = game.player.transform.Find("Flashlight").gameObject;
        UnityHost.Frame();
        UnityHost.Press(KeyCode.F);
        UnityHost.Frame();
        Assert.True(flashlight.activeSelf);
        // Turning the light on plays the controller's click sound through the player's
        // AudioSource.
        Assert.Same(game.player.GetComponent<FlashlightController>().clickSound, game.player.GetComponent<AudioSource>().clip);
        UnityHost.Press(KeyCode.F);
        UnityHost.Frame();
        Assert.False(flashlight.activeSelf);

        // With time stopped, F no longer turns the light back on.
        Time.timeScale = 0;
        UnityHost.Press(KeyCode.F);
        UnityHost.Frame();
        Assert.False(flashlight.activeSelf);
    }
}
