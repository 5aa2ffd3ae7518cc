/*
 * Keeps a set of cloud sprites drifting rightwards and sends each one back to a fresh random spawn
 * point once it passes X = 15. The constructor creates the starting clouds. Update casts every
 * component to CPointSprite, so any other component type would give null there.
 */
using Microsoft.Xna.Framework;
using System;

namespace Lucid0
{
    class EClouds : Entity
    {
        double generateTime;
        double lastTime;
        Random random;

        public EClouds(int startNumberOfClouds, String name, Game game)
            : base(name,game)
        {
            // Never read.
            generateTime = 1.0f;
            random = new Random();

            for (int i = 0; i < startNumberOfClouds; i++)
            {
                createCloud();
            }
        }

        private void generateCloud()
        {
            createCloud();
        }

        /// <summary>
        /// Random.Next(n) returns 0 to n-1, so X falls between -32 and -13, Y between 0 and 39, and
        /// Z between -3 and -1.
        /// </summary>
        private void genPosition(ref Position position)
        {
            position.X = -13 - random.Next(20);
           
            position.Y = random.Next(40);
            position.Z = random.Next(3)-3;
        }

        /// <summary>
        /// Picks one of five textures, mrak_1 to mrak_5, and a scale of 1 or 2, giving a 4x2 or 8x4
        /// sprite.
        /// </summary>
        private void createCloud()
        {
            String cloudName = "mrak/mrak_";
            cloudName += (random.Next(5)+1).ToString();
            Position position = new Position();

           

            float size = random.Next(2) + 1;

            genPosition(ref position);

            CPointSprite point = new CPointSprite(cloudName, position, new Vector2(4 * size, 2*size),Game);
            
            
            addComponent(point);
        }

        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < Components.Count; i++)
            {
                CPointSprite point = Components[i] as CPointSprite;
                // At 0.01 per update, a cloud spawned at X = -20 needs about 3500 updates to pass
                // 15.
                point.Position.X += 0.01f;

                if (point.Position.X > 15)
                {
                    Position position = new Position();
                    genPosition(ref position);
                    point.Position = position;
                }
            }

            base.Update(gameTime);
        }
    }
}
