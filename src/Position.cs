/*
 * Mutable point with X, Y, Z and a rotation. The accessors are virtual and the fields protected,
 * so subclasses such as PhysPosition can override them.
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    /// <summary>
    /// Pozice v prostoru. Ordnová sousta odpovídá angličtinnému dekartovu systemu.
    /// 
    /// X doleva a doprava
    /// Y nahoru a dolu
    /// Z do dálky a blízka
    /// </summary>
    public class Position
    {
        protected float x;
        protected float y;
        protected float z;

        /// <summary>
        /// Neither constructor sets rotation, so it starts at 0.
        /// </summary>
        protected float rotation;

        public virtual float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }


        public virtual float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public virtual float Z
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        public virtual float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }

        public Position()
        {
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
        }

        public Position(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// ToVector2 and ToVector3 read through the virtual properties rather than the fields, so
        /// subclass overrides apply. ToVector2 drops Z and rotation.
        /// </summary>
        public Vector2 ToVector2()
        {
            return new Vector2(X, Y);
        }

        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }
    }
}
