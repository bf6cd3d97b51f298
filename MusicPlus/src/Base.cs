/*
 * Plugin entry point that, on startup, makes sure a config folder and two sound subfolders exist.
 * It loads every .wav file in each subfolder into a Unity audio clip, sorts the clips by file name
 * and then applies the Harmony patches. The static Instance exposes the two clip lists, so the
 * boombox and record player patches can pick from them at play time. Loading finishes before
 * patching because the patches read these lists, and an empty list makes each patch fall back to
 * the game's own audio.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using MusicPlus.Patches;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace MusicPlus
{
    [BepInPlugin(PluginInfos.GUID, PluginInfos.NAME, PluginInfos.VERSION)]
    [BepInProcess("Lethal Company.exe")]
    public class Base : BaseUnityPlugin
    {
        /// <summary>
        /// Set in Awake; the patches reach the loaded clip lists through it.
        /// </summary>
        private static Base _instance = null;
        private ManualLogSource _log = null;
        private string _configPath = string.Empty;
        private string _recordPlayerPath = string.Empty;
        private string _boomboxPath = string.Empty;
        /// <summary>
        /// These lists start empty rather than null, so the Add calls in Awake and the Count checks
        /// in the patches work even when no files are found.
        /// </summary>
        private List<AudioClip> _boomboxAudios = new List<AudioClip>();
        private List<AudioClip> _recordPlayerAudios = new List<AudioClip>();

        /// <summary>
        /// A single Harmony instance, keyed by the plugin GUID, is used for all three PatchAll
        /// calls.
        /// </summary>
        private static Harmony harmony = new Harmony(PluginInfos.GUID);

        public static Base Instance { get => _instance; private set => _instance = value; }
        public ManualLogSource Log { get => _log; private set => _log = value; }
        public string ConfigPath { get => _configPath; private set => _configPath = value; }
        public string RecordPlayerPath { get => _recordPlayerPath; private set => _recordPlayerPath = value; }
        public string BoomboxPath { get => _boomboxPath; private set => _boomboxPath = value; }
        public List<AudioClip> BoomboxAudios { get => _boomboxAudios; private set => _boomboxAudios = value; }
        public List<AudioClip> RecordPlayerAudios { get => _recordPlayerAudios; private set => _recordPlayerAudios = value; }

        private void Awake()
        {
            // Only the first Awake claims the instance; a later one leaves the earlier reference
            // in place.
            if (Instance == null)
                Instance = this;
            if (Log == null)
                Log = BepInEx.Logging.Logger.CreateLogSource(PluginInfos.GUID);
            if (ConfigPath.Equals(string.Empty))
                ConfigPath = Paths.ConfigPath;

            // The sound folders hang off the BepInEx config directory, e.g. a config root "/cfg"
            // with a '/' separator gives "/cfg/Record_Player_Sounds".
            if (RecordPlayerPath.Equals(string.Empty))
                RecordPlayerPath = $"{ConfigPath}{Path.DirectorySeparatorChar}Record_Player_Sounds";
            if (BoomboxPath.Equals(string.Empty))
                BoomboxPath = $"{ConfigPath}{Path.DirectorySeparatorChar}Boombox_Sounds";

            // The folders are created up front so that LoadAudios' GetFiles scans an existing
            // directory.
            if (!Directory.Exists(ConfigPath)) 
            {
                Directory.CreateDirectory(ConfigPath);
            }
            if (!Directory.Exists(RecordPlayerPath)) 
            {
                Directory.CreateDirectory(RecordPlayerPath);
            }
            if (!Directory.Exists(BoomboxPath)) 
            {
                Directory.CreateDirectory(BoomboxPath);
            }

            // LoadAudios returns null when a folder has no .wav files; the ?. below turns that
            // into a no-op and leaves the matching list empty.
            List<AudioClip> recordPlayerRawAudios = LoadAudios(RecordPlayerPath);
            List<AudioClip> boomboxRawAudios = LoadAudios(BoomboxPath);

            recordPlayerRawAudios?.ForEach(audio => {
                RecordPlayerAudios.Add(audio);
            });

            boomboxRawAudios?.ForEach(audio => {
                BoomboxAudios.Add(audio);
            });

            // The clip name is the file name, so "a.wav" sorts before "b.wav"; the patches still
            // pick a clip at random.
            RecordPlayerAudios = RecordPlayerAudios.OrderBy(a => a.name).ToList();
            BoomboxAudios = BoomboxAudios.OrderBy(a => a.name).ToList();

            Log.LogInfo(" Sorted record player audios: ");
            RecordPlayerAudios.ForEach(audio => { Log.LogInfo($" {audio.name}"); });

            // Patching comes last so both lists are filled before any patched game method can read
            // them.
            harmony.PatchAll(typeof(Base));
            harmony.PatchAll(typeof(BoomboxPatch));
            harmony.PatchAll(typeof(RecordPlayerPatch));
            Log.LogInfo(" Successfully awakened and everything is fine!");
        }

        private List<AudioClip> LoadAudios(string path) 
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            Log.LogInfo($" Start loading audios from: {path}");
            // Only .wav files directly in the folder match; subfolders and other formats are
            // ignored.
            FileInfo[] fInfos = dir.GetFiles("*.wav");

            if (fInfos.Length == 0) 
            {
                Log.LogInfo($"No audio file found!");
                return null;
            }
            Log.LogInfo($"{fInfos.Length} audio file found!");

            List<AudioClip> audioClips = new List<AudioClip>();

            foreach (FileInfo fInfo in fInfos) 
            {
                using UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip($"{path}{Path.DirectorySeparatorChar}{fInfo.Name}", AudioType.WAV);
                // Unity's multimedia loader reads the local file, and the loop below polls every
                // 100 ms, so Awake blocks until each file finishes, one file at a time.
                www.SendWebRequest();

                while (!www.isDone) 
                {
                    System.Threading.Thread.Sleep(100);
                }

                // A file that fails to load, whatever the error, is skipped, so only loaded clips
                // reach GetContent below.
                if (www.result != UnityWebRequest.Result.Success)
                {
                    continue;
                }

                AudioClip clip = DownloadHandlerAudioClip.GetContent(www);
                // The clip is named after its file, e.g. "song.wav", which the sorting and logging
                // then use.
                clip.name = fInfo.Name;

                audioClips.Add(clip);
            }

            // This count is lower than the number of files found when some of them failed to load.
            Log.LogInfo($"{audioClips.Count} audio file loaded!");

            return audioClips;
        }
    }

    /// <summary>
    /// These constants feed the BepInPlugin attribute and the Harmony id.
    /// </summary>
    public static class PluginInfos
    {
        public const string GUID = "CALNOREX.MusicPlus";
        public const string NAME = "Music Plus";
        public const string VERSION = "1.0.0.0";
    }
}
