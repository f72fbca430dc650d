/*
 * Drives the example through Example.Start and Example.Step, then asserts on the scene objects, on
 * what the scripts write to Console, and on numbers that follow from each frame lasting 1/60 s.
 * Engine, Input, Time and the audio instance are static, so every test restarts play first. Play
 * swaps Console output for a fresh StringWriter, so each call returns only what its own frames
 * wrote.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays the example's own scenes through the stand-in's frame loop, one input line a frame.
public class GameTests
{
    /// <summary>
    /// Step returns the status line without printing it, so the returned text holds only what the
    /// scripts logged during these frames.
    /// </summary>
    static string Play(params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var line in lines) Example.Step(line);
        return output.ToString();
    }

    static void Begin(params string[] lines)
    {
        Example.Start();
        // The click queues the level load, and the empty frame loads the level and sends Start, so
        // the given lines run from the level's second frame on.
        Play("click start", "");
        Play(lines);
    }

    /// <summary>
    /// Time.frameCount counts every Step since Engine.Play, and Time.time is that count divided by
    /// 60.
    /// </summary>
    static void Until(int frame)
    {
        while (Time.frameCount < frame) Example.Step("");
    }

    static GameObject Find(string tag) => GameObject.FindGameObjectWithTag(tag);
    static Transform Player => Find("Player").transform;

    static float Rise(string line)
    {
        var y = Player.position.y;
        Play(line);
        return Player.position.y - y;
    }

    [Fact]
    public void MusicPlaysFromTheMenuAndGoesOnIntoTheGame()
    {
        Example.Start();
        Play("");
        var music = AudioManager.instance;
        var source = music.sounds[0].source;
        Assert.Same(source, music.GetComponent<AudioSource>());
        Assert.Equal((0.5f, 1f, true, true), (source.volume, source.pitch, source.loop, source.isPlaying));
        Assert.NotNull(source.clip);

        Play("click start");
        // LoadScene only takes effect at the start of the next frame, so the click's own frame
        // still reports scene 0.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play("");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(music, AudioManager.instance);
        Assert.Single(Engine.objects, o => o.GetComponent<AudioManager>() != null);
        Assert.True(source.isPlaying);
        // Only checks that a name with no matching sound does not throw.
        music.Play("unknown");
    }

    [Fact]
    public void QuitGameEndsTheProgramsLoop()
    {
        var input = new StringReader("click quit\nw\n");
        var output = new StringWriter();
        Console.SetOut(output);
        Example.Run(input);
        Assert.StartsWith("Quit", output.ToString());
        Assert.Equal("w", input.ReadLine());
    }

    [Fact]
    public void WalksTurnsAndJumpsOnceMoreInTheAir()
    {
        Begin("w");
        Assert.Equal(7.5f / 60, Player.position.z, 4);
        Assert.Equal(1, Find("Player").GetComponent<Animator>().GetInteger("AnimationPar"));
        // After 36 frames of d, a w frame moves the player along x alone, so that many frames make
        // a quarter turn.
        for (int i = 0; i < 36; i++) Play("d");
        Play("w", "");
        Assert.Equal(7.5f / 60, Player.position.x, 4);
        Assert.Equal(7.5f / 60, Player.position.z, 4);

        // The expected rises are written as upward speed less one frame of gravity at 20 per
        // second squared, times 1/60 s. The second jump starts at 0.75 × 7.5, and the third space
        // adds nothing, so only three frames of gravity come off.
        Assert.Equal((7.5f - 20 / 60f) / 60, Rise("space"), 4);
        Assert.Equal(2, Find("Player").GetComponent<Animator>().GetInteger("AnimationPar"));
        Play("");
        Assert.Equal(0, Find("Player").GetComponent<Animator>().GetInteger("AnimationPar"));
        Assert.Equal((7.5f * 0.75f - 20 / 60f) / 60, Rise("space"), 4);
        Play("");
        Assert.Equal((7.5f * 0.75f - 3 * 20 / 60f) / 60, Rise("space"), 4);
    }

    [Fact]
    public void HealthPickupsHealAndEnemyContactsHurtUntilThePlayerIsDestroyed()
    {
        Begin();
        var bar = Object.FindObjectOfType<HealthBar>();
        // 1 of 5 health maps to 0.2 on the red-to-green gradient, and 2 of 5 maps to 0.4.
        Assert.Equal("1/5 RGBA(0.800, 0.200, 0.000, 1.000)", $"{bar.slider.value}/{bar.slider.maxValue} {bar.fill.color}");
        var pickup = Find("Health");
        Play("touch Health");
        Assert.NotSame(pickup, Find("Health"));
        Assert.Equal("2 RGBA(0.600, 0.400, 0.000, 1.000)", $"{bar.slider.value} {bar.fill.color}");
        Assert.Contains("Enemy attacking", Play("touch CubeItem"));
        Assert.Equal(1, bar.slider.value);
        Play("touch CubeItem", "");
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void AHealthPickupStaysAtMaxHealth()
    {
        Begin("touch Health", "touch Health", "touch Health", "touch Health");
        var pickup = Find("Health");
        Assert.Contains("Astronaut at MAX health", Play("touch Health"));
        Assert.Same(pickup, Find("Health"));
        Assert.Equal(5, Object.FindObjectOfType<HealthBar>().slider.value);
    }

    [Fact]
    public void SpeedAndJumpBoostsStackThenRunOut()
    {
        Begin("touch Speed", "touch Speed", "touch Jump");
        Assert.Null(Find("Speed"));
        var player = Find("Player").GetComponent<PlayerController>();
        // Frames 890 and 910 are about 14.83 s and 15.17 s, bracketing the end of the boosts. 32.5
        // and 27.5 against the base 7.5 show the pickups stacking.
        Until(890);
        Assert.Equal(32.5f, player.speed);
        Until(910);
        Assert.Equal(7.5f, player.speed);
        Assert.Equal((27.5f - 20 / 60f) / 60, Rise("space"), 4);
        Until(1220);
        Assert.Equal((7.5f - 20 / 60f) / 60, Rise("space"), 4);
    }

    [Fact]
    public void TheEnemyChasesOnlyWithinTenUnits()
    {
        Begin();
        var enemy = Find("CubeItem").transform;
        var line = enemy.GetComponent<LineRenderer>();
        // Each w frame moves the player 0.125 along z. After 8 frames it is 11 units from the
        // enemy, out of range; after 24 it is at most 9, and the next frame brings the enemy
        // 4.5/60 closer.
        for (int i = 0; i < 8; i++) Play("w");
        Assert.Equal(new Vector3(0, 0, 12), enemy.position);
        Assert.False(line.enabled);

        for (int i = 0; i < 16; i++) Play("w");
        var z = enemy.position.z;
        Play("");
        Assert.Equal(z - 4.5f / 60, enemy.position.z, 4);
        Assert.True(line.enabled);
        Assert.Equal((Player.position, 0.1f), (line.GetPosition(1), line.startWidth));
    }

    [Fact]
    public void TheCameraOrbitsTheTargetWithPitchHeldToItsRange()
    {
        Begin("mouse 30 5");
        var camera = Object.FindObjectOfType<CameraController>().transform;
        // Each expected offset is 7.5 units long at the same yaw, with elevations near -5, 75 and
        // -10 degrees, so -100 and 200 drive the pitch to both ends of its range.
        Assert.Equal("(-3.74, -0.65, -6.47)", (camera.position - Player.position).ToString());
        Assert.True(Vector3.Distance(camera.position + camera.forward * 7.5f, Player.position) < 1e-4);
        Play("mouse 0 -100");
        Assert.Equal("(-0.97, 7.24, -1.68)", (camera.position - Player.position).ToString());
        Play("mouse 0 200");
        Assert.Equal("(-3.69, -1.30, -6.40)", (camera.position - Player.position).ToString());
    }

    [Fact]
    public void TheCountdownFallsByFrameTimeInMinutesAndSeconds()
    {
        Begin();
        var text = Object.FindObjectOfType<CountdownTimer>().countdownText;
        Assert.Equal("1:39", text.text);
        // Frame 2120 is about 35.33 s of Time.time, and the text has fallen 35 seconds from the
        // first reading.
        Until(2120);
        Assert.Equal("1:04", text.text);
    }

    [Fact]
    public void TheShipArmedByContactLaunchesWhileFIsHeld()
    {
        Begin("f");
        var ship = Find("Spaceship").transform;
        var launchText = Object.FindObjectOfType<GameController>().launchText;
        // Contact arms the ship during frames without f, so the next f frame launches it. Physics
        // runs after Update, so the rise shows in that same frame.
        Play("touch Spaceship", "");
        Assert.True(launchText.enabled);
        Assert.Equal(0, ship.position.y);
        Assert.Contains("Blast-Off", Play("f"));
        Assert.True(ship.position.y > 0);
        Play("leave Spaceship", "f");
        Assert.False(launchText.enabled);
        var velocity = ship.GetComponent<Rigidbody>().velocity;
        Play("f");
        Assert.Equal(velocity, ship.GetComponent<Rigidbody>().velocity);

        // These messages go straight to the ship's scripts outside any frame, and the result is
        // checked after the next frame.
        ship.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Player.gameObject });
        Play("");
        Assert.True(launchText.enabled);
        ship.gameObject.SendMessage("OnCollisionExit", new Collision { gameObject = Player.gameObject });
        Play("");
        Assert.False(launchText.enabled);
    }
}
