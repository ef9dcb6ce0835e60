/*
 * Keeps one persistent audio object across scene loads. Awake gives every Sound entry its own
 * AudioSource with that entry's clip, volume, pitch and loop, and PlaySound then finds an entry by
 * name and plays its source.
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
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            // A second manager removes itself before creating any AudioSources.
            Destroy(gameObject);
            return;
        }
        foreach (Sound sound in sounds) {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }

    public void PlaySound(string name) {
        // Array.Find returns the first match, so with duplicate names only the earliest entry
        // plays.
        Sound sound =Array.Find(sounds, sound => sound.name == name);
        if(sound == null) {
            Debug.LogWarning("Sound mit Namen " + name + " wurde nicht gefunden");
            return;
        }
        sound.source.Play();
    }

}
