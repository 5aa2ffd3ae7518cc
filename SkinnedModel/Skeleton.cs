using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    public class AnimationClip { }

    public class SkinningData
    {
        public Dictionary<string, AnimationClip> AnimationClips { get; private set; }
    }

    public class AnimationPlayer
    {
        public delegate void Method(AnimationClip clip);
        public Method AnimationReachedEnd;
        public AnimationPlayer(SkinningData skinningData) { throw new NotImplementedException(); }
        public void StartClip(AnimationClip clip) { throw new NotImplementedException(); }
        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform) { throw new NotImplementedException(); }
        public Matrix[] GetSkinTransforms() { throw new NotImplementedException(); }
    }
}
