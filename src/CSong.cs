/*
 * Loads a song from the Music content folder by name and starts it looping as soon as the
 * component is constructed, replacing whatever the global media player was playing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Lucid0
{
    class CSong : GameComponent
    {
        Song song;

        string soundRootPath = "Music/";

        public CSong(string songName, Game game)
            : base(game)
        {
            song = Game.Content.Load<Song>(soundRootPath + songName);

            MediaPlayer.Play(song);
            MediaPlayer.IsRepeating = true;
        }
    }
}
