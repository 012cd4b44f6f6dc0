/*
 * Builds a layered image file in memory as big-endian fields: a header, empty color-mode and
 * resource sections, a layer-and-mask section and a blank composite image. Layer records and
 * channel data go to separate streams, so each record can list its channel lengths. The layer info
 * then holds the layer count, all records, and then all channel data in record order. Records run
 * from bottom to top, and the group is a closing divider record (section type 3) before its layers
 * and an opening record (type 1) after them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Jaldanex.Guide.Tests.Photoshop
{
    /// <summary>
    /// Writes a small layered image file (canvas 8 x 6): a bottom layer "Blue" (RLE, with alpha)
    /// at (4, 0) 3 x 2, and a group "Group" holding "Red" (raw) at (1, 1) 2 x 2.
    /// </summary>
    internal static class TestPsd
    {
        public static void Write(string file)
        {
            var records = new MemoryStream();
            var channels = new MemoryStream();
            // Bounds are top, left, bottom, right; channel id -1 is the transparency mask.
            Layer(records, channels, "Blue", 0, 4, 2, 7, 0, new[] { (0, Rle(3, 2, 10)), (1, Rle(3, 2, 20)), (2, Rle(3, 2, 255)), (-1, Rle(3, 2, 128)) });
            // The divider and group records have empty bounds and one empty raw channel.
            Layer(records, channels, "</Layer group>", 0, 0, 0, 0, 3, new[] { (0, Raw(0)) });
            Layer(records, channels, "Red", 1, 1, 3, 3, 0, new[] { (0, Raw(4, 255)), (1, Raw(4, 0)), (2, Raw(4, 0)) });
            Layer(records, channels, "Group", 0, 0, 0, 0, 1, new[] { (0, Raw(0)) });

            var layerInfo = new MemoryStream();
            // Layer count, in 2 bytes.
            Int(layerInfo, 4, 2);
            records.WriteTo(layerInfo);
            channels.WriteTo(layerInfo);
            var file_ = new MemoryStream();
            file_.Write(Encoding.ASCII.GetBytes("8BPS"));
            // Version 1, 6 reserved bytes, 3 channels, height 6, width 8, depth 8 and color mode 3
            // (RGB), then the empty color-mode and resource sections.
            Int(file_, 1, 2);
            file_.Write(new byte[6]);
            Int(file_, 3, 2);
            Int(file_, 6, 4);
            Int(file_, 8, 4);
            Int(file_, 8, 2);
            Int(file_, 3, 2);
            Int(file_, 0, 4);
            Int(file_, 0, 4);
            // The section length covers the 4-byte layer-info length and the 4-byte global mask
            // length written after the layer info, hence + 8.
            Int(file_, layerInfo.Length + 8, 4);
            Int(file_, layerInfo.Length, 4);
            layerInfo.WriteTo(file_);
            Int(file_, 0, 4);
            // Compression 0 for the composite, followed by 3 channels of 8 x 6 zero bytes.
            Int(file_, 0, 2);
            file_.Write(new byte[3 * 8 * 6]);
            File.WriteAllBytes(file, file_.ToArray());
        }

        private static void Layer(Stream records, Stream channels, string name, int top, int left, int bottom, int right, int section, (int Id, byte[] Data)[] data)
        {
            foreach (var v in new[] { top, left, bottom, right })
            {
                Int(records, v, 4);
            }
            Int(records, data.Length, 2);
            foreach (var channel in data)
            {
                Int(records, channel.Id, 2);
                Int(records, channel.Data.Length, 4);
                channels.Write(channel.Data);
            }
            // Blend signature and key, then opacity 255, clipping, flags and filler.
            records.Write(Encoding.ASCII.GetBytes("8BIMnorm"));
            records.Write(new byte[] { 255, 0, 0, 0 });
            var extra = new MemoryStream();
            // Empty layer mask and blending-ranges blocks.
            Int(extra, 0, 4);
            Int(extra, 0, 4);
            // A Pascal name padded to a multiple of 4 including its length byte: "Blue" takes 1 +
            // 4 = 5 bytes, padded to 8, and "Red" takes exactly 4.
            var pascal = new List<byte> { (byte) name.Length };
            pascal.AddRange(Encoding.ASCII.GetBytes(name));
            while (pascal.Count % 4 != 0)
            {
                pascal.Add(0);
            }
            extra.Write(pascal.ToArray());
            // Only divider and group records get a section-divider block: key, length 4, then the
            // type.
            if (section != 0)
            {
                extra.Write(Encoding.ASCII.GetBytes("8BIMlsct"));
                Int(extra, 4, 4);
                Int(extra, section, 4);
            }
            Int(records, extra.Length, 4);
            extra.WriteTo(records);
        }

        private static byte[] Raw(int count, byte value = 0)
        {
            // Compression 0 as 2 bytes, then count copies of value; Raw(0) is the compression
            // field alone.
            return new byte[] { 0, 0 }.Concat(Enumerable.Repeat(value, count)).ToArray();
        }

        /// <summary>
        /// Each row as one PackBits run of <paramref name="width"/> bytes.
        /// </summary>
        private static byte[] Rle(int width, int height, byte value)
        {
            // Compression 1, then a 2-byte byte count of 2 for each row.
            var bytes = new List<byte> { 0, 1 };
            for (int row = 0; row < height; row++)
            {
                bytes.AddRange(new byte[] { 0, 2 });
            }
            for (int row = 0; row < height; row++)
            {
                // The header byte 1 - width, read as signed, repeats the next byte width times:
                // for width 3 it is -2, stored as 254.
                bytes.AddRange(new[] { (byte) (1 - width), value });
            }
            return bytes.ToArray();
        }

        private static void Int(Stream stream, long value, int size)
        {
            // Writes the low size bytes, most significant first; -1 with size 2 gives 255, 255.
            for (int i = size - 1; i >= 0; i--)
            {
                stream.WriteByte((byte) (value >> (8 * i)));
            }
        }
    }
}
