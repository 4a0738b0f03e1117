// Compatibility shim: XNA 3.1 members that MonoGame (XNA 4.0 API) no longer has, handed on to
// MonoGame so the game's XNA 3.1 lines stay as written.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// XNA 3.1 sprite blending modes.
    /// </summary>
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive
    }

    /// <summary>
    /// XNA 3.1 device state saving; accepted and ignored, as every SpriteBatch.Begin here sets the states it draws with.
    /// </summary>
    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public static class Xna31SpriteBatchExtensions
    {
        /// <summary>
        /// XNA 3.1's SpriteBatch.Begin(blendMode, sortMode, stateMode, transformMatrix).
        /// XNA 3.1 blended colours that were not premultiplied, hence NonPremultiplied for AlphaBlend.
        /// </summary>
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            BlendState blendState = blendMode == SpriteBlendMode.Additive ? BlendState.Additive
                : blendMode == SpriteBlendMode.None ? BlendState.Opaque : BlendState.NonPremultiplied;
            spriteBatch.Begin(sortMode, blendState, null, null, null, null, transformMatrix);
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public static class Xna31GameTimeExtensions
    {
        extension(GameTime gameTime)
        {
            /// <summary>
            /// XNA 3.1's real time since the last update; MonoGame keeps only the game time.
            /// </summary>
            public TimeSpan ElapsedRealTime
            {
                get { return gameTime.ElapsedGameTime; }
            }
        }
    }
}
