#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TowerDefense.Pipeline
{
    /// <summary>
    /// Build-time form of SpriteSheetRuntime.SpriteSheet: the asset name of the texture that
    /// holds the sprites, and each sprite's source rectangle, in index order.
    /// </summary>
    public class SpriteSheetData
    {
        public string Texture;
        public List<Rectangle> Sprites = new List<Rectangle>();
    }

    /// <summary>
    /// Writes a sprite sheet as SpriteSheetRuntime's reader reads it: the texture asset name,
    /// the sprite count, then X, Y, Width, Height of each sprite.
    /// </summary>
    [ContentTypeWriter]
    public class SpriteSheetWriter : ContentTypeWriter<SpriteSheetData>
    {
        protected override void Write(ContentWriter output, SpriteSheetData value)
        {
            output.Write(value.Texture);
            output.Write(value.Sprites.Count);
            foreach (Rectangle sprite in value.Sprites)
            {
                output.Write(sprite.X);
                output.Write(sprite.Y);
                output.Write(sprite.Width);
                output.Write(sprite.Height);
            }
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "SpriteSheetRuntime.SpriteSheet, Stubs";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "SpriteSheetRuntime.SpriteSheetReader, Stubs";
        }
    }
}
