/*
 * Encodes an RGBA pixel buffer as a minimal PNG. Write first compresses all rows into memory, then
 * writes the signature and three chunks. WriteChunk frames each chunk with a big-endian length and
 * a CRC-32 taken from a table that is built once when the type loads.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Writes 8-bit RGBA pixels as a PNG file: IHDR, one zlib IDAT with filter 0 rows, IEND.
    /// </summary>
    internal static class PngWriter
    {
        private static readonly uint[] CrcTable = CreateCrcTable();

        /// <summary>
        /// Writes <paramref name="rgba"/> (4 bytes per pixel, rows top first) to <paramref name="file"/>.
        /// </summary>
        public static void Write(string file, int width, int height, byte[] rgba)
        {
            // This is the IHDR body: width, height, bit depth 8 and colour type 6 (RGBA). The
            // compression, filter and interlace bytes stay zero.
            var header = new byte[13];
            WriteUInt32(header, 0, (uint) width);
            WriteUInt32(header, 4, (uint) height);
            header[8] = 8;
            header[9] = 6;

            var compressed = new MemoryStream();
            // leaveOpen keeps the memory stream usable after the zlib stream is disposed.
            // Disposing the zlib stream flushes its last block, so ToArray runs only after the
            // using block ends.
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                for (int row = 0; row < height; row++)
                {
                    // Each row starts with its filter type byte, and type 0 stores the row
                    // unchanged. rgba must hold at least width * height * 4 bytes.
                    zlib.WriteByte(0);
                    zlib.Write(rgba, row * width * 4, width * 4);
                }
            }

            using (var stream = File.Create(file))
            {
                stream.Write(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G', 0x0D, 0x0A, 0x1A, 0x0A });
                WriteChunk(stream, "IHDR", header);
                WriteChunk(stream, "IDAT", compressed.ToArray());
                WriteChunk(stream, "IEND", Array.Empty<byte>());
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            // The length, type and CRC fields take 4 bytes each around the data. The length counts
            // only the data, so the empty IEND chunk is 12 bytes long and stores a length of 0.
            var chunk = new byte[data.Length + 12];
            WriteUInt32(chunk, 0, (uint) data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            // The CRC covers the type and the data, not the length.
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc = CrcTable[(crc ^ chunk[i]) & 0xFF] ^ (crc >> 8);
            }
            WriteUInt32(chunk, chunk.Length - 4, crc ^ 0xFFFFFFFF);
            stream.Write(chunk);
        }

        /// <summary>
        /// Values are written big-endian: 0x0000020A becomes the bytes 00 00 02 0A.
        /// </summary>
        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte) (value >> 24);
            buffer[offset + 1] = (byte) (value >> 16);
            buffer[offset + 2] = (byte) (value >> 8);
            buffer[offset + 3] = (byte) value;
        }

        private static uint[] CreateCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    // Each table entry takes eight steps of the reflected CRC-32 that PNG uses.
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
