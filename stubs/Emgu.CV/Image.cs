// Stands in for Emgu CV's Image<TColor, TDepth>, for 8-bit depth.
using System;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    public class Image<TColor, TDepth> : IDisposable
        where TColor : struct, IColor
        where TDepth : struct
    {
        private readonly byte[,,] data;

        internal Image(int rows, int cols, byte[] bytes)
        {
            int channels = new TColor().Dimension;
            data = new byte[rows, cols, channels];
            Buffer.BlockCopy(bytes, 0, data, 0, bytes.Length);
        }

        /// <summary>Pixel values by row, column and channel.</summary>
        public TDepth[,,] Data
        {
            // Only a byte depth works here, since the cast fails for any other TDepth; Emgu CV
            // supports other depths.
            get { return (TDepth[,,])(object)data; }
        }

        public Mat Mat
        {
            get { return new Mat(data.GetLength(0), data.GetLength(1), data.GetLength(2), Bytes()); }
        }

        public Image<TColor, TDepth> Clone()
        {
            return new Image<TColor, TDepth>(data.GetLength(0), data.GetLength(1), Bytes());
        }

        /// <summary>
        /// A Gaussian blur with a square kernel of that size, its sigma derived from the size as
        /// OpenCV does, and the border reflected without repeating the edge pixel.
        /// </summary>
        public Image<TColor, TDepth> SmoothGaussian(int kernelSize)
        {
            int rows = data.GetLength(0), cols = data.GetLength(1), channels = data.GetLength(2);
            double sigma = 0.3 * ((kernelSize - 1) * 0.5 - 1) + 0.8;
            int half = kernelSize / 2;
            double[] kernel = new double[kernelSize];
            double sum = 0;
            for (int i = 0; i < kernelSize; i++)
            {
                kernel[i] = Math.Exp(-(i - half) * (i - half) / (2 * sigma * sigma));
                sum += kernel[i];
            }
            double[,,] across = new double[rows, cols, channels];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    for (int k = 0; k < channels; k++)
                        for (int i = 0; i < kernelSize; i++)
                            across[r, c, k] += kernel[i] / sum * data[r, Reflect(c + i - half, cols), k];
            Image<TColor, TDepth> result = new Image<TColor, TDepth>(rows, cols, new byte[data.Length]);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    for (int k = 0; k < channels; k++)
                    {
                        double v = 0;
                        for (int i = 0; i < kernelSize; i++)
                            v += kernel[i] / sum * across[Reflect(r + i - half, rows), c, k];
                        result.data[r, c, k] = (byte)Math.Min(255, Math.Round(v));
                    }
            return result;
        }

        /// <summary>
        /// Frees nothing in this stub; Emgu CV's Dispose releases the image's memory.
        /// </summary>
        public void Dispose()
        {
        }

        internal byte[] Bytes()
        {
            byte[] bytes = new byte[data.Length];
            Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private static int Reflect(int i, int n)
        {
            if (n == 1)
                return 0;
            while (i < 0 || i >= n)
                i = i < 0 ? -i : 2 * n - 2 - i;
            return i;
        }
    }
}
