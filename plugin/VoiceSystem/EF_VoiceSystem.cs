/*
 * Plays sounds through one AudioSource: a randomly chosen hit-pain clip unless the buff system
 * config disables damage audio, or the fracture clip with no check. Each play replaces the
 * source's current clip.
 */
using EF.BuffSystem;
using UnityEngine;

namespace EF.VoiceSystem
{
    public class EF_VoiceSystem : MonoBehaviour
    {
        public AudioSource Source;
        public AudioClip[] HitPainClips;
        public AudioClip FractureClip;

        public void PlayHitPainAudio()
        {
            if (EF_BuffSystem_GlobalObject.GetInstance().Config.DisableTookDamageAudio == false)
            {
                Source.clip = HitPainClips[new System.Random().Next(HitPainClips.Length)];
                Source.Play();
            }
        }

        public void PlayFractureAudio()
        {
            Source.clip = FractureClip;
            Source.Play();
        }
    }
}
