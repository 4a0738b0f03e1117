using System;
using System.Collections.Generic;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TowerDefense.Tests
{
    /// <summary>
    /// Tests of the maker's library: path finding, input rules, word wrap, map
    /// coordinates and the screen stack. In the "Game" collection, so it never makes a
    /// Game while another test class does.
    /// </summary>
    [Collection("Game")]
    public class KaliLibraryTests
    {
        #region Path finder

        /// <summary>
        /// A width x height grid, all passable except the listed cells.
        /// </summary>
        static Ground[][] Grid(int width, int height, params Point[] blocked)
        {
            Ground[][] grid = new Ground[width][];
            for (int x = 0; x < width; x++)
            {
                grid[x] = new Ground[height];
                for (int y = 0; y < height; y++)
                    grid[x][y] = new Ground { IsPassable = 1 };
            }
            foreach (Point p in blocked)
                grid[p.X][p.Y].IsPassable = 0;
            return grid;
        }

        [Fact]
        public void PathFinder_ReturnsEndFirst_DetoursAroundBlockedCells_AndNullWhenWalledOff()
        {
            // A wall at x = 2 from y = 0 to 3 leaves a gap at y = 4.
            Ground[][] grid = Grid(5, 5, new Point(2, 0), new Point(2, 1), new Point(2, 2), new Point(2, 3));
            PathFinder finder = new PathFinder(grid);
            finder.HeuristicEstimate = 8;

            List<PathReturnNode> path = finder.FindPath(new Point(0, 0), new Point(4, 0));

            Assert.NotNull(path);
            Assert.Equal(new PathReturnNode(4, 0), path[0]);
            Assert.Equal(new PathReturnNode(0, 0), path[path.Count - 1]);
            // Down 4, across 4, up 4: the shortest detour, one cell per step.
            Assert.Equal(13, path.Count);
            for (int i = 0; i < path.Count; i++)
            {
                Assert.Equal(1, grid[path[i].PosX][path[i].PosY].IsPassable);
                if (i > 0)
                    Assert.Equal(1, Math.Abs(path[i].PosX - path[i - 1].PosX) + Math.Abs(path[i].PosY - path[i - 1].PosY));
            }

            // Closing the gap walls the end off; opening it again finds the path again.
            grid[2][4].IsPassable = 0;
            Assert.Null(finder.FindPath(new Point(0, 0), new Point(4, 0)));
            grid[2][4].IsPassable = 1;
            Assert.NotNull(finder.FindPath(new Point(0, 0), new Point(4, 0)));
        }

        #endregion

        #region Input

        [Fact]
        public void InputState_CountsOnlyNewPresses_AndMapsMenuKeys()
        {
            InputState input = new InputState();
            PlayerIndex player;

            // Enter pressed this frame, not the last: a new press, select for any player.
            input.CurrentKeyboardStates[1] = new KeyboardState(Keys.Enter);
            Assert.True(input.IsMenuSelect(null, out player));
            Assert.Equal(PlayerIndex.Two, player);
            Assert.False(input.IsMenuSelect(PlayerIndex.One, out player));
            Assert.False(input.IsMenuCancel(null, out player));

            // Held since the last frame: no longer a new press.
            input.LastKeyboardStates[1] = new KeyboardState(Keys.Enter);
            Assert.False(input.IsMenuSelect(null, out player));
            Assert.False(input.IsNewKeyPress(Keys.Enter, PlayerIndex.Two, out player));

            // Escape cancels and pauses; Space selects; Up and Down move.
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Escape, Keys.Space, Keys.Up);
            Assert.True(input.IsMenuCancel(PlayerIndex.One, out player));
            Assert.True(input.IsPauseGame(PlayerIndex.One));
            Assert.True(input.IsMenuSelect(PlayerIndex.One, out player));
            Assert.True(input.IsMenuUp(PlayerIndex.One));
            Assert.False(input.IsMenuDown(PlayerIndex.One));
        }

        #endregion

        #region Word wrap and map coordinates

        /// <summary>
        /// A font whose every character (letters, digits, space) is 10 pixels wide.
        /// MeasureString never touches the texture, so none is needed.
        /// </summary>
        static SpriteFont FixedWidthFont()
        {
            List<char> characters = new List<char>();
            for (char c = ' '; c <= '~'; c++)
                characters.Add(c);

            List<Rectangle> bounds = new List<Rectangle>();
            List<Rectangle> cropping = new List<Rectangle>();
            List<Vector3> kerning = new List<Vector3>();
            foreach (char c in characters)
            {
                bounds.Add(new Rectangle(0, 0, 10, 20));
                cropping.Add(new Rectangle(0, 0, 10, 20));
                kerning.Add(new Vector3(0, 10, 0));
            }

            return new SpriteFont(null, bounds, cropping, characters, 20, 0, kerning, ' ');
        }

        [Fact]
        public void MultiLine_WrapsWordsToTheWidth_AndKeepsLineBreaks()
        {
            SpriteFont font = FixedWidthFont();

            // 100 px holds 10 characters: "aaa bbb" (7) fits, "aaa bbb ccc" (11) does not.
            Assert.Equal("aaa bbb\nccc dd\nee", StringBuilder.MultiLine(font, "aaa bbb ccc dd\nee", 100));
            // A word longer than the width gets its own line.
            Assert.Equal("a\nbbbbbbbbbbbbbb\nc", StringBuilder.MultiLine(font, "a bbbbbbbbbbbbbb c", 100));
        }

        [Fact]
        public void Map_ConvertsBetweenCellsAndPixels()
        {
            Map map = new Map();

            // The pixel centre of a 32-pixel cell, and back from any pixel inside it.
            Assert.Equal(32, Map.GetTileSize);
            Assert.Equal(new Vector2(80, 112), map.GetMouseCoordinates(new Point(2, 3)));
            Assert.Equal(new Point(2, 3), map.GetAreaCoordinates(80, 112));
            Assert.Equal(new Point(2, 3), map.GetAreaCoordinates(64, 96));
            Assert.Equal(new Point(2, 3), map.GetAreaCoordinates(95, 127));
            Assert.Equal(new Point(3, 4), map.GetAreaCoordinates(96, 128));
        }

        #endregion

        #region Screens

        /// <summary>
        /// A screen that counts the inputs it is given.
        /// </summary>
        class TestScreen : GameScreen
        {
            public int InputsHandled;

            public TestScreen(bool isPopup, double transitionSeconds)
            {
                IsPopup = isPopup;
                TransitionOnTime = TimeSpan.FromSeconds(transitionSeconds);
                TransitionOffTime = TimeSpan.FromSeconds(transitionSeconds);
            }

            public override void HandleInput(GameTime gameTime, InputState input)
            {
                InputsHandled++;
            }
        }

        [Fact]
        public void ScreenManager_GivesInputToTheTopScreen_AndRemovesAnExitingScreenAfterItsTransition()
        {
            // The screen manager reads the mouse through the game window, so it is given the
            // tests' one game (disposing a game of its own would close the sound device). This
            // manager is never initialized, so it loads no content.
            {
                Microsoft.Xna.Framework.Game game = GameHarness.Instance.Game;
                ScreenManager manager = new ScreenManager(game);
                GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));

                TestScreen bottom = new TestScreen(false, 0.25);
                TestScreen popup = new TestScreen(true, 0.25);
                manager.AddScreen(bottom, null);
                manager.AddScreen(popup, PlayerIndex.One);
                Assert.Equal(PlayerIndex.One, popup.ControllingPlayer);

                for (int i = 0; i < 3; i++)
                    manager.Update(frame);

                // Only the top screen gets input; a popup does not cover the screen below it.
                Assert.Equal(3, popup.InputsHandled);
                Assert.Equal(0, bottom.InputsHandled);
                Assert.Equal(ScreenState.Active, popup.ScreenState);
                Assert.Equal(ScreenState.Active, bottom.ScreenState);
                Assert.False(bottom.IsActive);

                // The popup fades out over 0.25 s, then leaves the stack and the bottom
                // screen gets the input again.
                popup.ExitScreen();
                manager.Update(frame);
                Assert.Equal(ScreenState.TransitionOff, popup.ScreenState);
                Assert.Equal(2, manager.GetScreens().Length);
                manager.Update(frame);
                manager.Update(frame);
                Assert.Equal(new GameScreen[] { bottom }, manager.GetScreens());
                manager.Update(frame);
                Assert.True(bottom.InputsHandled > 0);
                Assert.True(bottom.IsActive);

                // A full screen on top covers the one below, which transitions off to hidden.
                TestScreen cover = new TestScreen(false, 0);
                manager.AddScreen(cover, null);
                for (int i = 0; i < 4; i++)
                    manager.Update(frame);
                Assert.Equal(ScreenState.Hidden, bottom.ScreenState);
            }
        }

        #endregion
    }
}
