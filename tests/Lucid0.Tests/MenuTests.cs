/*
 * Drives the main menu through LMenu calls and checks music, page changes, volumes, video modes
 * and quitting. Pages are the lMenuN fields of the single EMenu entity; the tests use 1 as the
 * main page, 3 credits, 4 audio, 5 settings, 6 video and 7 resolution. DoAction returns the page
 * it switches to, or null for the quit item, and that page becomes LMenu.active.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Lucid0.Tests
{
    /// <summary>
    /// The main menu as LucidGame builds it; keys are replaced by the LMenu calls MenuHandler makes.
    /// </summary>
    public class MenuTests
    {
        static EMenu mainMenu(GameRunner runner)
        {
            return (EMenu)runner.Game.Components.OfType<Menu>().Single().Entities.Single();
        }

        static LMenu page(GameRunner runner, int number)
        {
            return GameRunner.Field<LMenu>(mainMenu(runner), "lMenu" + number);
        }

        static string focused(LMenu menu)
        {
            // Exactly one item must be focused; otherwise Single throws.
            return menu.items.Single(i => i.isFocused()).text;
        }

        [Fact]
        public void StartShowsMainMenuWithMusic()
        {
            using (var runner = new GameRunner())
            {
                // The view is read before any frame runs, so the check shows the menu never moves
                // the camera.
                Microsoft.Xna.Framework.Matrix view = runner.Game.Scene.Camera.ViewMatrix;
                runner.Frames(2);
                Assert.Equal(view, runner.Game.Scene.Camera.ViewMatrix);
                Assert.Equal(new[] { "Začít hrát", "Nastavení", "Autoři", "Konec" }, page(runner, 1).items.Select(i => i.text));
                Assert.Same(page(runner, 1), LMenu.active);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(MediaPlayer.IsRepeating);
            }
        }

        [Fact]
        public void NavigationSkipsLabelsStopsAtEndsAndBackReturns()
        {
            using (var runner = new GameRunner())
            {
                LMenu main = page(runner, 1), settings = page(runner, 5), audio = page(runner, 4);
                // KeyUp on the first item keeps the focus there.
                main.KeyUp();
                Assert.Equal("Začít hrát", focused(main));
                main.KeyDown();
                Assert.Same(settings, main.DoAction());
                Assert.Same(settings, LMenu.active);
                Assert.Same(audio, settings.DoAction());

                // The volume labels at rows 0 and 3 are never focused.
                audio.KeyUp();
                // KeyUp stops at row 1, the first focusable row, and two KeyDowns go past the
                // label at row 3 to row 4.
                Assert.Equal(1, GameRunner.Field<int>(audio, "focus"));
                audio.KeyDown();
                audio.KeyDown();
                Assert.Equal(4, GameRunner.Field<int>(audio, "focus"));
                // Extra KeyDowns stop at the last item instead of wrapping around.
                for (int i = 0; i < 5; i++)
                    audio.KeyDown();
                Assert.Equal("Zpět", focused(audio));
                Assert.Same(settings, audio.DoAction());
            }
        }

        [Fact]
        public void AudioPageStepsVolumesByTenPercentWithinBounds()
        {
            using (var runner = new GameRunner())
            {
                LMenu audio = page(runner, 4);
                // The first action at the starting focus leaves music at its cap of 1.
                audio.DoAction();
                Assert.Equal(1f, runner.Game.settings.musicVolume);
                audio.KeyDown();
                // Three presses on the next row take music down 10 % each, to 70 %; one frame
                // later the label and MediaPlayer.Volume match.
                for (int i = 0; i < 3; i++)
                    audio.DoAction();
                runner.Frames(1);
                Assert.Equal("Hlasitost Hudby: 70 %", audio.items[0].text);
                Assert.Equal(0.7f, MediaPlayer.Volume, 3);
                // Ten more presses stop at 0 % rather than going below it; two KeyDowns, skipping
                // the label, reach a row whose action leaves sound showing 90 %.
                for (int i = 0; i < 10; i++)
                    audio.DoAction();
                audio.KeyDown();
                audio.KeyDown();
                audio.DoAction();
                runner.Frames(1);
                Assert.Equal("Hlasitost Hudby: 0 %", audio.items[0].text);
                Assert.Equal(0f, MediaPlayer.Volume);
                Assert.Equal("Hlasitost Zvuku: 90 %", audio.items[3].text);
            }
        }

        [Fact]
        public void VideoPageChangesResolutionAndFullscreen()
        {
            using (var runner = new GameRunner())
            {
                LMenu video = page(runner, 6), resolution = page(runner, 7);
                // The resolution page's second item switches the back buffer to 1600x900 within
                // two frames.
                resolution.KeyDown();
                resolution.DoAction();
                runner.Frames(2);
                Assert.Equal("Rozliseni: 1600x900", resolution.items[0].text);
                Assert.Equal(1600, runner.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(900, runner.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);

                // The video page's second item toggles fullscreen, and its label follows each
                // change.
                video.KeyDown();
                video.DoAction();
                runner.Frames(1);
                Assert.Equal("fullscreen on", video.items[1].text);
                Assert.True(runner.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
                video.DoAction();
                runner.Frames(1);
                Assert.Equal("fullscreen off", video.items[1].text);
                Assert.False(runner.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
            }
        }

        [Fact]
        public void CreditsReturnToMainAndKonecQuits()
        {
            using (var runner = new GameRunner())
            {
                LMenu main = page(runner, 1), credits = page(runner, 3);
                // Two KeyDowns select the third main item, which opens the credits page, where the
                // only focusable item leads back.
                main.KeyDown();
                main.KeyDown();
                Assert.Same(credits, main.DoAction());
                Assert.Equal("Zpět", focused(credits));
                Assert.Same(main, credits.DoAction());

                bool exited = false;
                runner.Game.Exiting += (sender, args) => exited = true;
                // One more KeyDown reaches the quit item; its DoAction returns null, and the game
                // raises Exiting on the next frame.
                main.KeyDown();
                Assert.Null(main.DoAction());
                runner.Frames(1);
                Assert.True(exited);
            }
        }
    }
}
