/*
 * After each SpringManAI Update, replaces the enemy's stock body and head with a copy of the
 * prefab Plugin loaded, puts the new rig beside the old one, and swaps the spring noises for the
 * loaded clip.
 */
using HarmonyLib;
using FNaFEndoCoilhead;
using UnityEngine;

namespace FNaFEndoCoilhead.Patches
{
    [HarmonyPatch(typeof(SpringManAI), "Update")]
    class SpringManPatch
    {
        static void Postfix(SpringManAI __instance)
        {
            if(Plugin.Visuals == null) return;
            var holder = __instance.transform.Find("SpringManModel");
            var bodyRenderer = holder?.Find("Body").GetComponent<SkinnedMeshRenderer>();
            if(bodyRenderer == null || !bodyRenderer.enabled) return;

            // An enabled body renderer is what marks an enemy as not yet swapped, so disabling it
            // makes every later Update return at the check above and the prefab is built once per
            // enemy.
            bodyRenderer.enabled = false;
            var headRenderer = holder?.Find("Head").GetComponent<MeshRenderer>();
            var oldRig = holder?.Find("AnimContainer").Find("metarig");
            headRenderer.enabled = false;

            var enemyGameObject = GameObject.Instantiate(Plugin.Visuals);
            enemyGameObject.transform.SetParent(holder);
            enemyGameObject.transform.localPosition = Vector3.zero;
            enemyGameObject.transform.localRotation = Quaternion.identity;
            enemyGameObject.transform.localScale = Vector3.one;

            var newModelSRenderer = enemyGameObject.transform.Find("Container/RIG_Endo.001");
            var newRig = enemyGameObject.transform.Find("Container/metarig");

            // Copying the old rig's local transform places the new rig where the old one sat.
            newRig.SetParent(oldRig.parent, true);

            newRig.transform.localScale = oldRig.transform.localScale;
            newRig.transform.localRotation = oldRig.transform.localRotation;
            newRig.transform.localPosition = oldRig.transform.localPosition;

            var newModelSkinnedRenderer = newModelSRenderer.GetComponent<SkinnedMeshRenderer>();
            newModelSkinnedRenderer.rootBone = newRig;

            // After renaming, the new rig is the only child named metarig under the shared parent,
            // so lookups by that name find it.
            oldRig.name = "old-metarig";

            __instance.GetComponent<SpringManAI>().springNoises = new AudioClip[1];
            __instance.GetComponent<SpringManAI>().springNoises[0] = Plugin.Audio;
        }
    }
}
