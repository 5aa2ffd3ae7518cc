/*
 * Shows a row of heart icons and keeps them in step with the player's health. Each slot holds a
 * filled sprite and an empty one, and exactly one of them is visible. A HealthChanged trigger
 * passes the new count, and only the slots between the old and new counts are switched.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Lucid0
{
    class EHealthBar : Entity
    {
        int maxLifes;
        int currentLifes;
        int posx;
        int posy;

        List<CSprite> lifes;
        /// <summary>
        /// Empty-slot sprites, in the same order as lifes.
        /// </summary>
        List<CSprite> lifesd;

        public EHealthBar(int posx, int posy, int maxLifes, string name, Game game) : base(name, game)
        {
            this.posx = posx;
            this.posy = posy;

            this.maxLifes = maxLifes;
            currentLifes = maxLifes;

            lifes = new List<CSprite>();
            lifesd = new List<CSprite>();

            for (int i = 0; i < maxLifes; i++)
            {

                // Icons are 20×20 and spaced 25 pixels apart. For example, with posx 10 the third
                // icon (i=2) starts at x=60.
                lifes.Add(new CSprite("life", new Rectangle(posx + 25*i, posy, 20, 20), Game));
                this.addComponent(lifes[i]);
                lifesd.Add(new CSprite("lifed", new Rectangle(posx + 25 * i, posy, 20, 20), Game));
                this.addComponent(lifesd[i]);
                // The empty sprite starts hidden because health starts at maxLifes.
                lifesd[i].Visible = false;

            }

            TriggerHandler.Subscribe(TriggerType.HealthChanged, new TriggerHandler.triggerDelegate(healthChanged));
        }


        private void healthChanged(object sender, object args)
        {
            // The trigger argument must be a boxed int. The new value must stay between 0 and
            // maxLifes, or the list indexing throws.
            int newValue = (int)args;
            
            if (newValue < currentLifes)
            {
                // Going from 3 to 1 hides the filled icons at indices 2 and 1 and shows their
                // empty twins.
                for (int i = currentLifes - 1; i > newValue - 1; i--)
                {
                    lifes[i].Visible = false;
                    lifesd[i].Visible = true;

                }
            }
            else if (newValue > currentLifes)
            {
                for (int i = currentLifes; i < newValue; i++)
                {
                    lifes[i].Visible = true;
                    lifesd[i].Visible = false;
                }
            }
            // Stored after both branches, so an equal value changes nothing.
            currentLifes = newValue;
        }
    }
}
