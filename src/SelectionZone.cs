using System;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Kali.Library;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace TowerDefense
{
    /// <summary>
    /// Board cursor for placing defences. Each frame Update grades the selected cell(s) into
    /// BuildableState and a colour, HandleInput moves world.SelectedPoint, and Draw shows a
    /// preview. Towers cover a 2x2 block from SelectedPoint to (X+1, Y+1); rocks and bombs use the
    /// single cell.
    /// </summary>
    public class SelectionZone
    {
        /// <summary>
        /// Update reports one state per frame. For towers and rocks it is the first failed check in
        /// the order gold, base area, blockers, creeps; AlreadyBuilt comes only from upgrade mode.
        /// </summary>
        public enum BuildableStates
        {
            NotEnoughGold,
            IsEndPoint,
            ElementInTheSelectionZone,
            CreepInTheSelectionZone,
            AlreadyBuilt,
            Accepted,
        }

        /// <summary>
        /// Tower or Block selection texture
        /// </summary>
        private static Texture2D textureSelection;
        private static Texture2D textureSelectionUpdate;

        private static Texture2D textureGold;

        private static Texture2D textureBombTarget;

        private static Texture2D textureCercle;

        /// <summary>
        /// Gives the current state of the element that is about to be built by the player, as specified by the BuildableStates enum
        /// </summary>
        public BuildableStates BuildableState = BuildableStates.Accepted;

        private Color NotEnoughGoldColor = Color.Orange;
        private Color IsEndPointColor = Color.OrangeRed;
        private Color ElementInTheSelectionZoneColor = Color.OrangeRed;
        private Color CreepInTheSelectionZoneColor = Color.OrangeRed;
        private Color TowerInTheSelectionZoneColor = Color.Blue;
        private Color acceptedColor = Color.Green;

        /// <summary>
        /// This is the color of the selection zone texture, which lets the player know if his selection zone is buildable or not in the area he's selecting
        /// </summary>
        private Color selectionColor;

        /// <summary>
        /// This is the position of the left stick on the controller, which allows the player to move the selection zone using the gamepad
        /// </summary>
        private Vector2 LeftStick;

        /// <summary>
        /// The in-game position that has a tower, a block or a bomb as its starting point
        /// </summary>
        private Vector2 PointLocation;

        /// <summary>
        /// The world object that refers to every other elements in-game (creeps, towers, blocks, etc.)
        /// </summary>
        private World world;

        /// <summary>
        /// Sine Progress : a float between 0.0f and 1.0f depending on the sine series of the current game time that makes the selection zone pulsate
        /// </summary>
        private float pulsate;
        private float selectionFade;
        private float scale;
        /// <summary>
        /// Set once a direction has been held for 200 ms. From then on Update moves the cursor
        /// smoothly with the left thumbstick instead of tile by tile.
        /// </summary>
        private bool QuickMove;
        /// <summary>
        /// Limits step mode to one tile per press. It is cleared only when every direction is
        /// released.
        /// </summary>
        private bool MoveAlreadyPressed;
        /// <summary>
        /// Counts how long the direction of the first step stays held. It is reset on every step.
        /// </summary>
        private TimeSpan MoveTimer = new TimeSpan();

        /// <summary>
        /// The class constructor, which retrieve the world object reference and set the mouse coordinates to the 
        /// PointLocation variable.
        /// </summary>
        /// <param name="world"></param>
        public SelectionZone(World world)
        {
            this.world = world;

            // PointLocation is kept in pixel coordinates. Quick move adds to it and converts it
            // back to a cell.
            PointLocation = world.map.GetMouseCoordinates(world.SelectedPoint);
        }

        /// <summary>
        /// Update mechanism for the selection zone
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // The gameTime element complete time is a TimeSpan Variable, which is a type that contains info about
            // time intervals. The elapsedTime is a float that represent how much time has passed between each
            // calls of this method.
            TimeSpan gameTimeElapsed = gameTime.ElapsedGameTime;
            float elapsedTime = (float)gameTimeElapsed.TotalSeconds;

            // The stick moves the cursor by up to 500 pixels per second; full tilt over a 1/60 s
            // frame moves about 8.3 pixels. Stick Y is positive upwards, so it is subtracted.
            if (QuickMove)
            {
                float cursorSpeed = 500;

                // This is the same cell range as the stepwise limits in HandleInput: X from 2 to
                // Width-4 and Y from 2 to Height-4. Nothing moves if the cursor starts outside it.
                if (world.SelectedPoint.Y >= 2 && world.SelectedPoint.Y <= (world.map.Height - 4) && world.SelectedPoint.X >= 2 && world.SelectedPoint.X <= (world.map.Width - 4))
                {
                    PointLocation.X += LeftStick.X * cursorSpeed * elapsedTime;
                    PointLocation.Y -= LeftStick.Y * cursorSpeed * elapsedTime;

                    world.SelectedPoint = world.map.GetAreaCoordinates((int)PointLocation.X, (int)PointLocation.Y);

                    world.camera.MoveTo(PointLocation, 800, false);

                    // A step that leaves the range is undone with the same delta, restoring the
                    // previous cell and camera target.
                    if (world.SelectedPoint.Y < 2 || world.SelectedPoint.Y > (world.map.Height - 4)
                        || world.SelectedPoint.X < 2 || world.SelectedPoint.X > (world.map.Width - 4))
                    {
                        PointLocation.X -= LeftStick.X * cursorSpeed * elapsedTime;
                        PointLocation.Y += LeftStick.Y * cursorSpeed * elapsedTime;

                        world.SelectedPoint = world.map.GetAreaCoordinates((int)PointLocation.X, (int)PointLocation.Y);

                        world.camera.MoveTo(PointLocation, 800, false);
                    }
                }

                // No pulsing while scrolling.
                scale = 1f;
            }
            else
            {
                // The pulse follows the sine of the milliseconds of the current game second
                pulsate = (float)Math.Abs(Math.Sin(gameTime.TotalGameTime.Milliseconds / 300.0f));
                // Milliseconds runs from 0 to 999, so the sine argument spans 0 to about 3.33
                // radians. The absolute value keeps pulsate in 0..1 and scale in 1.0..1.1. At 471
                // ms, 471/300 ≈ 1.57, so scale ≈ 1.1.
                scale = 1f + (pulsate * 0.1f);
            }

            // We first set the selection zone color to green so that it is buildable by default. Then we check if the player chooses to
            // build a tower, a block or a bomb and it continues its check from there.
            selectionColor = acceptedColor;
            // Reset each frame. The checks below only overwrite it and return at the first
            // refusal, so later checks cannot change the outcome.
            BuildableState = BuildableStates.Accepted;

            switch (world.currentDefenseType)
            {
                // IF the player wants to build a tower
                case World.DefenseTypes.Tower:

                    // In upgrade mode the gold and cell checks are skipped.
                    if (world.currentMode == World.Modes.Upgrade)
                    {
                        selectionColor = TowerInTheSelectionZoneColor;
                        BuildableState = BuildableStates.AlreadyBuilt;
                        return;
                    }

                    // DefenseWanted is used directly as the tower index here.
                    if (Tower.Towers[world.defenseManager.DefenseWanted].Price <= world.mapOptions.Gold)
                    {
                        // We check if the selected point isn't part of the end base (where all creeps go)
                        if (IsInEndPointArea(world.SelectedPoint) ||
                            IsInEndPointArea(new Point(world.SelectedPoint.X + 1, world.SelectedPoint.Y)) ||
                            IsInEndPointArea(new Point(world.SelectedPoint.X, world.SelectedPoint.Y + 1)) ||
                            IsInEndPointArea(new Point(world.SelectedPoint.X + 1, world.SelectedPoint.Y + 1)))
                        {
                            selectionColor = IsEndPointColor;
                            BuildableState = BuildableStates.IsEndPoint;
                            return;
                        }
                        else if (world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable == 0 ||
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y].IsPassable == 0 ||
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y + 1].IsPassable == 0 ||
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y + 1].IsPassable == 0)
                        {
                            // A single cell with IsPassable == 0 anywhere in the 2x2 block refuses
                            // the tower.
                            selectionColor = ElementInTheSelectionZoneColor;
                            BuildableState = BuildableStates.ElementInTheSelectionZone;
                            return;
                        }
                        else
                        {
                            // Creeps are compared by the cell containing their pixel position. One
                            // creep in any of the four cells is enough to refuse.
                            foreach (Creep creep in world.Creeps)
                            {
                                Point localCreepPosition = world.map.GetAreaCoordinates((int)creep.Position.X, (int)creep.Position.Y);

                                if (world.SelectedPoint == localCreepPosition ||
                                    new Point(world.SelectedPoint.X + 1, world.SelectedPoint.Y) == localCreepPosition ||
                                    new Point(world.SelectedPoint.X, world.SelectedPoint.Y + 1) == localCreepPosition ||
                                    new Point(world.SelectedPoint.X + 1, world.SelectedPoint.Y + 1) == localCreepPosition)
                                {
                                    selectionColor = CreepInTheSelectionZoneColor;
                                    BuildableState = BuildableStates.CreepInTheSelectionZone;
                                    // This leaves only the loop; the case's break then ends the
                                    // switch with the creep state kept.
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        selectionColor = NotEnoughGoldColor;
                        BuildableState = BuildableStates.NotEnoughGold;
                        return;
                    }
                    break;

                case World.DefenseTypes.Block:

                    // A new Rock is made only to read its price.
                    if (new Rock().Price <= world.mapOptions.Gold)
                    {
                        // We check if the selected point isn't part of the end base (where all creeps go)
                        if (IsInEndPointArea(world.SelectedPoint))
                        {
                            // A rock covers one cell, so only that cell is tested against the base
                            // area, blockers and creeps.
                            selectionColor = IsEndPointColor;
                            BuildableState = BuildableStates.IsEndPoint;
                            return;
                        }
                        else if (world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable == 0)
                        {
                            selectionColor = ElementInTheSelectionZoneColor;
                            BuildableState = BuildableStates.ElementInTheSelectionZone;
                            return;
                        }
                        else
                        {
                            foreach (Creep creep in world.Creeps)
                            {
                                Point localCreepPosition = world.map.GetAreaCoordinates((int)creep.Position.X, (int)creep.Position.Y);

                                if (world.SelectedPoint == localCreepPosition)
                                {
                                    selectionColor = CreepInTheSelectionZoneColor;
                                    BuildableState = BuildableStates.CreepInTheSelectionZone;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        selectionColor = NotEnoughGoldColor;
                        BuildableState = BuildableStates.NotEnoughGold;
                        return;
                    }
                    break;
                case World.DefenseTypes.Bomb:

                    // Defence indices list the towers first, skip index Towers.Count, then list
                    // the bombs. With 4 towers, DefenseWanted 5 gives bomb 0.
                    int bombType = world.defenseManager.DefenseWanted - (Tower.Towers.Count + 1);

                    // Bombs are checked only for gold. The cursor may sit on the base, blockers or
                    // creeps and still be Accepted.
                    if (Bomb.Bombs[bombType].Price > world.mapOptions.Gold)
                    {
                        selectionColor = NotEnoughGoldColor;
                        BuildableState = BuildableStates.NotEnoughGold;
                    }

                    break;
            }
        }

        /// <summary>
        /// True for six cells: EndPoint's row and the row above, from X-1 to X+1. For EndPoint (10,
        /// 5) that is X 9..11, Y 4..5.
        /// </summary>
        private bool IsInEndPointArea(Point selectedPoint)
        {
            if (selectedPoint == Creep.EndPoint ||
                            selectedPoint == new Point(Creep.EndPoint.X + 1, Creep.EndPoint.Y) ||
                            selectedPoint == new Point(Creep.EndPoint.X - 1, Creep.EndPoint.Y) ||
                            selectedPoint == new Point(Creep.EndPoint.X + 1, Creep.EndPoint.Y - 1) ||
                            selectedPoint == new Point(Creep.EndPoint.X - 1, Creep.EndPoint.Y - 1) ||
                            selectedPoint == new Point(Creep.EndPoint.X, Creep.EndPoint.Y - 1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls for the Draw function to manage the textures draw with their dedicated parameters. It can either
        /// draw a tower selection zone or a block selection zone, which will then draw at a specified point and with 
        /// a specified color from the world object reference.
        /// </summary>
        /// <param name="elapsedTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // Rock and bomb previews are centred on GetMouseCoordinates of the cell. Tower
            // previews add half a tile on both axes and span two tiles, which centres them on the
            // 2x2 block.
            switch (world.currentDefenseType)
            {
                case World.DefenseTypes.Tower:

                    Texture2D textureElementPrice;

                    Texture2D selectionZoneTexture;

                    if (world.currentMode == World.Modes.Upgrade)
                    {
                        selectionZoneTexture = textureSelectionUpdate;
                    }
                    else
                    {
                        selectionZoneTexture = textureSelection;
                    }
                    
                    // The scale makes the zone two tiles wide before the pulse. A 32-pixel tile
                    // and a 128-pixel texture give 0.5, up to 0.55 at full pulse.
                    spriteBatch.Draw(selectionZoneTexture, new Vector2(
                        world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2,
                        world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2),
                        null, selectionColor, 0, new Vector2(textureSelection.Width / 2, textureSelection.Height / 2),
                        (Map.GetTileSize * 2f / textureSelection.Width) * scale, SpriteEffects.None, 0);

                    // Blocked placements show only the coloured zone. The ghost tower appears when
                    // the spot is free, even if it is unaffordable.
                    if (BuildableState == BuildableStates.Accepted || BuildableState == BuildableStates.NotEnoughGold)
                    {
                        if (BuildableState == BuildableStates.Accepted)
                        {
                            // The circle is drawn at native size for a range of 100; Range 150
                            // scales it by 1.5. It is shown only when placement is Accepted.
                            spriteBatch.Draw(textureCercle,
                            new Vector2(world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2,
                            world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2), null, selectionColor, 0,
                           new Vector2(textureCercle.Width / 2f, textureCercle.Height / 2f),
                           Tower.Towers[world.defenseManager.DefenseWanted].Range / 100f, SpriteEffects.None, 0);
                        }
                        
                        // The primary texture is the one that contains the base of the tower that doesn't rotate
                        Tower tower = (Tower)Tower.Towers[world.defenseManager.DefenseWanted].Clone();

                        // A clone of the catalogue tower supplies the variation, colour and
                        // rotation for a ghost drawn at alpha 100 of 255.
                        Texture2D primaryTowerTexture = Tower.primaryTextures[tower.Variation];
                        spriteBatch.Draw(primaryTowerTexture, new Vector2(
                            world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2,
                            world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2),
                            null, new Color(tower.Color, 100), 0,
                            new Vector2(primaryTowerTexture.Width / 2f, primaryTowerTexture.Height / 2f),
                            Map.GetTileSize * 2f / primaryTowerTexture.Width, SpriteEffects.None, 0);

                        // Only the overlay takes the tower's rotation; the base stays fixed.
                        Texture2D overlayTowerTexture = Tower.overlayTextures[tower.Variation];
                        spriteBatch.Draw(overlayTowerTexture, new Vector2(
                            world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2,
                            world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2),
                            null, new Color(Color.White, 100), tower.Rotation,
                            new Vector2(overlayTowerTexture.Width / 2f, overlayTowerTexture.Height / 2f),
                            (Map.GetTileSize * 2f / overlayTowerTexture.Width), SpriteEffects.None, 0);

                        
                        // Drawing the gold icon when the player can't afford the tower
                        if (BuildableState == BuildableStates.NotEnoughGold)
                        {
                            // The gold icon, one tile wide, sits over the ghost to mark the
                            // missing funds.
                            textureElementPrice = textureGold;
                            spriteBatch.Draw(textureElementPrice, new Vector2(
                            world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2,
                            world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2),
                            null, Color.White, 0, new Vector2(textureElementPrice.Width / 2f, textureElementPrice.Height / 2f),
                            (float)Map.GetTileSize / (float)textureElementPrice.Width,
                            SpriteEffects.None, 0);
                        }
                    }

                    // Else if the player wants to build a block
                    break;
                case World.DefenseTypes.Block:
                    // A rock fills one cell, so the zone is one tile wide and is not pulse-scaled.
                    spriteBatch.Draw(textureSelectionUpdate, world.map.GetMouseCoordinates(world.SelectedPoint),
                        null, selectionColor, 0, new Vector2(textureSelectionUpdate.Width / 2, textureSelectionUpdate.Height / 2),
                         (float)Map.GetTileSize / (float)textureSelection.Width, SpriteEffects.None, 0);

                    // This compares colours, not states. Only Accepted uses green, so every
                    // refusal hides the ghost rock.
                    if (selectionColor == acceptedColor)
                    {
                        spriteBatch.Draw(Rock.textureRock, world.map.GetMouseCoordinates(world.SelectedPoint), null,
                        new Color(Color.White, (byte)100), 0f,
                        new Vector2(Rock.textureRock.Width / 2f, Rock.textureRock.Height / 2f),
                        (float)Map.GetTileSize / (float)Rock.textureRock.Width, SpriteEffects.None, 0);
                    }

                    // Else if the player wants to build a bomb
                    break;
                case World.DefenseTypes.Bomb:
                    // Same index mapping as in Update.
                    int bombType = world.defenseManager.DefenseWanted - (Tower.Towers.Count + 1);
                    // The target is drawn at native size for a range of 200; Range 100 halves it.
                    spriteBatch.Draw(textureBombTarget, world.map.GetMouseCoordinates(world.SelectedPoint),
                        null, selectionColor, 0, new Vector2(textureBombTarget.Width/2, textureBombTarget.Height / 2),
                       Bomb.Bombs[bombType].Range / 200f, SpriteEffects.None, 0);
                    break;
            }
        }

        /// <summary>
        /// This is the method that manages the player inputs, in this case when the player wants to move the selection zone.
        /// A GameTime variable is passed to the method in order to calculate the player input intervals and apply measure accordingly.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="input"></param>
        /// <param name="ControllingPlayer"></param>
        public void HandleInput(GameTime gameTime, InputState input, PlayerIndex? ControllingPlayer)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // ControllingPlayer must have a value, because reading Value on a null nullable throws
            // InvalidOperationException.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamepadState = input.CurrentGamePadStates[playerIndex];

            // If the player don't press either Gamepad or PC buttons while QuickMove is on, do cancel the move and reinit all variables corresponding
            if (keyboardState.IsKeyUp(Keys.Up) && gamepadState.IsButtonUp(Buttons.DPadUp) && gamepadState.IsButtonUp(Buttons.LeftThumbstickUp)
            && keyboardState.IsKeyUp(Keys.Left) && gamepadState.IsButtonUp(Buttons.DPadLeft) && gamepadState.IsButtonUp(Buttons.LeftThumbstickLeft)
            && keyboardState.IsKeyUp(Keys.Down) && gamepadState.IsButtonUp(Buttons.DPadDown) && gamepadState.IsButtonUp(Buttons.LeftThumbstickDown)
            && keyboardState.IsKeyUp(Keys.Right) && gamepadState.IsButtonUp(Buttons.DPadRight) && gamepadState.IsButtonUp(Buttons.LeftThumbstickRight))
            {
                // Releasing every direction is the only way to leave quick move or allow the next
                // single step.
                MoveAlreadyPressed = false;
                QuickMove = false;
            }

                
            // Step mode allows one move per press. The first direction with room wins, checked in
            // the order up, left, down, right, so holding two directions never gives a diagonal
            // step.
            if (!QuickMove)
            { 
                // Reset the left stick to the zero vector to avoid remaining of vector in his case
                LeftStick = Vector2.Zero;

                if (keyboardState.IsKeyDown(Keys.Up) || gamepadState.IsButtonDown(Buttons.DPadUp) || gamepadState.IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    // Only allow to move if the Y position will not be into the first or last row (work with the texture)
                    if (world.SelectedPoint.Y > 2 && !MoveAlreadyPressed)
                    {
                        MoveAlreadyPressed = true;
                        world.SelectedPoint.Y -= 1;

                        // Keeps PointLocation on the new cell so quick move starts from it.
                        PointLocation = world.map.GetMouseCoordinates(world.SelectedPoint);

                        // Move the camera
                        world.camera.MoveTo(PointLocation, 200, true);

                        // Restart timer for testing cold-down for new movement
                        MoveTimer = new TimeSpan();
                    }
                }

                if (keyboardState.IsKeyDown(Keys.Left) || gamepadState.IsButtonDown(Buttons.DPadLeft) || gamepadState.IsButtonDown(Buttons.LeftThumbstickLeft))
                {
                    if (world.SelectedPoint.X > 2 && !MoveAlreadyPressed)
                    {
                        MoveAlreadyPressed = true;
                        world.SelectedPoint.X -= 1;

                        PointLocation = world.map.GetMouseCoordinates(world.SelectedPoint);

                        // Move the camera
                        world.camera.MoveTo(PointLocation, 200, true);

                        // Restart timer for testing cold-down for new movement
                        MoveTimer = new TimeSpan();
                    }
                }

                if (keyboardState.IsKeyDown(Keys.Down) || gamepadState.IsButtonDown(Buttons.DPadDown) || gamepadState.IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    // Together with the upward test Y > 2, this keeps Y within 2..Height-4. Height
                    // 20 allows 2..16, so a tower at row 16 covers rows 16 and 17.
                    if (world.SelectedPoint.Y < (world.map.Height - 4) && !MoveAlreadyPressed)
                    {
                        MoveAlreadyPressed = true;
                        world.SelectedPoint.Y += 1;

                        PointLocation = world.map.GetMouseCoordinates(world.SelectedPoint);

                        // Move the camera
                        world.camera.MoveTo(PointLocation, 200, true);

                        // Restart timer for testing cold-down for new movement
                        MoveTimer = new TimeSpan();
                    }
                }

                if (keyboardState.IsKeyDown(Keys.Right) || gamepadState.IsButtonDown(Buttons.DPadRight) || gamepadState.IsButtonDown(Buttons.LeftThumbstickRight))
                {
                    // X follows the same rule: 2..Width-4.
                    if (world.SelectedPoint.X < (world.map.Width - 4) && !MoveAlreadyPressed)
                    {
                        MoveAlreadyPressed = true;
                        world.SelectedPoint.X += 1;

                        PointLocation = world.map.GetMouseCoordinates(world.SelectedPoint);

                        // Move the camera
                        world.camera.MoveTo(PointLocation, 200, true);

                        // Restart timer for testing cold-down for new movement
                        MoveTimer = new TimeSpan();
                    }
                }

                // Cold-down between each click for avoid double click
                if (MoveAlreadyPressed)
                {
                    // Pass to quickmove if the point has been pressed for 200ms
                    if (MoveTimer.Milliseconds >= 200)
                        QuickMove = true;
                    else
                        MoveTimer += gameTime.ElapsedGameTime;
                }
            }
            else
            {
                // In quick move only the left thumbstick moves the cursor. Held keys or D-pad keep
                // the mode on while LeftStick stays at the stick's reading.
                LeftStick = gamepadState.ThumbSticks.Left;
            }
        }

        /// <summary>
        /// This method loads all of the textures used for the selection zone
        /// </summary>
        /// <param name="contentManager"></param>
        public static void LoadContent(ContentManager contentManager)
        {
            // The textures are static and shared by every instance, so this must run before any
            // Draw.
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            textureSelection = contentManager.Load<Texture2D>(@"Textures/Selection");
            textureSelectionUpdate = contentManager.Load<Texture2D>(@"Textures/SelectionUpdate");
            textureBombTarget = contentManager.Load<Texture2D>(@"Textures/Bomb target");
            textureGold = contentManager.Load<Texture2D>(@"Textures/Presentation/Gold");
            textureCercle = contentManager.Load<Texture2D>(@"Textures/Cercle");
        }
    }
}
