#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// Shrinks the whole picture toward the centre of the screen, so that a TV set
    /// which cuts off the edges of the picture still shows all of it. While Zoom is
    /// above zero, the screens are drawn into a render target the size of the back
    /// buffer, and that target is then drawn onto the back buffer scaled by
    /// (1 - Zoom / 100) and centred, with a black border around it.
    /// </summary>
    public class TVResizer
    {
        #region Fields

        float zoom;

        RenderTarget2D renderTarget;

        /// <summary>
        /// Whether the frame being drawn goes through the render target.
        /// </summary>
        bool isResizing;

        #endregion

        #region Properties


        /// <summary>
        /// Percent by which the picture is shrunk toward the centre: 0, 4, 8 or 12.
        /// </summary>
        public float Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }


        #endregion

        #region Draw


        /// <summary>
        /// Called before the screens draw: redirects drawing into the render target
        /// while the picture is to be shrunk.
        /// </summary>
        internal void BeginDraw(GraphicsDevice graphicsDevice)
        {
            isResizing = zoom > 0;

            if (!isResizing)
                return;

            PresentationParameters pp = graphicsDevice.PresentationParameters;

            // (Re)create the target when the back buffer size changed.
            if (renderTarget == null || renderTarget.IsDisposed ||
                renderTarget.Width != pp.BackBufferWidth ||
                renderTarget.Height != pp.BackBufferHeight)
            {
                if (renderTarget != null)
                    renderTarget.Dispose();

                renderTarget = new RenderTarget2D(graphicsDevice,
                                                  pp.BackBufferWidth, pp.BackBufferHeight,
                                                  false, pp.BackBufferFormat, pp.DepthStencilFormat);
            }

            graphicsDevice.SetRenderTarget(renderTarget);
            graphicsDevice.Clear(Color.Black);
        }


        /// <summary>
        /// Called after the screens have drawn: draws the render target onto the back
        /// buffer, scaled down and centred.
        /// </summary>
        internal void EndDraw(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch)
        {
            if (!isResizing)
                return;

            graphicsDevice.SetRenderTarget(null);
            graphicsDevice.Clear(Color.Black);

            Viewport viewport = graphicsDevice.Viewport;

            // For example Zoom 12 on a 1280x720 back buffer gives a 1126x634 picture
            // at (77, 43).
            float scale = 1f - zoom / 100f;
            int width = (int)(viewport.Width * scale);
            int height = (int)(viewport.Height * scale);

            Rectangle destination = new Rectangle((viewport.Width - width) / 2,
                                                  (viewport.Height - height) / 2,
                                                  width, height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.LinearClamp, null, null);
            spriteBatch.Draw(renderTarget, destination, Color.White);
            spriteBatch.End();
        }


        /// <summary>
        /// Releases the render target.
        /// </summary>
        internal void UnloadContent()
        {
            if (renderTarget != null)
            {
                renderTarget.Dispose();
                renderTarget = null;
            }
        }


        #endregion
    }
}
