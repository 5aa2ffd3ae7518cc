/*
 * Starts the story from the main menu and follows its first screens. The dialog is typed out one
 * character at a time into three text rows, and a long line wraps at a space. Calls to next move
 * through the dialogs and screens, and a screen's sprite is shown only while that screen is
 * current. A dialog too long for three rows ends with all its text spread across the rows and none
 * lost.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Lucid0.Tests
{
    public class StoryTests
    {
        [Fact]
        public void LevelOneStartsStoryThatTypesAndWrapsLinesAndMovesToNextScreen()
        {
            using (var runner = new GameRunner())
            {
                EStoryScreen screen = runner.StartStory();
                Assert.Empty(runner.Game.Components.OfType<Menu>());
                List<CSprite> sprites = GameRunner.Field<List<CSprite>>(screen, "cSprites");
                List<CText> rows = GameRunner.Field<List<CText>>(screen, "textRows");
                Assert.True(sprites[0].Visible);
                Assert.False(sprites[1].Visible);

                runner.Frames(3);
                int typed = rows[0].Text.Length;
                // After three frames only a short prefix of the first dialog has appeared, so the
                // text is typed out over time rather than shown at once.
                Assert.InRange(typed, 1, 10);
                Assert.Equal("Doktor: Dobrý večer.".Substring(0, typed), rows[0].Text);
                runner.Frames(80);
                Assert.Equal("Doktor: Dobrý večer. Posaďte se, prosím, a řekněte mi, jak jste spal.", rows[0].Text);

                // Space: the long second line wraps at a space into the second row.
                GameRunner.Call(screen, "next");
                runner.Frames(200);
                // Row 0 ends with the space it broke at, and the third row stays empty.
                Assert.EndsWith(" ", rows[0].Text);
                Assert.NotEmpty(rows[1].Text);
                Assert.Empty(rows[2].Text);

                // These two calls leave the first screen, hiding its sprite and showing the second
                // screen's.
                GameRunner.Call(screen, "next");
                GameRunner.Call(screen, "next");
                Assert.False(sprites[0].Visible);
                Assert.True(sprites[1].Visible);
                runner.Frames(5);
                Assert.NotEmpty(rows[0].Text);
                Assert.Equal("Lucid: Jsem na střeše".Substring(0, rows[0].Text.Length), rows[0].Text);

                // A line longer than three rows fills the last row with the rest.
                string line = string.Concat(Enumerable.Repeat("Lucid: Zase se mi zdálo o starém domě. ", 14));
                // Insert the long line as the next dialog of the second screen, so the following
                // next types it.
                GameRunner.Field<List<StoryScreen>>(screen, "screens")[1].Dialogs.Insert(1, line);
                GameRunner.Call(screen, "next");
                // Waiting the line's length plus five frames is enough to type it all, and the
                // three rows joined must equal it exactly.
                runner.Frames(line.Length + 5);
                Assert.Equal(line, string.Concat(rows.Select(r => r.Text)));
            }
        }
    }
}
