// Stand-in for the Unity engine: WWW for file:// addresses only (done at once; nothing is dialled). Plain .NET, draws nothing.
using System.IO;

namespace UnityEngine
{
    public sealed class WWW
    {
        public string url { get; }
        public bool isDone { get { return true; } }
        public string error { get; }
        readonly byte[] m_Bytes;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : null;
            if (path == null) error = "Only file:// addresses are read here";
            else if (!File.Exists(path)) error = "Couldn't open file " + path;
            else m_Bytes = File.ReadAllBytes(path);
        }

        // A PNG gives a texture of its real size (from the IHDR chunk); anything else the small 8x8 one Unity gives.
        public Texture2D texture
        {
            get
            {
                byte[] b = m_Bytes;
                bool png = b != null && b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'
                    && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R';
                if (!png) return new Texture2D(8, 8);
                return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
            }
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        public void Dispose() { }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}
