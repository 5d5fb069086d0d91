// Stands in for Emgu CV's CvInvoke: reading and writing image files, through System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Emgu.CV.Util;

namespace Emgu.CV
{
    public static class CvInvoke
    {
        /// <summary>
        /// Reads the file with its own channels: 1 for an 8-bit indexed (gray) image, 4 for one
        /// with 32 bits a pixel, 3 for the rest.
        /// </summary>
        public static Mat Imread(string filename, LoadImageType loadType)
        {
            using (Bitmap bmp = new Bitmap(filename))
            {
                int channels = bmp.PixelFormat == PixelFormat.Format8bppIndexed ? 1
                    : Image.GetPixelFormatSize(bmp.PixelFormat) == 32 ? 4 : 3;
                return new Mat(bmp.Height, bmp.Width, channels, PixelCopy.FromBitmap(bmp, channels));
            }
        }

        /// <summary>Writes the image in the format that the file's extension names.</summary>
        public static bool Imwrite<TColor, TDepth>(string filename, Image<TColor, TDepth> image)
            where TColor : struct, IColor
            where TDepth : struct
        {
            Mat mat = image.Mat;
            using (Bitmap bmp = PixelCopy.ToBitmap(mat.Rows, mat.Cols, mat.NumberOfChannels, mat.Bytes))
            {
                bmp.Save(filename, FormatOf(filename));
            }
            return true;
        }

        private static ImageFormat FormatOf(string filename)
        {
            switch (Path.GetExtension(filename).ToLowerInvariant())
            {
                case ".png": return ImageFormat.Png;
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                case ".gif": return ImageFormat.Gif;
                default: return ImageFormat.Bmp;
            }
        }
    }
}
