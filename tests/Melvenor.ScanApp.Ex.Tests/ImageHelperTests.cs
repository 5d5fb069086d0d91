/*
 * Checks ImageHelper's pixel operations on small synthetic bitmaps from the Images helpers:
 * resizing, rotation, thresholding, 1-bit packing, gamma, lightening, contrast and grayscale
 * conversion. Each test asserts sizes, pixel formats, whether the source object itself comes back,
 * and sampled colours, with a tolerance where resampling blends values.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Melvenor.ScanApp.Ex.Image;
using Xunit;
using static Melvenor.ScanApp.Ex.Tests.Images;

namespace Melvenor.ScanApp.Ex.Tests
{
    public class ImageHelperTests
    {
        [Fact]
        public void ResizeScalesByTheFactorIntoA24BitImage()
        {
            // ARGB input shows that the halved result is converted to 24-bit RGB rather than kept
            // in its source format.
            Bitmap src = Filled(40, 20, Color.FromArgb(10, 120, 230), PixelFormat.Format32bppArgb);

            System.Drawing.Image half = ImageHelper.ResizeImageByPercent(src, 0.5);
            Bitmap twice = ImageHelper.ResizeBmpImageByPercent(src, 2);

            Assert.Equal(new Size(20, 10), half.Size);
            Assert.Equal(PixelFormat.Format24bppRgb, half.PixelFormat);
            Assert.Equal(new Size(80, 40), twice.Size);
            // The centre of the 80×40 result, away from the edges where resampling blends.
            AssertColor(10, 120, 230, twice.GetPixel(40, 20), 2);
        }

        [Fact]
        public void ResizeByZeroGivesTheSameBitmap()
        {
            Bitmap src = Filled(4, 4, Color.Red);

            // A factor of zero or below returns the very same object, unresized.
            Assert.Same(src, ImageHelper.ResizeImageByPercent(src, 0));
            Assert.Same(src, ImageHelper.ResizeBmpImageByPercent(src, -1));
        }

        [Fact]
        public void RotateByNinetyTurnsTheImageClockwise()
        {
            Bitmap src = Filled(100, 50, Color.White);
            using (Graphics g = Graphics.FromImage(src))
            {
                g.FillRectangle(Brushes.Blue, 0, 0, 20, 20);
            }

            // Clockwise, a source pixel (x, y) lands at (49 − y, x), so the blue 20×20 corner
            // moves to x 30–49, y 0–19, and (40, 10) falls inside it.
            Bitmap rotated = ImageHelper.RotateImage(src, 90);

            Assert.Equal(new Size(50, 100), rotated.Size);
            AssertColor(0, 0, 255, rotated.GetPixel(40, 10), 30);
            AssertColor(255, 255, 255, rotated.GetPixel(10, 10), 30);
            AssertColor(255, 255, 255, rotated.GetPixel(40, 90), 30);
        }

        [Fact]
        public void ConvertTo1Bpp1MakesDarkBluePixelsBlackAndTheRestWhite()
        {
            Bitmap bmp = Columns(40, 200);

            // In place: level 40 is below 128 and goes black, while 200 goes white.
            ImageHelper.ConvertTo1Bpp1(bmp, 128);

            AssertColor(0, 0, 0, bmp.GetPixel(0, 0));
            AssertColor(255, 255, 255, bmp.GetPixel(1, 0));
        }

        [Fact]
        public void ToHBSplitsAtTheIteratedThreshold()
        {
            // Any threshold between 60 and 180 passes, since the second level must go black and
            // the third white.
            Bitmap bmp = Columns(20, 60, 180, 230);

            Bitmap result = ImageHelper.ToHB(bmp);

            Assert.Same(bmp, result);
            AssertColor(0, 0, 0, result.GetPixel(1, 0));
            AssertColor(255, 255, 255, result.GetPixel(2, 0));

            // A page of pure black and white keeps its two levels.
            Bitmap twoLevels = ImageHelper.ToHB(Columns(0, 255));
            AssertColor(0, 0, 0, twoLevels.GetPixel(0, 0));
            AssertColor(255, 255, 255, twoLevels.GetPixel(1, 0));
        }

        [Fact]
        public void ToHBGivesNullForAOneColourImage()
        {
            // A single level has nothing to split, so null comes back.
            Assert.Null(ImageHelper.ToHB(Filled(4, 4, Color.Gray)));
        }

        [Fact]
        public void GTo2BitSetsTheBitsAtOrAboveTheThreshold()
        {
            Bitmap gray = ImageHelper.RGB2Gray(Columns(50, 128, 200, 10, 10, 10, 10, 10, 255));

            // 128 itself sets its bit, so the comparison is at or above the threshold.
            Bitmap bits = ImageHelper.GTo2Bit(gray, 128);

            Assert.Equal(PixelFormat.Format1bppIndexed, bits.PixelFormat);
            BitmapData data = bits.LockBits(new Rectangle(0, 0, 9, 4), ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);
            byte[] row = new byte[2];
            Marshal.Copy(data.Scan0, row, 0, 2);
            bits.UnlockBits(data);
            // 1-bit rows put the leftmost pixel in the top bit: 50, 128, 200, 10… gives 0110 0000
            // = 0x60, and the ninth pixel, 255, is the top bit of the second byte.
            Assert.Equal(new byte[] { 0x60, 0x80 }, row);
        }

        [Fact]
        public void GTo2BitGivesNullForAnImageThatIsNot8BitIndexed()
        {
            Assert.Null(ImageHelper.GTo2Bit(Filled(4, 4, Color.White), 128));
        }

        [Fact]
        public void KiGammaAboveFiveBrightensMidTonesAndFiveLeavesTheImage()
        {
            Bitmap bmp = Filled(4, 4, Color.FromArgb(128, 128, 128));

            Bitmap result = ImageHelper.KiGamma(bmp, 10);

            Assert.NotSame(bmp, result);
            // 180 is near 255 × √(128/255) ≈ 180.7.
            AssertColor(180, 180, 180, result.GetPixel(1, 1), 3);
            Assert.Same(bmp, ImageHelper.KiGamma(bmp, 5));
        }

        [Fact]
        public void KiLightenAddsTheDegreeAndClampsAt255()
        {
            Bitmap bmp = Columns(100, 200);

            // In place: 100 + 100 = 200, and 200 + 100 = 300 clamps to 255.
            ImageHelper.KiLighten(bmp, 100);

            AssertColor(200, 200, 200, bmp.GetPixel(0, 0));
            AssertColor(255, 255, 255, bmp.GetPixel(1, 0));
        }

        [Fact]
        public void KiContrastSpreadsFromMidGrayAndClampsAtZero()
        {
            Bitmap bmp = Columns(100, 160, 20);

            ImageHelper.KiContrast(bmp, 50);

            // Both values fit a factor of 2.25 about 128: (100 − 128) × 2.25 + 128 = 65 and (160 −
            // 128) × 2.25 + 128 = 200, while 20 gives −115 and clamps to 0.
            AssertColor(65, 65, 65, bmp.GetPixel(0, 0), 1);
            AssertColor(200, 200, 200, bmp.GetPixel(1, 0), 1);
            AssertColor(0, 0, 0, bmp.GetPixel(2, 0));
        }

        [Fact]
        public void GrayscaleConversionsKeepTheirChannelAndTheDpi()
        {
            foreach (PixelFormat format in new[] { PixelFormat.Format24bppRgb, PixelFormat.Format32bppArgb })
            {
                Bitmap colour = Filled(5, 3, Color.FromArgb(30, 90, 150), format);

                // Both converters keep the blue channel, 150, of (30, 90, 150).
                foreach (Bitmap gray in new[] { ImageHelper.RGB2Gray(colour), ImageHelper.RgbToGray(colour) })
                {
                    Assert.Equal(PixelFormat.Format8bppIndexed, gray.PixelFormat);
                    Assert.Equal(300, gray.HorizontalResolution);
                    AssertColor(150, 150, 150, gray.GetPixel(1, 2));
                    // At width 5, 8-bit rows pad from 5 to 8 bytes, so the last column checks that
                    // the padding is stepped over.
                    AssertColor(150, 150, 150, gray.GetPixel(4, 2));
                }
                // RgbToGrayScale keeps the red channel instead, giving 30.
                Bitmap red = ImageHelper.RgbToGrayScale(colour);
                Assert.Equal(PixelFormat.Format8bppIndexed, red.PixelFormat);
                AssertColor(30, 30, 30, red.GetPixel(1, 2));
                AssertColor(30, 30, 30, red.GetPixel(4, 2));
            }

            Bitmap created = ImageHelper.CreateGrayscaleImage(2, 2, 200);
            Assert.Equal(200, created.VerticalResolution);
            // Palette index equals gray level.
            Assert.Equal(Color.FromArgb(77, 77, 77).ToArgb(), created.Palette.Entries[77].ToArgb());
        }

        [Fact]
        public void SetGrayscalePaletteThrowsForA24BitImage()
        {
            Assert.Throws<ArgumentException>(() => ImageHelper.SetGrayscalePalette(Filled(2, 2, Color.White)));
        }
    }
}
