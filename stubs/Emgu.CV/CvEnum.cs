// Stands in for Emgu CV's Emgu.CV.CvEnum: only the load flag that ImageHelper passes.
namespace Emgu.CV.CvEnum
{
    public enum LoadImageType
    {
        /// <summary>Keeps the file's own channels: 1 for 8-bit gray, 3 for colour, 4 with alpha.</summary>
        Unchanged = -1
    }
}
