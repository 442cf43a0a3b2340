// Part of the stand-in for UnityEngine's textures (Unity is not available here): a small PNG writer and reader
// for Texture2D.EncodeToPNG / LoadImage. It writes 8-bit RGBA; it reads 8-bit non-interlaced grey, grey+alpha,
// RGB and RGBA images with any of the five row filters.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Encodes a bottom-row-first Color array as a PNG whose rows are all unfiltered inside one
    /// IDAT chunk. Decoding walks the chunks and checks each CRC, joins the IDAT data, inflates it,
    /// undoes each row's filter against the row above, then flips the rows back to bottom first.
    /// Only PNG data is accepted here, whereas Unity's LoadImage also reads JPEG.
    /// </summary>
    internal static class Png
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly uint[] CrcTable = MakeCrcTable();

        // `pixels` run left to right, bottom row first (Unity's order); a PNG stores the top row first.
        internal static byte[] Encode(int width, int height, Color[] pixels)
        {
            var raw = new byte[height * (1 + width * 4)];
            int p = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[p++] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[row * width + x];
                    raw[p++] = ToByte(c.r);
                    raw[p++] = ToByte(c.g);
                    raw[p++] = ToByte(c.b);
                    raw[p++] = ToByte(c.a);
                }
            }

            var header = new byte[13];
            WriteUInt(header, 0, (uint)width);
            WriteUInt(header, 4, (uint)height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // colour type: RGBA
            // compression, filter method and interlace stay 0

            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true)) z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        internal static bool TryDecode(byte[] data, out int width, out int height, out Color[] pixels)
        {
            width = height = 0;
            pixels = null;
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;

            int colourType = -1, bitDepth = 0, interlace = 0;
            var idat = new MemoryStream();
            int pos = 8;
            while (pos + 12 <= data.Length)
            {
                int length = (int)ReadUInt(data, pos);
                if (length < 0 || (long)pos + 12 + length > data.Length) return false;
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                if (Crc(data, pos + 4, length + 4) != ReadUInt(data, pos + 8 + length)) return false;
                if (type == "IHDR")
                {
                    width = (int)ReadUInt(data, pos + 8);
                    height = (int)ReadUInt(data, pos + 12);
                    bitDepth = data[pos + 16];
                    colourType = data[pos + 17];
                    interlace = data[pos + 20];
                }
                else if (type == "IDAT") idat.Write(data, pos + 8, length);
                else if (type == "IEND") break;
                pos += 12 + length;
            }

            int channels = colourType switch { 0 => 1, 2 => 3, 4 => 2, 6 => 4, _ => 0 };
            if (channels == 0 || bitDepth != 8 || interlace != 0 || width <= 0 || height <= 0) return false;

            int stride = width * channels;
            var raw = new byte[height * (stride + 1)];
            try
            {
                idat.Position = 0;
                using var z = new ZLibStream(idat, CompressionMode.Decompress);
                int read = 0, n;
                while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
                if (read < raw.Length) return false;
            }
            catch (InvalidDataException) { return false; }

            var rows = new byte[height][];
            for (int row = 0; row < height; row++)
            {
                var line = new byte[stride];
                Array.Copy(raw, row * (stride + 1) + 1, line, 0, stride);
                byte[] above = row > 0 ? rows[row - 1] : new byte[stride];
                if (!Unfilter(raw[row * (stride + 1)], line, above, channels)) return false;
                rows[row] = line;
            }

            pixels = new Color[width * height];
            for (int row = 0; row < height; row++)
            {
                byte[] line = rows[row];
                int target = (height - 1 - row) * width;
                for (int x = 0; x < width; x++)
                {
                    int i = x * channels;
                    float r, g, b, a = 1f;
                    if (channels <= 2) { r = g = b = line[i] / 255f; if (channels == 2) a = line[i + 1] / 255f; }
                    else { r = line[i] / 255f; g = line[i + 1] / 255f; b = line[i + 2] / 255f; if (channels == 4) a = line[i + 3] / 255f; }
                    pixels[target + x] = new Color(r, g, b, a);
                }
            }
            return true;
        }

        // Undoes a row filter in place; `bpp` is the bytes per pixel.
        private static bool Unfilter(byte filter, byte[] line, byte[] above, int bpp)
        {
            for (int i = 0; i < line.Length; i++)
            {
                int left = i >= bpp ? line[i - bpp] : 0;
                int up = above[i];
                int upLeft = i >= bpp ? above[i - bpp] : 0;
                int add;
                switch (filter)
                {
                    case 0: add = 0; break;
                    case 1: add = left; break;
                    case 2: add = up; break;
                    case 3: add = (left + up) / 2; break;
                    case 4: add = Paeth(left, up, upLeft); break;
                    default: return false;
                }
                line[i] = (byte)(line[i] + add);
            }
            return true;
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        private static byte ToByte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteUInt(head, 0, (uint)body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            var crcInput = new byte[4 + body.Length];
            Array.Copy(head, 4, crcInput, 0, 4);
            Array.Copy(body, 0, crcInput, 4, body.Length);
            var tail = new byte[4];
            WriteUInt(tail, 0, Crc(crcInput, 0, crcInput.Length));
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            s.Write(tail, 0, 4);
        }

        // CRC-32 as PNG defines it (polynomial 0xEDB88320, reflected, starting and ending with all bits flipped).
        private static uint Crc(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) c = CrcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        private static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        private static void WriteUInt(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static uint ReadUInt(byte[] b, int at) =>
            (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
    }
}
