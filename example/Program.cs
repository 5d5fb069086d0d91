using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Melvenor.ScanApp.Ex;
using Melvenor.ScanApp.Ex.Image;

namespace Example
{
    /// <summary>
    /// Plays the library's caller: Example.exe IMAGE OUTPUT_FOLDER
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exit code 2 marks wrong usage, kept apart from 1 for an image that cannot be read.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe IMAGE OUTPUT_FOLDER");
                return 2;
            }
            string image = Path.GetFullPath(args[0]), output = Path.GetFullPath(args[1]);
            // Every output below is written into this folder, so it must exist first; an existing
            // folder is left as it is.
            Directory.CreateDirectory(output);
            Console.WriteLine("{0}: {1} / {2} / {3}", Global.Language.Title, Global.Language.Scan,
                Global.Language.Save, Global.Language.GrayScale);

            Bitmap bmp = ImageHelper.CreateBitmapForFile(image);
            if (bmp == null)
            {
                Console.Error.WriteLine("cannot read " + image);
                return 1;
            }
            // The copy has no dpi under Mono; give it the scan's, as the program does.
            bmp.SetResolution(300, 300);
            LogHelper.Init().WriterLog("example: loaded " + image);

            string gray = Path.Combine(output, "gray.png");
            ImageHelper.SaveBitmap(ImageHelper.RGB2Gray(bmp), gray, ImageFormat.Png, 0);
            string rotated = Path.Combine(output, "rotated.jpg");
            // 90 turns the image clockwise, so the JPEG comes out with width and height swapped.
            ImageHelper.SaveJpeg(ImageHelper.RotateImage(bmp, 90), rotated, ImageFormat.Jpeg, 300);
            string tiff = Path.Combine(output, "color.tif");
            ImageHelper.BitmapTo24BitColorTiff(tiff, bmp);
            string pdf = Path.Combine(output, "image.pdf");
            // This call takes the file's path rather than the bitmap, so the PDF is built from the
            // image on disk.
            ImageHelper.ImageToPdf(new[] { image }, pdf);

            LogHelper.Init().WriterLog("example: wrote " + output);
            foreach (string file in new[] { gray, rotated, tiff, pdf })
                Console.WriteLine("{0} {1}", Global.Language.Saving, file);
            return 0;
        }
    }
}
