using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

// LogHelper and Global hold one shared state for the process, as the program does: no test runs
// beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melvenor.ScanApp.Ex.Tests
{
    /// <summary>
    /// Images drawn for the tests, at 300 dpi as a scan has, and a folder for their files.
    /// </summary>
    internal static class Images
    {
        public static Bitmap Filled(int width, int height, Color color, PixelFormat format = PixelFormat.Format24bppRgb)
        {
            Bitmap bmp = new Bitmap(width, height, format);
            bmp.SetResolution(300, 300);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
            }
            return bmp;
        }

        /// <summary>A gray image whose columns take the given levels in turn.</summary>
        public static Bitmap Columns(params int[] levels)
        {
            Bitmap bmp = Filled(levels.Length, 4, Color.White);
            for (int x = 0; x < levels.Length; x++)
                for (int y = 0; y < 4; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(levels[x], levels[x], levels[x]));
            return bmp;
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "scanapp-tests", Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static void AssertColor(int r, int g, int b, Color actual, int tolerance = 0)
        {
            Assert.InRange(actual.R, r - tolerance, r + tolerance);
            Assert.InRange(actual.G, g - tolerance, g + tolerance);
            Assert.InRange(actual.B, b - tolerance, b + tolerance);
        }
    }
}
