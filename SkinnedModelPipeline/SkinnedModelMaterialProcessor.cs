using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace SkinnedModelPipeline
{
    /// <summary>
    /// Material processor of skinned models: their SkinnedModel effect is a GLSL effect file,
    /// built by the effect builder's importer and processor.
    /// </summary>
    [ContentProcessor(DisplayName = "Skinned Model Material")]
    public class SkinnedModelMaterialProcessor : MaterialProcessor
    {
        protected override ExternalReference<CompiledEffectContent> BuildEffect(ExternalReference<EffectContent> effect,
            ContentProcessorContext context)
        {
            return context.BuildAsset<EffectContent, CompiledEffectContent>(effect, "GlslEffectProcessor", null,
                "GlslEffectImporter", null);
        }
    }
}
