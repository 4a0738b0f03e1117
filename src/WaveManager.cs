/*
 * Schedules the creep waves of a tower-defense level and draws the wave side panel. Update drives
 * the head of a static wave list: it spawns groups of creeps into the caller's collection on a
 * timer, removes a wave when its interval ends or when the player asks for the next wave early,
 * and runs a fading pop-up. HandleInput moves a cursor over the upcoming waves, and Draw,
 * DrawWaveInfos and the DrawWaveCreep overloads render the panel from that same list, cursor and
 * pop-up state. The wave list and all assets are static and filled by Load, but the constructor
 * replaces the list with an empty collection, so Load must run after construction for any waves to
 * be present.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// Instance fields hold the pop-up, cursor and skip-request state, while the wave list, the
    /// wave total and every asset are static, so all instances read and change the same waves.
    /// </summary>
    public class WaveManager
    {
        #region Statics Properties

        /// <summary>
        /// Represents all Waves.
        /// </summary>
        private static List<Wave> waves;

        /// <summary>
        /// Returns the live list rather than a copy; index 0 is the wave Update is currently
        /// spawning, so changing the list from outside changes what Update does next.
        /// </summary>
        public static List<Wave> Waves
        {
            get { return waves; }
        }

        #endregion

        #region Non-Serialized Properties

        /// <summary>
        /// Set by callers to skip to the next wave. Update reads it only while waves remain, and it
        /// then clears the flag even when just one wave is left and nothing is skipped.
        /// </summary>
        bool nextWaveAsked;

        public bool NextWaveAsked
        {
            get { return nextWaveAsked; }
            set { nextWaveAsked = value; }
        }

        /// <summary>
        /// Seconds the pop-up has left; every time the pop-up is shown this is reset to the
        /// 5-second constant, and the fade in Update counts it down to zero.
        /// </summary>
        float popUpTimeLife = popUpTimeLifeCst;
        const float popUpTimeLifeCst = 5.0f;
        /// <summary>
        /// Opacity of the pop-up card, recomputed from popUpTimeLife on each update while it fades.
        /// </summary>
        byte alpha = 255;
        /// <summary>
        /// Supplies the path finders, map, game options and score that spawning, drawing and the
        /// skip bonus use.
        /// </summary>
        World world;

        #endregion

        #region Statics Assets Properties

        static SpriteFont gameFont;

        static SpriteFont gameFont16;

        /// <summary>
        /// Blank texture (primitives shapes).
        /// </summary>
        static Texture2D blankTexture;

        /// <summary>
        /// Texture used as wave (during the game).
        /// </summary>
        static Texture2D waveCreepImageBackGroundTexture;
        static Texture2D waveCreepBigBackGroundTexture;

        /// <summary>
        /// Texture used as wave (during the game).
        /// </summary>
        static Texture2D waveCreepBackGroundTexture;
        static Texture2D waveBackGroundTexture;

        /// <summary>
        /// Texture of the heart icon.
        /// </summary>
        static Texture2D waveHeartTexture;

        /// <summary>
        /// Texture of the gold icon.
        /// </summary>
        static Texture2D waveGoldTexture;

        static Texture2D backgroundTexture;

        static Texture2D BossCreepTexture;
        static Texture2D FlyingCreepTexture;
        static Texture2D SpeedCreepTexture;

        #endregion

        #region Construction

        public WaveManager(World world)
        {
            waves = new BatchRemovalCollection<Wave>();
            this.world = world;
        }

        #endregion

        #region Update and Handle Input

        /// <summary>
        /// True once every wave has been removed, either by running out its interval or by being
        /// skipped.
        /// </summary>
        public bool IsEmpty
        {
            get 
            {
                if (waves.Count == 0) return true;
                else return false;
            }
        }

        /// <summary>
        /// Wave count captured by Load. Update uses NumberOfWaves + 1 - waves.Count as the 1-based
        /// number of the current wave, e.g. 10 loaded waves with 8 left gives wave 3.
        /// </summary>
        static int NumberOfWaves = 0;

        /// <summary>
        /// Must be called once per frame with the frame time in seconds; spawned creeps are
        /// appended to Creeps.
        /// </summary>
        public void Update(ref BatchRemovalCollection<Creep> Creeps, float elapsedTime)
        {
            if (waves.Count != 0) // Waves are added to Creeps
            {
                // Group k (0-based) spawns once the timer reaches GroupInterval * k, until
                // NumberOfGroup groups have spawned. With GroupInterval 2 and NumberOfGroup 3,
                // groups spawn at 0 s, 2 s and 4 s; because the timer is advanced only after this
                // check, the first group appears on the wave's first update.
                if ((waves[0].internalTimer >= (waves[0].GroupInterval * waves[0].currentGroup)) && waves[0].currentGroup != waves[0].NumberOfGroup)
                {
                    waves[0].currentGroup++;

                    // The lock limits the pop-up to the first group of each wave; it is released
                    // only when a wave ends on its own.
                    if (!displayPopUpLocked)
                    {
                        displayPopUp = true;
                        popUpTimeLife = popUpTimeLifeCst;
                        displayPopUpLocked = true;
                    }
                        

                    for (int i = 0; i < waves[0].NumberByGroup; i++)
                        AddNewCreep(world, ref Creeps);
                }

                waves[0].internalTimer += elapsedTime;

                // After this removal waves[0] is the following wave, which starts its own timer
                // and groups from its stored values on the next update.
                if (waves[0].internalTimer >= waves[0].WaveInterval) // Next wave if interval time is ok
                {
                    waves.RemoveAt(0);
                    displayPopUpLocked = false;
                }

                if (nextWaveAsked) // Next wave manually
                {
                    // The last wave cannot be skipped, because skipping needs a wave to move on
                    // to.
                    if (waves.Count > 1) // Is not the last wave
                    {
                        // Bonus is remaining seconds times two times the current wave's number.
                        // With 10 waves loaded, 8 left and 12 s remaining: 12 * 2 * (10 + 1 - 8) =
                        // 72.
                        world.score.TimeSaved += (waves[0].WaveInterval - waves[0].internalTimer) * 2 * (NumberOfWaves + 1 - waves.Count);
                        displayPopUp = true;
                        popUpTimeLife = popUpTimeLifeCst;
                        // The pop-up now shows the new head wave; leaving the lock set stops that
                        // wave's first group from showing it again.
                        displayPopUpLocked = true;
                        // Every group of the skipped wave that has not spawned yet is spawned now,
                        // so skipping never drops creeps.
                        for (int i = waves[0].currentGroup; i < waves[0].NumberOfGroup; i++)
                            for (int j = 0; j < waves[0].NumberByGroup; j++)
                                AddNewCreep(world, ref Creeps);
                        waves.RemoveAt(0);

                        // Removing the head moves every preview row up one, so the cursor follows
                        // its wave.
                        cursorPosition = Math.Max(0, cursorPosition - 1);
                    }
                    nextWaveAsked = false;
                }

            }

            if (displayPopUp)
                if (popUpTimeLife > 0.0f)
                {
                    popUpTimeLife = MathHelper.Max(popUpTimeLife - elapsedTime, 0.0f);
                    // Alpha falls linearly with the time left: with 2.5 s of 5 left it is 255 *
                    // 0.5 = 127.5, truncated to 127.
                    alpha = (byte)(255f * (popUpTimeLife / popUpTimeLifeCst));
                }
                else
                {
                    // Reached on the update after the timer hits zero; values are reset so the
                    // next pop-up starts fully opaque.
                    displayPopUp = false;
                    popUpTimeLife = popUpTimeLifeCst;
                    alpha = 255;
                }

            // Row n previews waves[n + 1], so the cursor may be at most waves.Count - 2. With 4
            // waves and the cursor on 3, 3 + 2 > 4 clamps it to 2.
            if (cursorPosition + 2 > waves.Count)
                cursorPosition = Math.Max(0, waves.Count - 2);
             
        }

        /// <summary>
        /// displayPopUp shows the pop-up card while it fades; displayPopUpLocked records that the
        /// current wave already showed it.
        /// </summary>
        bool displayPopUp, displayPopUpLocked;

        public void HandleInput(GameTime gameTime, InputState input, PlayerIndex? ControllingPlayer)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // ControllingPlayer must have a value; casting a null nullable enum to int throws
            // InvalidOperationException.
            int currentPlayerIndex = (int)ControllingPlayer;
            KeyboardState currentKeyboardState = input.CurrentKeyboardStates[currentPlayerIndex];
            GamePadState currentGamePadState = input.CurrentGamePadStates[currentPlayerIndex];


            PlayerIndex playerIndex;
            // Joystick
            if (input.IsNewKeyPress(Keys.Down, ControllingPlayer, out playerIndex) ||
                 input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out playerIndex))
            {
                // Row n shows waves[n + 1], so the cursor moves down only onto a wave that
                // exists. The upper limit of 6 matches the seven preview slots Draw has (waves[1]
                // to waves[7]).
                if (cursorPosition + 2 < waves.Count && cursorPosition < 6)
                    cursorPosition++;  
            } 

            // The cursor stops at row 0, the wave right after the current one.
            if (input.IsNewKeyPress(Keys.Up, ControllingPlayer, out playerIndex) ||
                 input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out playerIndex))
            {
                if (cursorPosition > 0)
                    cursorPosition--;
            } 
        }

        #endregion

        #region Drawing
        /// <summary>
        /// Draws the countdown text at the top of the play area, or the fading pop-up card in its
        /// place while it shows.
        /// </summary>
        public void DrawWaveInfos(float elapsedTime, SpriteBatch spriteBatch)
        {
            Vector2 position = new Vector2(736, 32);
            if ((waves.Count != 0) && !displayPopUp)
            {
                string timerText = string.Empty;
                // With more waves to come the countdown is to the next wave; on the last wave it
                // is to the end of the level.
                if (waves.Count > 1)
                    timerText = string.Format("Next wave: {0:0.0}", (waves[0].WaveInterval - waves[0].internalTimer));
                else
                    timerText = string.Format("End of level: {0:0.0}", (waves[0].WaveInterval - waves[0].internalTimer));
                // The two black copies have origins of (1,1) and (-1,-1), which shift them one
                // pixel up-left and down-right to outline the orange text drawn last.
                spriteBatch.DrawString(WaveManager.gameFont, timerText, position, Color.Black, 0, new Vector2(1.0F, 1.0F), 1.0f, SpriteEffects.None, 1.0f);
                spriteBatch.DrawString(WaveManager.gameFont, timerText, position, Color.Black, 0, new Vector2(-1.0F, -1.0F), 1.0f, SpriteEffects.None, 1.0f);
                spriteBatch.DrawString(WaveManager.gameFont, timerText, position, Color.Orange);
            }

            // The pop-up may still be fading when the last wave has gone.
            if (displayPopUp && waves.Count != 0)
                DrawWaveCreep(spriteBatch, waves[0], position, Color.White, alpha, true, false);
        }

        /// <summary>
        /// Spawns one creep of the current wave's type at a random start point and appends it to
        /// Creeps.
        /// </summary>
        void AddNewCreep(World world, ref BatchRemovalCollection<Creep> Creeps)
        {
            // CreepLevel is 1-based while the prototype table is 0-based; cloning keeps the
            // prototype's stats unchanged when Initialize and the difficulty scaling change the
            // copy.
            Creep creep = (Creep)Creep.Creeps[waves[0].CreepLevel - 1][waves[0].CreepIdentifiant].Clone();
            creep.Initialize();
            Point StartPoint = Creep.StartPoints[RandomMath.Random.Next(0, Creep.StartPoints.Count)];
            creep.InitialPosition = StartPoint;
            int index = 0;
            // The loop finds the index of the chosen start point, which also indexes the path
            // caches.
            foreach (Point p in Creep.StartPoints)
            {
                if (p.Equals(StartPoint))
                {
                    // Paths are found once per start point and cached, with separate caches for
                    // ground and aircraft creeps since each uses its own path finder.
                    if (!creep.IsAircraft && Creep.FoundPaths[index] == null)
                        Creep.FoundPaths[index] = world.pathFinder.FindPath(StartPoint, Creep.EndPoint);
                    if (creep.IsAircraft && Creep.FoundPathsAircraft[index] == null)
                        Creep.FoundPathsAircraft[index] = world.pathFinderAircraft.FindPath(StartPoint, Creep.EndPoint);

                    if (!creep.IsAircraft)
                        creep.foundPath = Creep.FoundPaths[index];
                    if (creep.IsAircraft)
                        creep.foundPath = Creep.FoundPathsAircraft[index];
                    // The creep begins at the last entry of its path list.
                    creep.IndexPosition = creep.foundPath.Count - 1;
                }
                index++;
            }
            creep.Position = world.map.GetMouseCoordinates(StartPoint);
            creep.Rotation = 0;
            creep.Variation = waves[0].CreepIdentifiant;

            // Math.Pow(-1, Next(1, 3)) is -1 or +1 and Next(0, 16) is 0 to 15, so each axis is
            // offset by -15 to +15 pixels to keep creeps of one group from stacking.
            creep.Position = new Vector2((float)(creep.Position.X + (Math.Pow(-1.0, RandomMath.Random.Next(1, 3)) * RandomMath.Random.Next(0, 16))),
                                         (float)(creep.Position.Y + Math.Pow(-1.0, RandomMath.Random.Next(1, 3)) * RandomMath.Random.Next(0, 16)));

            // Easy gives 60% life and Expert 120%, truncated: a 105-life creep gets 63 or 126;
            // other difficulties keep it unchanged.
            switch (world.gameOptions.Difficulty)
            {
                case Difficulties.Easy:
                    creep.Life = (int)(creep.Life * 0.6);
                    break;
                case Difficulties.Expert:
                    creep.Life = (int)(creep.Life * 1.2);
                    break;
                default:
                    break;
            }
            Creeps.Add(creep);


        }

        /// <summary>
        /// Draws the right-hand panel: the current wave as a large card, a header for the next
        /// wave, then up to seven preview rows for waves[1] to waves[7].
        /// </summary>
        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            int x = 1020;
            int y = 80;

            spriteBatch.Draw(backgroundTexture, new Vector2(1000,0), Color.White);

            if (waves.Count != 0)
            {
                spriteBatch.Draw(waveCreepBackGroundTexture, new Vector2(x,y), Color.White);
                if (waves.Count == 1)
                    spriteBatch.DrawString(WaveManager.gameFont, string.Format("End of level: {0:0.0}", 
                        (waves[0].WaveInterval - waves[0].internalTimer)), 
                        new Vector2(x + 4, y), Color.White);
                else
                    spriteBatch.DrawString(WaveManager.gameFont, "Current wave", new Vector2(x + 4, y), Color.Black);
                y += 40;
                // The current wave is always drawn large and never highlighted.
                DrawWaveCreep(spriteBatch, waves[0], new Vector2(x, y), Color.White, true, false);


                if (waves.Count > 1)
                {
                    y += 130 + 10;
                    spriteBatch.Draw(waveCreepBackGroundTexture, new Vector2(x, y), Color.White);
                    // The bracketed number is the creep total of the next wave, groups times
                    // creeps per group, e.g. 3 groups of 4 gives #12.
                    spriteBatch.DrawString(WaveManager.gameFont, string.Format("Next wave: {0:0.0} (#{1})", 
                        (waves[0].WaveInterval - waves[0].internalTimer),
                        (waves[1].NumberOfGroup * waves[1].NumberByGroup)),
                        new Vector2(x + 4, y), Color.Black);
                }

                y += 45;

                if (waves.Count > 1)
                {
                    Wave nextWave = waves[1];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 0, cursorPosition == 0);
                }
                // The row under the cursor is drawn large, 130 pixels high, and the others 45, so
                // each row's y depends on whether the cursor sits above it.
                y += cursorPosition == 0 ? 130 : 45;
                if (waves.Count > 2)
                {
                    Wave nextWave = waves[2];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 1, cursorPosition == 1);
                }
                y += cursorPosition == 1 ? 130 : 45;
                if (waves.Count > 3)
                {
                    Wave nextWave = waves[3];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 2, cursorPosition == 2);
                }
                y += cursorPosition == 2 ? 130 : 45;
                if (waves.Count > 4)
                {
                    Wave nextWave = waves[4];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 3, cursorPosition == 3);
                }
                y += cursorPosition == 3 ? 130 : 45;
                if (waves.Count > 5)
                {
                    Wave nextWave = waves[5];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 4, cursorPosition == 4);
                }
                y += cursorPosition == 4 ? 130 : 45;
                if (waves.Count > 6)
                {
                    Wave nextWave = waves[6];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 5, cursorPosition == 5);
                }
                y += cursorPosition == 5 ? 130 : 45;
                if (waves.Count > 7)
                {
                    Wave nextWave = waves[7];
                    DrawWaveCreep(spriteBatch, nextWave, new Vector2(x, y), Color.White, cursorPosition == 6, cursorPosition == 6);
                }
            }
        }

        /// <summary>
        /// Full-opacity form of DrawWaveCreep, used for the side panel.
        /// </summary>
        void DrawWaveCreep(SpriteBatch spriteBatch, Wave nextWave, Vector2 position, Color color, bool Big, bool Selected)
        {
            DrawWaveCreep(spriteBatch, nextWave, position, color, 255, Big, Selected);
        }

        /// <summary>
        /// Draws one wave card: a coloured background, the creep's sprite, its life and gold, and
        /// markers for immunity and special abilities.
        /// </summary>
        void DrawWaveCreep(SpriteBatch spriteBatch, Wave nextWave, Vector2 position, Color color, byte alpha, bool Big, bool Selected)
        {
            // A clone is read so the difficulty scaling below does not alter the prototype.
            Creep nextCreep = (Creep)Creep.Creeps[nextWave.CreepLevel-1][nextWave.CreepIdentifiant].Clone();
            Texture2D waveCreepBack;

            if (Big)
                waveCreepBack = waveCreepBigBackGroundTexture;
            else
                waveCreepBack = waveCreepBackGroundTexture;

            bool IsCreepImmune = false;
            // Later checks override earlier ones, so the card colour falls by priority: yellow for
            // any immunity, then red for a boss, blue for aircraft, green for speed above 100,
            // otherwise white.
            Color Rainbow = new Color(Color.White, alpha);
            if (nextCreep.Speed > 100)
                Rainbow = new Color(Color.Green , alpha);
            if (nextCreep.IsAircraft)
                Rainbow = new Color(Color.Blue, alpha);
            if (nextCreep.IsBoss)
                Rainbow = new Color(Color.Red, alpha);
            if (nextCreep.Immune.Laser || nextCreep.Immune.Freeze || nextCreep.Immune.Poison || nextCreep.Immune.Air || nextCreep.Immune.Rocket || nextCreep.Immune.Magic || nextCreep.Immune.Zone || nextCreep.Immune.Black)
            {
                IsCreepImmune = true;
                Rainbow = new Color(Color.Yellow, alpha);
            }

            Texture2D texture;

            // A selected card gets an orange frame reaching 4 pixels past the background on each
            // side, drawn first so the card covers its middle.
            if (Selected)
                spriteBatch.Draw(blankTexture, new Vector2(position.X - 4, position.Y - 4), new Rectangle(0, 0, waveCreepBack.Width + 8, waveCreepBack.Height + 8), new Color(Color.Orange, alpha));

            spriteBatch.Draw(waveCreepBack, position, Rainbow);

            texture = waveCreepImageBackGroundTexture;
            spriteBatch.Draw(texture, new Vector2(position.X+4, position.Y + 4), null, new Color(color, alpha), 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.0f);
           
            // An aircraft's overlay is drawn beneath its tinted sprite, while a ground creep's
            // overlay is drawn on top of it.
            if (nextCreep.IsAircraft)
            {
                texture = Creep.overlayTextures[nextWave.CreepLevel - 1][nextWave.CreepIdentifiant];
                spriteBatch.Draw(texture, new Vector2(position.X + 4, position.Y + 4), null, new Color(color, alpha), 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.0f);
            }

            texture = Creep.primaryTextures[nextWave.CreepLevel - 1][nextWave.CreepIdentifiant];
            spriteBatch.Draw(texture, new Vector2(position.X + 4, position.Y + 4), null, new Color(nextCreep.Color, alpha), 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.0f);
            if (!nextCreep.IsAircraft)
            {
                texture = Creep.overlayTextures[nextWave.CreepLevel - 1][nextWave.CreepIdentifiant];
                spriteBatch.Draw(texture, new Vector2(position.X + 4, position.Y + 4), null, new Color(color, alpha), 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.0f);
            }
            // Uses the same scaling as AddNewCreep, so the life shown matches the life the spawned
            // creeps will have.
            switch (world.gameOptions.Difficulty)
            {
                case Difficulties.Easy:
                    nextCreep.Life = (int)(nextCreep.Life * 0.6);
                    break;
                case Difficulties.Expert:
                    nextCreep.Life = (int)(nextCreep.Life * 1.2);
                    break;
                default:
                    break;
            }

            #region Life
            texture = waveHeartTexture;
            spriteBatch.Draw(texture, new Vector2(position.X + 40, position.Y + 10), null, new Color(color, alpha), 0.0f, Vector2.Zero, 0.25f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(WaveManager.gameFont, String.Format("{0}", nextCreep.Life), new Vector2(position.X + 60, position.Y + 10), new Color(color, alpha));
            #endregion

            #region Gold
            texture = waveGoldTexture;
            spriteBatch.Draw(texture, new Vector2(position.X + 140, position.Y + 10), null, new Color(color, alpha), 0.0f, Vector2.Zero, 0.25f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(WaveManager.gameFont, String.Format("{0}", nextCreep.GoldAward), new Vector2(position.X + 160, position.Y + 10), new Color(color, alpha));
            #endregion

            // Large cards list the tower types the creep is not immune to; small cards only show
            // an "I" marker.
            if (IsCreepImmune)
            {
                if (Big)
                {
                    spriteBatch.DrawString(WaveManager.gameFont, "Sensitive: ", new Vector2(position.X + 10, position.Y + 60), new Color(Color.White, alpha), 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                    // The icons form a four-by-two grid, 30 pixels apart, in the order of the
                    // immunity checks above.
                    if (!nextCreep.Immune.Laser)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Laser, new Vector2(position.X + 120, position.Y + 60), alpha);
                    if (!nextCreep.Immune.Freeze)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Freeze, new Vector2(position.X + 150, position.Y + 60), alpha);
                    if (!nextCreep.Immune.Poison)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Poison, new Vector2(position.X + 180, position.Y + 60), alpha);
                    if (!nextCreep.Immune.Air)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Air, new Vector2(position.X + 210, position.Y + 60), alpha);
                    if (!nextCreep.Immune.Rocket)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Rocket, new Vector2(position.X + 120, position.Y + 90), alpha);
                    if (!nextCreep.Immune.Magic)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Magic, new Vector2(position.X + 150, position.Y + 90), alpha);
                    if (!nextCreep.Immune.Zone)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Zone, new Vector2(position.X + 180, position.Y + 90), alpha);
                    if (!nextCreep.Immune.Black)
                        DrawImmune(spriteBatch, (int)Creep.ImmuneAttributes.Black, new Vector2(position.X + 210, position.Y + 90), alpha);
                }
                else
                    spriteBatch.DrawString(WaveManager.gameFont, "I", new Vector2(position.X + 220, position.Y + 10), new Color(Color.White, alpha), 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);

            }

            // Boss, flying and fast creeps get an icon: at full size beside a label on large
            // cards, or at 0.4 scale at the card's right end on small ones.
            if (nextCreep.IsBoss)
            {
                if (Big)
                {
                    spriteBatch.DrawString(WaveManager.gameFont, "Capability: ", new Vector2(position.X + 10, position.Y + 80), new Color(Color.White, alpha), 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                    spriteBatch.Draw(BossCreepTexture, new Vector2(position.X + 140, position.Y + 60), null, new Color(Color.White,alpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                }
                else
                    spriteBatch.Draw(BossCreepTexture, new Vector2(position.X + 210, position.Y + 10), null, new Color(Color.White,alpha), 0.0f, Vector2.Zero, 0.4f, SpriteEffects.None, 1.0f);
            }

            if (nextCreep.IsAircraft)
            {
                if (Big)
                {
                    spriteBatch.DrawString(WaveManager.gameFont, "Capability: ", new Vector2(position.X + 10, position.Y + 80), new Color(Color.White, alpha), 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                    spriteBatch.Draw(FlyingCreepTexture, new Vector2(position.X + 140, position.Y + 60), null, new Color(Color.White, alpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                }
                else
                    spriteBatch.Draw(FlyingCreepTexture, new Vector2(position.X + 210, position.Y + 10), null, new Color(Color.White, alpha), 0.0f, Vector2.Zero, 0.4f, SpriteEffects.None, 1.0f);
            }

            if (nextCreep.Speed > 100)
            {
                if (Big)
                {
                    spriteBatch.DrawString(WaveManager.gameFont, "Capability: ", new Vector2(position.X + 10, position.Y + 80), new Color(Color.White, alpha), 0, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                    spriteBatch.Draw(SpeedCreepTexture, new Vector2(position.X + 140, position.Y + 60), null, new Color(Color.White, alpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                }
                else
                    spriteBatch.Draw(SpeedCreepTexture, new Vector2(position.X + 210, position.Y + 10), null, new Color(Color.White, alpha), 0.0f, Vector2.Zero, 0.4f, SpriteEffects.None, 1.0f);
            }
        }

        /// <summary>
        /// Draws the tower at the given index as a small icon centred on position; index is taken
        /// from an ImmuneAttributes value, so those values must be valid indexes into the tower
        /// tables.
        /// </summary>
        void DrawImmune(SpriteBatch spriteBatch, int index, Vector2 position, byte alpha)
        {
            float ratio = 0.4f;
            Tower tower = (Tower)Tower.Towers[index].Clone();
            Texture2D tex = Tower.primaryTextures[index];

            // The origin is the texture's centre (integer-halved), so position is the icon's
            // centre and the 0.4 scale shrinks it around that point.
            spriteBatch.Draw(tex, position, null, new Color(tower.Color, alpha), 0.0f, new Vector2((tex.Width / 2), (tex.Height / 2)), ratio, SpriteEffects.None, 0.0f);
            tex = Tower.overlayTextures[index];
            spriteBatch.Draw(tex, position, null, new Color(Color.White, alpha), 0.0f, new Vector2((tex.Width / 2), (tex.Height / 2)), ratio, SpriteEffects.None, 0.0f);
        }
        
        #endregion

        /// <summary>
        /// Highlighted preview row; row n previews waves[n + 1]. Update and HandleInput keep it
        /// within 0 to 6 and no higher than waves.Count - 2.
        /// </summary>
        int cursorPosition = 0;

        #region Loading and Unloading

        /// <summary>
        /// Loads list of waves into memory.
        /// </summary>
        public static void Load(ContentManager content, string filePath)
        {
            // Replaces the static wave list with the one from the content file, then loads the
            // fonts and textures shared by every WaveManager.
            waves = content.Load<List<Wave>>(filePath);
            gameFont = content.Load<SpriteFont>("Screens/gamefont");
            gameFont16 = content.Load<SpriteFont>("Screens/gamefont16");
            blankTexture = content.Load<Texture2D>("Screens/blank");
            waveCreepImageBackGroundTexture = content.Load<Texture2D>("Textures/Presentation/WaveCreepImageBackGround");
            waveCreepBigBackGroundTexture = content.Load<Texture2D>("Textures/Presentation/WaveCreepBigBackGround");
            waveCreepBackGroundTexture = content.Load<Texture2D>("Textures/Presentation/WaveCreepBackGround");
            waveBackGroundTexture = content.Load<Texture2D>("Textures/Presentation/WaveBackGround");
            waveHeartTexture = content.Load<Texture2D>("Textures/Presentation/Heart");
            waveGoldTexture = content.Load<Texture2D>("Textures/Presentation/Gold");
            backgroundTexture = content.Load<Texture2D>("Textures/Presentation/LeftBackGround-creepWaves");
            BossCreepTexture = content.Load<Texture2D>("Textures/Presentation/BossCreep");
            FlyingCreepTexture = content.Load<Texture2D>("Textures/Presentation/FlyingCreep");
            SpeedCreepTexture = content.Load<Texture2D>("Textures/Presentation/SpeedCreep");
            // Records the total before any wave is removed, for the skip bonus in Update.
            NumberOfWaves = waves.Count;
        }

        #endregion
    }
}
