/*
 * Shows two debug text lines for a level, refreshed every update: the index, count and name of the
 * active entity, and whether the level is in edit mode.
 */
using System;
using Microsoft.Xna.Framework;

namespace Lucid0
{
    /// <summary>
    /// pomocné debugovací káčxo, zobrazuje aktuální entitu v úrovni
    /// </summary>
    public class EDebugInfo : Entity
    {
        CText activeEntityText;
        CText levelModeText;
        Level level;

        public EDebugInfo(Vector2 position, Level level, String name, Game game)
            : base(name,game)
        {
            this.level = level;    
            activeEntityText = new CText("", "Arial", position, game);
            // Vector2 is a struct, so this shift moves only the second label, 15 units lower in Y.
            position.Y -= 15;
            levelModeText = new CText("", "Arial", position,game);
            addComponent(activeEntityText);
            addComponent(levelModeText);
        }

        public override void Update(GameTime gameTime)
        {
            // Throws if level.ActiveEntity is not a valid index into level.Entities, e.g. when the
            // level has no entities.
            activeEntityText.Text = "activeEntity: " + level.ActiveEntity + "/" + level.Entities.Count 
                + "  " + level.Entities[level.ActiveEntity].Name;

            String text = "normal";
            if (level.IsEdited)
                text = "edit";

            levelModeText.Text = "mode: " + text;
            

            base.Update(gameTime);
        }

    }
}
