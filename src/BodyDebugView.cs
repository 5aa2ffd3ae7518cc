/*
 * Builds line-strip outlines of a Farseer body's fixtures once, then draws them each frame with a
 * BasicEffect placed by the body's current rotation and position. init, called from the
 * constructor, turns each fixture's local shape into a vertex array and a segment count. Draw
 * reuses those cached arrays by fixture index, so the body's fixture list must stay as it was at
 * construction. The View matrix comes from the LucidGame scene camera, so the game passed in must
 * be a LucidGame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    /// <summary>
    /// kreslí kolizni objekty
    /// </summary>
    public class BodyDebugView
    {

        public FarseerPhysics.Dynamics.Body body;
        protected List<VertexPositionColor[]> vertices;
        private Color color;
        private List<int> primCount;

        protected SpriteBatch spriteBatch;
        protected BasicEffect basicEffect;

        Game game;

        public BodyDebugView(FarseerPhysics.Dynamics.Body body, Color color,
            SpriteBatch spriteBatch,BasicEffect basicEffect,Game game)
        {
            this.body = body;
            this.color = color;
            this.spriteBatch = spriteBatch;
            this.basicEffect = basicEffect;

            this.game = game;

            init();
        }



        /// <summary>
        /// Fills vertices and primCount in fixture order. Every branch either adds one entry to
        /// each list or throws, so vertices[i] always belongs to FixtureList[i].
        /// </summary>
        private void init()
        {
            vertices = new List<VertexPositionColor[]>();
            primCount = new List<int>();
            for (int i = 0; i < body.FixtureList.Count; i++)
            {
                if (body.FixtureList[i].ShapeType == FarseerPhysics.Collision.Shapes.ShapeType.Polygon)
                {
                    FarseerPhysics.Collision.Shapes.PolygonShape shape = body.FixtureList[i].Shape as FarseerPhysics.Collision.Shapes.PolygonShape;

                    // One extra slot repeats the first vertex so the strip closes: a square with 4
                    // vertices gets 5 points and 4 line segments.
                    vertices.Add(new VertexPositionColor[shape.Vertices.Count + 1]);

                    primCount.Add(shape.Vertices.Count);

                    for (int j = 0; j < shape.Vertices.Count; j++)
                    {
                        vertices[i][j].Position = new Vector3(shape.Vertices[j].X, shape.Vertices[j].Y, 0);
                        vertices[i][j].Color = Color.Green;
                    }

                    vertices[i][shape.Vertices.Count].Position = new Vector3(shape.Vertices[0].X, shape.Vertices[0].Y, 0);
                    vertices[i][shape.Vertices.Count].Color = Color.Green;

                }
                else if (body.FixtureList[i].ShapeType == FarseerPhysics.Collision.Shapes.ShapeType.Circle)
                {
                    FarseerPhysics.Collision.Shapes.CircleShape shape = body.FixtureList[i].Shape as FarseerPhysics.Collision.Shapes.CircleShape;

                    // Circle trace: 100 slots at steps of 3.6 degrees. The loop fills slots 0 to
                    // 98, then slot 98 is reset to the angle-0 point and slot 99 to the centre.
                    // The 99 drawn segments therefore run round the arc, back to angle 0, and into
                    // the centre as a radius line.
                    int segments = 100;
                    vertices.Add(new VertexPositionColor[segments + 1]);
                    primCount.Add(segments - 1);

                    double theta;
                    double radius = shape.Radius;

                    for (int j = 0; j < segments - 1; j++)
                    {
                        theta = j * 2 * MathHelper.Pi / segments;
                        vertices[i][j] = new VertexPositionColor(new Vector3((float)(shape.Position.X + System.Math.Cos(theta) * radius), (float)(shape.Position.Y + System.Math.Sin(theta) * radius), 0), Color.GreenYellow);
                    }

                    theta = 0;
                    vertices[i][segments - 2] = new VertexPositionColor(new Vector3((float)(shape.Position.X + System.Math.Cos(theta) * radius), (float)(shape.Position.Y + System.Math.Sin(theta) * radius), 0), Color.GreenYellow);
                    vertices[i][segments - 1] = new VertexPositionColor(new Vector3(shape.Position.X, shape.Position.Y, 0), Color.GreenYellow);
                }
                else
                    throw new Exception("Dodělej to!!");

            }

        }

        /// <summary>
        /// Skips drawing when body is null; otherwise the pass is applied once and each fixture's
        /// cached strip is drawn with it.
        /// </summary>
        public void Draw()
        {
            if (body != null)
            {

                basicEffect.View = (game as LucidGame).Scene.Camera.ViewMatrix;
                // The body rotation, then its translation, so the local shape turns about the body
                // origin; the scene world comes last.
                basicEffect.World = Matrix.CreateRotationZ(body.Rotation) *
                    Matrix.CreateTranslation(new Vector3(body.Position.X, body.Position.Y,0)) *
                    (game as LucidGame).Scene.WorldMatrix;


                // Applied after View and World are set, because BasicEffect matrix changes reach
                // the device only on the next Apply.
                basicEffect.CurrentTechnique.Passes[0].Apply();

                for (int i = 0; i < body.FixtureList.Count; i++)
                {
                    game.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, vertices[i], 0, primCount[i]);
                }
            }
        }

    }
}
