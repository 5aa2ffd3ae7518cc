using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Lucid0.Tests
{
    public class EffectTests
    {
        [Fact]
        public void PlatformModelDrawsItsTextureTimesAmbientColor()
        {
            using (var runner = new GameRunner())
            {
                LucidGame game = runner.Game;
                GraphicsDevice device = game.GraphicsDevice;
                Scene scene = game.Scene;
                // Up and left of the point the default camera looks at, so a flipped axis misses it.
                Vector3 eye = Matrix.Invert(scene.Camera.ViewMatrix).Translation;
                Vector3 centre = new Vector3(eye.X - 2f, eye.Y + 1.5f, 0f);
                var model = new CPlatformModel(game, "platform_test", new Vector3(2f, 2f, 1f));
                model.Initialize();
                model.AttachPosition(new Position(centre.X, centre.Y, 0f));

                device.Clear(Color.Black);
                model.Draw(new GameTime());
                var pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
                device.GetBackBufferData(pixels);

                // Front face (z = 0.5) spans +-1 around the centre: texture (250, 200, 150) times 0.6.
                Assert.Equal(new Color(150, 120, 90), PixelAt(scene, device, pixels, centre + new Vector3(0f, 0f, 0.5f)), new ColorNear());
                Assert.Equal(new Color(150, 120, 90), PixelAt(scene, device, pixels, centre + new Vector3(0.9f, -0.9f, 0.5f)), new ColorNear());
                Assert.Equal(Color.Black, PixelAt(scene, device, pixels, centre + new Vector3(1.1f, -1.1f, 0.5f)));
                Assert.Equal(Color.Black, PixelAt(scene, device, pixels, new Vector3(eye.X + 2f, eye.Y - 1.5f, 0.5f)));
            }
        }

        private static Color PixelAt(Scene scene, GraphicsDevice device, Color[] pixels, Vector3 world)
        {
            Vector3 screen = device.Viewport.Project(world, scene.ProjectionMatrix, scene.Camera.ViewMatrix, scene.WorldMatrix);
            return pixels[(int)screen.Y * device.PresentationParameters.BackBufferWidth + (int)screen.X];
        }

        private class ColorNear : System.Collections.Generic.IEqualityComparer<Color>
        {
            public bool Equals(Color a, Color b)
            {
                return System.Math.Abs(a.R - b.R) <= 2 && System.Math.Abs(a.G - b.G) <= 2 && System.Math.Abs(a.B - b.B) <= 2;
            }

            public int GetHashCode(Color c)
            {
                return 0;
            }
        }
    }
}
