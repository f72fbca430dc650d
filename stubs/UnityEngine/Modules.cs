// A stand-in for the Unity engine, not the engine: the scene, UI, text and audio modules that the
// game's scripts call.
using UnityEngine;

namespace UnityEngine.Audio
{
    public class AudioMixer { }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    // A scene asked for is loaded at the start of the next frame; only DontDestroyOnLoad objects stay.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;
        public static Scene GetActiveScene() => new(Engine.scene);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue = 1, value;
        public float normalizedValue => value / maxValue;
    }

    public class Image : Component
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }
}
