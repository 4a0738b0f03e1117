#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// A 2D camera over a Width x Height world area shown in a view of the same
    /// size. It looks at a position, which it moves toward a target, and zooms
    /// toward a target zoom. The view never leaves the world area: at zoom 1 it
    /// shows the whole area, and zoomed in it follows its position as far as the
    /// area's edges allow.
    /// </summary>
    public class Camera
    {
        #region Constants

        const float MinZoom = 1f;
        const float MaxZoom = 2f;

        /// <summary>
        /// Zoom change per second while a zoom key or the right stick is held.
        /// </summary>
        const float ZoomRate = 1f;

        #endregion

        #region Fields

        Vector2 position;
        Vector2 targetPosition;
        float moveSpeed;
        bool smoothMove;

        float zoom = 1f;
        float targetZoom = 1f;
        float zoomSpeed;

        #endregion

        #region Properties

        /// <summary>
        /// Width of the world area and of the view, in pixels.
        /// </summary>
        public int Width;

        /// <summary>
        /// Height of the world area and of the view, in pixels.
        /// </summary>
        public int Height;

        /// <summary>
        /// Places the camera on a position at once, with nothing left to move.
        /// </summary>
        public Vector2 CursorPosition
        {
            get { return position; }
            set
            {
                position = value;
                targetPosition = value;
            }
        }

        /// <summary>
        /// Current zoom: 1 shows the whole area, 2 shows it twice as large.
        /// </summary>
        public float Zoom
        {
            get { return zoom; }
        }

        /// <summary>
        /// World to screen transform: the point looked at goes to the centre of the
        /// view, and everything is scaled by the zoom.
        /// </summary>
        public Matrix allMatrix
        {
            get
            {
                Vector2 center = ViewCenter();

                return Matrix.CreateTranslation(-center.X, -center.Y, 0) *
                       Matrix.CreateScale(zoom, zoom, 1) *
                       Matrix.CreateTranslation(Width / 2f, Height / 2f, 0);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts moving the camera toward a position at speed pixels per second.
        /// A smooth move slows down as it nears the target; otherwise the speed
        /// stays the same until the target is reached.
        /// </summary>
        public void MoveTo(Vector2 target, float speed, bool smooth)
        {
            targetPosition = target;
            moveSpeed = speed;
            smoothMove = smooth;
        }

        /// <summary>
        /// Starts zooming toward a zoom at speed zoom units per second.
        /// </summary>
        public void ZoomTo(float zoom, float speed)
        {
            targetZoom = MathHelper.Clamp(zoom, MinZoom, MaxZoom);
            zoomSpeed = speed;
        }

        /// <summary>
        /// Moves the position and the zoom toward their targets.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Position
            Vector2 offset = targetPosition - position;
            float distance = offset.Length();

            if (distance > 0)
            {
                // A smooth move goes at four times the remaining distance per second,
                // capped at the speed, so it eases into the target.
                float speed = smoothMove ? Math.Min(moveSpeed, distance * 4f) : moveSpeed;
                float step = speed * elapsed;

                if (step >= distance || speed <= 0)
                    position = targetPosition;
                else
                    position += offset / distance * step;
            }

            // Zoom
            float zoomOffset = targetZoom - zoom;

            if (zoomOffset != 0)
            {
                float zoomStep = zoomSpeed * elapsed;

                if (zoomStep >= Math.Abs(zoomOffset) || zoomSpeed <= 0)
                    zoom = targetZoom;
                else
                    zoom += Math.Sign(zoomOffset) * zoomStep;
            }
        }

        /// <summary>
        /// Zooms in while + (keypad or main keyboard) is held or the right stick is
        /// pushed up, and out while - is held or the right stick is pushed down.
        /// </summary>
        public void HandleInput(GameTime gameTime, InputState input, PlayerIndex? controllingPlayer)
        {
            int playerIndex = controllingPlayer.HasValue ? (int)controllingPlayer.Value : 0;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            float direction = gamePadState.ThumbSticks.Right.Y;

            if (keyboardState.IsKeyDown(Keys.Add) || keyboardState.IsKeyDown(Keys.OemPlus))
                direction = 1;

            if (keyboardState.IsKeyDown(Keys.Subtract) || keyboardState.IsKeyDown(Keys.OemMinus))
                direction = -1;

            if (direction != 0)
            {
                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                ZoomTo(targetZoom + direction * ZoomRate * elapsed, ZoomRate);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The point shown at the centre of the view: the position, kept far enough
        /// from the edges of the area that the view stays inside it.
        /// </summary>
        Vector2 ViewCenter()
        {
            float halfWidth = Width / 2f / zoom;
            float halfHeight = Height / 2f / zoom;

            return new Vector2(MathHelper.Clamp(position.X, halfWidth, Width - halfWidth),
                               MathHelper.Clamp(position.Y, halfHeight, Height - halfHeight));
        }

        #endregion
    }
}
