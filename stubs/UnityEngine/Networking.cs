// Stand-in for UnityEngine.Networking: local files only, an audio clip is a blank clip named after its file.
using System.IO;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, OGGVORBIS = 14, WAV = 20, MPEG = 13 }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        internal string url;
        public string error { get; internal set; }
        public bool isNetworkError => error != null;
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The url is taken as a local file path; no request is sent and the operation finishes
            // at once.
            if (!File.Exists(url)) error = "Cannot connect to destination host";
            var op = new UnityWebRequestAsyncOperation();
            op.Finish();
            return op;
        }
    }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest { url = uri };
    }
    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www) => new AudioClip { name = Path.GetFileNameWithoutExtension(www.url) };
    }
}
