// Stand-in for Unity's web requests (not Unity itself): a request reads the local file it names.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError }

        internal string uri;

        public bool isDone { get; private set; }
        public Result result { get; private set; }

        public void SendWebRequest()
        {
            try
            {
                File.ReadAllBytes(uri);
                result = Result.Success;
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
            isDone = true;
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest { uri = uri };
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www) => new AudioClip();
    }
}
