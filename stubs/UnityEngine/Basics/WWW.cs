// Stand-in for the Unity engine: WWW; there is no network, so every request is done at once, with an error unless its
// URL is a file: URL of a file on this machine; a PNG file's texture takes the size in its header (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        private readonly string m_Url;
        private readonly byte[] m_Bytes;

        public WWW(string url)
        {
            m_Url = url;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath))
                m_Bytes = File.ReadAllBytes(uri.LocalPath);
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return true; } }
        public string error { get { return m_Bytes != null ? null : "no network"; } }

        public Texture2D texture
        {
            get
            {
                if (m_Bytes == null || m_Bytes.Length < 24 || m_Bytes[1] != 'P' || m_Bytes[2] != 'N' || m_Bytes[3] != 'G')
                    return null;
                return new Texture2D(BigEndian(m_Bytes, 16), BigEndian(m_Bytes, 20));
            }
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
