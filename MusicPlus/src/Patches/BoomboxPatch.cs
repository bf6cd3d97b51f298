/*
 * Replaces the boombox's StartMusic with a Harmony prefix that returns false, so the game's own
 * method is skipped and this body has to do all of its work. On start it plays a random clip from
 * Base.Instance.BoomboxAudios, or from the item's own musicAudios when none were loaded; on stop
 * it either pitches the music down or plays a stop sound.
 */
using HarmonyLib;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MusicPlus.Patches
{
    [HarmonyPatch(typeof(BoomboxItem))]
    class BoomboxPatch
    {
        [HarmonyPatch(typeof(BoomboxItem), "StartMusic")]
        [HarmonyPrefix]
        private static bool StartMusicPatch(ref BoomboxItem __instance, ref int ___timesPlayedWithoutTurningOff, bool startMusic, bool pitchDown = false)
        {
            if (startMusic)
            {
                // A count below 1 means no custom .wav files were loaded, so the item's own clip
                // array and randomizer are used.
                if (Base.Instance.BoomboxAudios.Count < 1)
                { // default behaviour
                    __instance.boomboxAudio.clip = __instance.musicAudios[__instance.musicRandomizer.Next(0, __instance.musicAudios.Length)];
                }
                else
                { // custom behaviour
                    // A new System.Random is made on every call; Next(0, Count) gives an index
                    // from 0 to Count-1, e.g. 0 to 2 for three clips.
                    __instance.boomboxAudio.clip = Base.Instance.BoomboxAudios.ElementAt(new System.Random().Next( 0,Base.Instance.BoomboxAudios.Count ));
                }
                __instance.boomboxAudio.pitch = 1f;
                __instance.boomboxAudio.Play();
            }
            else
            {
                if (__instance.isPlayingMusic)
                {
                    if (pitchDown)
                    {
                        __instance.StartCoroutine("musicPitchDown");
                    }
                    else
                    {
                        __instance.boomboxAudio.Stop();
                        __instance.boomboxAudio.PlayOneShot(__instance.stopAudios[UnityEngine.Random.Range(0, __instance.stopAudios.Length)]);
                    }
                    // The triple-underscore parameter is Harmony's handle to the item's private
                    // field of that name, so this reset writes to the item itself.
                    ___timesPlayedWithoutTurningOff = 0;
                }
            }
            __instance.isBeingUsed = startMusic;
            __instance.isPlayingMusic = startMusic;

            return false;
        }
    }
}
