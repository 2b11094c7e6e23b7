// Stand-in for the server's captcha picture: the digits drawn in a 3x5 pixel font, scaled up, with
// a little noise, encoded as an 8-bit grey PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Server
{
    public static class CaptchaImage
    {
        // One row of 3 bits per line, 5 lines per digit.
        static readonly string[] Font = { "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
                                          "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111" };
        const int Scale = 4, Cell = 4 * Scale;

        public static byte[] Png(string digits)
        {
            int w = digits.Length * Cell + Scale * 2, h = 5 * Scale + Scale * 2;
            var px = new byte[w * h];
            var rnd = new Random(digits.GetHashCode());
            for (int i = 0; i < px.Length; i++) px[i] = (byte)(225 + rnd.Next(30));
            for (int d = 0; d < digits.Length; d++)
            {
                var glyph = char.IsDigit(digits[d]) ? Font[digits[d] - '0'] : "000000000000000";
                for (int gy = 0; gy < 5; gy++)
                for (int gx = 0; gx < 3; gx++)
                {
                    if (glyph[gy * 3 + gx] != '1') continue;
                    for (int y = 0; y < Scale; y++)
                    for (int x = 0; x < Scale; x++)
                        px[(Scale + gy * Scale + y) * w + Scale + d * Cell + gx * Scale + x] = (byte)rnd.Next(60);
                }
            }
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++)
            {
                raw.WriteByte(0);
                raw.Write(px, y * w, w);
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w);
            BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
