// Stand-in for the Unity engine: ScreenCapture (nothing is drawn, so the capture is a blank black PNG of the screen's size). Plain .NET.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        // A relative name is taken under persistentDataPath, as on mobile.
        public static void CaptureScreenshot(string filename)
        {
            // Unlike Unity, which captures the rendered frame at the end of the current frame,
            // this stub writes the file at once.
            int width = Screen.width, height = Screen.height;
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];  // filter byte 0, then black RGB
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            using (BinaryWriter png = new BinaryWriter(File.Create(Path.Combine(Application.persistentDataPath, filename))))
            {
                png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
                byte[] header = new byte[13];
                BigEndian(header, 0, width);
                BigEndian(header, 4, height);
                header[8] = 8;  // bit depth
                header[9] = 2;  // truecolour
                Chunk(png, "IHDR", header);
                Chunk(png, "IDAT", pixels.ToArray());
                Chunk(png, "IEND", new byte[0]);
            }
        }

        static void Chunk(BinaryWriter png, string type, byte[] data)
        {
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
            data.CopyTo(typeAndData, 4);
            byte[] number = new byte[4];
            BigEndian(number, 0, data.Length);
            png.Write(number);
            png.Write(typeAndData);
            BigEndian(number, 0, (int)Crc32(typeAndData));
            png.Write(number);
        }

        static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void BigEndian(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24); b[at + 1] = (byte)(value >> 16); b[at + 2] = (byte)(value >> 8); b[at + 3] = (byte)value;
        }
    }
}
