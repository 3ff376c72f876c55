/*
 * Checks the level selection screen and the way into and out of a level, each test body running
 * inside GameHost.Run. One test draws the selection into an off-screen target and reads back a
 * single pixel. Another clicks an icon, shows that the spawn bar ignores a click while the camera
 * is still zoomed out and accepts one once the zoom is back at 1, then leaves with Escape. The
 * third toggles the editor and debug view with Y and watches the frame rate text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static TerTD.Tests.GameHost;

namespace TerTD.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartDrawsTheLevelSelectionWithItsIcons()
        {
            Run(() =>
            {
                LevelSelection.Open();
                Frames(1);
                Assert.Equal(GameState.LevelSelect, Game.gamestate);
                Assert.Equal(new Rectangle(0, 0, 1280, 720), Game.graphics.GraphicsDevice.Viewport.Bounds);

                RenderTarget2D target = new RenderTarget2D(Game.graphics.GraphicsDevice, 1280, 720);
                Game.graphics.GraphicsDevice.SetRenderTarget(target);
                LevelSelection.Draw();
                // Drawing goes back to the back buffer before the pixel is read out of the target.
                Game.graphics.GraphicsDevice.SetRenderTarget(null);
                Color[] pixel = new Color[1];
                // The first icon, dimmed while the mouse is elsewhere.
                target.GetData(0, new Rectangle(200, 200, 1, 1), pixel, 0, 1);
                // The expected color is the icon's color scaled by 220/255 in integer math, for
                // example 90 * 220 / 255 = 77. ColorClose allows up to 2 per channel for rounding.
                Assert.Equal(new Color(90 * 220 / 255, 150 * 220 / 255, 205 * 220 / 255), pixel[0], new ColorClose());
                target.Dispose();
            });
        }

        [Fact]
        public void ClickingAnIconOpensThatLevelAndItsGuiAnswersOnceZoomedIn()
        {
            Run(() =>
            {
                LevelSelection.Open();
                Frames(1);
                // This is the third icon: x = 116 + 2 * 320 + 90 = 846 and y = 165 + 30 = 195, the
                // same spot Open(3) would click.
                Click(116 + 2 * 320 + 90, 195);
                Assert.Equal(GameState.Ingame, Game.gamestate);
                Assert.Equal(3, Level.levelid);
                Assert.Contains(Level.blocks, b => b is TerTD.Blocks.Jumper);
                Assert.True(Game.camera.Zoom < 1f);

                // This is the spawn bar's row (y 692), clicked while the zoom is still below 1, so
                // no figure may appear yet.
                Click(652, 692);
                Assert.Empty(Level.players);

                Until(() => Game.camera.Zoom == 1f, 300, "zoom back at 1");
                Spawn();
                Assert.True(Level.isPlaying());

                Press(Keys.Escape);
                Assert.Equal(GameState.LevelSelect, Game.gamestate);
            });
        }

        [Fact]
        public void YTogglesTheEditorAndDebugViewWithTheFrameRate()
        {
            Run(() =>
            {
                Open(1);
                Press(Keys.Y);
                Assert.True(Game.debug);
                Assert.True(Level.edit);
                // The frame rate text only appears after some frames have passed, so the test
                // waits up to 200 frames.
                Until(() => Game.text.EndsWith(" fps"), 200, "frame rate shown");

                Press(Keys.Y);
                Assert.False(Game.debug);
                Assert.False(Level.edit);
                Assert.Equal("", Game.text);
            });
        }

        /// <summary>
        /// Compares R, G and B within 2 each and ignores alpha. GetHashCode returns 0 for every
        /// color, so Equals alone decides.
        /// </summary>
        private class ColorClose : System.Collections.Generic.IEqualityComparer<Color>
        {
            public bool Equals(Color a, Color b)
            {
                return System.Math.Abs(a.R - b.R) <= 2 && System.Math.Abs(a.G - b.G) <= 2 && System.Math.Abs(a.B - b.B) <= 2;
            }

            public int GetHashCode(Color c)
            {
                return 0;
            }
        }
    }
}
