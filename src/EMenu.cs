/*
 * Builds the game's main menu screen. It starts looping menu music, creates a background, a title
 * label and seven LMenu screens, then wires each screen's items to LAction objects that switch to
 * another screen, quit, or call one of the private callbacks below. Every action list is built in
 * step with its item list, so the action at index n belongs to item n. All screens go into one
 * MenuHandler, with the main screen active. Each Update rewrites four item texts from the
 * LucidGame settings, so the labels follow the values that the volume, resolution and fullscreen
 * callbacks change.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Lucid0
{
    class EMenu : Entity
    {
        LBackground lBackground;
        LLabel lLabel;
        /// <summary>
        /// The seven screens are kept as fields so the constructor can link them to each other and
        /// Update can rewrite texts on the audio, video and resolution screens.
        /// </summary>
        LMenu lMenu1;
        LMenu lMenu2;
        LMenu lMenu3;
        LMenu lMenu4;
        LMenu lMenu5;
        LMenu lMenu6;
        LMenu lMenu7;

        public EMenu(string name, Game game)
            : base(name, game)
        {
            // Sets IsRepeating so the menu song loops instead of stopping at its end.
            MediaPlayer.Play(game.Content.Load<Song>("Music/menu"));
            MediaPlayer.IsRepeating = true;
            lBackground = new LBackground("background", Game);
            lLabel = new LLabel(Game, "Lucid", "Fonts/title", new Vector2(0, 20), true, false, false, false);
            
            //tvorba factories specialniho menu
            List<MenuItem> menu1 = new List<MenuItem>();
            menu1.Add(new MenuItem("Začít hrát"));
            menu1.Add(new MenuItem("Nastavení"));
            menu1.Add(new MenuItem("Autoři"));
            menu1.Add(new MenuItem("Konec"));
            
            // This loop makes one label per level. Its bounds must match the level action loop
            // further down, or the back action lands on the wrong row.
            List<MenuItem> leveltxt1 = new List<MenuItem>();
            for (int i = 1; i <= 1; i++)
                leveltxt1.Add(new MenuItem("Level " + i));
            leveltxt1.Add(new MenuItem("Zpět"));

            // Credit lines pass false as the second argument, unlike the back item that closes the
            // list. The screen has nine rows, and the nine-entry action list below mirrors them.
            List<MenuItem> cred = new List<MenuItem>();
            cred.Add(new MenuItem("Karel Vesely", false));
            cred.Add(new MenuItem("- Tým lídr, gamedesigner, programátor", false));
            cred.Add(new MenuItem("Martin Kolar", false));
            cred.Add(new MenuItem("- grafik 3D, programátor", false));
            cred.Add(new MenuItem("Pavel Sykora", false));
            cred.Add(new MenuItem("- programátor", false));
            cred.Add(new MenuItem("Ondrej Marek", false));
            cred.Add(new MenuItem("- grafik 2D/3D, gamedesigner, programátor", false));
            cred.Add(new MenuItem("Zpět"));


            // Rows 0 and 3 hold placeholder text that Update replaces every frame with the current
            // volume percentages. Rows 1, 2, 4 and 5 are the plus and minus buttons.
            List<MenuItem> extmenu1 = new List<MenuItem>();
            extmenu1.Add(new MenuItem("Hlasitost hudby ", false));
            extmenu1.Add(new MenuItem("+", true));
            extmenu1.Add(new MenuItem("-", true));
            extmenu1.Add(new MenuItem("Hlasitost zvuku", false));
            extmenu1.Add(new MenuItem("+", true));
            extmenu1.Add(new MenuItem("-", true));
            extmenu1.Add(new MenuItem("Zpět", true));

            List<MenuItem> set1 = new List<MenuItem>();
            set1.Add(new MenuItem("Audio", true));
            set1.Add(new MenuItem("Video", true));
            set1.Add(new MenuItem("Zpět", true));

            List<MenuItem> video1 = new List<MenuItem>();
            video1.Add(new MenuItem("rozliseni", true));
            video1.Add(new MenuItem("fullscreen", true));
            video1.Add(new MenuItem("Zpět", true));

            // Update rewrites row 0 with the current resolution. Rows 1 to 3 pair in order with
            // the three changeRes callbacks.
            List<MenuItem> res1 = new List<MenuItem>();
            res1.Add(new MenuItem("Rozliseni", false));
            res1.Add(new MenuItem("800x600", true));
            res1.Add(new MenuItem("1600x900", true));
            res1.Add(new MenuItem("1920x1080", true));
            res1.Add(new MenuItem("Zpet", true));

            // Hlavni menu
            lMenu1 = new LMenu(Game, menu1, 30, "Fonts/text", 100);
            // Of the seven screens, only the main one gets setVisible(true) here, and it is also
            // the one handed to SetActiveMenu below.
            lMenu1.setVisible(true);

            // Autori
            lMenu3 = new LMenu(Game, cred, 30, "Fonts/text", 100);

            // Levely
            lMenu2 = new LMenu(Game, leveltxt1, 30, "Fonts/text", 100);

            // Nastaveni
            lMenu4 = new LMenu(Game, extmenu1, 30, "Fonts/text", 100);
            lMenu5 = new LMenu(Game, set1, 30, "Fonts/text", 100);
            lMenu6 = new LMenu(Game, video1, 30, "Fonts/text", 100);
            lMenu7 = new LMenu(Game, res1, 30, "Fonts/text", 100);


            //hlavni menu akce
            List<LAction> actions1 = new List<LAction>();
            // Position matters here. These four actions pair with the four main items and lead to
            // the level list, the settings screen, the credits and quitting.
            actions1.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu2)); //start game
            actions1.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu5)); //settings
            actions1.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu3)); //credits
            actions1.Add(new LAction(Game, LAction.actionType.quit, 0, "", null)); //close game
            lMenu1.updateActions(actions1);

            //Více hlasítosti menu akce
            List<LAction> actions5 = new List<LAction>();
            // Null-callback entries sit on the two heading rows, so the plus and minus actions
            // keep indices 1, 2, 4 and 5. The last entry returns to the settings screen, lMenu5.
            actions5.Add(new LAction(Game, null));
            actions5.Add(new LAction(Game, musicVolumeUp));
            actions5.Add(new LAction(Game, musicVolumeDown));
            actions5.Add(new LAction(Game, null));
            actions5.Add(new LAction(Game, soundVolumeUp));
            actions5.Add(new LAction(Game, soundVolumeDown));
            actions5.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu5));
            lMenu4.updateActions(actions5);

            //Set menu akce
            List<LAction> actions6 = new List<LAction>();
            // Audio opens lMenu4, video opens lMenu6, and back returns to the main screen, lMenu1.
            actions6.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu4));
            actions6.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu6));
            actions6.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu1));
            lMenu5.updateActions(actions6);

            //Video menu akce
            List<LAction> actions7 = new List<LAction>();
            // From the video screen, the first item opens the resolution list, the second toggles
            // fullscreen in place, and the third goes back to settings.
            actions7.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu7));
            actions7.Add(new LAction(Game, fullscreen));
            actions7.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu5));
            lMenu6.updateActions(actions7);

            //Res menu akce
            List<LAction> actions8 = new List<LAction>();
            actions8.Add(new LAction(Game, null));          //nazev menu
            // The resolution callbacks only write width and height into settings. The heading row,
            // refreshed in Update, shows the new pair.
            actions8.Add(new LAction(Game, changeRes_800x600));
            actions8.Add(new LAction(Game, changeRes_1600x900));
            actions8.Add(new LAction(Game, changeRes_1920x1080));
            actions8.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu6));
            lMenu7.updateActions(actions8);

            //levely
            List<LAction> actions2 = new List<LAction>();
            // Uses the same bounds as the label loop above. With i == 1, the first level item is
            // paired with newGame, which starts level 0.
            for (int i = 1; i <= 1; i++)
            {
                if (i == 1) actions2.Add(new LAction(Game, newGame));
                else if (i == 2) actions2.Add(new LAction(Game, lvl1));
                else actions2.Add(new LAction(Game, null));
            }
                
            actions2.Add(new LAction(Game, LAction.actionType.menu, 0, "", lMenu1)); //select lvl
            
            // The trailing back action lines up with the back label added after the level loop.
            lMenu2.updateActions(actions2);



            //Autori
            List<LAction> actions3 = new List<LAction>();
            for (int i = 0; i < 8; i++) //osetreni blokovani pri prejeti prvni menu polozky
            {
                actions3.Add(new LAction(Game, null));
            }

            // The eight null actions above cover the eight credit lines, so this return action
            // lands on the ninth row, the back item.
            actions3.Add(new LAction(game, LAction.actionType.menu, 0, "", lMenu1)); //return to main menu
            lMenu3.updateActions(actions3);

            // The handler gets all seven screens and starts on the main one. Through addComponent
            // it becomes a component of this entity, not of the game.
            MenuHandler menuHandler = new MenuHandler(Game);
            menuHandler.AddMenu(lMenu1);
            menuHandler.AddMenu(lMenu2);
            menuHandler.AddMenu(lMenu3);
            menuHandler.AddMenu(lMenu4);
            menuHandler.AddMenu(lMenu5);
            menuHandler.AddMenu(lMenu6);
            menuHandler.AddMenu(lMenu7);
            menuHandler.SetActiveMenu(lMenu1);

            addComponent(lBackground);
            addComponent(lLabel);
            addComponent(menuHandler);
        }


        /// <summary>
        /// Rebuilds four labels each frame from the LucidGame settings: both volume rows, the
        /// resolution heading and the fullscreen row. Each label is read from items, edited and
        /// written back to the same index. Example: a musicVolume of 0.7 is multiplied by 100 and
        /// rounded, so it prints as 70 %.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //aktualizace volumu
            LLabel l = lMenu4.items[0];
            l.text = "Hlasitost Hudby: "+Math.Round((game as LucidGame).settings.musicVolume*100)+" %";
            lMenu4.items[0] = l;

            l = lMenu4.items[3];
            l.text = "Hlasitost Zvuku: "+Math.Round((game as LucidGame).settings.soundVolume*100)+" %";
            lMenu4.items[3] = l;

            l = lMenu7.items[0];
            l.text = "Rozliseni: "+(Game as LucidGame).settings.screenWidth+"x"+(Game as LucidGame).settings.screenHeight;
            lMenu7.items[0] = l;

            l = lMenu6.items[1];
            // Exactly one of the two checks below matches, so fullscn ends as either on or off.
            string fullscn="";
            if (!(game as LucidGame).settings.fullscreen) fullscn = "off";
            if ((game as LucidGame).settings.fullscreen) fullscn = "on";
            l.text = "fullscreen "+fullscn;
            lMenu6.items[1] = l;
            // base.Update is Entity's empty hook.
            base.Update(gameTime);
        }

        private void resume()
        {
            (Game as LucidGame).LevelHandler.ResumeLevel();
        }

        private void newGame()
        {
            (Game as LucidGame).LevelHandler.GoToLevel(0);
        }

        private void lvl1()
        {
            (Game as LucidGame).LevelHandler.GoToLevel(1);
        }
        
        //nastaveni hlasitosti a funkce pro nastaveni
        private void musicVolumeUp()
        {
            (Game as LucidGame).settings.musicVolume = MathHelper.Clamp((Game as LucidGame).settings.musicVolume + 0.1f, 0, 1);
            // The new value moves up by 0.1 and is clamped to [0, 1], then echoed to the console.
            // Example: 0.95 + 0.1 = 1.05, which is clamped to 1.
            Console.Out.WriteLine((Game as LucidGame).settings.musicVolume);
            // Pushing the value to MediaPlayer makes the change audible at once on the looping
            // menu song.
            MediaPlayer.Volume = (Game as LucidGame).settings.musicVolume;
        }

        /// <summary>
        /// Mirror of musicVolumeUp. Example: 0.05 - 0.1 clamps to 0, which silences the
        /// MediaPlayer.
        /// </summary>
        private void musicVolumeDown()
        {
            (Game as LucidGame).settings.musicVolume = MathHelper.Clamp((Game as LucidGame).settings.musicVolume - 0.1f, 0, 1);
            Console.Out.WriteLine((Game as LucidGame).settings.musicVolume);
            MediaPlayer.Volume = (Game as LucidGame).settings.musicVolume;
        }

        /// <summary>
        /// Sound volume is only stored in settings and echoed. Unlike music, no player volume is
        /// set here.
        /// </summary>
        private void soundVolumeUp()
        {
            (Game as LucidGame).settings.soundVolume = MathHelper.Clamp((Game as LucidGame).settings.soundVolume + 0.1f, 0, 1);
            Console.Out.WriteLine((Game as LucidGame).settings.soundVolume);
        }

        /// <summary>
        /// Same clamped 0.1 step, downward, for the sound setting.
        /// </summary>
        private void soundVolumeDown()
        {
            (Game as LucidGame).settings.soundVolume = MathHelper.Clamp((Game as LucidGame).settings.soundVolume - 0.1f, 0, 1);
            Console.Out.WriteLine((Game as LucidGame).settings.soundVolume);
        }

        //nastaveni rozliseni
        private void changeRes_800x600()
        {
            (Game as LucidGame).settings.screenWidth = 800;
            (Game as LucidGame).settings.screenHeight = 600;

        }

        /// <summary>
        /// Like the other two resolution callbacks, this only writes the pair into settings. The
        /// resolution heading shows it from the next Update.
        /// </summary>
        private void changeRes_1600x900()
        {
            (Game as LucidGame).settings.screenWidth = 1600;
            (Game as LucidGame).settings.screenHeight = 900;
        }

        private void changeRes_1920x1080()
        {
            (Game as LucidGame).settings.screenWidth = 1920;
            (Game as LucidGame).settings.screenHeight = 1080;
        }

        /// <summary>
        /// Flips settings.fullscreen. The fullscreen row's text switches between on and off on the
        /// next Update.
        /// </summary>
        private void fullscreen()
        {
            if (!(Game as LucidGame).settings.fullscreen)
                (Game as LucidGame).settings.fullscreen = true;
            else
                (Game as LucidGame).settings.fullscreen = false;
        }





    }
}
