/*
 * Keeps one persistent audio object that builds an AudioSource for each configured Sound at
 * startup and plays sounds by name. A second instance destroys itself, and the first survives
 * scene loads.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class AudioManager : MonoBehaviour
{

    public Sound[] sounds;

    public static AudioManager instance;

    void Awake()
    {

        if(instance == null)
        {
            instance = this;
        } else
        {
            // A later copy returns before adding sources, so only the first instance's sounds get
            // AudioSources.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;

        }
        
    }

    // Start is called before the first frame update
    void Start()
    {
        Play("betterdays");
    }

    public void Play(string name)
    {
        // An unknown name finds no match and is silently ignored.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.Play();
    }

}
