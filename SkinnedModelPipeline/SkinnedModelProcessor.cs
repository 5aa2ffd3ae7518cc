/*
 * Builds a skinned model whose Tag holds SkinningData, from a scene that has a bone hierarchy.
 * Process finds the skeleton and bakes every non-skeleton node's transform into its meshes. It
 * then flattens the bones into an indexed list and records each bone's bind pose, inverse absolute
 * transform and parent index. Each animation is turned into one time-sorted clip before the base
 * ModelProcessor builds the model. During that base step ConvertMaterial is called back for each
 * material and reads modelIdentity, so Process must set that field before calling base.Process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using SkinnedModel;

namespace SkinnedModelPipeline
{
    /// <summary>
    /// Model processor for skinned models: stores the skeleton and one clip per named animation
    /// as SkinningData in the model's Tag.
    /// </summary>
    [ContentProcessor(DisplayName = "Skinned Model")]
    public class SkinnedModelProcessor : ModelProcessor
    {
        /// <summary>Bones the SkinnedModel effect's Bones array holds.</summary>
        const int MaxBones = 58;

        /// <summary>The SkinnedModel effect, relative to the model files in Content/Models.</summary>
        const string SkinnedEffect = "../SkinnedModel.glfx";

        /// <summary>
        /// Set by Process and read by ConvertMaterial to resolve the relative effect path against
        /// the model file; one instance keeps the last model it processed.
        /// </summary>
        ContentIdentity modelIdentity;

        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            BoneContent skeleton = MeshHelper.FindSkeleton(input);
            // A scene with no bone hierarchy stops the build here instead of producing a model
            // that has no skinning data.
            if (skeleton == null)
                throw new InvalidContentException("Input skeleton not found.", input.Identity);

            // Skinned vertices end up in model space, so the other nodes' transforms are baked
            // into their meshes.
            flattenTransforms(input, skeleton);

            // The position of a bone in this flattened list is its bone index, used both by
            // keyframes and by the effect's Bones array; for example, 60 bones exceed MaxBones and
            // fail the build.
            IList<BoneContent> bones = MeshHelper.FlattenSkeleton(skeleton);
            if (bones.Count > MaxBones)
                throw new InvalidContentException(string.Format(
                    "Skeleton has {0} bones, but the SkinnedModel effect holds at most {1}.",
                    bones.Count, MaxBones), input.Identity);

            // The three lists stay parallel, one entry per bone in flattened order, which
            // SkinningData relies on.
            List<Matrix> bindPose = new List<Matrix>();
            List<Matrix> inverseBindPose = new List<Matrix>();
            List<int> skeletonHierarchy = new List<int>();
            foreach (BoneContent bone in bones)
            {
                bindPose.Add(bone.Transform);
                // Inverting the absolute transform gives the matrix that takes a model-space
                // vertex into this bone's space.
                inverseBindPose.Add(Matrix.Invert(bone.AbsoluteTransform));
                // The cast yields null where the parent is not a bone, as above the skeleton root,
                // so that bone gets no index in the list.
                skeletonHierarchy.Add(bones.IndexOf(bone.Parent as BoneContent));
            }

            Dictionary<string, AnimationClip> animationClips =
                processAnimations(skeleton.Animations, bones, input.Identity);

            // Must be assigned before base.Process, because the ConvertMaterial callbacks made
            // during it use this identity to find the effect.
            modelIdentity = input.Identity;
            ModelContent model = base.Process(input, context);
            // The Tag is attached only after base processing has produced the ModelContent.
            model.Tag = new SkinningData(animationClips, bindPose, inverseBindPose, skeletonHierarchy);
            return model;
        }

        /// <summary>
        /// Every material becomes the SkinnedModel effect, with the material's texture where it
        /// has one.
        /// </summary>
        protected override MaterialContent ConvertMaterial(MaterialContent material, ContentProcessorContext context)
        {
            // The material is rebuilt from scratch, so it keeps only the name, the identity and a
            // "Texture" entry; any other textures or parameters are dropped.
            EffectMaterialContent skinnedMaterial = new EffectMaterialContent();
            skinnedMaterial.Name = material.Name;
            skinnedMaterial.Identity = material.Identity;
            // The relative path resolves against the model's identity, which is why modelIdentity
            // has to be current at this point.
            skinnedMaterial.Effect = new ExternalReference<EffectContent>(SkinnedEffect, modelIdentity);
            ExternalReference<TextureContent> texture;
            if (material.Textures.TryGetValue("Texture", out texture))
                skinnedMaterial.Textures.Add("Texture", texture);

            // The texture options set on this processor are copied across, so material textures
            // are built the same way the base processor would build them.
            SkinnedModelMaterialProcessor processor = new SkinnedModelMaterialProcessor();
            processor.ColorKeyColor = ColorKeyColor;
            processor.ColorKeyEnabled = ColorKeyEnabled;
            processor.GenerateMipmaps = GenerateMipmaps;
            processor.PremultiplyTextureAlpha = PremultiplyTextureAlpha;
            processor.ResizeTexturesToPowerOfTwo = ResizeTexturesToPowerOfTwo;
            processor.TextureFormat = TextureFormat;
            return context.Convert<MaterialContent, MaterialContent>(skinnedMaterial, processor);
        }

        /// <summary>
        /// Recurses through the scene but skips the skeleton subtree entirely, so bone transforms
        /// stay intact for animation.
        /// </summary>
        static void flattenTransforms(NodeContent node, BoneContent skeleton)
        {
            foreach (NodeContent child in node.Children)
            {
                if (child == skeleton)
                    continue;

                // TransformScene bakes this node's transform into the geometry below it; the
                // node's transform is then reset so it is not applied twice at draw time.
                MeshHelper.TransformScene(child, child.Transform);
                child.Transform = Matrix.Identity;
                flattenTransforms(child, skeleton);
            }
        }

        /// <summary>
        /// One clip per animation, under the animation's name.
        /// </summary>
        static Dictionary<string, AnimationClip> processAnimations(AnimationContentDictionary animations,
            IList<BoneContent> bones, ContentIdentity identity)
        {
            // Maps each bone name to its flattened index; a duplicate bone name makes Add throw.
            Dictionary<string, int> boneMap = new Dictionary<string, int>();
            for (int i = 0; i < bones.Count; i++)
                boneMap.Add(bones[i].Name, i);

            Dictionary<string, AnimationClip> animationClips = new Dictionary<string, AnimationClip>();
            foreach (KeyValuePair<string, AnimationContent> animation in animations)
                animationClips.Add(animation.Key, processAnimation(animation.Value, boneMap, identity));

            // A model with no animations fails the build, so SkinningData always has at least one
            // clip.
            if (animationClips.Count == 0)
                throw new InvalidContentException("Input file does not contain any animations.", identity);

            return animationClips;
        }

        static AnimationClip processAnimation(AnimationContent animation, Dictionary<string, int> boneMap,
            ContentIdentity identity)
        {
            List<Keyframe> keyframes = new List<Keyframe>();
            foreach (KeyValuePair<string, AnimationChannel> channel in animation.Channels)
            {
                int boneIndex;
                // A channel for a node outside the skeleton fails the build, naming both the
                // animation and the node.
                if (!boneMap.TryGetValue(channel.Key, out boneIndex))
                    throw new InvalidContentException(string.Format(
                        "Animation {0} moves {1}, which is not a bone of the skeleton.",
                        animation.Name, channel.Key), identity);

                // All channels go into one list, to be sorted afterwards; for example, bone 0 keys
                // at 0 s and 1 s and a bone 3 key at 0.5 s come out ordered 0 s, 0.5 s, 1 s.
                foreach (AnimationKeyframe keyframe in channel.Value)
                    keyframes.Add(new Keyframe(boneIndex, keyframe.Time, keyframe.Transform));
            }

            // The player walks the keyframes in time order (stable, so a bone's keys keep theirs).
            return new AnimationClip(animation.Duration, keyframes.OrderBy(k => k.Time).ToList());
        }
    }
}
