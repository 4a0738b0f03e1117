/*
 * Plays an illustrated intro story. LoadContent fills three parallel arrays indexed by page
 * (image, caption and a millisecond value) and starts the History cue if music is on. HandleInput
 * moves currentPage forward on each menu select and leaves at once on cancel. Update notices when
 * currentPage has passed the last page and leaves once, guarded by isTimeout. Both exit paths stop
 * and dispose the cue, close this screen and push a BackgroundScreen followed by a MainMenuScreen,
 * while Draw renders the background, the current page and the Skip/Next prompts.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Kali.Library;
#endregion

namespace TowerDefense
{
       /// <summary>
        /// Shows the introduction story page by page, then returns to the main menu
        /// </summary>
        public class HistoryScreen : GameScreen
        {
            #region Fields

            /// <summary>
            /// Length of the three page arrays: valid page indices are 0 to 5, and currentPage
            /// equal to this value means the story is finished.
            /// </summary>
            const int pagesNumber = 6;

            /// <summary>
            /// Owned by this screen, so UnloadContent releases the page assets without touching the
            /// game's shared content.
            /// </summary>
            ContentManager content;
            SpriteFont historyFont;
            Texture2D historyBackGroundTexture;
            Texture2D[] historyTexture;
            string[] historyText;

            /// <summary>
            /// Set the first time Update sees the story finished, so the exit and the screen pushes
            /// run only once even though Update keeps being called while the screen transitions
            /// off.
            /// </summary>
            bool isTimeout = false;
            /// <summary>
            /// Adds up the Milliseconds component of each frame's elapsed time.
            /// </summary>
            long duration = 0;

            int currentPage = 0;

            /// <summary>
            /// Per-page millisecond values, parallel to historyTexture and historyText.
            /// </summary>
            int[] timeBetweenEachPages;

            // Cue references to play back some audio
            Cue historyCue = null;

            #endregion

            #region Initialization

            /// <summary>
            /// Constructor
            /// </summary>
            public HistoryScreen()
            {
            // A zero on-time makes the first page appear without fading in, and the half-second
            // off-time drives the fade at the end of Draw.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            }

            /// <summary>
            /// Load graphics content for the screen
            /// </summary>
            public override void LoadContent()
            {
                ///If the content manager has not been created yet, initialize it ...
                if (content == null)
                {
                    // Created only when missing, so a second LoadContent reuses the same manager.
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                }
                // All three arrays share pagesNumber as their length because the same currentPage
                // indexes them together; adding a page means raising the constant and filling each
                // array.
                historyTexture = new Texture2D[pagesNumber];
                historyText = new string[pagesNumber];
                timeBetweenEachPages = new int[pagesNumber];

                historyTexture[0] = content.Load<Texture2D>("Screens/History/history1");
                historyText[0] = "On a far far planet ...";
                timeBetweenEachPages[0] = 4000;

                historyTexture[1] = content.Load<Texture2D>("Screens/History/history2");
                historyText[1] = "... live some cruel and hungry creatures.";
                timeBetweenEachPages[1] = 5000;

                historyTexture[2] = content.Load<Texture2D>("Screens/History/history3");
                historyText[2] = "They are hugely many, fast, resistants." +
                    " They have a lot of equipments like teleports and aircrafts. Fortunately for us, they are also stupids.";
                timeBetweenEachPages[2] = 8000;

                historyTexture[3] = content.Load<Texture2D>("Screens/History/history4");
                historyText[3] = "They have a plan." +
                    " Attack the Earth and capture our poor animals.";
                timeBetweenEachPages[3] = 8000;

                historyTexture[4] = content.Load<Texture2D>("Screens/History/history5");
                historyText[4] = "You can not allow that." +
                    " We have regrouped all the animals in hideouts located around the world." +
                    " We will put in your hand the most powerful towers defense.";
                timeBetweenEachPages[4] = 10000;

                historyTexture[5] = content.Load<Texture2D>("Screens/History/history6");
                historyText[5] = "Use them. You are our last chance." +
                    " Be the commander and the strategist. This is Impact of Towers.";
                timeBetweenEachPages[5] = 8000;

                historyBackGroundTexture = content.Load<Texture2D>("Screens/History/historyBackGround");

                historyFont = content.Load<SpriteFont>("Screens/historyfont");

                // The cue is fetched only when music is enabled, so otherwise historyCue stays
                // null, which both exit paths check for.
                if (AudioManager.PlayMusics)
                {
                    historyCue = AudioManager.GetCue("History");
                    historyCue.Play();
                }

                base.LoadContent();
            }

            /// <summary>
            /// Unload graphics content used by the screen
            /// </summary>
            public override void UnloadContent()
            {
                // Releases every texture and the font loaded through this screen's manager, so
                // Draw must not run afterwards.
                content.Unload();
            }            

            #endregion

            #region Handle Input

            /// <summary>
            /// Updates the screen.
            /// </summary>
            public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
            {
                duration += gameTime.ElapsedGameTime.Milliseconds;
                // Example: after six selects currentPage is 6, so the next Update exits, and
                // isTimeout blocks a repeat on later frames.
                if (!isTimeout && currentPage >= pagesNumber)
                {
                    isTimeout = true;
                    if (AudioManager.PlayMusics)
                    {
                        if(historyCue !=null)
                        {
                            // Stopping immediately cuts the music off as the menu is pushed, and
                            // disposing and clearing the cue means a later check finds null.
                            historyCue.Stop(AudioStopOptions.Immediate);   
                            historyCue.Dispose();
                            historyCue = null;
                        }
                    }
                    ExitScreen();
                    // Added in this order, the background is placed beneath the menu.
                    ScreenManager.AddScreen(new BackgroundScreen(), null);
                    ScreenManager.AddScreen(new MainMenuScreen(null), null);
                }
                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            }

            public override void HandleInput(GameTime gameTime, InputState input)
            {
                PlayerIndex playerIndex;

                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    // Each select advances one page, and the last select leaves currentPage at
                    // pagesNumber, which Update turns into an exit.
                    currentPage++;
                }
                // Cancel can fire on any page and skips the rest of the story with the same
                // shutdown as Update.
                if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                {
                    if (AudioManager.PlayMusics)
                    {
                        if(historyCue !=null)
                        {
                            historyCue.Stop(AudioStopOptions.Immediate);
                            historyCue.Dispose();
                            historyCue = null;
                        }
                    }
                    ExitScreen();
                    ScreenManager.AddScreen(new BackgroundScreen(), null);
                    ScreenManager.AddScreen(new MainMenuScreen(null), null);
                }
                base.HandleInput(gameTime, input);
            }

            #endregion

            /// <summary>
            /// Draws the current history page.
            /// </summary>
            public override void Draw(GameTime gameTime)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = historyFont;
                SpriteFont buttonsFont = ScreenManager.Buttons;

                // Get the viewport of this display
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

                // Covers the whole viewport so the background stretches over the full screen.
                Rectangle screenArea = new Rectangle(0, 0, viewport.Width, viewport.Height);

                spriteBatch.Begin();

                spriteBatch.Draw(historyBackGroundTexture, screenArea,
                   Color.White);

                // Between the last select and the Update that exits, currentPage equals
                // pagesNumber, and this check keeps Draw from indexing past the arrays.
                if (currentPage != pagesNumber)
                {
                    // The origin is the texture's top-centre, so the image is centred horizontally
                    // with its top 50 pixels down; with a 1280-wide viewport and a 600-wide image,
                    // its left edge lands at 340.
                    spriteBatch.Draw(historyTexture[currentPage], new Vector2(viewport.Width / 2, 50f), null,
                        Color.White, 0, new Vector2(historyTexture[currentPage].Width / 2, 0), 1f, SpriteEffects.None, 1f);
                    // The caption is passed through StringBuilder.MultiLine with 590 and then
                    // drawn from (345, 500).
                    spriteBatch.DrawString(font, StringBuilder.MultiLine(font, historyText[currentPage], 590), new Vector2(345, 500),
                   Color.White, 0, new Vector2(0,0), 1f, SpriteEffects.None, 1f);
                }

                // Glyphs from the buttons font at 0.4 scale sit beside the Skip and Next labels,
                // which match the cancel and select inputs in HandleInput.
                spriteBatch.DrawString(buttonsFont, ")", new Vector2(1060, 540),
                   Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Skip", new Vector2(1100, 560), Color.White);



                spriteBatch.DrawString(buttonsFont, "'", new Vector2(1060, 600),
                   Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Next", new Vector2(1100, 620), Color.White);

                spriteBatch.End();

                // The black overlay's alpha grows as TransitionAlpha shrinks, so the screen fades
                // out over TransitionOffTime.
                if (TransitionPosition > 0.0f)
                {
                    ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
                }

                base.Draw(gameTime);
            }
        }
}
