/*
 * A mutable float rectangle whose Right and Bottom are worked out from origin plus size on every
 * read; for X 0.25 and Width 0.5, Right is 0.75.
 */
namespace Lucid0
{
    /// <summary>
    /// Rectangle with float coordinates, used for texture coordinates from 0 to 1.
    /// </summary>
    public struct RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float Left { get { return X; } }
        public float Top { get { return Y; } }
        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }
    }
}
