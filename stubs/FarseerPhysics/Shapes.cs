// Stand-in for Farseer Physics (no registry serves it): shapes, their mass and the narrow-phase collision tests.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Collision.Shapes
{
    public enum ShapeType { Circle, Polygon }

    public struct MassData
    {
        /// <summary>Mass the shape gives its body; 0 makes it weightless.</summary>
        public float Mass;
    }

    public abstract class Shape
    {
        public MassData MassData;

        public abstract ShapeType ShapeType { get; }

        /// <summary>Centre of mass in body coordinates.</summary>
        internal Vector2 Centroid;

        /// <summary>Rotational inertia about the centroid per unit of mass.</summary>
        internal float UnitInertia;
    }

    /// <summary>
    /// A convex polygon, its points given counter-clockwise.
    /// </summary>
    public class PolygonShape : Shape
    {
        public Vertices Vertices;

        /// <summary>Outward unit normal of the edge from point i to point i + 1.</summary>
        internal Vector2[] Normals;

        public PolygonShape(Vertices vertices, float density)
        {
            Vertices = new Vertices(vertices);
            int n = Vertices.Count;
            Normals = new Vector2[n];
            // Fan of triangles from the first point: area, centroid and polar moment about that point.
            Vector2 origin = Vertices[0], centroid = Vector2.Zero;
            float area = 0, moment = 0;
            for (int i = 0; i < n; i++)
            {
                Vector2 edge = Vertices[(i + 1) % n] - Vertices[i];
                Normals[i] = Vector2.Normalize(new Vector2(edge.Y, -edge.X));
                Vector2 b = Vertices[i] - origin, c = Vertices[(i + 1) % n] - origin;
                float triangle = 0.5f * MathUtils.Cross(b, c);
                area += triangle;
                centroid += triangle * (b + c) / 3f;
                moment += triangle / 6f * (b.LengthSquared() + c.LengthSquared() + Vector2.Dot(b, c));
            }
            centroid /= area;
            Centroid = origin + centroid;
            UnitInertia = moment / area - centroid.LengthSquared();
            MassData.Mass = density * area;
        }

        public override ShapeType ShapeType { get { return ShapeType.Polygon; } }
    }

    public class CircleShape : Shape
    {
        public float Radius;

        /// <summary>Centre in body coordinates.</summary>
        public Vector2 Position;

        internal CircleShape(float radius, float density)
        {
            Radius = radius;
            UnitInertia = 0.5f * radius * radius;
            MassData.Mass = density * MathHelper.Pi * radius * radius;
        }

        public override ShapeType ShapeType { get { return ShapeType.Circle; } }
    }
}

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// Narrow phase: fills a contact's normal (from fixture A to fixture B) and up to two points
    /// where the fixtures' world shapes are closer than the skin.
    /// </summary>
    internal static class Narrowphase
    {
        public static void Collide(Contact contact)
        {
            Fixture a = contact.FixtureA, b = contact.FixtureB;
            contact.PointCount = 0;
            if (a.ShapeType == Shapes.ShapeType.Polygon && b.ShapeType == Shapes.ShapeType.Polygon)
                polygons(contact, a, b);
            else if (a.ShapeType == Shapes.ShapeType.Polygon)
                polygonCircle(contact, a, b, false);
            else if (b.ShapeType == Shapes.ShapeType.Polygon)
                polygonCircle(contact, b, a, true);
            else
            {
                float ra = ((Shapes.CircleShape)a.Shape).Radius, rb = ((Shapes.CircleShape)b.Shape).Radius;
                Vector2 d = b.WorldCenter - a.WorldCenter;
                float distance = d.Length();
                if (distance - ra - rb >= World.Skin)
                    return;
                contact.Normal = distance > 1e-6f ? d / distance : Vector2.UnitY;
                addPoint(contact, a.WorldCenter + contact.Normal * (ra + (distance - ra - rb) / 2), distance - ra - rb, 0);
            }
        }

        static void addPoint(Contact contact, Vector2 position, float separation, int id)
        {
            contact.Points[contact.PointCount].Position = position;
            contact.Points[contact.PointCount].Separation = separation;
            contact.Points[contact.PointCount].Id = id;
            contact.PointCount++;
        }

        static void polygonCircle(Contact contact, Fixture polygon, Fixture circle, bool flip)
        {
            Vector2[] v = polygon.WorldVertices, normals = polygon.WorldNormals;
            Vector2 c = circle.WorldCenter;
            float r = ((Shapes.CircleShape)circle.Shape).Radius;
            int edge = 0;
            float separation = float.MinValue;
            for (int i = 0; i < v.Length; i++)
            {
                float s = Vector2.Dot(normals[i], c - v[i]);
                if (s > separation)
                {
                    separation = s;
                    edge = i;
                }
            }
            if (separation - r >= World.Skin)
                return;
            Vector2 v1 = v[edge], v2 = v[(edge + 1) % v.Length], normal = normals[edge];
            // Past an end of the nearest edge the circle meets that corner instead.
            Vector2 corner = Vector2.Dot(c - v1, v2 - v1) < 0 ? v1 : Vector2.Dot(c - v2, v1 - v2) < 0 ? v2 : c;
            if (separation > 0 && corner != c)
            {
                separation = Vector2.Distance(c, corner);
                if (separation - r >= World.Skin || separation < 1e-6f)
                    return;
                normal = (c - corner) / separation;
            }
            contact.Normal = flip ? -normal : normal;
            addPoint(contact, c - normal * (r + (separation - r) / 2), separation - r, 0);
        }

        /// <summary>
        /// Largest gap between the two polygons along an edge normal of p: the edge and the gap.
        /// </summary>
        static float maxSeparation(Fixture p, Fixture q, out int edge)
        {
            Vector2[] v = p.WorldVertices, normals = p.WorldNormals, w = q.WorldVertices;
            float best = float.MinValue;
            edge = 0;
            for (int i = 0; i < v.Length; i++)
            {
                float s = float.MaxValue;
                for (int j = 0; j < w.Length; j++)
                    s = Math.Min(s, Vector2.Dot(normals[i], w[j] - v[i]));
                if (s > best)
                {
                    best = s;
                    edge = i;
                }
            }
            return best;
        }

        static void polygons(Contact contact, Fixture a, Fixture b)
        {
            int edgeA, edgeB;
            float separationA = maxSeparation(a, b, out edgeA);
            if (separationA >= World.Skin)
                return;
            float separationB = maxSeparation(b, a, out edgeB);
            if (separationB >= World.Skin)
                return;
            // The reference edge is the one of least overlap; A is preferred when both are near equal.
            bool flip = separationB > separationA + 0.001f;
            Fixture reference = flip ? b : a, incident = flip ? a : b;
            int edge = flip ? edgeB : edgeA;
            Vector2[] rv = reference.WorldVertices, iv = incident.WorldVertices, inormals = incident.WorldNormals;
            Vector2 normal = reference.WorldNormals[edge];
            Vector2 v1 = rv[edge], v2 = rv[(edge + 1) % rv.Length];

            // The incident edge is the one of the other polygon that faces the reference edge most.
            int i1 = 0;
            float least = float.MaxValue;
            for (int i = 0; i < inormals.Length; i++)
            {
                float d = Vector2.Dot(normal, inormals[i]);
                if (d < least)
                {
                    least = d;
                    i1 = i;
                }
            }
            Vector2 p1 = iv[i1], p2 = iv[(i1 + 1) % iv.Length];
            int id1 = i1, id2 = (i1 + 1) % iv.Length;

            // Clip the incident edge to the strip beside the reference edge.
            Vector2 tangent = Vector2.Normalize(v2 - v1);
            if (!clip(ref p1, ref p2, ref id1, ref id2, -tangent, -Vector2.Dot(tangent, v1), 0x40)
                || !clip(ref p1, ref p2, ref id1, ref id2, tangent, Vector2.Dot(tangent, v2), 0x80))
                return;

            contact.Normal = flip ? -normal : normal;
            int feature = (flip ? 0x10000 : 0) | edge << 8;
            float s1 = Vector2.Dot(normal, p1 - v1), s2 = Vector2.Dot(normal, p2 - v1);
            if (s1 < World.Skin)
                addPoint(contact, p1 - normal * s1 / 2, s1, feature | id1);
            if (s2 < World.Skin)
                addPoint(contact, p2 - normal * s2 / 2, s2, feature | id2);
        }

        /// <summary>
        /// Keeps the part of segment p1-p2 where dot(plane, p) is at most offset; false when nothing is left.
        /// </summary>
        static bool clip(ref Vector2 p1, ref Vector2 p2, ref int id1, ref int id2, Vector2 plane, float offset, int clipId)
        {
            float d1 = Vector2.Dot(plane, p1) - offset, d2 = Vector2.Dot(plane, p2) - offset;
            if (d1 > 0 && d2 > 0)
                return false;
            if (d1 > 0)
            {
                p1 = p1 + (p2 - p1) * (d1 / (d1 - d2));
                id1 = clipId;
            }
            else if (d2 > 0)
            {
                p2 = p2 + (p1 - p2) * (d2 / (d2 - d1));
                id2 = clipId;
            }
            return true;
        }
    }
}
