/*
 * Builds the four corners of a width-by-height rectangle centred on the origin, for use as a
 * physics polygon.
 */
using FarseerPhysics;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace Lucid0
{
    class VerticesRectangle
    {
        Vertices vertices;

        public Vertices Vertices
        {
            get { return vertices; }
        }
        
        public VerticesRectangle(float width, float height)
        {
            vertices = new Vertices();
            // The corners run counter-clockwise in a Y-up frame; width 2 and height 1 give (-1,
            // -0.5), (1, -0.5), (1, 0.5) and (-1, 0.5).
            vertices.Add(new Vector2(-width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, height / 2));
            vertices.Add(new Vector2(-width / 2, height / 2));
        }
    }
}
