/*
 * Simulates a square Farseer body and draws a texture where the body is, turning with it. GoLeft,
 * GoRight and RotateRight push the body with impulses and torque. The public world must be set
 * before LoadContent, because the body is created in it there.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

namespace Lucid0
{
    public class PlayerGraphic : DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        Vector2 spritePosition;
        Texture2D myTexture;

        Body myBody;

        public World world;
       
       
        public PlayerGraphic(Game game)
            : base(game)
        {
            
        }

        public void GoRight() 
        {
            // An impulse of 1 changes the velocity by 1 divided by the mass, which is 0.04 for
            // this body.
            myBody.ApplyLinearImpulse(new Vector2(1, 0));
        }

        public void GoLeft()
        {
            myBody.ApplyLinearImpulse(new Vector2(-1, 0));
        }

        public void RotateRight()
        {
            myBody.ApplyTorque(5);
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            // A 5 by 5 rectangle with density 1, giving a mass of 25.
            myBody = BodyFactory.CreateRectangle(world, 5, 5, 1f);
            myBody.BodyType = BodyType.Dynamic;
            myTexture = Game.Content.Load<Texture2D>("menuItem");
            spritePosition = new Vector2(50, 50);
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            Rectangle spriteRectangle = myTexture.Bounds;
            // Body positions are scaled by 20 to get pixels, so a body at (2.5, 1) is drawn at
            // (50, 20). The origin (0, 0) makes the sprite turn about its top-left corner.
            spriteRectangle.X = Convert.ToInt32(myBody.Position.X*20);
            spriteRectangle.Y = Convert.ToInt32(myBody.Position.Y*20);
            spriteBatch.Draw(myTexture, spriteRectangle, null, Color.White
                , myBody.Rotation, new Vector2(0, 0), SpriteEffects.None, 0);
            
            spriteBatch.End();
            
            base.Draw(gameTime);
        }
    }
}
