namespace FreddyBracken
{
    // This own static class stores variables relevant to the Plugin
    public static class MyPluginInfo
    {
        //Plugin details
        public const string PLUGIN_GUID = "FreddyBracken";
        public const string PLUGIN_NAME = "FreddyBracken";
        /// <summary>
        /// BepInEx reads this version through the BepInPlugin attribute on Plugin.
        /// </summary>
        public const string PLUGIN_VERSION = "1.0.2";
    }
}
