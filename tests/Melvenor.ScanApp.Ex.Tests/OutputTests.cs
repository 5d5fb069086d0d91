/*
 * Writes PDFs, TIFFs and JPEGs through ImageHelper into a temporary folder and reads them back
 * with iTextSharp, LibTiff and System.Drawing to check page counts, resolution tags, sizes and
 * sample values. Png turns a filled bitmap into an input file, Pages counts a PDF's pages, and
 * Released proves no handle to a written file was left open.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BitMiracle.LibTiff.Classic;
using iTextSharp.text.pdf;
using Melvenor.ScanApp.Ex.Image;
using Xunit;
using static Melvenor.ScanApp.Ex.Tests.Images;

namespace Melvenor.ScanApp.Ex.Tests
{
    /// <summary>
    /// PDF and TIFF output, saving in a format with its dpi, and loading a file.
    /// </summary>
    public class OutputTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so TempFolder runs once per test; paths are joined
        /// by concatenation, so the folder must end in a separator.
        /// </summary>
        private readonly string folder = TempFolder();

        private string Png(string name, Color color, int width = 60, int height = 40)
        {
            string path = folder + name + ".png";
            Filled(width, height, color).Save(path, ImageFormat.Png);
            return path;
        }

        private static int Pages(string pdf)
        {
            PdfReader reader = new PdfReader(pdf);
            int pages = reader.NumberOfPages;
            reader.Close();
            return pages;
        }

        /// <summary>Fails while the file is still open in this process.</summary>
        private static void Released(string path)
        {
            // FileShare.None makes this throw an IOException while any handle to the file is still
            // open.
            new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void ImageToPdfGivesAPagePerImage()
        {
            string pdf = folder + "images.pdf";

            // The 2000×3000 image still makes just one page, the same as the small one.
            ImageHelper.ImageToPdf(new[] { Png("a", Color.Red), Png("b", Color.Blue, 2000, 3000) }, pdf);

            Assert.Equal(2, Pages(pdf));
            Released(pdf);
        }

        [Fact]
        public void InsertToOnePdfAppendsOnlyTheFirstPageOfTheOther()
        {
            string two = folder + "two.pdf", three = folder + "three.pdf", merged = folder + "merged.pdf", copy = folder + "copy.pdf";
            ImageHelper.ImageToPdf(new[] { Png("a", Color.Red), Png("b", Color.Green) }, two);
            ImageHelper.ImageToPdf(new[] { Png("c", Color.Blue), Png("d", Color.Blue), Png("e", Color.Blue) }, three);

            // merged holds both pages of two plus only the first page of three: 2 + 1 = 3.
            ImageHelper.InsertToOnePdf(two, merged, three);
            ImageHelper.CopyPDF(two, copy, null);
            // Checked before Pages opens it, so only handles left by InsertToOnePdf count.
            Released(merged);

            Assert.Equal(3, Pages(merged));
            Assert.Equal(2, Pages(copy));
        }

        [Fact]
        public void SaveBitmapWritesTheDpiIntoATiff()
        {
            string tif = folder + "dpi.tif";
            Bitmap bmp = Filled(8, 6, Color.Teal);
            bmp.SetResolution(200, 200);

            // The 200 dpi set on the bitmap must reach both TIFF resolution tags.
            ImageHelper.SaveBitmap(bmp, tif, ImageFormat.Tiff, 0);

            using (Tiff tiff = Tiff.Open(tif, "r"))
            {
                Assert.Equal(200, tiff.GetField(TiffTag.XRESOLUTION)[0].ToFloat());
                Assert.Equal(200, tiff.GetField(TiffTag.YRESOLUTION)[0].ToFloat());
                Assert.Equal(8, tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt());
            }
        }

        [Fact]
        public void SaveBitmapAndSaveJpegWriteJpegsThatKeepTheirPixels()
        {
            string colour = folder + "colour.jpg", plain = folder + "plain.jpg";
            // Encoders are looked up by MIME type; an unknown one gives null rather than throwing.
            Assert.Equal("image/jpeg", ImageHelper.GetEncoderInfo("image/jpeg").MimeType);
            Assert.Null(ImageHelper.GetEncoderInfo("image/none"));

            ImageHelper.SaveBitmap(Filled(16, 8, Color.FromArgb(200, 60, 20)), colour, ImageFormat.Jpeg, 1);
            ImageHelper.SaveJpeg(Filled(16, 8, Color.FromArgb(20, 60, 200)), plain, ImageFormat.Jpeg, 150);

            using (Bitmap a = new Bitmap(colour), b = new Bitmap(plain))
            {
                // Checks that the encoded format, not just the file extension, is JPEG.
                Assert.Equal(ImageFormat.Jpeg.Guid, a.RawFormat.Guid);
                Assert.Equal(new Size(16, 8), b.Size);
                // A flat colour survives JPEG compression closely; tolerance 8 covers the loss.
                AssertColor(200, 60, 20, a.GetPixel(8, 4), 8);
                AssertColor(20, 60, 200, b.GetPixel(8, 4), 8);
            }
        }

        [Fact]
        public void CreateBitmapForFileLoadsACopyAndGivesNullForAMissingFile()
        {
            string path = Png("load", Color.FromArgb(1, 2, 3), 7, 5);

            Bitmap bmp = ImageHelper.CreateBitmapForFile(path);
            // Deleting the source succeeds, so the returned bitmap holds no lock on the file, and
            // its pixels can still be read afterwards.
            File.Delete(path);

            Assert.Equal(new Size(7, 5), bmp.Size);
            AssertColor(1, 2, 3, bmp.GetPixel(6, 4));
            // A missing file gives null rather than an exception.
            Assert.Null(ImageHelper.CreateBitmapForFile(folder + "missing.png"));
        }

        [Fact]
        public void BitmapTo24BitColorTiffWritesRgbSamplesAndTheDpi()
        {
            string tif = folder + "colour.tif";
            Bitmap bmp = Filled(5, 2, Color.White);
            bmp.SetPixel(0, 1, Color.FromArgb(250, 10, 0));
            bmp.SetPixel(1, 1, Color.FromArgb(0, 20, 240));

            ImageHelper.BitmapTo24BitColorTiff(tif, bmp);

            using (Tiff tiff = Tiff.Open(tif, "r"))
            {
                Assert.Equal(5, tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt());
                Assert.Equal(2, tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt());
                Assert.Equal(3, tiff.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt());
                Assert.Equal(Photometric.RGB, (Photometric)tiff.GetField(TiffTag.PHOTOMETRIC)[0].ToInt());
                Assert.Equal(300, tiff.GetField(TiffTag.XRESOLUTION)[0].ToFloat());
                // The strip is compressed, so its rows are read in order.
                byte[] row = new byte[tiff.ScanlineSize()];
                tiff.ReadScanline(row, 0);
                tiff.ReadScanline(row, 1);
                // Row 1 holds RGB triples in order: 250, 10, 0 then 0, 20, 240, then 255 from the
                // white third pixel.
                Assert.Equal(new byte[] { 250, 10, 0, 0, 20, 240, 255 }, new[] { row[0], row[1], row[2], row[3], row[4], row[5], row[6] });
            }
        }
    }
}
