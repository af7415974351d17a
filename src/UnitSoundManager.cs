/*
 * Plays a unit's sounds on its AudioSource: a casting sound for each timed action, and fixed clips
 * for damage and healing. Each call swaps the clip and restarts playback, so a new sound cuts off
 * the one already playing.
 */
using System;
using UnityEngine;


public class UnitSoundManager : MonoBehaviour
{
    private CastingModule casting;
    private AudioSource soundEffects;
    public AudioClip genericSound, damageSound, healSound;
    public int chancesOfWalkSound;
    // One generator for every unit: generators made at the same moment would roll alike.
    private static readonly System.Random random = new System.Random();

    void Awake()
    {
        casting = GetComponent<CastingModule>();
        soundEffects = GetComponent<AudioSource>();
    }

    public void CastingSound(TimedAction action)
    {
        // Walk actions are recognised by their runtime type name and play the generic clip only by
        // chance.
        if (action.GetType().Name == "TimedWalk")
        {
            // Next(1,101) yields 1 to 100, so a value of 25 plays on about one walk in four; 0
            // never plays, 100 always does.
            if (random.Next(1,101) <= chancesOfWalkSound)
            {
                soundEffects.clip = genericSound;
                soundEffects.Play();
            }
        }
        else
        {
            soundEffects.clip = action.soundEffect;
            soundEffects.Play();
        }
    }

    public void DamageSound()
    {
        soundEffects.clip = damageSound;
        soundEffects.Play();
    }

    public void HealSound()
    {
        soundEffects.clip = healSound;
        soundEffects.Play();
    }
}
