using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    /// <summary>
    /// A named animation of the model: keyframes of all its bones sorted by time.
    /// </summary>
    public class AnimationClip
    {
        /// <summary>Length of the clip; the player loops at this time.</summary>
        [ContentSerializer]
        public TimeSpan Duration { get; private set; }

        /// <summary>Keyframes of every animated bone, sorted by time.</summary>
        [ContentSerializer]
        public List<Keyframe> Keyframes { get; private set; }

        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }

        // For the content reader.
        private AnimationClip()
        {
        }
    }
}
