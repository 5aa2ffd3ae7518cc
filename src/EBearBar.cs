/*
 * Shows a teddy icon with a bear count beside it, starting at "x0". Every BearPicked trigger adds
 * one and rewrites the text, so after three pickups it reads "x3".
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    class EBearBar : Entity
    {
        private CText cText;
        private CSprite teddySprite;
        private string baseText;
        private int posx;
        private int posy;
        private int bears;

        public EBearBar(int posx, int posy, string name, Game game)
            : base(name, game)
        {

            bears = 0;
            this.posx = posx;
            this.posy = posy;
            this.baseText = "x";

            // The text starts 35 pixels right of the 35-pixel-wide icon, so it sits just beside
            // it, and 2 pixels higher.
            cText = new CText(this.baseText + "0", "teddytext", new Vector2(posx + 35, posy -2), game);
            cText.Color = Color.Brown;
            this.addComponent(cText);
            
            teddySprite = new CSprite("teddy", new Rectangle(posx, posy, 35, 35), game);
            this.addComponent(teddySprite);

            TriggerHandler.Subscribe(TriggerType.BearPicked, textChange);
        }

        private void textChange(object sender, object args)
        {
            bears++;
            cText.Text = this.baseText + this.bears;
        }
    }
}
