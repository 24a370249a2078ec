// Stand-in for Unity's textures and PlayerPrefs. A texture read from the screen is blank (there is
// no renderer), and EncodeToPNG writes a real PNG of it. PlayerPrefs live in a text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 }

    public class Texture
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        /// <summary>
        /// Unlike Unity, format, mipChain and linear are ignored: every texture holds three bytes a
        /// pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>The screen is blank, so the pixels stay black.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream rows = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                rows.WriteByte(0);
                rows.Write(pixels, y * width * 3, width * 3);
            }
            MemoryStream zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x01);
            using (DeflateStream deflate = new DeflateStream(zlib, CompressionMode.Compress, true)) rows.WriteTo(deflate);
            uint a = 1, b = 0;
            foreach (byte x in rows.ToArray())
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            WriteBigEndian(zlib, b << 16 | a);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            MemoryStream header = new MemoryStream();
            WriteBigEndian(header, (uint)width);
            WriteBigEndian(header, (uint)height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", zlib.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            WriteBigEndian(png, (uint)data.Length);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            png.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteBigEndian(png, ~crc);
        }

        static void WriteBigEndian(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>Not Unity's: the file the settings are kept in, one "key value" a line.</summary>
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] kv = line.Split(new[] { ' ' }, 2);
                            if (kv.Length == 2) values[kv[0]] = kv[1];
                        }
                }
                return values;
            }
        }

        /// <summary>Not Unity's: forgets what was read, so the next read loads the file anew.</summary>
        public static void Reload() { values = null; }

        public static float GetFloat(string key, float defaultValue)
        {
            string v;
            // Unity returns defaultValue when the key was stored as a string. This stub parses
            // whatever text is stored and throws a FormatException if it is not a number.
            return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + " " + kv.Value);
            // Unity writes PlayerPrefs to disk on PlayerPrefs.Save or on quitting; this stub
            // rewrites the whole file on every set.
            File.WriteAllLines(path, lines.ToArray());
        }
    }
}
