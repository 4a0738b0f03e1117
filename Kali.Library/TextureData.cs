#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// Texture helpers.
    /// </summary>
    public static class TextureData
    {
        /// <summary>
        /// Gets the pixels of a texture, row by row from the top left.
        /// </summary>
        public static Color[] GetTextureData(Texture2D texture)
        {
            Color[] data = new Color[texture.Width * texture.Height];

            texture.GetData(data);

            return data;
        }
    }
}
