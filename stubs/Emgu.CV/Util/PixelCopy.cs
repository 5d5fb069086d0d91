// Part of the Emgu CV stand-in: copies pixels between a Bitmap and packed 8-bit channels.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Emgu.CV.Util
{
    public static class PixelCopy
    {
        /// <summary>
        /// Packs the bitmap's pixels row after row: 1 channel holds the gray value of the palette
        /// entry, 3 hold blue, green, red, and 4 add alpha.
        /// </summary>
        public static byte[] FromBitmap(Bitmap bmp, int channels)
        {
            byte[] rows = LockedBytes(bmp, FormatOf(channels), null);
            byte[] bytes = new byte[bmp.Width * bmp.Height * channels];
            int stride = rows.Length / bmp.Height;
            Color[] palette = channels == 1 ? bmp.Palette.Entries : null;
            for (int y = 0; y < bmp.Height; y++)
                for (int i = 0; i < bmp.Width * channels; i++)
                {
                    byte b = rows[y * stride + i];
                    bytes[y * bmp.Width * channels + i] = palette == null ? b
                        : (byte)((palette[b].R * 299 + palette[b].G * 587 + palette[b].B * 114 + 500) / 1000);
                }
            return bytes;
        }

        /// <summary>Builds a bitmap from packed channels: 1 gives 8-bit gray, 3 colour, 4 with alpha.</summary>
        public static Bitmap ToBitmap(int rows, int cols, int channels, byte[] bytes)
        {
            PixelFormat format = FormatOf(channels);
            Bitmap bmp = new Bitmap(cols, rows, format);
            if (channels == 1)
            {
                ColorPalette palette = bmp.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                bmp.Palette = palette;
            }
            LockedBytes(bmp, format, bytes);
            return bmp;
        }

        /// <summary>The pixel format that holds that many 8-bit channels.</summary>
        private static PixelFormat FormatOf(int channels)
        {
            return channels == 1 ? PixelFormat.Format8bppIndexed
                : channels == 4 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
        }

        /// <summary>
        /// Reads the bitmap's rows, stride and all, in that format; or, given packed bytes, writes
        /// them in and gives null.
        /// </summary>
        private static byte[] LockedBytes(Bitmap bmp, PixelFormat format, byte[] packed)
        {
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height),
                packed == null ? ImageLockMode.ReadOnly : ImageLockMode.WriteOnly, format);
            byte[] rows = null;
            int width = bmp.Width * (Image.GetPixelFormatSize(format) / 8);
            if (packed == null)
            {
                rows = new byte[data.Stride * bmp.Height];
                Marshal.Copy(data.Scan0, rows, 0, rows.Length);
            }
            else
                for (int y = 0; y < bmp.Height; y++)
                    Marshal.Copy(packed, y * width, data.Scan0 + y * data.Stride, width);
            bmp.UnlockBits(data);
            return rows;
        }
    }
}
