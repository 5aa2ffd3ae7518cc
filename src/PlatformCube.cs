/*
 * Draws a box centred on the origin, with edges scaled by Size, as a triangle list of 12
 * triangles, two per face. The vertex array is built lazily on the first RenderToDevice call and
 * then kept. Each call copies it into a new vertex buffer, binds it, sets a wrapping sampler and
 * draws, then disposes the buffer. No effect or world transform is set here, so the caller must
 * have applied a shader pass and placed the box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    class PlatformCube
    {
        /// <summary>
        /// NUM_VERTICES must stay three times NUM_TRIANGLES, because a triangle list reads three
        /// vertices per triangle.
        /// </summary>
        const int NUM_VERTICES = 36;
        const int NUM_TRIANGLES = 12;

        VertexPositionNormalTexture[] _vertices;

        Vector3 Position;
        Vector3 Size;
        /// <summary>
        /// False until ConstructCube has filled _vertices.
        /// </summary>
        bool _isConstructed;

        public PlatformCube(Vector3 size, Vector3 position)
        {
            _isConstructed = false;
            Size = size;
            

            Position = position;
          
        }

        void ConstructCube()
        {

            _vertices = new VertexPositionNormalTexture[NUM_VERTICES];

            // Corners of a cube from -0.5 to 0.5, scaled per axis: with Size (2, 1, 4),
            // topLeftFront is (-1, 0.5, -2).
            Vector3 topLeftFront = new Vector3(-0.5f, 0.5f, -0.5f) * Size;
            Vector3 topLeftBack = new Vector3(-0.5f, 0.5f, 0.5f) * Size;
            Vector3 topRightFront = new Vector3(0.5f, 0.5f, -0.5f) * Size;
            Vector3 topRightBack = new Vector3(0.5f, 0.5f, 0.5f) * Size;

            Vector3 bottomLeftFront = new Vector3(-0.5f, -0.5f, -0.5f) * Size;
            Vector3 bottomLeftBack = new Vector3(-0.5f, -0.5f, 0.5f) * Size;
            Vector3 bottomRightFront = new Vector3(0.5f, -0.5f, -0.5f) * Size;
            Vector3 bottomRightBack = new Vector3(0.5f, -0.5f, 0.5f) * Size;

            // The normals are multiplied by Size too, so frontNormal becomes (0, 0, Size.Z) and
            // has unit length only when that size component is 1.
            Vector3 frontNormal = new Vector3(0.0f, 0.0f, 1.0f) * Size;
            Vector3 backNormal = new Vector3(0.0f, 0.0f, -1.0f) * Size;
            Vector3 topNormal = new Vector3(0.0f, 1.0f, 0.0f) * Size;
            Vector3 bottomNormal = new Vector3(0.0f, -1.0f, 0.0f) * Size;
            Vector3 leftNormal = new Vector3(-1.0f, 0.0f, 0.0f) * Size;
            Vector3 rightNormal = new Vector3(1.0f, 0.0f, 0.0f) * Size;

            // Texture coordinates run from 0 to Size.X across and 0 to Size.Y down, so the texture
            // repeats once per unit of size. With Size.X = 3, u runs from 3 at the left edge to 0
            // at the right.
            Vector2 textureTopLeft = new Vector2(1.0f * Size.X, 0.0f * Size.Y);
            Vector2 textureTopRight = new Vector2(0.0f * Size.X, 0.0f * Size.Y);
            Vector2 textureBottomLeft = new Vector2(1.0f * Size.X, 1.0f * Size.Y);
            Vector2 textureBottomRight = new Vector2(0.0f * Size.X, 1.0f * Size.Y);

            // Front face.
            _vertices[0] = new VertexPositionNormalTexture(topLeftFront, frontNormal, textureTopLeft);
            _vertices[1] = new VertexPositionNormalTexture(bottomLeftFront, frontNormal, textureBottomLeft);
            // Each face is two triangles sharing an edge, here (topLeft, bottomLeft, topRight) and
            // (bottomLeft, bottomRight, topRight).
            _vertices[2] = new VertexPositionNormalTexture(topRightFront, frontNormal, textureTopRight);
            _vertices[3] = new VertexPositionNormalTexture(bottomLeftFront, frontNormal, textureBottomLeft);
            _vertices[4] = new VertexPositionNormalTexture(bottomRightFront, frontNormal, textureBottomRight);
            _vertices[5] = new VertexPositionNormalTexture(topRightFront, frontNormal, textureTopRight);

            // Back face.
            _vertices[6] = new VertexPositionNormalTexture(topLeftBack, backNormal, textureTopRight);
            _vertices[7] = new VertexPositionNormalTexture(topRightBack, backNormal, textureTopLeft);
            _vertices[8] = new VertexPositionNormalTexture(bottomLeftBack, backNormal, textureBottomRight);
            _vertices[9] = new VertexPositionNormalTexture(bottomLeftBack, backNormal, textureBottomRight);
            _vertices[10] = new VertexPositionNormalTexture(topRightBack, backNormal, textureTopLeft);
            _vertices[11] = new VertexPositionNormalTexture(bottomRightBack, backNormal, textureBottomLeft);

            // Top face.
            _vertices[12] = new VertexPositionNormalTexture(topLeftFront, topNormal, textureBottomLeft);
            _vertices[13] = new VertexPositionNormalTexture(topRightBack, topNormal, textureTopRight);
            _vertices[14] = new VertexPositionNormalTexture(topLeftBack, topNormal, textureTopLeft);
            _vertices[15] = new VertexPositionNormalTexture(topLeftFront, topNormal, textureBottomLeft);
            _vertices[16] = new VertexPositionNormalTexture(topRightFront, topNormal, textureBottomRight);
            _vertices[17] = new VertexPositionNormalTexture(topRightBack, topNormal, textureTopRight);

            // Bottom face. 
            _vertices[18] = new VertexPositionNormalTexture(bottomLeftFront, bottomNormal, textureTopLeft);
            _vertices[19] = new VertexPositionNormalTexture(bottomLeftBack, bottomNormal, textureBottomLeft);
            _vertices[20] = new VertexPositionNormalTexture(bottomRightBack, bottomNormal, textureBottomRight);
            _vertices[21] = new VertexPositionNormalTexture(bottomLeftFront, bottomNormal, textureTopLeft);
            _vertices[22] = new VertexPositionNormalTexture(bottomRightBack, bottomNormal, textureBottomRight);
            _vertices[23] = new VertexPositionNormalTexture(bottomRightFront, bottomNormal, textureTopRight);

            // Left face.
            _vertices[24] = new VertexPositionNormalTexture(topLeftFront, leftNormal, textureTopRight);
            _vertices[25] = new VertexPositionNormalTexture(bottomLeftBack, leftNormal, textureBottomLeft);
            _vertices[26] = new VertexPositionNormalTexture(bottomLeftFront, leftNormal, textureBottomRight);
            _vertices[27] = new VertexPositionNormalTexture(topLeftBack, leftNormal, textureTopLeft);
            _vertices[28] = new VertexPositionNormalTexture(bottomLeftBack, leftNormal, textureBottomLeft);
            _vertices[29] = new VertexPositionNormalTexture(topLeftFront, leftNormal, textureTopRight);

            // Right face. 
            _vertices[30] = new VertexPositionNormalTexture(topRightFront, rightNormal, textureTopLeft);
            _vertices[31] = new VertexPositionNormalTexture(bottomRightFront, rightNormal, textureBottomLeft);
            _vertices[32] = new VertexPositionNormalTexture(bottomRightBack, rightNormal, textureBottomRight);
            _vertices[33] = new VertexPositionNormalTexture(topRightBack, rightNormal, textureTopRight);
            _vertices[34] = new VertexPositionNormalTexture(topRightFront, rightNormal, textureTopLeft);
            _vertices[35] = new VertexPositionNormalTexture(bottomRightBack, rightNormal, textureBottomRight);

            _isConstructed = true;
        
        }


        public void RenderToDevice(GraphicsDevice device)
        {
            // Built on first use only; Size is set only in the constructor, so the cached vertices
            // stay valid.
            if (!_isConstructed)
                ConstructCube();

            // A fresh write-only buffer is made on every call and disposed by the using block once
            // the draw is issued.
            using (VertexBuffer buffer = new VertexBuffer(device,
                VertexPositionNormalTexture.VertexDeclaration,
                NUM_VERTICES, BufferUsage.WriteOnly))
            {
                buffer.SetData<VertexPositionNormalTexture>(_vertices);
                device.SetVertexBuffer(buffer);

                // Wrap addressing lets the scaled texture coordinates above 1 repeat the texture.
                // This sampler state stays set on the device for later draws.
                device.SamplerStates[0] = SamplerState.LinearWrap;

                // Draws all 12 triangles starting at vertex 0 of the bound buffer.
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, NUM_TRIANGLES);
            }
        }
    }
}
