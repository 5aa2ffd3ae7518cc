/*
 * Holds the shared matrices for 3D drawing: a fixed perspective projection, an identity world
 * matrix and a camera. Only the camera can be replaced after construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    /// <summary>
    /// uchovava maticovou sceninformaci. Camera,projekcni matici apod
    /// </summary>
    public class Scene
    {
        Game game;
        Camera camera;
        Matrix projection;
        Matrix world;

        public Camera Camera
        {
            get
            {
                return camera;
            }
            set
            {
                camera = value;
            }
        }

        public Matrix ProjectionMatrix
        {
            get
            {
                return projection;
            } 
        
        }

        public Matrix WorldMatrix
        {
            get
            {
                return world;
            }
        }

        public Scene(Game game)
        {
            this.game = game;

            // The graphics device must exist when the scene is built, because the aspect ratio
            // comes from its viewport; an 800x600 viewport gives 1.333.
            float aspectRatio = (float)game.GraphicsDevice.Viewport.Width / game.GraphicsDevice.Viewport.Height;
            // Uses a 45-degree vertical field of view, a near plane of 0.01 and a far plane of
            // 5000. The projection is computed only here, so it does not follow later viewport
            // size changes.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), aspectRatio, 0.01f, 5000);
            
            world = Matrix.Identity;

            camera = new Camera();
        }
    }
}
