/*
 * BepInEx loads this class as the plugin entry point; when Unity calls Awake, it applies only the
 * mouse rebinding patch under the plugin identifier.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using MouseBind.Patches;

namespace MouseBind
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        private void Awake()
        {
            new Harmony(MyPluginInfo.PLUGIN_GUID).PatchAll(typeof(AllowMouseBindings));
        }
    }
}
