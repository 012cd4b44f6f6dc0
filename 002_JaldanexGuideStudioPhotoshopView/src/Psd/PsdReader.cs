/*
 * Reads a layered image file in one pass over its bytes and writes its layers as PNG images.
 * Import checks the header, skips the two sections that come before the layers, and reads all
 * layer records followed by their channel data. It then writes one image for each sized layer that
 * is not a group; GetPixels decodes raw, PackBits or zlib channels and interleaves them into RGBA.
 * Only after every image is written does BuildTree nest the flat, bottom-first record list into
 * groups using their section markers. All multi-byte reads go through BigEndianData, whose bounds
 * check turns a truncated file into EndOfStreamException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    /// <summary>
    /// Reads 8-bit RGB files of the layered image format (version 1) and writes each layer that has
    /// pixels as a PNG image.
    /// </summary>
    [Export(typeof(IPsdImporter))]
    internal class PsdReader : IPsdImporter
    {
        private const int ColorModeRgb = 3;

        public PsdDocument Import(string psdFile, string resourceFolder, IPsdImportLogger logger)
        {
            logger.Log("Reading " + psdFile);
            // The whole file is read into memory. Every later read moves one shared cursor, so the
            // steps below must run in file order.
            var data = new BigEndianData(File.ReadAllBytes(psdFile));
            var document = ReadHeader(data);
            // Each of the two sections before the layer section starts with its own 4-byte length
            // and is skipped whole.
            data.Skip(data.ReadInt32());
            data.Skip(data.ReadInt32());
            var records = ReadLayers(data);
            logger.Log(string.Format("Canvas {0} x {1}, {2} layer records", document.Width, document.Height, records.Count));
            if (records.Count == 0)
            {
                throw new InvalidDataException("The file has no layers, only a merged image.");
            }

            // The images go into a subfolder named after the file, so "menu.psd" writes into
            // resourceFolder\menu. CreateDirectory leaves an existing folder as it is.
            document.FolderName = Path.GetFileNameWithoutExtension(psdFile);
            string folder = Path.Combine(resourceFolder, document.FolderName);
            Directory.CreateDirectory(folder);
            var problems = new List<Exception>();
            // Names that differ only in case count as taken, so layers named "Icon" and "icon" get
            // different files.
            var fileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Groups, section markers and layers without area get no image and keep ImageFile
            // null.
            foreach (var record in records.Where(r => r.Layer.Width > 0 && r.Layer.Height > 0 && !r.Layer.IsGroup))
            {
                // A failing layer does not stop the others. Its error is kept together with the
                // layer name, and all errors are thrown together after the loop; images already
                // written stay in the folder.
                try
                {
                    record.Layer.ImageFile = UniqueFileName(record.Layer.Name, fileNames);
                    PngWriter.Write(Path.Combine(folder, record.Layer.ImageFile), record.Layer.Width, record.Layer.Height, GetPixels(record));
                    logger.Log(string.Format("Layer '{0}' ({1}, {2}, {3} x {4}): {5}", record.Layer.Name, record.Layer.Left, record.Layer.Top, record.Layer.Width, record.Layer.Height, record.Layer.ImageFile));
                }
                catch (Exception e)
                {
                    problems.Add(new InvalidDataException(string.Format("Layer '{0}': {1}", record.Layer.Name, e.Message), e));
                }
            }
            if (problems.Count > 0)
            {
                throw new AggregateException("The images of some layers could not be written.", problems);
            }

            // The tree is built only when every image was written, so a failed import returns no
            // document.
            BuildTree(document, records);
            return document;
        }

        private static PsdDocument ReadHeader(BigEndianData data)
        {
            // The header is read in file order: signature, version, six reserved bytes, a channel
            // count that is not used, then height before width, depth and colour mode.
            if (data.ReadString(4) != "8BPS")
            {
                throw new InvalidDataException("The file is not a Photoshop document (signature 8BPS missing).");
            }
            int version = data.ReadUInt16();
            data.Skip(6);
            data.ReadUInt16();
            var document = new PsdDocument { Height = data.ReadInt32(), Width = data.ReadInt32() };
            int depth = data.ReadUInt16();
            int mode = data.ReadUInt16();
            // All unsupported header values are collected so that one exception names each of
            // them. For example, a version 2 file with 16 bits gives two inner exceptions.
            var problems = new List<Exception>();
            if (version != 1)
            {
                problems.Add(new InvalidDataException(string.Format("Version {0} is not supported, only version 1.", version)));
            }
            if (depth != 8)
            {
                problems.Add(new InvalidDataException(string.Format("A depth of {0} bits is not supported, only 8 bits.", depth)));
            }
            if (mode != ColorModeRgb)
            {
                problems.Add(new InvalidDataException(string.Format("Colour mode {0} is not supported, only RGB ({1}).", mode, ColorModeRgb)));
            }
            if (problems.Count > 0)
            {
                throw new AggregateException("The file format is not supported.", problems);
            }
            return document;
        }

        /// <summary>
        /// Reads the layer records and their channel data, bottom layer first.
        /// </summary>
        private static List<LayerRecord> ReadLayers(BigEndianData data)
        {
            var records = new List<LayerRecord>();
            int sectionLength = data.ReadInt32();
            // The first value is the length of the layer and mask section and the second is the
            // length of the layer info inside it. If either is zero, the file holds no layer
            // records.
            if (sectionLength == 0 || data.ReadInt32() == 0)
            {
                return records;
            }
            // The count may be stored as a negative number; only its magnitude is used.
            int count = Math.Abs(data.ReadInt16());
            for (int i = 0; i < count; i++)
            {
                records.Add(ReadRecord(data));
            }
            // The channel data of all layers follow the last record, in record order and then
            // channel order, so they are read in this second pass.
            foreach (var record in records)
            {
                foreach (var channel in record.Channels)
                {
                    channel.Data = data.ReadBytes(channel.Length);
                }
            }
            return records;
        }

        private static LayerRecord ReadRecord(BigEndianData data)
        {
            // The rectangle is stored as top, left, bottom, right. If right is less than left or
            // bottom is less than top, the size becomes 0.
            int top = data.ReadInt32(), left = data.ReadInt32(), bottom = data.ReadInt32(), right = data.ReadInt32();
            var record = new LayerRecord();
            record.Layer.Left = left;
            record.Layer.Top = top;
            record.Layer.Width = Math.Max(0, right - left);
            record.Layer.Height = Math.Max(0, bottom - top);
            // For each channel the record holds a signed 2-byte id and the 4-byte length of its
            // data; ReadLayers reads the data itself later.
            int channels = data.ReadUInt16();
            for (int c = 0; c < channels; c++)
            {
                record.Channels.Add(new Channel { Id = data.ReadInt16(), Length = data.ReadInt32() });
            }
            if (data.ReadString(4) != "8BIM")
            {
                throw new InvalidDataException("A layer record has no blend mode signature.");
            }
            data.Skip(4);
            record.Layer.Opacity = data.ReadByte();
            data.Skip(1);
            // Flag bit 1 set means the layer is hidden.
            record.Layer.IsVisible = (data.ReadByte() & 0x02) == 0;
            data.Skip(1);
            // ReadInt32 runs before Position is read, so extraEnd is measured from just past this
            // length field and marks the end of the record's extra data.
            int extraEnd = data.ReadInt32() + data.Position;
            // Two length-prefixed blocks follow; both are skipped without being read.
            data.Skip(data.ReadInt32());
            data.Skip(data.ReadInt32());
            int nameLength = data.ReadByte();
            record.Layer.Name = Encoding.ASCII.GetString(data.ReadBytes(nameLength));
            // The name is a length byte plus its characters, padded to a multiple of 4. A
            // 5-character name takes 6 bytes and is followed by 2 padding bytes; a 3-character
            // name needs no padding.
            data.Skip((4 - (nameLength + 1) % 4) % 4);
            // Each entry has a 4-byte signature, a 4-byte key and a 4-byte length, so fewer than
            // 12 remaining bytes cannot start a new entry.
            while (data.Position + 12 <= extraEnd)
            {
                data.ReadString(4);
                string key = data.ReadString(4);
                int length = data.ReadInt32();
                int end = data.Position + length;
                if (key == "luni")
                {
                    // The Unicode name replaces the ASCII one. It is stored as a 4-byte count of
                    // UTF-16 units followed by the big-endian units, and trailing NULs are
                    // trimmed.
                    record.Layer.Name = Encoding.BigEndianUnicode.GetString(data.ReadBytes(data.ReadInt32() * 2)).TrimEnd('\0');
                }
                else if (key == "lsct" || key == "lsdk")
                {
                    // Only the first 4 bytes of these entries are read: the section type that
                    // marks groups and markers.
                    record.SectionType = data.ReadInt32();
                }
                // Jumping to end skips whatever part of the entry was not read.
                data.Position = end;
            }
            // This resets the cursor to the end of the extra data, even when the loop stopped with
            // a few bytes still left.
            data.Position = extraEnd;
            // Section types 1 and 2 are groups. Type 3 stays a plain layer here, and BuildTree
            // handles it as a marker.
            record.Layer.IsGroup = record.SectionType == 1 || record.SectionType == 2;
            return record;
        }

        /// <summary>
        /// Nests the records, read bottom first: a section end marker opens a group that the
        /// next group record (the group's own layer) closes.
        /// </summary>
        private static void BuildTree(PsdDocument document, List<LayerRecord> records)
        {
            // open holds the child lists of the enclosing groups, and current is the list that
            // receives the next layer.
            var open = new Stack<IList<PsdLayer>>();
            var current = document.Layers;
            foreach (var record in records)
            {
                // For example, the records marker, A, B, group G, C give the document layers G and
                // C, with G holding A and B. The marker's own layer never enters the tree.
                if (record.SectionType == 3)
                {
                    open.Push(current);
                    current = record.Layer.Children;
                }
                else if (record.Layer.IsGroup && open.Count > 0)
                {
                    // The layers collected since the matching marker move into the group that
                    // closes it.
                    foreach (var child in current)
                    {
                        record.Layer.Children.Add(child);
                    }
                    SetUnionBounds(record.Layer);
                    current = open.Pop();
                    current.Add(record.Layer);
                }
                else
                {
                    // A group record with no open marker also lands here and joins the current
                    // list without children.
                    current.Add(record.Layer);
                }
            }
        }

        private static void SetUnionBounds(PsdLayer group)
        {
            // Only children with area count. Children at (10, 20) sized 30 x 40 and at (50, 5)
            // sized 10 x 10 give a group at (10, 5) sized 50 x 55. A group without such children
            // keeps the bounds read from its record.
            var sized = group.Children.Where(c => c.Width > 0 && c.Height > 0).ToList();
            if (sized.Count == 0)
            {
                return;
            }
            int left = sized.Min(c => c.Left), top = sized.Min(c => c.Top);
            group.Width = sized.Max(c => c.Left + c.Width) - left;
            group.Height = sized.Max(c => c.Top + c.Height) - top;
            group.Left = left;
            group.Top = top;
        }

        /// <summary>
        /// Interleaves channels 0, 1, 2 and -1 to RGBA; a missing alpha channel means opaque.
        /// </summary>
        private static byte[] GetPixels(LayerRecord record)
        {
            int size = record.Layer.Width * record.Layer.Height;
            var rgba = new byte[size * 4];
            for (int i = 0; i < size; i++)
            {
                // Alpha starts at 255, so a layer without channel -1 comes out opaque.
                rgba[i * 4 + 3] = 255;
            }
            // Only ids -1 to 2 are used and other channels are ignored. Ids 0, 1 and 2 go to
            // offsets 0, 1 and 2 of each pixel.
            foreach (var channel in record.Channels.Where(c => c.Id >= -1 && c.Id <= 2))
            {
                byte[] plane = DecodeChannel(channel.Data, record.Layer.Width, record.Layer.Height);
                int offset = channel.Id == -1 ? 3 : channel.Id;
                for (int i = 0; i < size; i++)
                {
                    rgba[i * 4 + offset] = plane[i];
                }
            }
            return rgba;
        }

        private static byte[] DecodeChannel(byte[] channelData, int width, int height)
        {
            var data = new BigEndianData(channelData);
            // Each channel's data begins with a 2-byte compression code. This switch maps 0 to
            // raw, 1 to PackBits, 2 to zlib and 3 to zlib with prediction.
            int compression = data.ReadUInt16();
            switch (compression)
            {
                case 0:
                    return data.ReadBytes(width * height);
                case 1:
                    return DecodeRle(data, width, height);
                case 2:
                case 3:
                    // The zlib path gets the whole array because it skips the 2-byte code by
                    // itself.
                    return DecodeZip(channelData, width, height, compression == 3);
                default:
                    throw new InvalidDataException(string.Format("Unknown compression {0}.", compression));
            }
        }

        /// <summary>
        /// PackBits rows, after one 2-byte length per row.
        /// </summary>
        private static byte[] DecodeRle(BigEndianData data, int width, int height)
        {
            // The compressed byte count of every row is read before any row data.
            var rowLengths = new int[height];
            for (int row = 0; row < height; row++)
            {
                rowLengths[row] = data.ReadUInt16();
            }
            var plane = new byte[width * height];
            for (int row = 0; row < height; row++)
            {
                // rowEnd limits the row to its stored compressed length; the decoded length is
                // checked separately below.
                int rowEnd = data.Position + rowLengths[row];
                int x = row * width;
                int end = x + width;
                while (data.Position < rowEnd)
                {
                    // For example, 02 41 42 43 copies three literal bytes, FE 07 repeats 07 three
                    // times since 1 - (-2) = 3, and 80 (-128) is skipped.
                    int n = (sbyte) data.ReadByte();
                    if (n >= 0)
                    {
                        data.ReadBytes(n + 1).CopyTo(plane, x);
                        x += n + 1;
                    }
                    else if (n != -128)
                    {
                        byte value = data.ReadByte();
                        plane.AsSpan(x, 1 - n).Fill(value);
                        x += 1 - n;
                    }
                }
                // Each row must decode to exactly width bytes.
                if (x != end)
                {
                    throw new InvalidDataException(string.Format("Row {0} decodes to {1} bytes instead of {2}.", row, x - row * width, width));
                }
            }
            return plane;
        }

        /// <summary>
        /// Zlib data; with prediction each byte holds the difference to its left neighbour.
        /// </summary>
        private static byte[] DecodeZip(byte[] channelData, int width, int height, bool prediction)
        {
            var plane = new byte[width * height];
            // The stream starts at offset 2, just past the compression code.
            using (var zlib = new ZLibStream(new MemoryStream(channelData, 2, channelData.Length - 2), CompressionMode.Decompress))
            {
                // ReadExactly throws when the data inflate to fewer than width * height bytes.
                zlib.ReadExactly(plane);
            }
            if (prediction)
            {
                for (int i = 0; i < plane.Length; i++)
                {
                    // The first byte of each row stays as read. Byte addition wraps, so the row
                    // 10, 5, 250 becomes 10, 15, 9.
                    if (i % width != 0)
                    {
                        plane[i] += plane[i - 1];
                    }
                }
            }
            return plane;
        }

        private static string UniqueFileName(string layerName, HashSet<string> taken)
        {
            // Characters other than letters, digits, '-' and '_' become '_', and a null name
            // counts as empty. "Layer 1" gives "Layer_1.png", and a second "Layer 1" gives
            // "Layer_1_2.png".
            string safe = new string((layerName ?? string.Empty).Select(c => char.IsLetterOrDigit(c) || c == '-' || c == '_' ? c : '_').ToArray());
            string name = (safe.Length == 0 ? "layer" : safe) + ".png";
            for (int i = 2; !taken.Add(name); i++)
            {
                name = string.Format("{0}_{1}.png", safe, i);
            }
            return name;
        }

        private class LayerRecord
        {
            public PsdLayer Layer { get; } = new PsdLayer();
            public List<Channel> Channels { get; } = new List<Channel>();
            /// <summary>
            /// This stays 0 when the record has no section entry.
            /// </summary>
            public int SectionType { get; set; }
        }

        private class Channel
        {
            public int Id { get; set; }
            public int Length { get; set; }
            /// <summary>
            /// ReadLayers sets this after all records are read; the data begins with the
            /// compression code.
            /// </summary>
            public byte[] Data { get; set; }
        }

        /// <summary>
        /// A cursor over big-endian bytes; reading past the end throws.
        /// </summary>
        private class BigEndianData
        {
            private readonly byte[] _bytes;

            public BigEndianData(byte[] bytes)
            {
                _bytes = bytes;
            }

            public int Position { get; set; }

            public byte[] ReadBytes(int count)
            {
                int start = Position;
                Skip(count);
                return _bytes.AsSpan(start, count).ToArray();
            }

            public void Skip(int count)
            {
                // Negative counts and reads past the end throw here, so every Read method gets the
                // same check.
                if (count < 0 || Position + count > _bytes.Length)
                {
                    throw new EndOfStreamException("The file ends before its data does.");
                }
                Position += count;
            }

            public byte ReadByte()
            {
                return ReadBytes(1)[0];
            }

            public int ReadUInt16()
            {
                var b = ReadBytes(2);
                // Bytes 01 02 give 258.
                return (b[0] << 8) | b[1];
            }

            public int ReadInt16()
            {
                // The cast sign-extends, so FF FF gives -1, the id of the alpha channel.
                return (short) ReadUInt16();
            }

            public int ReadInt32()
            {
                var b = ReadBytes(4);
                // A set top bit gives a negative int.
                return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
            }

            public string ReadString(int length)
            {
                return Encoding.ASCII.GetString(ReadBytes(length));
            }
        }
    }
}
