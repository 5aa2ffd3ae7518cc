using System;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// Plays one clip of a skinned model at a time, looping it, and works out the bone matrices
    /// the skinning effect needs.
    /// </summary>
    public class AnimationPlayer
    {
        public delegate void Method(AnimationClip clip);

        /// <summary>
        /// Raised with the clip each time playback passes the clip's end; the handler may start
        /// another clip, which then plays from its beginning.
        /// </summary>
        public Method AnimationReachedEnd;

        SkinningData skinningData;
        AnimationClip currentClip;
        TimeSpan currentTime;
        // Counts StartClip calls, so Update notices a clip started by AnimationReachedEnd.
        int clipStarts;

        Matrix[] boneTransforms;
        Matrix[] worldTransforms;
        Matrix[] skinTransforms;
        // Per bone, the keyframes at or before and after the current time.
        Keyframe[] previousKeyframes;
        Keyframe[] nextKeyframes;

        public AnimationPlayer(SkinningData skinningData)
        {
            if (skinningData == null)
                throw new ArgumentNullException("skinningData");

            this.skinningData = skinningData;
            int boneCount = skinningData.BindPose.Count;
            boneTransforms = new Matrix[boneCount];
            worldTransforms = new Matrix[boneCount];
            skinTransforms = new Matrix[boneCount];
            previousKeyframes = new Keyframe[boneCount];
            nextKeyframes = new Keyframe[boneCount];
            // Until the first Update the model shows its bind pose.
            for (int bone = 0; bone < boneCount; bone++)
                skinTransforms[bone] = Matrix.Identity;
        }

        /// <summary>
        /// Plays the clip from its beginning.
        /// </summary>
        public void StartClip(AnimationClip clip)
        {
            if (clip == null)
                throw new ArgumentNullException("clip");

            currentClip = clip;
            currentTime = TimeSpan.Zero;
            clipStarts++;
        }

        /// <summary>
        /// Moves the playing clip to the given time (or by it, when relative) and poses the
        /// skeleton there, rootTransform being applied to the root bone.
        /// </summary>
        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform)
        {
            updateBoneTransforms(time, relativeToCurrentTime);
            updateWorldTransforms(rootTransform);
            updateSkinTransforms();
        }

        /// <summary>
        /// Bone transforms relative to the model, ready for the effect's Bones parameter.
        /// </summary>
        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }

        void updateBoneTransforms(TimeSpan time, bool relativeToCurrentTime)
        {
            if (currentClip == null)
                throw new InvalidOperationException("AnimationPlayer.Update was called before StartClip.");

            if (relativeToCurrentTime)
                time += currentTime;
            if (time < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException("time");

            // Each pass over the end loops the clip and is reported; a clip started by the
            // handler takes over from its own beginning.
            while (currentClip.Duration > TimeSpan.Zero && time >= currentClip.Duration)
            {
                AnimationClip clip = currentClip;
                int starts = clipStarts;
                time -= clip.Duration;
                currentTime = time;
                if (AnimationReachedEnd != null)
                    AnimationReachedEnd(clip);
                if (clipStarts != starts)
                {
                    time = currentTime;
                    break;
                }
            }
            currentTime = time;

            // Keyframes are sorted by time: the last one not after the current time and the
            // first one after it enclose the current time for each bone.
            Array.Clear(previousKeyframes, 0, previousKeyframes.Length);
            Array.Clear(nextKeyframes, 0, nextKeyframes.Length);
            foreach (Keyframe keyframe in currentClip.Keyframes)
            {
                if (keyframe.Time <= time)
                    previousKeyframes[keyframe.Bone] = keyframe;
                else if (nextKeyframes[keyframe.Bone] == null)
                    nextKeyframes[keyframe.Bone] = keyframe;
            }

            // Bones the clip does not animate keep their bind pose.
            skinningData.BindPose.CopyTo(boneTransforms, 0);
            for (int bone = 0; bone < boneTransforms.Length; bone++)
            {
                Keyframe previous = previousKeyframes[bone];
                Keyframe next = nextKeyframes[bone];
                if (previous == null)
                {
                    if (next != null)
                        boneTransforms[bone] = next.Transform;
                }
                else if (next == null)
                {
                    boneTransforms[bone] = previous.Transform;
                }
                else
                {
                    float amount = (float)((time - previous.Time).TotalSeconds / (next.Time - previous.Time).TotalSeconds);
                    boneTransforms[bone] = interpolate(previous.Transform, next.Transform, amount);
                }
            }
        }

        void updateWorldTransforms(Matrix rootTransform)
        {
            // Parents come before their children in the skeleton's order.
            for (int bone = 0; bone < worldTransforms.Length; bone++)
            {
                int parent = skinningData.SkeletonHierarchy[bone];
                if (parent < 0)
                    worldTransforms[bone] = boneTransforms[bone] * rootTransform;
                else
                    worldTransforms[bone] = boneTransforms[bone] * worldTransforms[parent];
            }
        }

        void updateSkinTransforms()
        {
            for (int bone = 0; bone < skinTransforms.Length; bone++)
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
        }

        /// <summary>
        /// Blends scale, rotation and translation of two bone transforms; a transform that does
        /// not decompose is stepped instead.
        /// </summary>
        static Matrix interpolate(Matrix from, Matrix to, float amount)
        {
            Vector3 fromScale, toScale, fromTranslation, toTranslation;
            Quaternion fromRotation, toRotation;
            if (!from.Decompose(out fromScale, out fromRotation, out fromTranslation)
                || !to.Decompose(out toScale, out toRotation, out toTranslation))
                return from;

            return Matrix.CreateScale(Vector3.Lerp(fromScale, toScale, amount))
                * Matrix.CreateFromQuaternion(Quaternion.Slerp(fromRotation, toRotation, amount))
                * Matrix.CreateTranslation(Vector3.Lerp(fromTranslation, toTranslation, amount));
        }
    }
}
