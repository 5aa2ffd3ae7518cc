/*
 * Spawns physics boxes at random points inside a rectangle centred on a position, one per elapsed
 * interval, once a StartBoxGenerating trigger has arrived. Each box's components go both into this
 * entity's component list and into the game's, so Reset can remove them from the game and destroy
 * the boxes together. Generation stops by itself when the number of boxes reaches boxesLimit and
 * restarts only on a later trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Lucid0
{
    class EBoxGenerator : Entity
    {
        List<Entity> boxes;
        /// <summary>
        /// The time between boxes, in milliseconds, compared against timer.TotalMilliseconds.
        /// </summary>
        double interval;
        TimeSpan timer;
        Vector2 rectangle;
        Position position;
        float boxWidth;
        float boxHeight;
        string modelName;
        int boxesLimit;
        bool isGenerating;
        
        public EBoxGenerator(string modelName, Position position, double interval,
            float boxWidth, float boxHeight, Vector2 rectangle,
            string name, Microsoft.Xna.Framework.Game game, int boxesLimit = 100)
            : base(name, game)
        {
            this.rectangle = rectangle;
            this.modelName = modelName;
            this.interval = interval;
            this.boxWidth = boxWidth;
            this.boxHeight = boxHeight;
            this.position = position;
            this.boxesLimit = boxesLimit;
            this.boxes = new List<Entity>();
            this.timer = new TimeSpan();
            this.isGenerating = false;

            // The subscription is made in the constructor, so this entity must be built after
            // TriggerHandler has been cleared for the level, or the subscription is dropped.
            TriggerHandler.Subscribe(TriggerType.StartBoxGenerating, StartGenerate);
        }

        public void Reset()
        {
            // Clearing boxes also restarts the generated names at gbox0.
            isGenerating = false;
            foreach (IGameComponent gc in Components)
            {
                Game.Components.Remove(gc);
            }
            Components.Clear();

            foreach (EModelWithPhysics e in boxes)
            {
                e.Destroy();
            }
            boxes.Clear();
        }

        private void StartGenerate(object sender, object args)
        {
            isGenerating = true;
        }

        private Vector2 calcPosition()
        {
            Random r = new Random();
            Vector2 p = new Vector2();
            p.X = (float)r.NextDouble() * rectangle.X;
            p.Y = (float)r.NextDouble() * rectangle.Y;
            // Shifts the random point so the rectangle is centred on position; with rectangle (4,
            // 2) and position (10, 5), X falls in [8, 12) and Y falls in [4, 6).
            p.X += position.X - rectangle.X / 2;
            p.Y += position.Y - rectangle.Y / 2;
            return p;
        }

        private void generate()
        {
            if (isGenerating)
            {
                Vector2 position = calcPosition();
                EModelWithPhysics e = new EModelWithPhysics(modelName, position, 0,
                    new Vector3(boxWidth, boxHeight, 1.0f), new VerticesRectangle(boxWidth,
                    boxHeight).Vertices, BodyType.Dynamic, "gbox" + boxes.Count, Game);
                boxes.Add(e);
                foreach (IGameComponent gc in e.Components)
                {
                    addComponent(gc);
                    Game.Components.Add(gc);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // The timer keeps running while generation is off, so the first box after a trigger
            // can appear on the very next update.
            timer += gameTime.ElapsedGameTime;
            if (isGenerating && timer.TotalMilliseconds > interval)
            {
                // Once boxesLimit boxes exist, the next spawn that falls due turns generation off
                // instead; with the default, that is the attempt made after the hundredth box.
                if (boxes.Count >= boxesLimit)
                {
                    isGenerating = false;
                }
                else
                {
                    timer = new TimeSpan();
                    generate();
                }
            }
            base.Update(gameTime);
        }
    }
}
