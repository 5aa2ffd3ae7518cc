// Stand-in for Farseer Physics (no registry serves it): vertex lists, rectangles and convex decomposition.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A polygon outline, one point per corner.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices() { }

        public Vertices(IEnumerable<Vector2> vertices) : base(vertices) { }

        public void Translate(ref Vector2 vector)
        {
            for (int i = 0; i < Count; i++)
                this[i] += vector;
        }

        public void Translate(Vector2 vector)
        {
            Translate(ref vector);
        }

        /// <summary>
        /// Twice the signed area: positive when the points run counter-clockwise.
        /// </summary>
        internal float DoubleArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
                area += MathUtils.Cross(this[i], this[(i + 1) % Count]);
            return area;
        }

        internal bool IsConvex()
        {
            for (int i = 0; i < Count; i++)
                if (MathUtils.Cross(this[(i + 1) % Count] - this[i], this[(i + 2) % Count] - this[(i + 1) % Count]) < 0)
                    return false;
            return true;
        }
    }

    public static class PolygonTools
    {
        /// <summary>
        /// Rectangle centred on the origin from its half width and half height, counter-clockwise.
        /// </summary>
        public static Vertices CreateRectangle(float halfWidth, float halfHeight)
        {
            return new Vertices { new Vector2(-halfWidth, -halfHeight), new Vector2(halfWidth, -halfHeight),
                new Vector2(halfWidth, halfHeight), new Vector2(-halfWidth, halfHeight) };
        }
    }

    /// <summary>
    /// 2D vector helpers shared by the collision code and the solver.
    /// </summary>
    internal static class MathUtils
    {
        public static float Cross(Vector2 a, Vector2 b) { return a.X * b.Y - a.Y * b.X; }

        /// <summary>Angular velocity w times arm r: the velocity of the arm's end.</summary>
        public static Vector2 Cross(float w, Vector2 r) { return new Vector2(-w * r.Y, w * r.X); }

        public static Vector2 Rotate(Vector2 v, float cos, float sin) { return new Vector2(cos * v.X - sin * v.Y, sin * v.X + cos * v.Y); }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    /// <summary>
    /// Splits a simple polygon into convex pieces: it is cut into triangles by clipping ears, then
    /// neighbouring pieces are joined again wherever the joined piece stays convex.
    /// </summary>
    public static class BayazitDecomposer
    {
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            Vertices polygon = new Vertices(vertices);
            if (polygon.DoubleArea() < 0)
                polygon.Reverse();
            List<Vertices> pieces = new List<Vertices>();
            if (polygon.IsConvex())
            {
                pieces.Add(polygon);
                return pieces;
            }

            List<Vector2> rest = new List<Vector2>(polygon);
            while (rest.Count > 3)
            {
                int ear = -1;
                for (int i = 0; i < rest.Count && ear < 0; i++)
                    if (isEar(rest, i))
                        ear = i;
                // A degenerate outline with no ear left is kept as one last piece.
                if (ear < 0)
                    break;
                pieces.Add(new Vertices { rest[(ear + rest.Count - 1) % rest.Count], rest[ear], rest[(ear + 1) % rest.Count] });
                rest.RemoveAt(ear);
            }
            pieces.Add(new Vertices(rest));

            for (bool merged = true; merged; )
            {
                merged = false;
                for (int i = 0; i < pieces.Count && !merged; i++)
                    for (int j = i + 1; j < pieces.Count && !merged; j++)
                    {
                        Vertices joined = join(pieces[i], pieces[j]);
                        if (joined != null && joined.IsConvex())
                        {
                            pieces[i] = joined;
                            pieces.RemoveAt(j);
                            merged = true;
                        }
                    }
            }
            return pieces;
        }

        /// <summary>
        /// True when the corner at i is convex and no other point lies in or on the triangle it cuts off.
        /// </summary>
        static bool isEar(List<Vector2> points, int i)
        {
            Vector2 a = points[(i + points.Count - 1) % points.Count], b = points[i], c = points[(i + 1) % points.Count];
            if (MathUtils.Cross(b - a, c - b) <= 0)
                return false;
            foreach (Vector2 p in points)
                if (p != a && p != b && p != c && MathUtils.Cross(b - a, p - a) >= 0
                    && MathUtils.Cross(c - b, p - b) >= 0 && MathUtils.Cross(a - c, p - c) >= 0)
                    return false;
            return true;
        }

        /// <summary>
        /// Joins two counter-clockwise pieces that share an edge (a to b in one, b to a in the other);
        /// null when they share none.
        /// </summary>
        static Vertices join(Vertices p, Vertices q)
        {
            for (int k = 0; k < p.Count; k++)
                for (int m = 0; m < q.Count; m++)
                    if (p[k] == q[(m + 1) % q.Count] && p[(k + 1) % p.Count] == q[m])
                    {
                        Vertices joined = new Vertices();
                        for (int i = 1; i <= p.Count; i++)
                            joined.Add(p[(k + i) % p.Count]);
                        for (int i = 2; i < q.Count; i++)
                            joined.Add(q[(m + i) % q.Count]);
                        return joined;
                    }
            return null;
        }
    }
}
