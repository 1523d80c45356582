using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// Localized texts and images of the plug-in. Texts come from the string table
    /// Resources/StringResource.resx embedded in this assembly. Images are blank, transparent
    /// 16 x 16 placeholders made in code, one per name, until real artwork is added.
    /// </summary>
    internal static class StringResource
    {
        /// <summary>
        /// Manifest name of the embedded string table: root namespace plus folder and file name.
        /// </summary>
        private static readonly ResourceManager s_strings =
            new ResourceManager("Autodesk.Aec.ColumnGridEx.Resources.StringResource", typeof(StringResource).Assembly);

        /// <summary>
        /// Placeholder side in pixels. The dialogs lay out their icons for 16 pixels.
        /// </summary>
        private static readonly int s_placeholderSize = 16;

        /// <summary>
        /// One placeholder per name, so paint handlers that ask on every repaint get the same
        /// object back instead of a new one each time.
        /// </summary>
        private static readonly Dictionary<string, Image> s_images = new Dictionary<string, Image>();
        private static readonly Dictionary<string, Icon> s_icons = new Dictionary<string, Icon>();

        /// <summary>
        /// Text for key in the current UI culture. A key missing from the table is returned
        /// as it is, so the caller shows the key instead of failing.
        /// </summary>
        public static string GetString(string key)
        {
            string text = s_strings.GetString(key);
            if (text == null)
            {
                return key;
            }
            return text;
        }

        /// <summary>
        /// Image for name, for callers that cast the result to Image. Always a blank,
        /// transparent bitmap for now, whatever the name.
        /// </summary>
        public static object GetObject(string name)
        {
            Image image;
            if (!s_images.TryGetValue(name, out image))
            {
                // A new 32-bit ARGB bitmap starts with every pixel transparent.
                image = new Bitmap(s_placeholderSize, s_placeholderSize);
                s_images[name] = image;
            }
            return image;
        }

        /// <summary>
        /// Icon for name. Always a blank, transparent icon for now, whatever the name.
        /// </summary>
        public static Icon GetIcon(string name)
        {
            Icon icon;
            if (!s_icons.TryGetValue(name, out icon))
            {
                using (MemoryStream stream = new MemoryStream(CreateBlankIconFile(s_placeholderSize)))
                {
                    icon = new Icon(stream);
                }
                s_icons[name] = icon;
            }
            return icon;
        }

        /// <summary>
        /// Bytes of an .ico file holding one size x size image at 32 bits per pixel: icon
        /// directory, one directory entry, then the bitmap header, the colour pixels (all zero,
        /// so alpha 0) and the AND mask (all ones, so transparent).
        /// </summary>
        private static byte[] CreateBlankIconFile(int size)
        {
            int pixelBytes = size * size * 4;
            // Each mask row holds one bit per pixel, padded to a multiple of 4 bytes.
            int maskRowBytes = ((size + 31) / 32) * 4;
            int maskBytes = maskRowBytes * size;
            int imageBytes = 40 + pixelBytes + maskBytes;

            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Icon directory: reserved, type 1 (icon), one image.
                writer.Write((short)0);
                writer.Write((short)1);
                writer.Write((short)1);

                // Directory entry: width, height, no palette, reserved, planes, bit count, image
                // size and offset of the image (6 + 16 bytes in).
                writer.Write((byte)size);
                writer.Write((byte)size);
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(imageBytes);
                writer.Write(6 + 16);

                // Bitmap header. The height counts the colour image and the mask together.
                writer.Write(40);
                writer.Write(size);
                writer.Write(size * 2);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(0);
                writer.Write(pixelBytes + maskBytes);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);

                writer.Write(new byte[pixelBytes]);
                byte[] mask = new byte[maskBytes];
                for (int i = 0; i < maskBytes; i++)
                {
                    mask[i] = 0xFF;
                }
                writer.Write(mask);

                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
