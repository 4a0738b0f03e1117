// Stand-in for the SpriteSheetRuntime library of the XNA sprite sheet sample: one texture holding
// several sprites, each named by its index and its source rectangle.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    /// <summary>
    /// A texture and the rectangles of the sprites packed into it.
    /// </summary>
    public class SpriteSheet
    {
        readonly Texture2D texture;
        readonly List<Rectangle> spriteRectangles;

        internal SpriteSheet(Texture2D texture, List<Rectangle> spriteRectangles)
        {
            this.texture = texture;
            this.spriteRectangles = spriteRectangles;
        }

        public Texture2D Texture
        {
            get { return texture; }
        }

        /// <summary>
        /// The area of the texture that holds the sprite of this index.
        /// </summary>
        public Rectangle SourceRectangle(int spriteIndex)
        {
            return spriteRectangles[spriteIndex];
        }
    }

    /// <summary>
    /// Reads a sprite sheet: the texture's asset name, then the count and the rectangles.
    /// </summary>
    public class SpriteSheetReader : ContentTypeReader<SpriteSheet>
    {
        protected override SpriteSheet Read(ContentReader input, SpriteSheet existingInstance)
        {
            Texture2D texture = input.ContentManager.Load<Texture2D>(input.ReadString());
            int count = input.ReadInt32();
            List<Rectangle> rectangles = new List<Rectangle>(count);
            for (int i = 0; i < count; i++)
                rectangles.Add(new Rectangle(input.ReadInt32(), input.ReadInt32(), input.ReadInt32(), input.ReadInt32()));
            return new SpriteSheet(texture, rectangles);
        }
    }
}
