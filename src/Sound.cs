/*
 * Holds Inspector-editable settings for one named clip: volume 0–1, pitch 0.1–3, looping, plus a
 * hidden AudioSource.
 */
using UnityEngine.Audio;
using UnityEngine;
using System;


[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f,1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;
    public bool loop;
    [HideInInspector]
    public AudioSource source;

}
