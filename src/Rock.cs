using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// A buyable obstacle placed to block the creeps' path. The texture and font are static, so
    /// LoadContent must run before any Draw or DescribMe call.
    /// </summary>
    public class Rock
    {
        /// <summary>
        /// The Cost of Buying Rock in our inventaire
        /// </summary>
        public int Price = 15;

        public int Sell = 5;

        /// <summary>
        /// The Rock texture
        /// </summary>
        public static Texture2D textureRock;

        /// <summary>
        /// The Game Font
        /// </summary>
        static SpriteFont gameFont;

        /// <summary>
        /// La Position de Rocher 
        /// </summary>
        Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        protected bool isSelected = false;
        /// <summary>
        /// Selection is runtime state, so it is excluded from content serialization.
        /// </summary>
        [ContentSerializerIgnore]
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        /// <summary>
        /// The "more" description of the rock, used for in-game description
        /// </summary>
        public string Description = "Rock allows blocking the way ";

        /// <summary>
        /// Mettre a jour l'etat de changement de Rochers
        /// la logique de changement d'etat actuel de Rochers
        /// </summary>
        /// <param name="elapsedTime"></param>
        public void Update(float elapsedTime)
        {
        }

        /// <summary>
        /// Dessiner Rocher
        /// </summary>
        /// <param name="elapsedTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // Drawn centred on position and scaled so its width equals one map tile. For example,
            // the 64-pixel rock texture on 32-pixel tiles draws at scale 0.5.
            spriteBatch.Draw(textureRock, position, null,
                Color.White, 0, new Vector2(textureRock.Width / 2f, textureRock.Height / 2f),
                Map.GetTileSize / (float)textureRock.Width, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Describing the rock
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="posTextX"></param>
        /// <param name="posTextY"></param>
        public void DescribMe(SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            Color colorText = Color.White;
            Texture2D texture = textureRock;

            // The icon is scaled to 64 pixels wide, drawn from the top-left at the given point.
            spriteBatch.Draw(texture,
                new Vector2(posTextX, posTextY), null,
                Color.White, 0, Vector2.Zero,
                64.0f / texture.Width, SpriteEffects.None, 0);
            // The text starts 68 pixels to the right, leaving a 4-pixel gap after the 64-pixel
            // icon.
            posTextX += 68;

            spriteBatch.DrawString(gameFont, String.Format("{0}", "Rock"),
                new Vector2(posTextX, posTextY), colorText);

            // The price line sits 20 pixels below the name.
            posTextY += 20;
            spriteBatch.DrawString(gameFont, String.Format("Price: {0}", Price),
            new Vector2(posTextX, posTextY), Color.Gold);
        }

        /// <summary>
        /// Describing the rock more
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="posTextX"></param>
        /// <param name="posTextY"></param>
        public void DescribMeMore(SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            // Image and text design


            spriteBatch.DrawString(gameFont, String.Format("{0}",
                StringBuilder.MultiLine(gameFont, Description, 210)),
                new Vector2(posTextX, posTextY), Color.GreenYellow);
        }

        /// <summary>
        /// Loads the textures that will be used by rocks.
        /// </summary>
        /// <param name="contentManager">The Game's main ContentManager.</param>
        public static void LoadContent(ContentManager contentManager)
        {
            // A null manager fails here rather than later at the first draw.
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            // Every rock shares these assets, so loading once covers all instances.
            textureRock = contentManager.Load<Texture2D>("Textures/Defense/Rock");
            gameFont = contentManager.Load<SpriteFont>("Screens/gamefont");
        }
    }
}
