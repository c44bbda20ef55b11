/*
 * Static helpers that set a clip on the given AudioSource and play it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Sounds{
    // Plays a sound at random from a list
    public static void PlaySoundFromList(List<AudioClip> list, AudioSource source) {
        System.Random rand = new System.Random();
        int size = list.Count;
        // Next excludes its upper bound, so 3 clips give index 0, 1 or 2.
        int randSound = rand.Next(0, size);
        source.clip = list[randSound];
        source.Play();
    }

    public static void PlaySound(AudioClip clip, AudioSource source) {
        source.clip = clip;
        source.Play();
    }
}
