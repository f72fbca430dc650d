/*
 * Holds per-clip settings edited in the Inspector. The source field is hidden there and assigned
 * by AudioManager at startup.
 */
using UnityEngine;


[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;

    [Range(0f, 1f)]
    public float pitch;

    public bool loop;

    [HideInInspector]
    public AudioSource source;

}
