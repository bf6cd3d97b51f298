/*
 * A Harmony prefix on AnimatedObjectTrigger.PlayAudio checks whether the trigger sits on or under
 * an object named with "RecordPlayer". If so, it swaps the private playWhileTrue clip for a random
 * loaded one before the original method plays it. The prefix returns void, so the original always
 * runs afterwards.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using MusicPlus;
using System;
using System.Linq;

namespace MusicPlus.Patches
{
    [HarmonyPatch(typeof(AnimatedObjectTrigger))]
    class RecordPlayerPatch
    {
        [HarmonyPatch(typeof(AnimatedObjectTrigger), "PlayAudio")]
        [HarmonyPrefix]
        public static void Prefix(ref InteractTrigger __instance, ref UnityEngine.AudioClip ___playWhileTrue, bool boolVal, bool playSecondaryAudios = false)
        {
            // Any exception is caught and dropped, so PlayAudio still runs with whatever clip was
            // set.
            try
            {
                bool found = false;
                // GetComponentsInParent covers the object's own components as well as its
                // ancestors', so a match on any of them counts.
                foreach (var comp in __instance.gameObject.GetComponentsInParent(typeof(UnityEngine.Component)))
                {
                    if (comp.name.Contains("RecordPlayer"))
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    if (Base.Instance.RecordPlayerAudios.Count > 0)
                    {
                        ___playWhileTrue = Base.Instance.RecordPlayerAudios.ElementAt(new System.Random().Next( 0,Base.Instance.RecordPlayerAudios.Count ));
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
