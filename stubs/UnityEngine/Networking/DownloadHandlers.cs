// Stand-in for Unity's UnityEngine.Networking download and upload handlers (engine stand-in): DownloadHandler,
// DownloadHandlerBuffer, DownloadHandlerTexture (PNG/JPEG decoded by Texture2D.LoadImage), DownloadHandlerFile
// (streams the body to a path), DownloadHandlerAssetBundle (the stand-in bundle format of AssetBundle),
// DownloadHandlerAudioClip (a silent clip whose length is read from the WAV or MPEG header),
// UploadHandler and UploadHandlerRaw; and the AudioType enum they take.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23,
        AUDIOQUEUE = 24
    }
}

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] bytes;

        public bool isDone { get; private set; }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }

        protected virtual byte[] GetData()
        {
            return bytes;
        }

        protected virtual string GetText()
        {
            byte[] d = GetData();
            // The body is always decoded as UTF-8 here, unlike Unity, which takes the charset from
            // the response's Content-Type header when that header names one.
            return d == null ? null : Encoding.UTF8.GetString(d);
        }

        // A handler that writes the body somewhere itself returns the stream (opened on the request's worker).
        internal virtual Stream OpenSink()
        {
            return null;
        }

        // Takes the finished body on the loop thread; returns an error text if the data cannot be used.
        internal virtual string Receive(byte[] body)
        {
            bytes = body ?? new byte[0];
            isDone = true;
            return null;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler?.text;
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;
        bool tried;

        public DownloadHandlerTexture()
        {
        }

        /// <summary>
        /// The readable flag is ignored in this stub, so the texture stays readable either way,
        /// unlike Unity, where passing false gives a texture whose pixels cannot be read back on
        /// the CPU.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture
        {
            get
            {
                if (!tried && isDone)
                {
                    tried = true;
                    var t = new Texture2D(2, 2);
                    if (bytes != null && t.LoadImage(bytes))
                        decoded = t;
                }
                return decoded;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerTexture)?.texture;
        }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        bool written;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        public bool removeFileOnAbort { get; set; }

        internal override Stream OpenSink()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            written = true;
            return File.Create(path);
        }

        internal override string Receive(byte[] body)
        {
            base.Receive(null);
            bytes = null;
            return null;
        }

        protected override byte[] GetData()
        {
            return null;
        }

        public override void Dispose()
        {
            if (removeFileOnAbort && written && !isDone && File.Exists(path))
                File.Delete(path);
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>
        /// Both arguments are ignored in this stub, so a nonzero crc never rejects a bundle that
        /// does not match it, unlike Unity, which checks the downloaded bundle against that CRC.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc)
        {
        }

        public AssetBundle assetBundle { get; private set; }

        internal override string Receive(byte[] body)
        {
            base.Receive(body);
            assetBundle = AssetBundle.Load(body, "memory");
            return assetBundle == null ? "Failed to decompress data for the AssetBundle" : null;
        }

        protected override byte[] GetData()
        {
            return null;
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;
        readonly AudioType type;
        AudioClip clip;
        bool tried;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            this.url = url;
            type = audioType;
        }

        public DownloadHandlerAudioClip(Uri uri, AudioType audioType) : this(uri.OriginalString, audioType)
        {
        }

        /// <summary>
        /// The stub stores streamAudio but never reads it, so the clip is built the same way
        /// whether or not streaming was asked for.
        /// </summary>
        public bool streamAudio { get; set; }

        public AudioClip audioClip
        {
            get
            {
                if (!tried && isDone)
                {
                    tried = true;
                    if (bytes != null && AudioHeader.Read(bytes, type, out int samples, out int channels, out int rate))
                    {
                        clip = AudioClip.Create(Path.GetFileNameWithoutExtension(url ?? ""), samples, channels, rate, false);
                    }
                }
                return clip;
            }
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
        }
    }

    // Reads the length of a WAV (RIFF header) or an MPEG layer III file (first frame header, constant bitrate).
    internal static class AudioHeader
    {
        static readonly int[] Mpeg1Rates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        static readonly int[] Mpeg2Rates = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
        static readonly int[] SampleRates = { 44100, 48000, 32000 };

        internal static bool Read(byte[] d, AudioType type, out int samples, out int channels, out int rate)
        {
            samples = channels = rate = 0;
            if (d.Length > 12 && Encoding.ASCII.GetString(d, 0, 4) == "RIFF" && Encoding.ASCII.GetString(d, 8, 4) == "WAVE")
                return ReadWav(d, out samples, out channels, out rate);
            if (type == AudioType.MPEG || type == AudioType.UNKNOWN)
                return ReadMpeg(d, out samples, out channels, out rate);
            // Any other type, such as OGGVORBIS, gives false here, so audioClip stays null in this
            // stub, whereas Unity decodes Ogg Vorbis and its other supported formats.
            return false;
        }

        static bool ReadWav(byte[] d, out int samples, out int channels, out int rate)
        {
            samples = channels = rate = 0;
            int blockAlign = 0;
            for (int p = 12; p + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, p, 4);
                int size = BitConverter.ToInt32(d, p + 4);
                if (id == "fmt " && p + 24 <= d.Length)
                {
                    channels = BitConverter.ToUInt16(d, p + 10);
                    rate = BitConverter.ToInt32(d, p + 12);
                    blockAlign = BitConverter.ToUInt16(d, p + 20);
                }
                else if (id == "data" && blockAlign > 0)
                {
                    samples = Math.Min(size, d.Length - p - 8) / blockAlign;
                    return channels > 0 && rate > 0;
                }
                if (size < 0)
                    break;
                p += 8 + size + (size & 1);
            }
            return false;
        }

        static bool ReadMpeg(byte[] d, out int samples, out int channels, out int rate)
        {
            samples = channels = rate = 0;
            int p = 0;
            if (d.Length > 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3')
                p = 10 + (d[6] << 21 | d[7] << 14 | d[8] << 7 | d[9]);
            for (; p + 4 <= d.Length; p++)
            {
                if (d[p] != 0xFF || (d[p + 1] & 0xE0) != 0xE0)
                    continue;
                int version = (d[p + 1] >> 3) & 3;
                int layer = (d[p + 1] >> 1) & 3;
                int bitrateIndex = d[p + 2] >> 4;
                int rateIndex = (d[p + 2] >> 2) & 3;
                if (version == 1 || layer != 1 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
                    continue;
                int kbps = (version == 3 ? Mpeg1Rates : Mpeg2Rates)[bitrateIndex];
                rate = SampleRates[rateIndex] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
                channels = (d[p + 3] >> 6) == 3 ? 1 : 2;
                double seconds = (d.Length - p) * 8.0 / (kbps * 1000.0);
                samples = (int)(seconds * rate);
                return true;
            }
            return false;
        }
    }

    public abstract class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data { get { return payload; } }
        public string contentType { get; set; } = "application/octet-stream";

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }
}
