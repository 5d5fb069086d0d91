// Stands in for Emgu CV's Mat: an 8-bit matrix of interleaved channels, in row order.
using System;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    public class Mat : IDisposable
    {
        internal byte[] Bytes = new byte[0];

        public Mat()
        {
        }

        internal Mat(int rows, int cols, int channels, byte[] bytes)
        {
            Rows = rows;
            Cols = cols;
            NumberOfChannels = channels;
            Bytes = bytes;
        }

        public int Rows { get; private set; }

        public int Cols { get; private set; }

        public int NumberOfChannels { get; private set; }

        /// <summary>
        /// Converts to the image's colour type: gray to BGR copies the value into the three
        /// channels, colour to gray takes the luminance, and a fourth (alpha) channel is dropped.
        /// </summary>
        public Image<TColor, TDepth> ToImage<TColor, TDepth>()
            where TColor : struct, IColor
            where TDepth : struct
        {
            int dim = new TColor().Dimension;
            byte[] dst = new byte[Rows * Cols * dim];
            for (int p = 0, s = 0, d = 0; p < Rows * Cols; p++, s += NumberOfChannels, d += dim)
            {
                if (NumberOfChannels == 1)
                {
                    for (int k = 0; k < dim; k++)
                        dst[d + k] = Bytes[s];
                }
                else if (dim == 1)
                {
                    dst[d] = (byte)Math.Round(0.114 * Bytes[s] + 0.587 * Bytes[s + 1] + 0.299 * Bytes[s + 2]);
                }
                else
                {
                    Array.Copy(Bytes, s, dst, d, dim);
                }
            }
            return new Image<TColor, TDepth>(Rows, Cols, dst);
        }

        public void CopyTo(Mat dst)
        {
            dst.Rows = Rows;
            dst.Cols = Cols;
            dst.NumberOfChannels = NumberOfChannels;
            dst.Bytes = (byte[])Bytes.Clone();
        }

        public void Dispose()
        {
            Bytes = new byte[0];
        }
    }
}
