using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays the example's own scenes through the stand-in's frame loop, one input line a frame.
public class GameTests
{
    static void Play(params string[] lines)
    {
        Example.Start();
        foreach (var line in lines) Example.Step(line);
    }

    [Fact]
    public void MusicPlaysFromTheMenuAndGoesOnIntoTheGame()
    {
        Play("");
        var music = AudioManager.instance;
        var source = music.sounds[0].source;
        Assert.Same(source, music.GetComponent<AudioSource>());
        Assert.Equal((0.5f, 1f, true, true), (source.volume, source.pitch, source.loop, source.isPlaying));
        Assert.NotNull(source.clip);

        Example.Step("click start");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Example.Step("");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(music, AudioManager.instance);
        Assert.Single(Engine.objects, o => o.GetComponent<AudioManager>() != null);
        Assert.True(source.isPlaying);
    }
}
