/*
 * A Position whose X, Y and Rotation are read live from an attached physics body, falling back to
 * the stored values while no body is attached. The setters only write the stored fields, and the
 * getters return those fields only while Body is null.
 */
using FarseerPhysics.Dynamics;

namespace Lucid0
{
    public class PhysPosition : Position
    {
        Body body;
        public Body Body
        {
            get { return body; }
            set { body = value; }
        }

        public override float X
        {
            get
            {
                if (body != null)
                {
                    return body.Position.X;
                }
                return x;
            }
            set
            {
                x = value;
            }
        }

        public override float Y
        {
            get
            {
                if (body != null)
                {
                    return body.Position.Y;
                }
                return y;
            }
            set
            {
                y = value;
            }
        }

        public override float Rotation
        {
            get
            {
                if (body != null)
                {
                    return body.Rotation;
                }
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }

        public PhysPosition()
            : base()
        {
            // Both constructors start detached, so the values given are the ones reported until
            // Body is set.
            body = null;
        }

        public PhysPosition(float x, float y, float z) : base(x, y, z) 
        {
            body = null;
        }
    }
}
