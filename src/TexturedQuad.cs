/*
 * Builds the four vertices and six indexes of a flat textured rectangle centred on origin, facing
 * along normal, with up as its vertical direction. The source rectangle in pixels is turned into
 * texture coordinates by dividing it by the texture size. The arrays are public so a caller can
 * hand them to a draw call, and InitializeVertices refills them from the corner and
 * texture-coordinate fields.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    public class TexturedQuad
    {
        private Vector3 Origin;
        private Vector3 Normal;
        private Vector3 Up;
        private Vector2 Size;
        private RectangleF SourceRectangleUv;
        
        private Vector3 Left;
        
        private Vector3 UpperLeft;
        private Vector3 UpperRight;
        private Vector3 LowerLeft;
        private Vector3 LowerRight;

        public VertexPositionNormalTexture[] Vertices;
        public short[] Indexes;

        public TexturedQuad(Vector3 origin, Vector3 normal, Vector3 up, Rectangle sourceRectangle, Vector2 textureSize, Vector2 size)
        {
            this.Origin = origin;
            this.Normal = normal;
            this.Up = up;
            this.Size = size;
            // For example, source rectangle (32, 0, 64, 32) on a 128 by 128 texture gives left
            // 0.25, top 0, width 0.5 and height 0.25.
            this.SourceRectangleUv = new RectangleF(
                sourceRectangle.Left / textureSize.X,
                sourceRectangle.Top / textureSize.Y,
                sourceRectangle.Width / textureSize.X,
                sourceRectangle.Height / textureSize.Y);

            // Create a left vector from the normal and up vectors.
            Left = Vector3.Cross(normal, Up);

            // middle is the centre of the top edge, half the height above origin; the lower
            // corners lie a full height below the upper ones, so origin ends up at the quad's
            // centre.
            Vector3 middle = Up * Size.Y / 2 + origin;
            // With normal (0, 0, 1) and up (0, 1, 0), Left is (-1, 0, 0), so UpperLeft lies toward
            // negative X.
            UpperLeft = middle + Left * Size.X / 2;
            UpperRight = middle - Left * Size.X / 2;
            LowerLeft = UpperLeft - Up * Size.Y;
            LowerRight = UpperRight - Up * Size.Y;
            
            Vertices = new VertexPositionNormalTexture[4];
            Indexes = new short[6];
            InitializeVertices();
        }

        public void InitializeVertices()
        {
            // Assign the normal to all vertices.
            for (int i = 0; i < Vertices.Length; i++)
                this.Vertices[i].Normal = Normal;

            // Assign the position and texture coordinates to the vertices.
            this.Vertices[0].Position = this.LowerLeft;
            // The lower vertices take the bottom of the texture rectangle because texture V grows
            // downward.
            this.Vertices[0].TextureCoordinate = new Vector2(this.SourceRectangleUv.Left, this.SourceRectangleUv.Bottom);

            this.Vertices[1].Position = this.UpperLeft;
            this.Vertices[1].TextureCoordinate = new Vector2(this.SourceRectangleUv.Left, this.SourceRectangleUv.Top);

            this.Vertices[2].Position = this.LowerRight;
            this.Vertices[2].TextureCoordinate = new Vector2(this.SourceRectangleUv.Right, this.SourceRectangleUv.Bottom);

            this.Vertices[3].Position = this.UpperRight;
            this.Vertices[3].TextureCoordinate = new Vector2(this.SourceRectangleUv.Right, this.SourceRectangleUv.Top);

            // Assign the index values for the vertices.
            this.Indexes[0] = 0;
            this.Indexes[1] = 1;
            this.Indexes[2] = 2;
            // The second triangle, 2, 1, 3, reuses the edge between vertices 1 and 2, so the two
            // triangles share the quad's diagonal.
            this.Indexes[3] = 2;
            this.Indexes[4] = 1;
            this.Indexes[5] = 3;
            
        }
    }
}
