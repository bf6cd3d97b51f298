/*
 * Swaps the Bracken enemy's model for a custom one once it starts, and replaces its neck-crack and
 * anger sounds. It relies on assets that Plugin loads at startup: the prefab is copied, put under
 * the enemy's model root, and its rig is moved next to the original rig so both sit under the same
 * animation container.
 */
using HarmonyLib;
using UnityEngine;

namespace FreddyBracken.Patches
{
    [HarmonyPatch(typeof(FlowermanAI), "Start")]
    class FlowermanPatch
    {
        static void Postfix(FlowermanAI __instance)
        {
            if (Plugin.Visuals == null) return;

            Transform modelRoot = __instance.transform.Find("FlowermanModel");
            SkinnedMeshRenderer originalSMR = modelRoot?.Find("LOD1")?.GetComponent<SkinnedMeshRenderer>();
            Transform originalMetarig = modelRoot?.Find("AnimContainer")?.Find("metarig");

            // A disabled original mesh means this instance was already swapped, so running again
            // would stack a second copy.
            if (originalSMR == null || !originalSMR.enabled) return;

            originalSMR.enabled = false;

            foreach (var renderer in originalMetarig.gameObject.GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = false;
            }

            GameObject instance = Object.Instantiate(Plugin.Visuals);
            instance.transform.SetParent(modelRoot);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instance.transform.localScale = Vector3.one;

            Transform bodyGeo = instance.transform.Find("Container/Body_Geo");
            Transform CustomMetarig = instance.transform.Find("Container/metarig");
            // World position is kept on reparenting, then the original rig's local transform is
            // copied so the new rig lines up exactly.
            CustomMetarig.SetParent(originalMetarig.parent, true);
            CustomMetarig.transform.localScale = originalMetarig.transform.localScale;
            CustomMetarig.transform.localRotation = originalMetarig.transform.localRotation;
            CustomMetarig.transform.localPosition = originalMetarig.transform.localPosition;

            SkinnedMeshRenderer customSMR = bodyGeo.GetComponent<SkinnedMeshRenderer>();
            customSMR.rootBone = CustomMetarig;

            // This leaves the custom rig as the only child named metarig, so lookups by that name
            // resolve to it.
            originalMetarig.name = "old-metarig";

            __instance.crackNeckSFX = Plugin.NeckCrackAudio;
            __instance.creatureAngerVoice.clip = Plugin.AngeredAudio;
        }
    }
}
