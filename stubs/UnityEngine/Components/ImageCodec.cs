// Helper of the texture stand-in (engine stand-in): real PNG encoding and decoding (zlib through
// System.IO.Compression, CRC-32, the five row filters) and a baseline JPEG encoder for Texture2D.
// Rows are stored bottom-up as Unity does and written top-down as the file formats want.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class ImageCodec
    {
        static uint[] s_Crc;

        static uint Crc(byte[] data, int offset, int count)
        {
            if (s_Crc == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_Crc = t;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
                crc = s_Crc[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static void WriteBE(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            var buf = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 0);
            Array.Copy(data, 0, buf, 4, data.Length);
            s.Write(buf, 0, buf.Length);
            WriteBE(s, Crc(buf, 0, buf.Length));
        }

        public static byte[] EncodePng(Color32[] px, int w, int h, bool alpha)
        {
            int bpp = alpha ? 4 : 3;
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    var c = px[y * w + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    if (alpha)
                        raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                raw.WriteTo(zs);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)w);
            WriteBE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, (byte)(bpp == 4 ? 6 : 2), 0, 0, 0 }, 0, 5);
            Chunk(o, "IHDR", ihdr.ToArray());
            Chunk(o, "IDAT", z.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        static int BE(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];

        public static bool DecodePng(byte[] d, out int w, out int h, out Color32[] px)
        {
            w = h = 0;
            px = null;
            if (d == null || d.Length < 33 || d[0] != 137 || d[1] != 80 || d[2] != 78 || d[3] != 71)
                return false;
            int depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            for (int p = 8; p + 8 <= d.Length;)
            {
                int len = BE(d, p);
                string t = Encoding.ASCII.GetString(d, p + 4, 4);
                int at = p + 8;
                if (len < 0 || at + len > d.Length)
                    return false;
                if (t == "IHDR")
                {
                    w = BE(d, at);
                    h = BE(d, at + 4);
                    depth = d[at + 8];
                    type = d[at + 9];
                    interlace = d[at + 12];
                }
                else if (t == "PLTE")
                    palette = d.AsSpan(at, len).ToArray();
                else if (t == "tRNS")
                    trns = d.AsSpan(at, len).ToArray();
                else if (t == "IDAT")
                    idat.Write(d, at, len);
                else if (t == "IEND")
                    break;
                p = at + len + 4;
            }
            // Interlaced PNGs are refused here and the decode returns false, whereas Unity's image
            // loading decodes interlaced PNGs.
            if (w <= 0 || h <= 0 || interlace != 0 || (depth != 8 && depth != 16) && type != 3 && type != 0)
                return false;
            int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (channels == 0)
                return false;
            int bitsPerPixel = channels * depth;
            int stride = (w * bitsPerPixel + 7) / 8;
            int bpp = Math.Max(1, bitsPerPixel / 8);
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
                zs.CopyTo(raw);
            var data = raw.ToArray();
            if (data.Length < (stride + 1) * h)
                return false;
            var prev = new byte[stride];
            var cur = new byte[stride];
            px = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int f = data[y * (stride + 1)];
                Array.Copy(data, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int add = f switch
                    {
                        1 => a,
                        2 => b,
                        3 => (a + b) / 2,
                        4 => Paeth(a, b, c),
                        _ => 0
                    };
                    cur[i] = (byte)(cur[i] + add);
                }
                int row = h - 1 - y;
                for (int x = 0; x < w; x++)
                    px[row * w + x] = Pixel(cur, x, type, depth, channels, palette, trns);
                var tmp = prev;
                prev = cur;
                cur = tmp;
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static byte Sample(byte[] row, int index, int depth)
        {
            if (depth == 8)
                return row[index];
            if (depth == 16)
                return row[index * 2];
            int perByte = 8 / depth;
            int v = (row[index / perByte] >> (8 - depth * (index % perByte + 1))) & ((1 << depth) - 1);
            return (byte)v;
        }

        static Color32 Pixel(byte[] row, int x, int type, int depth, int ch, byte[] pal, byte[] trns)
        {
            if (type == 3)
            {
                int i = Sample(row, x, depth);
                byte a = trns != null && i < trns.Length ? trns[i] : (byte)255;
                return pal != null && i * 3 + 2 < pal.Length ? new Color32(pal[i * 3], pal[i * 3 + 1], pal[i * 3 + 2], a) : new Color32(0, 0, 0, a);
            }
            byte s0 = Sample(row, x * ch, depth);
            if (type == 0)
            {
                byte g = depth < 8 ? (byte)(s0 * 255 / ((1 << depth) - 1)) : s0;
                return new Color32(g, g, g, 255);
            }
            if (type == 4)
                return new Color32(s0, s0, s0, Sample(row, x * ch + 1, depth));
            byte alpha = type == 6 ? Sample(row, x * ch + 3, depth) : (byte)255;
            return new Color32(s0, Sample(row, x * ch + 1, depth), Sample(row, x * ch + 2, depth), alpha);
        }

        public static bool JpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            for (int p = 2; p + 9 < d.Length;)
            {
                if (d[p] != 0xFF)
                    return false;
                int m = d[p + 1];
                int len = (d[p + 2] << 8) | d[p + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = (d[p + 5] << 8) | d[p + 6];
                    w = (d[p + 7] << 8) | d[p + 8];
                    return w > 0 && h > 0;
                }
                p += 2 + len;
            }
            return false;
        }

        // Baseline JPEG, YCbCr 4:4:4, one quantisation table scaled from the quality, and Huffman tables
        // that give every DC category a 4-bit code and every AC run/size symbol an 8-bit code.
        public static byte[] EncodeJpeg(Color32[] px, int w, int h, int quality)
        {
            quality = Math.Clamp(quality, 1, 100);
            int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
            var zig = new int[64];
            for (int i = 0, s = 0; s < 15; s++)
                for (int k = 0; k <= s; k++)
                {
                    int r = (s & 1) == 0 ? s - k : k, c = s - r;
                    if (r < 8 && c < 8)
                        zig[i++] = r * 8 + c;
                }
            var q = new int[64];
            for (int i = 0; i < 64; i++)
                q[i] = Math.Clamp(((8 + 3 * (i / 8 + i % 8)) * scale + 50) / 100, 1, 255);
            var acSyms = new byte[162];
            acSyms[0] = 0x00;
            acSyms[1] = 0xF0;
            for (int r = 0, n = 2; r < 16; r++)
                for (int s = 1; s <= 10; s++)
                    acSyms[n++] = (byte)(r << 4 | s);
            var acCode = new int[256];
            for (int i = 0; i < 162; i++)
                acCode[acSyms[i]] = i;

            var o = new MemoryStream();
            void Marker(int m, byte[] body)
            {
                o.WriteByte(0xFF);
                o.WriteByte((byte)m);
                o.WriteByte((byte)((body.Length + 2) >> 8));
                o.WriteByte((byte)(body.Length + 2));
                o.Write(body, 0, body.Length);
            }
            o.WriteByte(0xFF);
            o.WriteByte(0xD8);
            Marker(0xE0, new byte[] { 0x4A, 0x46, 0x49, 0x46, 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
            var dqt = new byte[65];
            for (int i = 0; i < 64; i++)
                dqt[1 + i] = (byte)q[zig[i]];
            Marker(0xDB, dqt);
            Marker(0xC0, new byte[] { 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
            var dht = new MemoryStream();
            dht.WriteByte(0x00);
            for (int i = 1; i <= 16; i++)
                dht.WriteByte((byte)(i == 4 ? 12 : 0));
            for (int i = 0; i < 12; i++)
                dht.WriteByte((byte)i);
            dht.WriteByte(0x10);
            for (int i = 1; i <= 16; i++)
                dht.WriteByte((byte)(i == 8 ? 162 : 0));
            dht.Write(acSyms, 0, 162);
            Marker(0xC4, dht.ToArray());
            Marker(0xDA, new byte[] { 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0 });

            int bitBuf = 0, bitCount = 0;
            void Bits(int value, int count)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    bitBuf = (bitBuf << 1) | ((value >> i) & 1);
                    if (++bitCount == 8)
                    {
                        o.WriteByte((byte)bitBuf);
                        if (bitBuf == 0xFF)
                            o.WriteByte(0);
                        bitBuf = bitCount = 0;
                    }
                }
            }
            int Category(int v)
            {
                v = Math.Abs(v);
                int n = 0;
                while (v > 0)
                {
                    n++;
                    v >>= 1;
                }
                return n;
            }
            void Value(int v, int size)
            {
                if (size > 0)
                    Bits(v < 0 ? v + (1 << size) - 1 : v, size);
            }

            var cos = new double[64];
            for (int x = 0; x < 8; x++)
                for (int u = 0; u < 8; u++)
                    cos[x * 8 + u] = Math.Cos((2 * x + 1) * u * Math.PI / 16);
            var block = new double[64];
            var rows = new double[64];
            var coef = new int[64];
            var pred = new int[3];
            for (int by = 0; by < h; by += 8)
                for (int bx = 0; bx < w; bx += 8)
                    for (int comp = 0; comp < 3; comp++)
                    {
                        for (int y = 0; y < 8; y++)
                            for (int x = 0; x < 8; x++)
                            {
                                int sx = Math.Min(bx + x, w - 1), sy = Math.Min(by + y, h - 1);
                                var c = px[(h - 1 - sy) * w + sx];
                                double v = comp == 0 ? 0.299 * c.r + 0.587 * c.g + 0.114 * c.b
                                    : comp == 1 ? -0.168736 * c.r - 0.331264 * c.g + 0.5 * c.b + 128
                                    : 0.5 * c.r - 0.418688 * c.g - 0.081312 * c.b + 128;
                                block[y * 8 + x] = v - 128;
                            }
                        for (int v = 0; v < 8; v++)
                            for (int x = 0; x < 8; x++)
                            {
                                double sum = 0;
                                for (int y = 0; y < 8; y++)
                                    sum += block[y * 8 + x] * cos[y * 8 + v];
                                rows[v * 8 + x] = sum;
                            }
                        for (int v = 0; v < 8; v++)
                            for (int u = 0; u < 8; u++)
                            {
                                double sum = 0;
                                for (int x = 0; x < 8; x++)
                                    sum += rows[v * 8 + x] * cos[x * 8 + u];
                                double cu = u == 0 ? Math.Sqrt(0.5) : 1, cv = v == 0 ? Math.Sqrt(0.5) : 1;
                                coef[v * 8 + u] = (int)Math.Round(0.25 * cu * cv * sum / q[v * 8 + u]);
                            }
                        int dc = coef[zig[0]], diff = dc - pred[comp];
                        pred[comp] = dc;
                        int cat = Category(diff);
                        Bits(cat, 4);
                        Value(diff, cat);
                        int run = 0;
                        for (int i = 1; i < 64; i++)
                        {
                            int a = coef[zig[i]];
                            if (a == 0)
                            {
                                run++;
                                continue;
                            }
                            while (run > 15)
                            {
                                Bits(acCode[0xF0], 8);
                                run -= 16;
                            }
                            int s = Math.Min(Category(a), 10);
                            Bits(acCode[run << 4 | s], 8);
                            Value(a, s);
                            run = 0;
                        }
                        if (run > 0)
                            Bits(acCode[0x00], 8);
                    }
            if (bitCount > 0)
                Bits(0x7F, 8 - bitCount);
            o.WriteByte(0xFF);
            o.WriteByte(0xD9);
            return o.ToArray();
        }
    }
}
