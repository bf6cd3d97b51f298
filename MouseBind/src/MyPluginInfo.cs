/*
 * Identifier, name and version constants used to register the plugin and its patch.
 */
namespace MouseBind
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "MouseBind";
        public const string PLUGIN_NAME = "MouseBind";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
