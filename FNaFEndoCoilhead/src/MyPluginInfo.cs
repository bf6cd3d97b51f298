/*
 * Holds the plugin's identifier, display name and version as compile-time constants.
 */
namespace FNaFEndoCoilhead
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "FNaFEndoCoilhead";
        public const string PLUGIN_NAME = "FNaFEndoCoilhead";
        public const string PLUGIN_VERSION = "1.0.1";
    }
}
