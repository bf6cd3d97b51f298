/*
 * Loads the replacement model and two sound clips from an asset bundle beside the plugin file,
 * then applies the patches that use them. The assets are stored in static fields that
 * FlowermanPatch reads.
 */
using BepInEx;
using HarmonyLib;
using System.IO;
using UnityEngine;
using System.Reflection;


namespace FreddyBracken
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        public static GameObject Visuals;
        public static AudioClip NeckCrackAudio;
        public static AudioClip AngeredAudio;

        private void Awake()
        {
            Logger.LogInfo($"Plugin FreddyBracken is loaded!");
            // Patching happens before assets load, and the patch returns early while Visuals is
            // null.
            Harmony.CreateAndPatchAll(Assembly.GetExecutingAssembly());

            string pluginDir = Path.GetDirectoryName(Info.Location);
            string bundlePath = Path.Combine(pluginDir, "freddy.bundle");
            AssetBundle bundle = AssetBundle.LoadFromFile(bundlePath);
            
            Visuals = bundle.LoadAsset<GameObject>("assets/prefabs/freddy.prefab");
            
            NeckCrackAudio = bundle.LoadAsset<AudioClip>("assets/prefabs/freddycrackneck.wav");
            AngeredAudio = bundle.LoadAsset<AudioClip>("assets/prefabs/freddyangered.wav");

            Renderer[] allRenderers = Visuals.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer renderer in allRenderers)
            {
                // The layer goes on each renderer, including inactive ones, so the copied model
                // draws on the same layer as other enemies.
                renderer.gameObject.layer = LayerMask.NameToLayer("Enemies");
            }
        }
    }
}
