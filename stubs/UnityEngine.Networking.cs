// Stand-in for Unity's web requests (not Unity itself): a request reads the local file it names;
// a file that does not start as a RIFF file gives no audio.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, DataProcessingError }

        internal string uri;

        public bool isDone { get; private set; }
        public Result result { get; private set; }

        public void SendWebRequest()
        {
            try
            {
                var bytes = File.ReadAllBytes(uri);
                result = bytes.AsSpan().StartsWith("RIFF"u8) ? Result.Success : Result.DataProcessingError;
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
            isDone = true;
        }

        // Holds no native memory here, so there is nothing to release.
        public void Dispose() { }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest { uri = uri };
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www) => www.result == UnityWebRequest.Result.Success ? new AudioClip() : null;
    }
}
