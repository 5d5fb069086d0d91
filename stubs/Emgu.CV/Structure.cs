// Stands in for Emgu CV's Emgu.CV.Structure: the two colour types that ImageHelper uses.
namespace Emgu.CV.Structure
{
    /// <summary>A colour type, told by its number of channels.</summary>
    public interface IColor
    {
        int Dimension { get; }
    }

    /// <summary>Three channels in blue, green, red order.</summary>
    public struct Bgr : IColor
    {
        public int Dimension { get { return 3; } }
    }

    /// <summary>One channel of intensity.</summary>
    public struct Gray : IColor
    {
        public int Dimension { get { return 1; } }
    }
}
