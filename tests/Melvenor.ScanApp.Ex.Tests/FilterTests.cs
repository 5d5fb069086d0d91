using System.Drawing;
using System.Drawing.Imaging;
using Melvenor.ScanApp.Ex.Image;
using Xunit;
using static Melvenor.ScanApp.Ex.Tests.Images;

namespace Melvenor.ScanApp.Ex.Tests
{
    /// <summary>
    /// Sharpen and exposure, through the Emgu CV stand-in; colour correction, through HSL; and
    /// the screen's millimetres, through the gdi32 stand-in.
    /// </summary>
    public class FilterTests
    {
        [Fact]
        public void GetQWWSharpensAStepAndZeroesTheBorder()
        {
            // Left half gray 100 and right half 200, so the step sits between x = 19 and x = 20.
            Bitmap bmp = Filled(40, 30, Color.FromArgb(100, 100, 100));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 20, 0, 20, 30);
            }

            Bitmap sharp = ImageHelper.GetQWW(bmp, TempFolder());

            Assert.NotSame(bmp, sharp);
            // The outermost columns and the bottom row come out black whatever the input.
            AssertColor(0, 0, 0, sharp.GetPixel(0, 15));
            AssertColor(0, 0, 0, sharp.GetPixel(39, 15));
            AssertColor(0, 0, 0, sharp.GetPixel(10, 29));
            // Away from the step and the border, the flat levels are kept.
            AssertColor(100, 100, 100, sharp.GetPixel(5, 15));
            AssertColor(200, 200, 200, sharp.GetPixel(35, 15));
            // The edge overshoots on both sides, below the dark level and above the bright one.
            Assert.True(sharp.GetPixel(18, 15).R < 100);
            Assert.True(sharp.GetPixel(21, 15).R > 200);
        }

        [Theory]
        [InlineData(PixelFormat.Format24bppRgb)]
        [InlineData(PixelFormat.Format32bppArgb)]
        public void GetPGDScalesEachChannelByTwoToTheD(PixelFormat format)
        {
            Bitmap bmp = Filled(4, 4, Color.FromArgb(100, 150, 30), format);
            string temp = TempFolder();

            // 100 × 2 = 200, 150 × 2 = 300 clamps to 255, 30 × 2 = 60; −1 halves each channel, and
            // 0 returns the same bitmap untouched.
            AssertColor(200, 255, 60, ImageHelper.GetPGD(bmp, 1, temp).GetPixel(2, 2));
            AssertColor(50, 75, 15, ImageHelper.GetPGD(bmp, -1, temp).GetPixel(2, 2));
            Assert.Same(bmp, ImageHelper.GetPGD(bmp, 0, temp));
        }

        [Fact]
        public void GetPGDScalesAnEightBitGrayImage()
        {
            Bitmap gray = ImageHelper.RGB2Gray(Columns(100, 100));

            AssertColor(200, 200, 200, ImageHelper.GetPGD(gray, 1, TempFolder()).GetPixel(1, 1));
        }

        [Fact]
        public void ToYSXZRaisesSaturationAndKeepsGrayGray()
        {
            // Black and white pixels keep the histogram stretch from moving the other values.
            Bitmap bmp = Columns(0, 255, 128);
            bmp.SetPixel(0, 1, Color.FromArgb(150, 120, 100));

            // The bitmap is changed in place and returned.
            Assert.Same(bmp, ImageHelper.ToYSXZ(bmp, 0.5f));

            Color muted = bmp.GetPixel(0, 1);
            Assert.True(muted.R > 150 && muted.B < 100);
            Assert.True(muted.R > muted.G && muted.G > muted.B);
            // Mid gray keeps equal channels, so it stays 128.
            AssertColor(128, 128, 128, bmp.GetPixel(2, 0));
        }

        [Fact]
        public void ToYSXZByMinusOneRemovesAllColour()
        {
            Bitmap bmp = Columns(0, 255, 128);
            bmp.SetPixel(2, 2, Color.FromArgb(200, 40, 90));

            ImageHelper.ToYSXZ(bmp, -1);

            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 4; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // After −1 every pixel has equal channels, including the coloured one at (2,
                    // 2).
                    Assert.True(c.R == c.G && c.G == c.B);
                }
        }

        [Fact]
        public void ToYSXZByZeroOrOnNullChangesNothing()
        {
            Bitmap bmp = Columns(10, 200);

            Assert.Same(bmp, ImageHelper.ToYSXZ(bmp, 0));
            AssertColor(10, 10, 10, bmp.GetPixel(0, 0));
            Assert.Null(ImageHelper.ToYSXZ(null, 0.5f));
        }

        [Fact]
        public void MillimetersToPixelsWidthUsesTheScreensDensity()
        {
            // The test command's screen is 1920 pixels wide at 96 dpi, that is 508 mm.
            Assert.Equal(37.8, ImageHelper.MillimetersToPixelsWidth(10), 1);
            Assert.Equal(0, ImageHelper.MillimetersToPixelsWidth(0));
        }
    }
}
