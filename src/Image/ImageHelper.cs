/*
 * Collects static bitmap utilities that callers chain as independent steps. They cover resizing
 * and rotating, tone changes (brightness, contrast, gamma, exposure, sharpening, and saturation
 * with a per-channel contrast stretch), gray and 1-bit conversions, saving with corrected
 * resolution metadata, and building PDFs from image files with iTextSharp. Several adjustments
 * edit the bitmap passed in and return that same object, while others return a new bitmap, so
 * callers must track which object they own. Exposure and sharpening hand pixels to Emgu CV through
 * temporary BMP files named under a caller-supplied path prefix. The gray conversions yield 8bpp
 * images with a gray palette, which is the input GTo2Bit requires, and the OS version selects some
 * code paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

using BitMiracle.LibTiff.Classic;

using iTextSharp.text;
using iTextSharp.text.pdf;

using Emgu.CV;
using Emgu.CV.Util;
using Emgu.CV.Structure;

using Melvenor.ScanApp.Ex.ColorSpace;

using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;

namespace Melvenor.ScanApp.Ex.Image
{
    /// <summary>
    /// Every member is static, so the class keeps no per-instance state; each method takes the
    /// bitmap or paths it works on as parameters.
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// 当前PDF
        /// </summary>
        public static string currentPdfFile = string.Empty;
        /// <summary>
        /// 前一个PDF
        /// </summary>
        public static string tmpPdfFile = string.Empty;

        #region System Api导出
        /// <summary>
        /// Imported from the Windows GDI library; MillimetersToPixelsWidth calls it with index 4
        /// for the screen's horizontal size in millimetres and 8 for its horizontal resolution in
        /// pixels.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int Index);
        #endregion System Api导出

        #region image save function
        /// <summary>
        /// 按比例修改图片的宽和高
        /// </summary>
        /// <param name="srcbitmap">源图片</param>
        /// <param name="multiple">比例</param>
        /// <returns>Image</returns>
        public static System.Drawing.Image ResizeImageByPercent(Bitmap srcbitmap, double multiple)
        {
            Rectangle targRect;
            // Both positive branches build the same thing: a new 24bpp bitmap whose width and
            // height are scaled by multiple and rounded by Convert.ToInt32. For example, 1000x800
            // at 0.5 gives 500x400, and a product of 2.5 rounds to 2 by banker's rounding. A zero
            // or negative multiple returns the source instance itself, so in that case the result
            // and the argument are one object.
            if (multiple > 0 && multiple < 1)
            {
                // Format24bppRgb has no alpha channel, so any transparency in the source is not
                // carried into the result.
                Bitmap retbitmap = new Bitmap(Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple), PixelFormat.Format24bppRgb);
                Graphics gs = Graphics.FromImage(retbitmap);
                targRect = new Rectangle(0, 0, Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple));
                // DrawImage with a destination rectangle stretches the whole source into it, so
                // both enlarging and shrinking come from this one call; the Graphics is disposed
                // right after, while the returned bitmap belongs to the caller.
                gs.DrawImage(srcbitmap, targRect);
                gs.Dispose();
                return retbitmap;
            }
            else if (multiple > 0)
            {
                Bitmap retbitmap = new Bitmap(Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple), PixelFormat.Format24bppRgb);
                Graphics gs = Graphics.FromImage(retbitmap);
                targRect = new Rectangle(0, 0, Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple));
                gs.DrawImage(srcbitmap, targRect);
                gs.Dispose();
                return retbitmap;
            }
            else
            {
                // Assigning zero only changes the local copy of the parameter; the caller gets the
                // original bitmap back unchanged.
                multiple = 0;
                return srcbitmap;
            }
        } //end ResizeImageByPercent    

        /// <summary>
        /// 按比例修改图片的宽和高
        /// </summary>
        /// <param name="srcbitmap">源图片</param>
        /// <param name="multiple">比例</param>
        /// <returns>Bitmap</returns>
        public static Bitmap ResizeBmpImageByPercent(Bitmap srcbitmap, double multiple)
        {
            Rectangle targRect;
            // Same scaling as ResizeImageByPercent but typed to return Bitmap, so callers need no
            // cast. A multiple of 2 turns 300x200 into 600x400, and a non-positive multiple hands
            // back srcbitmap itself.
            if (multiple > 0 && multiple < 1)
            {
                Bitmap retbitmap = new Bitmap(Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple), PixelFormat.Format24bppRgb);
                Graphics gs = Graphics.FromImage(retbitmap);
                targRect = new Rectangle(0, 0, Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple));
                gs.DrawImage(srcbitmap, targRect);
                gs.Dispose();
                return retbitmap;
            }
            else if (multiple > 0)
            {
                Bitmap retbitmap = new Bitmap(Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple), PixelFormat.Format24bppRgb);
                Graphics gs = Graphics.FromImage(retbitmap);
                targRect = new Rectangle(0, 0, Convert.ToInt32(srcbitmap.Width * 1.0 * multiple), Convert.ToInt32(srcbitmap.Height * 1.0 * multiple));
                gs.DrawImage(srcbitmap, targRect);
                gs.Dispose();
                return retbitmap;
            }
            else
            {
                multiple = 0;
                return srcbitmap;
            }
        } //end ResizeBmpImageByPercent     

        /// <summary>
        /// 旋转图片
        /// </summary>
        /// <param name="img">旋转图片</param>
        /// <param name="theta">旋转角度</param>
        /// <returns>Bitmap</returns>
        public static Bitmap RotateImage(System.Drawing.Image img, float theta)
        {
            // The first translation moves the image centre to the origin, so the rotation about
            // (0,0) that follows turns the image around its centre. For a 200x100 image the
            // corners go from (0,0)-(200,100) to (-100,-50)-(100,50) before rotating. Integer
            // division truncates odd sizes, so width 201 shifts by 100.
            Matrix mtrx = new Matrix();
            mtrx.Translate(-img.Width / 2, -img.Height / 2, MatrixOrder.Append);
            mtrx.RotateAt(theta, new Point(0, 0), MatrixOrder.Append);

            using (GraphicsPath gp = new GraphicsPath())
            {
                // The three points are upper-left, upper-right and lower-left, the parallelogram
                // form that Graphics.DrawImage(Image, PointF[]) expects; after transforming, they
                // are where those rotated corners land.
                gp.AddPolygon(new Point[] { new Point(0, 0), new Point(img.Width, 0), new Point(0, img.Height) });
                gp.Transform(mtrx); // to find boundaries of transformed image

                PointF[] pts = gp.PathPoints;
                // The box covers all four transformed corners and gives the canvas size. A 200x100
                // image turned 90 degrees gets a 100x200 box; turned 45 degrees it gets about
                // 212x212, since (100 + 50) times 0.707 is about 106 on each side.
                Rectangle bbox = BoundingBox(img, mtrx);

                // The new Bitmap has the default 32bpp ARGB format, so the canvas areas outside
                // the rotated picture stay transparent.
                Bitmap bmp = new Bitmap(bbox.Width, bbox.Height); // create new image with boundaries

                // draw old image on the new one, but translated to amount of minimum point in the path
                // we already transformed it with matrix, so they will allign perfectly
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    Matrix mtrx2 = new Matrix();
                    // The path points are centred on the origin, so shifting by half the new size
                    // puts the rotated image in the middle of the canvas. The shift is applied to
                    // the points, since libgdiplus ignores the Graphics transform when drawing
                    // onto three points.
                    mtrx2.Translate(bmp.Width / 2, bmp.Height / 2, MatrixOrder.Append);
                    mtrx2.TransformPoints(pts);
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    // The bitmap is returned from inside the using blocks: the Graphics and path
                    // are disposed on the way out, while bmp stays with the caller. The source img
                    // is neither modified nor disposed.
                    g.DrawImage(img, pts);
                    return bmp;
                }
            }
        } //end

        /// <summary>
        /// 获取图像的有效矩形
        /// </summary>
        /// <param name="img"></param>
        /// <param name="matrix"></param>
        /// <returns></returns>
        private static Rectangle BoundingBox(System.Drawing.Image img, Matrix matrix)
        {
            // For a bitmap, GetBounds reports its pixel rectangle starting at (0,0), so rImg is 0,
            // 0, width, height; the GraphicsUnit passed by reference receives the unit.
            GraphicsUnit gu = new GraphicsUnit();
            Rectangle rImg = Rectangle.Round(img.GetBounds(ref gu));

            Point p1 = new Point(rImg.Left, rImg.Top);
            Point p2 = new Point(rImg.Right, rImg.Top);
            Point p3 = new Point(rImg.Right, rImg.Bottom);
            Point p4 = new Point(rImg.Left, rImg.Bottom);

            // The type bytes mark the first point as a figure start and the other three as line
            // points. Transforming the path and taking its bounds yields the axis-aligned box of
            // the rotated image, rounded to whole pixels.
            GraphicsPath path = new GraphicsPath(new Point[] { p1, p2, p3, p4, }, new byte[] { 0, 1, 1, 1 });
            path.Transform(matrix);
            return Rectangle.Round(path.GetBounds());
        } //获取图像的有效矩形
        #endregion image save function


        #region imagetopdf        
        /// <summary>
        /// 将图片保存为Pdf格式
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="sFilePdf"></param>
        public static void ImageToPdf(IEnumerable<string> arr, string sFilePdf)
        {
            // Counts only images actually placed, for the closing log line.
            int nImageCount = 0;
            //1.create Document
            Document f = new Document(PageSize.A4, 0, 0, 0, 0);
            // With zero margins, an image placed at (0,0) starts at the page corner.
            // FileMode.Create truncates any existing file at sFilePdf.
            FileStream fs = new FileStream(sFilePdf, FileMode.Create);
            // GetInstance binds a writer to the document so that everything added after Open is
            // written to fs; the writer is not kept because closing the document closes it.
            PdfWriter.GetInstance(f, fs);
            f.Open();

            LogHelper.Init().WriterLog(string.Format("Image to pdf file,fileName:{0}",sFilePdf));

            // Images go into the PDF in the order the enumerable yields them, one image per page.
            foreach (string str in arr)
            {
                iTextSharp.text.Image img;
                try
                {
                    img = iTextSharp.text.Image.GetInstance(str);
                }
                catch (Exception)
                {
                    // GetInstance throws for unreadable files rather than returning null; the
                    // stream is closed so the unfinished PDF is not left open.
                    fs.Close();
                    throw;
                }
                if (img != null)
                {
                    // Only images larger than A4 (595 by 842 points) in either dimension are
                    // shrunk. ScaleToFit keeps the aspect ratio, so a 1190x1684 image becomes
                    // 595x842. A smaller image keeps its size and leaves the rest of the page
                    // blank.
                    if ((img.Width > PageSize.A4.Width) || (img.Height > PageSize.A4.Height))
                    {
                        img.ScaleToFit(PageSize.A4.Width, PageSize.A4.Height);                        
                    }                   
                    f.NewPage();
                    // PDF coordinates start at the bottom-left, so an image shorter than the page
                    // sits against the bottom edge.
                    img.SetAbsolutePosition(0, 0);                    
                    f.Add(img);
                    nImageCount++;
                }
            }            
            // Closing the Document also closes the writer; iTextSharp.LGPLv2.Core's writer leaves
            // the FileStream it was given open.
            f.Close();
            fs.Close();
            LogHelper.Init().WriterLog(string.Format("Image to pdf file ok! Image count:{0}", nImageCount));
        } //end

        /// <summary>
        /// pdf 插入处理
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        /// <param name="insertSrcPath"></param>
        public static void InsertToOnePdf(string srcPath, string destPath, string insertSrcPath)
        {
            try
            {
                // Adds nothing of its own: it forwards to CopyPDF, and the catch rethrows the same
                // exception unchanged.
                CopyPDF(srcPath, destPath, insertSrcPath);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// copy pdf
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        /// <param name="insertSrcPath"></param>
        public static void CopyPDF(string srcPath, string destPath, string insertSrcPath)
        {
            try
            {
                // The document's initial page size comes from page 1 of the source with its
                // rotation applied; PdfReader numbers pages from 1.
                PdfReader pdfReader = new PdfReader(srcPath);
                Document pdfDocument = new Document(pdfReader.GetPageSizeWithRotation(1));
                int operatingPDFDocumentPageCount = pdfReader.NumberOfPages;
                // destPath is created, or truncated if it exists, before any page is copied.
                FileStream pdfMergeFileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write);
                PdfCopy pdfCopy = new PdfCopy(pdfDocument, pdfMergeFileStream);
                pdfDocument.Open();
                PdfImportedPage pdfImportedPage = null;
                // Copies the source pages in order from 1 through NumberOfPages, so a three-page
                // source followed by an insert gives a four-page result.
                for (int i = 1; i <= operatingPDFDocumentPageCount; i++)
                {
                    pdfImportedPage = pdfCopy.GetImportedPage(pdfReader, i);
                    pdfCopy.AddPage(pdfImportedPage);
                }

                // With a null insertSrcPath, the result is a page-for-page copy of the source.
                if (insertSrcPath != null)
                {
                    // Only the first page of the inserted PDF is appended, after every page of the
                    // source, whose pages are already copied, so its reader is closed first.
                    pdfReader.Close();
                    pdfReader = new PdfReader(insertSrcPath);
                    pdfImportedPage = pdfCopy.GetImportedPage(pdfReader, 1);
                    pdfCopy.AddPage(pdfImportedPage);
                }
                pdfDocument.Close();
                // iTextSharp.LGPLv2.Core's PdfCopy leaves the stream it was given open.
                pdfMergeFileStream.Close();
                // pdfReader refers to the insert's reader when one was opened and to the source's
                // reader otherwise, so whichever is still open is closed here.
                pdfReader.Close();
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion imagetopdf


        #region HuiDu

        /// <summary>
        /// 转换为1Bpp黑白
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="average"></param>
        /// <returns></returns>
        public static Bitmap ConvertTo1Bpp1(Bitmap bmp, int average)
        {
            try
            {
                // Visits the image column by column with GetPixel and SetPixel. On an indexed
                // bitmap, SetPixel throws at the first pixel, the catch logs it, and the bitmap
                // comes back as it was.
                for (int x = 0; x < bmp.Width; x++)
                {
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color color = bmp.GetPixel(x, y);
                        // Only the blue channel decides the result, and temp is its inverse, so
                        // dark blue values give a large temp. With average 128: B=100 gives 155
                        // and turns black; B=200 gives 55 and turns white; B=127 gives exactly
                        // 128, which is not above average, so it turns white.
                        int temp = 255 - color.B;
                        Color newColor = Color.FromArgb(0, 0, 0);
                        if (temp > average)
                        {
                            newColor = Color.FromArgb(0, 0, 0);
                        }
                        else
                        {
                            newColor = Color.FromArgb(255, 255, 255);
                        }
                        // The bitmap is changed in place and returned, so the caller's object and
                        // the result are the same. It keeps its original pixel format.
                        bmp.SetPixel(x, y, newColor);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriteWarnLog(ex.ToString());
            }
            return bmp;
        } //end

        /// <summary>
        /// 去灰
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static Bitmap KiGamma(Bitmap bmp, float val)
        {
            // val is divided by 5 before use. An input of 5 means gamma 1 and returns the same
            // bitmap untouched; an input of 10 gives val 2, so SetGamma receives 0.5.
            val /= 5.0f;
            if (bmp == null)
                return null;
            if (val == 1.0f)
                return bmp;

            try
            {
                // The result is a new bitmap at the source size in the default 32bpp ARGB format;
                // the source is only read. The caller therefore gets a separate object except when
                // val works out to 1.
                Bitmap c_Bmp = new Bitmap(bmp.Width, bmp.Height);
                Graphics g = Graphics.FromImage(c_Bmp);

                ImageAttributes imgAttr = new ImageAttributes();
                // ColorAdjustType.Bitmap applies the gamma when bitmaps are drawn, which is what
                // the DrawImage call below does. Its source and destination rectangles are the
                // same size, so pixels map one to one.
                imgAttr.SetGamma(1 / val, ColorAdjustType.Bitmap);

                g.DrawImage(bmp,
                            new Rectangle(0, 0, c_Bmp.Width, c_Bmp.Height),
                            0, 0, c_Bmp.Width, c_Bmp.Height,
                            GraphicsUnit.Pixel, imgAttr);
                g.Dispose();

                return c_Bmp;
            }
            catch
            {
                // Any failure yields null rather than the source, so callers must check the
                // result.
                return null;
            }
        } //end

        /// <summary>
        /// 亮度调整
        /// </summary>
        /// <param name="b">位图</param>
        /// <param name="degree">亮度值(-255到255)</param>
        /// <returns>调整后的位图</returns>
        public unsafe static Bitmap KiLighten(Bitmap b, int degree)
        {
            // A null bitmap gives null, and a zero degree returns the bitmap unchanged. Other
            // values are clamped, so 300 acts as 255 and -400 as -255.
            if (b == null)
                return null;
            if (degree == 0)
                return b;
            if (degree < -255) degree = -255;
            if (degree > 255) degree = 255;
            try
            {
                var width = b.Width;
                var height = b.Height;
                int temp = 0;
                LogHelper.Init().WriteDetailLog("KiLighten");
                // The 8bpp indexed path runs only on NT version 5.1, as IsXp checks, and adds
                // degree to each palette index byte. That equals a brightness change when the
                // palette maps index i to gray level i, as the palettes built by RgbToGray and
                // SetGrayscalePalette do. On other versions, an 8bpp bitmap goes to the last
                // branch.
                if (b.PixelFormat == PixelFormat.Format8bppIndexed && IsXp())
                {
                    BitmapData iba = b.LockBits(new
                   Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, b.PixelFormat);
                    byte* bmpIntPtr = (byte*)iba.Scan0;
                    // Stride is each row's length in bytes, padded to a multiple of 4, so ioffset
                    // is the padding to skip: width 10 gives stride 12 and ioffset 2.
                    int ioffset = iba.Stride - width;
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            temp = (*bmpIntPtr) + degree;

                            // The clamp follows the sign of degree, because subtracting can only
                            // fall below 0 and adding can only pass 255. For example, 200 + 100 =
                            // 300 becomes 255, and 30 - 50 = -20 becomes 0.
                            if (degree < 0)
                                *bmpIntPtr = (byte)Math.Max(0, temp);
                            if (degree > 0)
                                *bmpIntPtr = (byte)Math.Min(255, temp);

                            bmpIntPtr += 1;
                        }
                        bmpIntPtr += ioffset;
                    }
                    b.UnlockBits(iba);
                }
                else if (b.PixelFormat == PixelFormat.Format1bppIndexed)
                {
                    // A 1bpp image has no levels to shift, so it is returned as is.
                    return b;
                }
                else
                {
                    // Locking as 24bpp gives three bytes per pixel. Each byte moves by the same
                    // degree, so red, green and blue shift together and the hue stays unless a
                    // channel clips.
                    BitmapData iba = b.LockBits(new
                   Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                    byte* bmpIntPtr = (byte*)iba.Scan0;
                    // Here each row holds width * 3 data bytes: width 10 means 30 bytes in a
                    // 32-byte stride, so ioffset is 2.
                    int ioffset = iba.Stride - width * 3;
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                temp = bmpIntPtr[k] + degree;

                                if (degree < 0)
                                    bmpIntPtr[k] = (byte)Math.Max(0, temp);
                                if (degree > 0)
                                    bmpIntPtr[k] = (byte)Math.Min(255, temp);

                            }
                            bmpIntPtr += 3;
                        }
                        bmpIntPtr += ioffset;
                    }
                    b.UnlockBits(iba);
                }
            }
            catch (Exception e)
            {
                LogHelper.Init().WriteWarnLog(e.ToString());
                // On failure null is returned; pixels visited before the exception stay changed,
                // because the bitmap is edited in place.
                return null;
            }
            return b;
        } //end

        /// <summary>
        /// 对比度
        /// </summary>
        /// <param name="b"></param>
        /// <param name="degree"></param>
        /// <returns></returns>
        public unsafe static Bitmap KiContrast(Bitmap b, int degree)
        {
            // A null bitmap gives null, and a zero degree returns the input; otherwise degree is
            // clamped to -100..100.
            if (b == null)
                return null;
            if (degree == 0)
                return b;
            if (degree < -100) degree = -100;
            if (degree > 100) degree = 100;

            LogHelper.Init().WriteDetailLog("KiContrast");
            try
            {
                double pixel = 0, temp = 0;
                // temp is the square of (100 + degree) / 100, the slope applied around mid-gray:
                // degree 50 gives 2.25, degree -50 gives 0.25, and -100 gives 0. A slope of 0 maps
                // every level to 127.5, which the byte cast truncates to 127.
                temp = (100.0 + degree) / 100;
                temp *= temp;
                int width = b.Width;
                int height = b.Height;

                if (b.PixelFormat == PixelFormat.Format8bppIndexed && IsXp())
                {
                    BitmapData iba = b.LockBits(new
                   Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, b.PixelFormat);
                    byte* bmpIntPtr = (byte*)iba.Scan0;
                    int ioffset = iba.Stride - width;
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            // Each level is pushed away from or toward the centre 0.5 and scaled
                            // back to 0-255. With slope 2.25, level 200 gives ((0.784 - 0.5) *
                            // 2.25 + 0.5) * 255, about 290.6, clamped to 255. Level 60 gives about
                            // -24.4, clamped to 0.
                            pixel = ((*bmpIntPtr / 255.0 - 0.5) * temp + 0.5) * 255;
                            if (pixel < 0)
                            {
                                pixel = 0;
                            }
                            if (pixel > 255)
                            {
                                pixel = 255;
                            }

                            *bmpIntPtr = (byte)pixel;

                            bmpIntPtr += 1;
                        }
                        bmpIntPtr += ioffset;
                    }
                    b.UnlockBits(iba);
                }
                else if (b.PixelFormat == PixelFormat.Format1bppIndexed)
                {
                    return b;
                }
                else
                {
                    // Same layout as the colour branch of KiLighten; blue, green and red all get
                    // the same slope.
                    BitmapData iba = b.LockBits(new
                   Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                    byte* bmpIntPtr = (byte*)iba.Scan0;
                    int ioffset = iba.Stride - width * 3;
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                pixel = ((bmpIntPtr[k] / 255.0 - 0.5) * temp + 0.5) * 255;
                                if (pixel < 0)
                                {
                                    pixel = 0;
                                }
                                if (pixel > 255)
                                {
                                    pixel = 255;
                                }

                                bmpIntPtr[k] = (byte)pixel;

                            }
                            bmpIntPtr += 3;
                        }
                        bmpIntPtr += ioffset;
                    }
                    b.UnlockBits(iba);
                }
            }
            catch (Exception e)
            {
                LogHelper.Init().WriteWarnLog(e.ToString());
                return null;
            }
            return b;
        } //end

        /// <summary>
        /// Emgu 锐化
        /// </summary>
        /// <param name="b"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        public static Bitmap GetQWW(Bitmap b, string tempPath)
        {
            string input = string.Empty;
            // A null bitmap is logged as a warning and gives null.
            if (b == null)
            {
                LogHelper.Init().WriteWarnLog("bmp is null");
                return null;
            }
            try
            {
                // The two file names are built by plain concatenation, so tempPath needs a
                // trailing directory separator; the GUIDs keep names from colliding between calls.
                input = tempPath + Guid.NewGuid().ToString() + ".bmp";
                string sOutFile = tempPath + Guid.NewGuid().ToString() + ".bmp";
                // Saving as BMP and reading back with Imread hands the pixels to Emgu CV through
                // the file. b itself is not modified, and the returned bitmap is a new object.
                b.Save(input, System.Drawing.Imaging.ImageFormat.Bmp);
                {
                    using (Emgu.CV.Mat I =
                    Emgu.CV.CvInvoke.Imread(input, Emgu.CV.CvEnum.LoadImageType.Unchanged))
                    {
                        Emgu.CV.Mat O = new Emgu.CV.Mat();
                        // The image is converted to BGR and Gaussian-smoothed with a kernel size
                        // of 5 before sharpening. tmp therefore has three channels, and Sharpen
                        // takes its colour branch, which is the one that writes sOutFile.
                        Emgu.CV.Mat tmp = I.ToImage<Bgr, Byte>().SmoothGaussian(5).Mat;
                        Sharpen(tmp, O, sOutFile);
                        if (I != null) I.Dispose();
                        if (tmp != null) { tmp.Dispose(); tmp = null; }
                        if (O != null) { O.Dispose(); O = null; }
                    }
                }
                // The result is read through memory, so no temporary BMP file stays locked and
                // both are deleted.
                Bitmap result = new Bitmap(new MemoryStream(File.ReadAllBytes(sOutFile)));
                File.Delete(input);
                File.Delete(sOutFile);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriteWarnLog(ex.ToString());
            }
            // Any failure is logged and null is returned.
            return null;
        }

        /// <summary>
        /// Emgu 曝光
        /// </summary>
        /// <param name="b"></param>
        /// <param name="d"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        public static Bitmap GetPGD(Bitmap b, double d, string tempPath)
        {
            // A zero exposure returns the input unchanged; any other d is used by AdjustExposure
            // as a power of two applied to the channel values.
            if (b == null)
                return null;
            if (d == 0)
                return b;
            LogHelper.Init().WriteDetailLog("GetPGD");

            // As in GetQWW, tempPath is joined directly with a GUID and extension, so it needs a
            // trailing separator.
            string input = tempPath + Guid.NewGuid().ToString() + ".bmp";
            string sOutFile = tempPath + Guid.NewGuid().ToString() + ".bmp";
            try
            {
                b.Save(input, System.Drawing.Imaging.ImageFormat.Bmp);
                {
                    using (Emgu.CV.Mat I =
                    Emgu.CV.CvInvoke.Imread(input, Emgu.CV.CvEnum.LoadImageType.Unchanged))
                    {
                        Emgu.CV.Mat O = new Emgu.CV.Mat();
                        // AdjustExposure writes its result straight to sOutFile, which is then
                        // loaded below.
                        AdjustExposure(I, O, d, sOutFile);
                        if (I != null) I.Dispose();
                        if (O != null) { O.Dispose(); O = null; }
                    }
                }

                Bitmap result = new Bitmap(new MemoryStream(File.ReadAllBytes(sOutFile)));
                File.Delete(input);
                File.Delete(sOutFile);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriteWarnLog(ex.ToString());
            }
            // On failure the original bitmap is returned rather than null, so the caller gets an
            // unadjusted image back.
            return b;
        }

        /// <summary>
        /// 曝光实现
        /// </summary>
        /// <param name="img1"></param>
        /// <param name="outImg"></param>
        /// <param name="pow"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        private static bool AdjustExposure(Emgu.CV.Mat img1, Emgu.CV.Mat outImg, double pow, string file)
        {
            int rowsNumber = img1.Rows;
            int colsNumber = img1.Cols;
            // img2 is BGR whatever the source's channel count, so all three of its channels are
            // scaled.
            int channel = 3;

            // The Mat is copied into a BGR Image so its Data array can be indexed by row, column
            // and channel. img2 starts as a clone, and the loops overwrite each of its values.
            Image<Bgr, byte> img = img1.ToImage<Bgr, Byte>();
            Image<Bgr, byte> img2 = img.Clone();
            for (int j = 0; j < channel; j++)
            {
                for (int r = 0; r < rowsNumber; r++)
                {
                    for (int c = 0; c < colsNumber; c++)
                    {
                        // Each value is multiplied by 2^pow, truncated and clamped. pow 1 turns
                        // 150 into 300 and then 255, pow -1 turns 150 into 75, and pow 0.5 turns
                        // 100 into 141.
                        img2.Data[r, c, j] = (byte)(Math.Min(255, Math.Max(0, (int)(img.Data[r, c, j] * Math.Pow(2, pow)))));
                    }
                }
            }
            //Save the image
            Emgu.CV.CvInvoke.Imwrite(file, img2);
            if (img != null) { img.Dispose(); img = null; }
            if (img2 != null) { img2.Dispose(); img2 = null; }
            return true;
        } //end

        /// <summary>
        /// 截断到0-255
        /// </summary>
        /// <param name="inValue"></param>
        /// <returns></returns>
        private static byte SaturateCast(double inValue)
        {
            // Negative values give 0, values above 255 give 255, and the rest are truncated, so
            // 12.9 becomes 12.
            if (inValue < 0)
                return 0;
            if (inValue > 255)
                return 255;
            return (byte)inValue;
        }

        /// <summary>
        ///  cv::sharpen OpenCV 中实现
        /// </summary>
        /// <param name="inImg"></param>
        /// <param name="outImg"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        private static bool Sharpen(Emgu.CV.Mat inImg, Emgu.CV.Mat outImg, string file)
        {
            // The kernel used below is 5 times the centre minus its four direct neighbours, which
            // leaves flat areas unchanged and amplifies edges. A centre of 100 with neighbours of
            // 90 gives 140, while a flat 100 stays 100.
            int channels = inImg.NumberOfChannels;
            int rows = inImg.Rows;
            int cols = inImg.Cols;
            if (channels == 1)
            {
                Image<Gray, Byte> img = inImg.ToImage<Gray, Byte>();           
                Image<Gray, Byte> dst = img.Clone();                
                // Loops start at 1 and stop one short of each edge so that neighbour indexes stay
                // inside the image. An image under 3 pixels in either dimension skips the loop and
                // ends up all zero after the border pass.
                for (int x = 1; x < rows - 1; x++)
                {
                    for (int y = 1; y < cols - 1; y++)
                    {
                        dst.Data[x, y, 0] = SaturateCast(5.0 * img.Data[x, y, 0] - img.Data[x - 1, y, 0] - img.Data[x, y - 1, 0] - dst.Data[x + 1, y, 0] - img.Data[x, y + 1, 0]);
                    }
                }

                //Set the (0,0) (0,n) (m, 0) (m,n) pixel = 0;               
                for (int i = 0; i < rows; i++)
                {
                    // The whole outer frame is zeroed, not just the corners: the first and last
                    // column here, and the first and last row in the next loop.
                    dst.Data[i, 0, 0] = 0;
                    dst.Data[i, cols - 1, 0] = 0;
                }
                for (int i = 0; i < cols; i++)
                {
                    dst.Data[0, i, 0] = 0;
                    dst.Data[rows - 1, i, 0] = 0;
                }

                // In the single-channel case the result goes to outImg, whereas the three-channel
                // case writes the file.
                dst.Mat.CopyTo(outImg);
            }
            else if (channels == 3)
            {
                Image<Bgr, Byte> img = inImg.ToImage<Bgr, Byte>();                
                Image<Bgr, Byte> dst = img.Clone();               
                for (int x = 1; x < rows - 1; x++)
                {
                    for (int y = 1; y < cols - 1; y++)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Neighbours are read from img, the unchanged copy, so each output
                            // depends only on original values and not on pixels already sharpened
                            // in this pass.
                            dst.Data[x, y, i] = SaturateCast(5.0 * img.Data[x, y, i] - img.Data[x - 1, y, i] - img.Data[x, y - 1, i] - img.Data[x + 1, y, i] - img.Data[x, y + 1, i]);
                        }
                    }
                }
                //Set the (0,0) (0,n) (m, 0) (m,n) pixel = 0;            
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        dst.Data[i, 0, j] = 0;
                        dst.Data[i, cols - 1, j] = 0;
                    }
                }
                for (int i = 0; i < cols; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        dst.Data[0, i, j] = 0;
                        dst.Data[rows - 1, i, j] = 0;
                    }
                }

                //Save the image   
                Emgu.CV.CvInvoke.Imwrite(file, dst);
                if (dst != null) { dst.Dispose(); dst = null; }
                if (img != null) { img.Dispose(); img = null; }
            }
            else
                return false;

            // true means one of the two branches ran; other channel counts return false with
            // nothing written.
            return true;
        } //end

        /// <summary>
        /// 处理图片色彩
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap RgbToGray(System.Drawing.Bitmap original)
        {
            try
            {
                LogHelper.Init().WriteDetailLog("RgbToGray");
                var width = original.Width;
                var height = original.Height;
                // The lock converts to 24bpp for reading, so the source is read as B, G, R bytes,
                // and ReadOnly leaves the original bitmap unchanged.
                System.Drawing.Imaging.BitmapData bd = original.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                var stride_o = bd.Stride;
                int nSize = stride_o * height;
                byte[] pixels = new byte[nSize];
                System.Runtime.InteropServices.Marshal.Copy(bd.Scan0, pixels, 0, nSize);
                original.UnlockBits(bd);
                // The gray row length is width rounded up to a multiple of 4, matching the stride
                // GDI+ uses for 8bpp bitmaps: width 1001 gives 1004, and width 1000 stays 1000.
                var stride_n = (uint)(width + 3) & ~3U;
                byte[] o_pixels = new byte[stride_n * height];
                for (int i = 0; i < height; i++)
                {
                    int o_offset = i * stride_o;
                    int n_offset = (int)(i * stride_n);
                    for (int j = 0; j < width; j++)
                    {
                        // Copies the first byte of each pixel, blue in the 24bpp layout the bits
                        // are locked in, and skips the other two.
                        o_pixels[n_offset++] = pixels[o_offset++];
                        o_offset++;
                        o_offset++;
                    }
                }

                // The result is a new 8bpp indexed bitmap, and the whole padded buffer is copied
                // into it in one call, laid out with stride_n per row.
                System.Drawing.Bitmap bmp_gray = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                System.Drawing.Imaging.BitmapData bmp_gray_data = bmp_gray.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                System.Runtime.InteropServices.Marshal.Copy(o_pixels, 0, bmp_gray_data.Scan0, o_pixels.Length);
                bmp_gray.UnlockBits(bmp_gray_data);
                System.Drawing.Imaging.ColorPalette palette;
                // Bitmap.Palette returns a copy and ColorPalette has no public constructor. A
                // palette is therefore taken from a throwaway 1x1 8bpp bitmap, filled with a
                // 256-step gray ramp, and assigned back.
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format8bppIndexed))
                {
                    palette = bmp.Palette;
                }
                for (int i = 0; i < 256; i++)
                {
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                }
                bmp_gray.Palette = palette;
                // Copies the source DPI so the gray image keeps its physical size when saved.
                bmp_gray.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                return bmp_gray;
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriteWarnLog(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// 黑白处理
        /// </summary>
        /// <param name="img1"></param>
        public static Bitmap ToHB(Bitmap img1)
        {
            try
            {
                // Builds a histogram of the red channel, then finds a threshold by repeated
                // averaging. It starts midway between the darkest and brightest level, splits the
                // pixels there, and moves the threshold to the midpoint of the two group means. It
                // repeats until the threshold stops changing or 100 rounds pass.
                int[] histogram = new int[256];
                int lowest = 255;
                int highest = 0;
                int newHB = -1;
                int oldHB = -1;
                //统计图片的所有亮度   
                for (int j = 0; j < img1.Width; j++)
                {
                    for (int k = 0; k < img1.Height; k++)
                    {
                        Color s = img1.GetPixel(j, k);
                        histogram[s.R]++;
                        if (s.R > highest)
                        {
                            //得到最大亮度值   
                            highest = s.R;
                        }
                        if (s.R < lowest)
                        {
                            //得到最小亮度值   
                            lowest = s.R;
                        }
                    }
                }
                // Example: lowest 20 and highest 220 start the threshold at 120. If the pixels
                // below it average 60 and those above it average 200, the next threshold is 130.
                newHB = (lowest + highest) / 2;
                for (int e = 0; oldHB != newHB && e < 100; ++e)
                {
                    oldHB = newHB;
                    int sumLow = 0;
                    int amountLow = 0;
                    int sumHigh = 0;
                    int amountHigh = 0;
                    // Averages the levels below the current threshold, and those above it up to
                    // the highest, weighted by their pixel counts; the level equal to the
                    // threshold is counted in neither group.
                    for (int level = lowest; level < oldHB; ++level)
                    {
                        sumLow += histogram[level] * level;
                        amountLow += histogram[level];
                    }
                    // If no pixels fall in the range, for example a single-colour page where
                    // lowest == highest, this integer division throws DivideByZeroException, the
                    // catch logs it, and the method returns null.
                    int lowHB = sumLow / amountLow;
                    for (int level = oldHB + 1; level <= highest; ++level)
                    {
                        sumHigh += histogram[level] * level;
                        amountHigh += histogram[level];
                    }
                    int highHB = sumHigh / amountHigh;
                    newHB = (lowHB + highHB) / 2;
                }

                //根据阈值绘制黑白图片   
                for (int cols = 0; cols < img1.Width; cols++)
                {
                    for (int rows = 0; rows < img1.Height; rows++)
                    {
                        Color s = img1.GetPixel(cols, rows);
                        // oldHB holds the threshold the last means were computed from; if the loop
                        // stops at 100 rounds without settling, the newer newHB is not used. Red
                        // levels above oldHB become white and the rest black, written in place
                        // with SetPixel.
                        if (s.R > oldHB)
                        {
                            img1.SetPixel(cols, rows, Color.FromArgb(255, 255, 255));
                        }
                        else
                        {
                            img1.SetPixel(cols, rows, Color.FromArgb(0, 0, 0));
                        }
                    }
                }

                // The same bitmap object is returned. On an indexed format SetPixel throws, and
                // the catch leads to null.
                return img1;
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriteWarnLog(ex.ToString());
            }

            return null;
        } //黑白处理
        #endregion HuiDu

        #region YSXZ
        /// <summary>
        /// 饱和度
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="folatSat"></param>
        /// <returns></returns>
        public static Bitmap ToYSXZ(Bitmap bmp, float folatSat)
        {
            // A null bitmap gives null, and zero returns the bitmap as is, which also skips the
            // contrast stretch.
            if (bmp == null)
                return null;
            if (folatSat == 0)
                return bmp;
            LogHelper.Init().WriteDetailLog("ToYSXZ");
            try
            {
                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                // The same locked data is passed as source and destination, so AdjustHistogram
                // rewrites the pixels in place before AdjustSaturation reads them. Both run on the
                // 24bpp view before the single UnlockBits.
                BitmapData bitmapData = bmp.LockBits(rect, ImageLockMode.ReadWrite,
                    PixelFormat.Format24bppRgb);
                AdjustHistogram(bitmapData, bitmapData);
                AdjustSaturation(bitmapData, folatSat);
                bmp.UnlockBits(bitmapData);
                return bmp;
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriteWarnLog(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// 同时调整每个通道
        /// </summary>
        /// <param name="bmpd"></param>
        /// <param name="pbmpd"></param>
        private unsafe static void AdjustHistogram(BitmapData bmpd, BitmapData pbmpd)
        {
            int i, j,k;
            int height = bmpd.Height;
            int width = bmpd.Width;
            double clipThreshold = 0.1;
            // clipThreshold is a percentage, so clipPixels is 0.1% of the image: a 1000x1000 scan
            // gives 1000 pixels. An image of 500 pixels or fewer gives at most 0.5, which
            // Convert.ToInt32 rounds to 0.
            double clipPixels = height * width * clipThreshold * 0.01;

            int[,] Histogram = new int[3, 256];   //得到3通道的统计表
            byte[,] Lut = new byte[3, 256];

            int clip = Convert.ToInt32(clipPixels);
            int sum = 0;
            int low = 0;
            int high = 0;
            byte* scan = (byte*)bmpd.Scan0.ToPointer(), cur, cur2;

            for (i = 0; i < height; i++)
            {
                // cur restarts at each row's start from the stride, so padding bytes are not
                // counted. The three bytes of a pixel are blue, green and red, so k = 0 is blue.
                cur = scan + i * bmpd.Stride;
                for (j = 0; j < width; j++)
                {
                    for (k = 0; k < 3; k++)
                    {
                        Histogram[k, *cur++]++;
                    }
                }
            }


            for (k = 0; k < 3; k++)
            {
                sum = 0;
                // low is the first level from the bottom at which the running count reaches clip;
                // high is the first level from the top at which it exceeds clip. With clip 1000
                // and 400, 300 and 500 pixels at levels 0, 1 and 2, low is 2.
                for (i = 0; i <= 255; ++i)
                {
                    sum += Histogram[k, i];
                    if (sum >= clip)
                    {
                        low = i;
                        break;
                    }
                }
                sum = 0;
                for (i = 255; i >= 0; --i)
                {
                    sum += Histogram[k, i];
                    if (sum > clip)
                    {
                        high = i;
                        break;
                    }
                }
                // The table maps low and below to 0, high and above to 255, and stretches the
                // levels between linearly: with low 10 and high 245, level 100 maps to 90 * 255 /
                // 235 = 97. The middle branch only runs when low < i < high, so high - low is
                // positive there. Each channel gets its own table.
                for (i = 0; i <= 255; ++i)
                {
                    if (i <= low)
                    {
                        Lut[k, i] = 0;
                    }
                    else if (i >= high)
                    {
                        Lut[k, i] = 255;
                    }
                    else
                    {
                        Lut[k, i] = (byte)((((i - low) * 255) / (high - low)));
                    }
                }
            }

            // Reads through bmpd and writes through pbmpd; since ToYSXZ passes the same data for
            // both, each byte is replaced by its table value in place.
            for (i = 0; i < height; i++)
            {
                cur = scan + i * bmpd.Stride;
                cur2 = (byte*)pbmpd.Scan0.ToPointer() + i * pbmpd.Stride;
                for (j = 0; j < width; j++)
                {
                    for (k = 0; k < 3; k++)
                    {
                        *(cur2++) = Lut[k, *(cur++)];
                    }
                }
            }
        } //end

        /// <summary>
        /// 图像饱和度
        /// </summary>
        /// <param name="bmpd"></param>
        /// <param name="saturation"></param>
        private unsafe static void AdjustSaturation(BitmapData bmpd, float saturation)
        {
            // saturation is clamped to -1..1 and then added to each pixel's HSL saturation, so
            // +0.2 raises each pixel by the same amount rather than scaling it.
            if(saturation < -1.0f)
                saturation=-1.0f;
            if(saturation>1.0f)
                saturation=1.0f;

            int width = bmpd.Width;
            int height = bmpd.Height;
            byte* scan = (byte*)bmpd.Scan0.ToPointer();
            int offset = bmpd.Stride - width * 3;
            HSL hsl;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // Memory order is B, G, R, so bytes 2, 1 and 0 are passed as red, green and
                    // blue and written back in the same layout.
                    hsl = HSL.FromRgb(scan[2], scan[1], scan[0]);
                    hsl.Saturation += saturation;
                    scan[0] = hsl.GetBlue();
                    scan[1] = hsl.GetGreen();
                    scan[2] = hsl.GetRed();

                    scan += 3;
                }
                scan += offset;
            }

        }
        #endregion YSXZ


        #region SaveBitmap
        /// <summary>
        /// 毫米转像素
        /// </summary>
        /// <param name="length">长度，单位为毫米(mm)</param>
        /// <returns>以像素为单位的长度值</returns>
        public static double MillimetersToPixelsWidth(double length)
        {
            // The Panel serves to supply a window handle for a Graphics, whose device context
            // gives the screen metrics.
            System.Windows.Forms.Panel panel = new Panel();
            Graphics g = System.Drawing.Graphics.FromHwnd(panel.Handle);
            IntPtr hdc = g.GetHdc();  //   屏幕设备     
            int Hsize = GetDeviceCaps(hdc, 4);   //   屏幕水平大小     
            int Hpixels = GetDeviceCaps(hdc, 8);   //   屏幕水平分辨率     
            g.ReleaseHdc(hdc);
            g.Dispose();
            panel.Dispose();

            // Multiplies pixels per millimetre by length: a screen 1920 pixels across, reported as
            // 480 mm wide, gives 4 px/mm, so 10 mm is 40 pixels. Only horizontal values are used.
            return (double)Hpixels / Hsize * length;
        } //end MillimetersToPixelsWidth

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="filename"></param>
        /// <param name="format"></param>
        /// <param name="colorMode"></param>
        public static void SaveBitmap(Bitmap bmp, string filename, ImageFormat format, int colorMode)
        {
            GC.Collect();
            // Modes 0 and 1 both fix up resolution after saving, through LibTiff for TIFF and
            // SetJpegResolution for JPEG; mode 1 also encodes JPEG at quality 95, and any other
            // mode is a plain save. The format checks use ==, which compares references, so format
            // must be one of the static ImageFormat properties to match.
            if (colorMode == 0)
            {
                // DPI comes from the horizontal resolution alone, rounded by Convert.ToInt32, so
                // 299.5 becomes 300. That value is written to both the X and Y resolution.
                int dpi = Convert.ToInt32(bmp.HorizontalResolution);
                if (format == ImageFormat.Tiff)
                {
                    bmp.Save(filename, format);
                    // The file is reopened after a fixed one-second pause. Mode "a" opens the
                    // existing TIFF for appending, SetDirectory(0) selects its first image, and
                    // RewriteDirectory writes the changed tags back.
                    Thread.Sleep(1000);
                    using (Tiff image = Tiff.Open(filename, "a"))
                    {
                        image.SetDirectory(0);
                        image.SetField(TiffTag.XRESOLUTION, dpi);
                        image.SetField(TiffTag.YRESOLUTION, dpi);
                        image.RewriteDirectory();
                    }
                }

                else
                {
                    LogHelper.Init().WriterLog(string.Format("SaveBitmap {0}, {1}", filename, format));
                    bmp.Save(filename,format);
                    LogHelper.Init().WriterLog("SaveBitmap end");
                    if (format == ImageFormat.Jpeg)
                        SetJpegResolution(filename, dpi);
                }
            }
            else if (colorMode == 1)
            {
                if (format == ImageFormat.Jpeg)
                {
                    // The codec is found by MIME type and given two parameters, colour depth 8 and
                    // quality 95.
                    ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
                    System.Drawing.Imaging.Encoder myEncoder1 = System.Drawing.Imaging.Encoder.ColorDepth;
                    System.Drawing.Imaging.Encoder myEncoder2 = System.Drawing.Imaging.Encoder.Quality;
                    EncoderParameters myEncoderParameters = new EncoderParameters(2);
                    EncoderParameter myEncoderParameter1 = new EncoderParameter(myEncoder1, 8L);
                    EncoderParameter myEncoderParameter2 = new EncoderParameter(myEncoder2, 95L);
                    myEncoderParameters.Param[0] = myEncoderParameter1;
                    myEncoderParameters.Param[1] = myEncoderParameter2;

                    LogHelper.Init().WriterLog(string.Format("SaveBitmap {0}", filename));
                    bmp.Save(filename, myImageCodecInfo, myEncoderParameters);
                    int dpi = Convert.ToInt32(bmp.HorizontalResolution);
                    LogHelper.Init().WriterLog("SaveBitmap end");
                    SetJpegResolution(filename, dpi);
                }
                else if (format == ImageFormat.Tiff)
                {
                    LogHelper.Init().WriteDetailLog("ImageFormat.Tiff");
                    // Same resolution fix as the mode-0 TIFF branch, with detail log lines around
                    // it.
                    int dpi = Convert.ToInt32(bmp.HorizontalResolution);
                    bmp.Save(filename, format);
                    Thread.Sleep(1000);
                    using (Tiff image = Tiff.Open(filename, "a"))
                    {
                        image.SetDirectory(0);
                        image.SetField(TiffTag.XRESOLUTION, dpi);
                        image.SetField(TiffTag.YRESOLUTION, dpi);
                        image.RewriteDirectory();
                    }
                    LogHelper.Init().WriteDetailLog("ImageFormat.Tiff end");
                }
                else
                {
                    bmp.Save(filename, format);
                }
            }
            else
                bmp.Save(filename, format);
        } //end SaveBitmap

        /// <summary>
        /// 获取图片编码信息
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            // Linear search over the installed encoders by exact, case-sensitive MIME type; null
            // means that no encoder matched.
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        } //end GetEncoderInfo
        #endregion SaveBitmap

        #region RGBToGRAY
        /// <summary>
        /// Builds a new 8bpp gray image whose value for each pixel is the source's blue byte. The
        /// source is locked as 24bpp, and its horizontal DPI is applied to both axes of the result.
        /// </summary>
        public unsafe static Bitmap RGB2Gray(Bitmap srcBitmap)
        {
            int width = srcBitmap.Width;
            int height = srcBitmap.Height;
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bmpData = srcBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            Bitmap dstBitmap = CreateGrayscaleImage(width, height, srcBitmap.HorizontalResolution);
            BitmapData grayBmpData = dstBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            byte* p = (byte*)bmpData.Scan0;
            byte* gp = (byte*)grayBmpData.Scan0;

            // Both pointers skip their row padding: a source row has width * 3 data bytes, and a
            // gray row has width bytes.
            int offset = bmpData.Stride - width * 3;
            int grayOffSet = grayBmpData.Stride - width;
            byte red, green, blue, gray;

            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    blue = *(p++);
                    green = *(p++);
                    red = *(p++);
                    gray = blue;
                    *(gp++) = gray;
                }
                p += offset;
                gp += grayOffSet;
            }
            srcBitmap.UnlockBits(bmpData);
            dstBitmap.UnlockBits(grayBmpData);
            return dstBitmap;
        } //end RGB2Gray

        /// <summary>
        /// Sets the same DPI on both axes and installs a 256-level gray palette, so index i shows
        /// as gray level i.
        /// </summary>
        public static Bitmap CreateGrayscaleImage(int width, int height, float dpi)
        {
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            result.SetResolution(dpi, dpi);
            SetGrayscalePalette(result);
            return result;
        } //end CreateGrayscaleImage

        /// <summary>
        /// Rejects anything other than 8bpp indexed with ArgumentException. The palette is read,
        /// edited and assigned back because the Palette property hands out a copy.
        /// </summary>
        public static void SetGrayscalePalette(Bitmap srcImg)
        {
            if (srcImg.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                throw new ArgumentException();
            }
            ColorPalette monoColorPal = srcImg.Palette;
            for (int i = 0; i < 256; i++)
            {
                monoColorPal.Entries[i] = Color.FromArgb(i, i, i);
            }
            srcImg.Palette = monoColorPal;
        } //end SetGrayscalePalette

        /// <summary>
        /// A null bitmap gives null; otherwise the result is a new 8bpp gray image taken from the
        /// red byte of each pixel, carrying the source's DPI.
        /// </summary>
        public static Bitmap RgbToGrayScale(Bitmap original)
        {
            if (original != null)
            {
                Rectangle rect = new Rectangle(0, 0, original.Width, original.Height);
                BitmapData bmpData = original.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                int width = bmpData.Width;
                int height = bmpData.Height;
                int stride = bmpData.Stride;
                int offset = stride - width * 3;
                IntPtr Scan0 = bmpData.Scan0;
                int nVal = stride * height;
                int nPos = 0;
                int nRawPos = 0;
                byte[] pixels = new byte[nVal];
                System.Runtime.InteropServices.Marshal.Copy(Scan0, pixels, 0, nVal);
                // rawValues is packed as width * height bytes with no row padding; BuildGrayBitmap
                // pads the rows again.
                byte[] rawValues = new byte[width * height];
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        // Skips blue and green and keeps the third byte of each BGR triple, the
                        // red channel; the bits are locked as 24bpp, 3 bytes per pixel.
                        nPos += 2;
                        rawValues[nRawPos++] = pixels[nPos++];
                    }
                    nPos += offset;
                }

                System.Runtime.InteropServices.Marshal.Copy(pixels, 0, Scan0, nVal);

                original.UnlockBits(bmpData);
                Bitmap retbitmap = BuildGrayBitmap(rawValues, width, height);
                retbitmap.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                return retbitmap;
            }

            return null;
        } //end RgbToGrayScale

        /// <summary>
        /// rawValues must hold at least width * height bytes, row after row. Each row is copied
        /// into a buffer laid out with the destination stride; width 10 and stride 12 leave 2
        /// padding bytes per row.
        /// </summary>
        private static Bitmap BuildGrayBitmap(byte[] rawValues, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            int offset = bmpData.Stride - bmpData.Width;
            IntPtr ptr = bmpData.Scan0;
            int nVal = bmpData.Stride * bmpData.Height;
            byte[] pixels = new byte[nVal];
            int nPos = 0, nRawPos = 0;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    pixels[nRawPos++] = rawValues[nPos++];
                }
                nRawPos += offset;
            }

            System.Runtime.InteropServices.Marshal.Copy(pixels, 0, ptr, nVal);

            bitmap.UnlockBits(bmpData);

            ColorPalette monoColorPal;
            using (var tempImage = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format8bppIndexed))
            {
                monoColorPal = tempImage.Palette;
            }
            for (int i = 0; i < 256; i++)
            {
                monoColorPal.Entries[i] = Color.FromArgb(i, i, i);
            }
            bitmap.Palette = monoColorPal;
            return bitmap;
        } //end BuildGrayBitmap
        #endregion RGBToGRAY

        #region 二值化
        /// <summary>
        /// Returns null unless the source is 8bpp indexed. The value compared with threshold is the
        /// palette index, which equals the gray level for the palettes built above. Pixels at or
        /// above threshold get their bit set, and the rest are not written.
        /// </summary>
        public unsafe static Bitmap GTo2Bit(Bitmap srcBmp, int threshold)
        {
            //assert PixelFormat.Format8bppIndexed == srcBmp.PixelFormat
            if (srcBmp != null && srcBmp.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                Size sz = new Size(srcBmp.Width, srcBmp.Height);
                var srcBmpData = srcBmp.LockBits(new Rectangle(Point.Empty, sz),
                    ImageLockMode.ReadOnly, srcBmp.PixelFormat);

                Bitmap dstBmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format1bppIndexed);
                dstBmp.Palette.Entries[0] = Color.Black;
                dstBmp.Palette.Entries[1] = Color.White;
                var dstBmpData = dstBmp.LockBits(new Rectangle(Point.Empty, sz),
                    ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

                byte* srcRow = (byte*)srcBmpData.Scan0.ToPointer();
                byte* dstRow = (byte*)dstBmpData.Scan0.ToPointer();
                for (int y = 0, dSrcStride = 0, dDstStride = 0; y < sz.Height; y++, dSrcStride += srcBmpData.Stride, dDstStride += dstBmpData.Stride)
                    for (int x = 0; x < sz.Width; x++)
                        if (srcRow[dSrcStride + x] >= threshold)
                        {
                            // 1bpp rows pack 8 pixels per byte with the leftmost pixel in the high
                            // bit: x = 9 lands in byte 1 with mask 0x80 >> 1 = 0x40.
                            byte* pB = dstRow + (dDstStride + x / 8);
                            *pB = (byte)(*pB | (0x80 >> (x % 8)));
                        }

                srcBmp.UnlockBits(srcBmpData);
                dstBmp.UnlockBits(dstBmpData);

                return dstBmp;
            }
            return null;
        }
        #endregion 二值化

        /// <summary>
        /// SetResolution changes the caller's bitmap. The header patch after saving only takes
        /// effect where SetJpegResolution proceeds, on OS version 6.1.
        /// </summary>
        public static void SaveJpeg(Bitmap bmp, string filename, ImageFormat format, int dpi)
        {
            //   Save the file with the updated resolution information  
            bmp.SetResolution(dpi, dpi);
            bmp.Save(filename, format);
            //   Set the resolution correctly in the jpeg header  
            SetJpegResolution(filename, dpi);
        } //end SaveJpeg

        /// <summary>
        /// 获取图片文件中创建一个图片对象
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Bitmap CreateBitmapForFile(string path)
        {
            Bitmap returnImage = null;

            try
            {
                // Copying into a new Bitmap and disposing the loaded image releases the file,
                // which Image.FromFile keeps open until disposal. On failure the error is logged
                // and null is returned.
                System.Drawing.Image image = System.Drawing.Image.FromFile(path);
                returnImage = new Bitmap(image);
                image.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.Init().WriterLog(ex.ToString());
            }

            return returnImage;
        } //end

        public static void SetJpegResolution(string path, int dpi)
        {
            //windows 7的system.drawing对分辨率的支持有问题
            System.Version osVersion = Environment.OSVersion.Version;
            // Returns at once unless the OS version is 6.1, so on other versions the saved file is
            // left as written.
            if (osVersion.Major != 6 || osVersion.Minor != 1)
            {                
                return;
            }
            //   On occaision the FileStream is locked (OutOfMemoryException) because the Bitmap save hasn't closed the file yet.  Wait a second and try again.  
            int iAttempts = 0;
            // Loops until the header is patched. Each IOException counts as one attempt, and the
            // sixth is rethrown, with a one-second sleep between tries. EndOfStreamException,
            // raised for a file too short to read, is an IOException and is retried too, while the
            // Exception for a non-JFIF header escapes at once.
            while (true)
            {
                bool ok = false;

                try
                {
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        // BinaryReader reads little-endian, so 0xD8FF matches the bytes FF D8 and
                        // 0xE0FF matches FF E0; the ReadInt16 that follows skips the segment
                        // length.
                        using (BinaryReader bin = new BinaryReader(fs))
                        {
                            //   Check for the existence of the JFIF signature FFD8FFE0 xx xx 4A 46 49 46 00  
                            bool isValidJPEG = (bin.ReadUInt16() == 0xD8FF && bin.ReadUInt16() == 0xE0FF);
                            bin.ReadInt16();
                            // Next come the four bytes of the JFIF tag, its zero terminator and
                            // major version 1. The minor version is skipped and the units byte
                            // read, which leaves the stream at byte 14, where the X density
                            // starts.
                            bool isValidJPEGFile = (isValidJPEG && bin.ReadUInt32() == 0x4649464a && bin.ReadByte() == 0x00 && bin.ReadByte() == 0x01);
                            bin.ReadByte();
                            byte resolutionType = bin.ReadByte();

                            if (!isValidJPEGFile || (resolutionType != 1 && resolutionType != 2))
                                throw new Exception("Not a valid JPEG file");


                            //   resolutionType == 2 implies that the units are dots/cm not dots/inch  
                            if (resolutionType == 2)
                                dpi = (int)Math.Round(dpi / 2.54);

                            // JFIF stores densities big-endian, so the little-endian bytes are
                            // reversed: 300 becomes 01 2C. With dots-per-centimetre units, 300 is
                            // first turned into 118. The two writes fill the X density and then
                            // the Y density.
                            byte[] newDPI = BitConverter.GetBytes((Int16)dpi);
                            Array.Reverse(newDPI);

                            fs.Write(newDPI, 0, 2);
                            fs.Write(newDPI, 0, 2);

                            ok = true;
                        }
                    }
                }
                catch (IOException ex)
                {
                    if (++iAttempts > 5)
                        throw ex;
                }

                if (ok)
                    break;
                else
                {
                    LogHelper.Init().WriteWarnLog("jpeg file opened");
                    Thread.Sleep(1000);
                }
            }
        } //end SetJpegResolution

        #region 24位位图存储为Tiff
        public static void BitmapTo24BitColorTiff(string file, Bitmap bmp)
        {
            using (Tiff dest = Tiff.Open(file, "w"))
            {
                // The raster is taken as 24bpp, Stride bytes per row including padding. The tags
                // then describe it as 8-bit, 3-sample, interleaved RGB in a single LZW strip.
                byte[] raster = getImageRasterBytes(bmp, PixelFormat.Format24bppRgb);
               
                dest.SetField(TiffTag.IMAGEWIDTH, bmp.Width);
                dest.SetField(TiffTag.IMAGELENGTH, bmp.Height);
                dest.SetField(TiffTag.COMPRESSION, Compression.LZW);
                dest.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                dest.SetField(TiffTag.ROWSPERSTRIP, bmp.Height);
                dest.SetField(TiffTag.XRESOLUTION, bmp.HorizontalResolution);
                dest.SetField(TiffTag.YRESOLUTION, bmp.VerticalResolution);
                dest.SetField(TiffTag.BITSPERSAMPLE, 8);
                dest.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                dest.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);

                // raster holds Stride * Height bytes, so this is the stride. Each WriteScanline
                // call starts at offset and takes the row size the tags describe.
                int scanlineSize = raster.Length / bmp.Height;

                convertSamples(raster, bmp.Width, bmp.Height);

                int offset = 0;
                for (int i = 0; i < bmp.Height; ++i)
                {
                    dest.WriteScanline(raster, offset, i, 0);
                    offset += scanlineSize;
                }
            }
        } //end BitmapTo24BitColorTiff

        private static byte[] getImageRasterBytes(Bitmap bmp, PixelFormat format)
        {
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            byte[] rawImage = null;

            try
            {


                // Locks in the requested format, converting if needed; the buffer is sized after
                // locking because its size comes from the locked stride.
                BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite,
                    format);
                int i = 0;
                // Allocation is retried after OutOfMemoryException with a one-second pause.
                // Failures at i = 0 to 3 sleep and retry, and the fifth failure is rethrown, so
                // there are five attempts in all.
                while (true)
                {
                    try
                    {
                        rawImage = new byte[bmpData.Stride * bmpData.Height];
                        break;
                    }
                    catch (OutOfMemoryException ex)
                    {
                        if (i > 3)
                            throw ex;
                        ++i;
                        LogHelper.Init().WriteWarnLog("getImageRasterBytes alloc");
                        Thread.Sleep(1000);
                    }
                }

                // Marshal.Copy 不检查图像大小，必须先分配至少 bmpData.Stride * bmpData.Height 大小的空间
                Marshal.Copy(bmpData.Scan0, rawImage, 0, rawImage.Length);


                // The caller gets a copy of the pixels, and the bitmap is unlocked before this
                // returns.
                bmp.UnlockBits(bmpData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rawImage;
        } //end getImageRasterBytes

        private static void convertSamples(byte[] data, int width, int height)
        {
            // The default 24 bit in memory pixel format is Bgr, where
            // as the 24 bit tiff pixel format is Rgb. In order to write
            // the libtiff.net Bgr so the image will display correctly
            // it must be converted in memory to Rgb

            // 3 bytes per pixel.
            int stride = data.Length / height;

            for (int i = 0; i < height; i++)
            {
                // stride is the padded row length, so the loop touches only the width * 3 pixel
                // bytes. Width 5 gives stride 16 and swaps bytes 0, 3, 6, 9 and 12 with 2, 5, 8,
                // 11 and 14, leaving padding byte 15 alone.
                int offset = stride * i;
                int len = offset + (width * 3);
                for (int j = offset; j < len; j = j + 3)
                {
                    //   Do the swap  
                    byte tempbyte = data[j + 2];
                    data[j + 2] = data[j];
                    data[j] = tempbyte;
                }
            }
        } //end convertSamples
        #endregion 24位位图存储为Tiff


        #region isxp
        /// <summary>
        /// 是否XP
        /// </summary>
        /// <returns></returns>
        private static bool IsXp()
        {
            //返回当前操作系统版本  
            OperatingSystem os = Environment.OSVersion;
            //只有当前系统的描述为xp时才会返回true  
            PlatformID id = os.Platform;
            // True only on an NT platform with version 5.1; KiLighten and KiContrast use it to
            // pick their 8bpp path.
            int major = os.Version.Major;
            int minor = os.Version.Minor;
            if
            (
               id == PlatformID.Win32NT && major == 5 && minor == 1
            )
                return true;
            else
                return false;
        }//end IsXp   
        #endregion isxp
    }
}
