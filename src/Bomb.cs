/*
 * Defines the three bomb kinds as prototype objects. The static LoadContent fills Bomb.Bombs with
 * one instance per variation, copying that variation's name, description, price, range and damage
 * from parallel arrays and attaching its texture. Placement code clones a prototype, positions it
 * and calls Explode, which plays a sound and spawns the particle effect for that variation.
 * DescribMe and DescribMeMore draw shop text with the font that LoadContent loads, so LoadContent
 * must run before any drawing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Kali.Library;

namespace TowerDefense
{

    public class Bomb : GameplayObject, ICloneable
    {

        /// <summary>
        /// Number of bomb kinds. It sizes the textures array and bounds the loop in LoadContent,
        /// and each stat array below has exactly this many entries.
        /// </summary>
        private const int variations = 3;

        /// <summary>
        /// Parallel stat arrays indexed by variation: index 0 is the magic bomb, 1 the paralysing
        /// bomb and 2 the nuclear bomb.
        /// </summary>
        private string[] name = { "Magic Bomb", "Paralysing Bomb", "Nuclear Bomb" };
        private string[] description = {    "Important damage for all the creeps in the field",
                                                "This bomb will paralize all the creeps in the field during 2 seconds",
                                                "Nuclear bomb will generate incredible damage for all the creeps in the short range field"};
        private int[] price = {100, 200, 1000};
        private int[] range = { 120, 200, 80 };
        /// <summary>
        /// A damage of 0 marks the paralysing bomb, and DescribMe prints the paralysis text instead
        /// of a damage line for it.
        /// </summary>
        private int[] damage = {500, 0, 5000 };


        // 绘图
        public Texture2D Texture;
        private static SpriteFont gameFont;

        /// <summary>
        /// Shared by every bomb and also read by bomb index in the defense selector.
        /// </summary>
        public static Texture2D[] textures = new Texture2D[variations];

        //数据
        public string Name; 
        public string Description; 
        public int Price;
        public int Range;
        public int Damage;

        // 地图上的炸弹集合
        public static List<Bomb> Bombs;

        // 管理效果
        public static ParticleEffectManager ParticleEffectManager;


        public void Update(float elapsedTime)
        {

        }


        public void Explode()
        {
            // With no ParticleEffectManager assigned, exploding plays no sound and spawns no
            // effect.
            if (ParticleEffectManager != null)
            {
                if(AudioManager.PlaySounds)
                {
                    AudioManager.PlayCue( "explosion Bomb 1");
                }
                //产生根据相应类型生产颗粒子
                if( variation == 0)
                    ParticleEffectManager.SpawnEffect(ParticleEffectType.MagicBomb, Position);
                if (variation == 1)
                    ParticleEffectManager.SpawnEffect(ParticleEffectType.ParalysingBomb, Position);
                if (variation == 2)
                    ParticleEffectManager.SpawnEffect(ParticleEffectType.NuclearBomb, Position);
            }
        }


        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // The scale makes the texture exactly one tile wide: 32-pixel tiles and a 64-pixel
            // texture give 0.5. The zero origin means position is the top-left corner.
            spriteBatch.Draw(textures[variation], position, null, Color.White, 0f, Vector2.Zero, (float)Map.GetTileSize / textures[variation].Width, SpriteEffects.None, 0f);
        }

        public void DescribMe( SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            Texture2D texture = Texture;
            Color color = Color.White;

            // The icon is scaled to 64 pixels wide, and the text column starts 68 pixels to the
            // right of it, leaving a 4-pixel gap.
            spriteBatch.Draw(texture, new Vector2(posTextX, posTextY), null, Color.White, 0.0f, Vector2.Zero, 64f / texture.Width, SpriteEffects.None, 0);

            posTextX += 68;
            spriteBatch.DrawString(gameFont, String.Format("{0}", Name), new Vector2(posTextX, posTextY), color);
            posTextY += 20;
            spriteBatch.DrawString(gameFont, String.Format("Price: {0}", Price), new Vector2(posTextX, posTextY), Color.Gold);

            // The range line starts at the original y plus 64 (20 + 20 + 24), which is the bottom
            // of the 64-pixel icon, back at the left edge.
            posTextX -= 68;
            posTextY += 20;
            posTextY += 24;
            spriteBatch.DrawString(gameFont, String.Format("Range: {0}", Range), new Vector2(posTextX, posTextY), color);
            posTextY += 20;
            if (Damage != 0)
                spriteBatch.DrawString(gameFont, String.Format("Dmg: {0}", Damage), new Vector2(posTextX, posTextY), color);
            else
                spriteBatch.DrawString(gameFont, "Paralize during 2s", new Vector2(posTextX, posTextY), color);
        }

        public void DescribMeMore(SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            //绘制信息
            spriteBatch.DrawString(gameFont, String.Format("{0}", StringBuilder.MultiLine(gameFont, Description, 210)), new Vector2(posTextX, posTextY), Color.GreenYellow);
        }

        /// <summary>
        /// Bomb.Bombs is replaced with a fresh list on each call, so a second call does not add
        /// duplicate prototypes.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            // 创建Bomb列表
            Bomb.Bombs = new List<Bomb>();

            for (int i = 0; i < variations; i++)
            {

                textures[i] = contentManager.Load<Texture2D>("Textures/Defense/Bomb" + i);

                // 创建一个新的Bomb实例
                Bomb bomb = new Bomb();

                // 初始化新的Bomb实例.
                bomb.Texture = textures[i];
                // Each new instance carries its own stat arrays, so reading them through bomb
                // gives the same values for any index.
                bomb.Name = bomb.name[i];
                bomb.Description = bomb.description[i];
                bomb.Price = bomb.price[i];
                bomb.Range = bomb.range[i];
                bomb.Damage = bomb.damage[i];

                // 设置炸弹的类型
                bomb.variation = i;

               
                // 添加到game Bombs列表
                Bomb.Bombs.Add(bomb);
            }           
            //字体
            Bomb.gameFont = contentManager.Load<SpriteFont>("Screens/gamefont");
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares the texture and stat arrays with
        /// its prototype but has its own position and value fields.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
