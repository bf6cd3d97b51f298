/*
 * Registers the plugin, applies each Harmony patch in this assembly, then loads the endo prefab
 * and sound from a bundle into static fields that the patch reads.
 */
using System.IO;
using System.Reflection;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace FNaFEndoCoilhead
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        public static GameObject Visuals;
        public static AudioClip Audio;

        void Awake()
        {
            Logger.LogInfo($"Plugin {MyPluginInfo.PLUGIN_GUID} is loaded!");
            Harmony.CreateAndPatchAll(Assembly.GetExecutingAssembly());

            // The bundle is expected in the same folder as the plugin's assembly file.
            var assetPath = Path.Combine(Path.GetDirectoryName(Info.Location), "endo.bundle");
            var bundle = AssetBundle.LoadFromFile(assetPath);
            Visuals = bundle.LoadAsset<GameObject>("assets/prefabs/endo.prefab");
            Audio = bundle.LoadAsset<AudioClip>("assets/prefabs/audio.wav");

            // Passing true includes inactive children, so every renderer in the prefab, and in
            // each copy made from it, draws on the Enemies layer.
            foreach(var renderer in Visuals.GetComponentsInChildren<Renderer>(true))
            {
                renderer.gameObject.layer = LayerMask.NameToLayer("Enemies");
            }
        }
    }
}
