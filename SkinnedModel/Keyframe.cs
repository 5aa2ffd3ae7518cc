using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    /// <summary>
    /// One bone's local transform at one moment of a clip.
    /// </summary>
    public class Keyframe
    {
        /// <summary>Index of the bone in the skeleton.</summary>
        [ContentSerializer]
        public int Bone { get; private set; }

        /// <summary>Time from the start of the clip.</summary>
        [ContentSerializer]
        public TimeSpan Time { get; private set; }

        /// <summary>Bone transform relative to its parent.</summary>
        [ContentSerializer]
        public Matrix Transform { get; private set; }

        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        // For the content reader.
        private Keyframe()
        {
        }
    }
}
