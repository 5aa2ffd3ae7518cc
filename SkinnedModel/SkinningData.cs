using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    /// <summary>
    /// Skeleton and clips of a skinned model, stored by the content processor in Model.Tag.
    /// </summary>
    public class SkinningData
    {
        /// <summary>Clips by their animation name.</summary>
        [ContentSerializer]
        public Dictionary<string, AnimationClip> AnimationClips { get; private set; }

        /// <summary>Each bone's rest transform relative to its parent.</summary>
        [ContentSerializer]
        public List<Matrix> BindPose { get; private set; }

        /// <summary>Each bone's rest transform in model space, inverted.</summary>
        [ContentSerializer]
        public List<Matrix> InverseBindPose { get; private set; }

        /// <summary>Index of each bone's parent; -1 for the root, parents come before children.</summary>
        [ContentSerializer]
        public List<int> SkeletonHierarchy { get; private set; }

        public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose,
            List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            AnimationClips = animationClips;
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }

        // For the content reader.
        private SkinningData()
        {
        }
    }
}
