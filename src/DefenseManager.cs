/*
 * Handles choosing and placing defenses. HandleInput moves one selection index through a combined
 * list of towers, then one rock slot at Tower.Towers.Count, then three bomb slots. It sets the
 * world's current defense type from that index and raises BuildAsked when the build key is
 * pressed. Update consumes that flag once. For towers and rocks it temporarily blocks the target
 * tiles, checks that creeps can still find a path from the start points, then builds, charges gold
 * and re-paths ground creeps. For bombs it explodes at once and touches every creep in range. Draw
 * shows a seven-slot carousel around the selection, and LoadContent must run first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Kali.Library;


namespace TowerDefense
{
    /// <summary>
    /// The instance in use is reached as world.defenseManager, and both input handling and building
    /// go through that instance.
    /// </summary>
    public class DefenseManager
    {
        //数量
        private const int NumberDefense = 12;
        
        //图片
        private static Texture2D textureSelection = null;
        private static Texture2D textureForbidden = null;
        private static Texture2D textureRock = null;

        // Fonts
        private static SpriteFont gameFont;
        private static SpriteFont gameFont20;

        /// <summary>
        /// Set by HandleInput and cleared in every branch of Update, so a build request lasts for
        /// at most one Update.
        /// </summary>
        private bool buildAsked;
        /// <summary>
        /// Index into the combined list: 0 to Towers.Count - 1 are towers, Towers.Count is the
        /// rock, and the next three are bombs.
        /// </summary>
        private byte defenseWanted;
        
        public bool BuildAsked
        {
            get { return buildAsked; }
            set { buildAsked = value; }
        }

        public byte DefenseWanted
        {
            get { return defenseWanted; }
            set { defenseWanted = value; }
        }

        /// <summary>
        /// Reads and writes the selection through world.defenseManager rather than this instance.
        /// </summary>
        public void HandleInput(World world, GameTime gameTime, InputState input, PlayerIndex? ControllingPlayer)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Requires a controlling player, because reading Value on a null PlayerIndex? throws.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamepadState = input.CurrentGamePadStates[playerIndex];

            PlayerIndex unusedPlayerIndex;
            if (input.IsNewKeyPress(Keys.D, ControllingPlayer, out unusedPlayerIndex) ||
                input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out unusedPlayerIndex))
            {
            }

            // 向前浏览武器建造
            // 选中的武器可以切换被玩家按住的所有武器滚轮向上才行动相反一次
            if (input.IsNewKeyPress(Keys.PageDown, ControllingPlayer, out unusedPlayerIndex) ||
                input.IsNewButtonPress( Buttons.RightTrigger, ControllingPlayer, out unusedPlayerIndex))
            {
                // Stepping forward wraps from the last bomb slot back to 0. With 8 towers, index
                // 11 goes to 0.
                if( world.defenseManager.DefenseWanted < Tower.Towers.Count+3)
                    world.defenseManager.DefenseWanted++;
                else
                    world.defenseManager.DefenseWanted = 0;
            }

            // 向后浏览武器构建
            // 选中的武器可以切换被玩家按住的所有武器滚轮向上才行动相反一次
            if (input.IsNewKeyPress(Keys.PageUp, ControllingPlayer, out unusedPlayerIndex) ||
                input.IsNewButtonPress(Buttons.LeftTrigger, ControllingPlayer, out unusedPlayerIndex))
            {
                // Stepping backward wraps from 0 to the last bomb slot, Towers.Count + 3.
                if (world.defenseManager.DefenseWanted > 0)
                    world.defenseManager.DefenseWanted--;
                else
                    world.defenseManager.DefenseWanted = (byte)(Tower.Towers.Count +3);
            }

            // The defense type is re-derived from the index on every call. A value above
            // Towers.Count + 3, reachable only through the setter, matches none of the three tests
            // and leaves currentDefenseType unchanged.
            if (world.defenseManager.DefenseWanted < Tower.Towers.Count)
                world.currentDefenseType = World.DefenseTypes.Tower;

            if (world.defenseManager.DefenseWanted == Tower.Towers.Count)
                world.currentDefenseType = World.DefenseTypes.Block;

            // Three bomb slots follow the rock. With 8 towers, indices 9 to 11 select bombs.
            if (world.defenseManager.DefenseWanted > Tower.Towers.Count && world.defenseManager.DefenseWanted <= Tower.Towers.Count + 3)
                world.currentDefenseType = World.DefenseTypes.Bomb;

            // 建造武器
            if (input.IsNewKeyPress(Keys.C, ControllingPlayer, out unusedPlayerIndex) ||
                input.IsNewButtonPress(Buttons.X, ControllingPlayer, out unusedPlayerIndex))
            {
               // Only records the request. Update checks it and does the build.
               world.defenseManager.BuildAsked = true;
            }
            
        }
        
        /// <summary>
        /// Acts only when a build was requested, using the type set by the last HandleInput, not a
        /// type derived again from defenseWanted.
        /// </summary>
        public void Update(World world)
        {
            // 建造防御与屏幕的选中点相关, buildAsked标记为真
            if (buildAsked)
            {
                switch (world.currentDefenseType)
                {
                    case World.DefenseTypes.Tower:

                        // A selection the zone does not accept clears the request, so the build
                        // block below is skipped.
                        if (world.selectionZone.BuildableState != SelectionZone.BuildableStates.Accepted)
                        {
                            buildAsked = false;
                        }
                        else
                        {
                            //设置参数后储存各点原始值
                            byte pointAInitialValue = world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable;
                            byte pointBInitialValue = world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y].IsPassable;
                            byte pointCInitialValue = world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y + 1].IsPassable;
                            byte pointDInitialValue = world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y + 1].IsPassable;
                            
                            //临时讲这4个点设置为不可通过
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 0;
                            // The tiles are blocked before the path test, so the search sees the
                            // map as it would be with the tower built. A throwaway Creep runs the
                            // search over all start points.
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y].IsPassable = 0;
                            world.map.Area[world.SelectedPoint.X][ world.SelectedPoint.Y + 1].IsPassable = 0;
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y + 1].IsPassable = 0;
                            
                            //判断该位置是否堵住蜂蚧的路
                            if (!new Creep().CalcultePathGrid(world, Creep.StartPoints))
                            {
                                // 无路可走则阻止塔的建设
                                world.messagePopupManager.AddMessage("Invalid movement", Color.Red, new Vector2(world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2, world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2));
                                // A blocked route cancels the build after the popup is shown. The
                                // tiles are still restored below.
                                buildAsked = false;
                            }

                            //设置完还原地图上的数值
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = pointAInitialValue;
                            // The tiles are restored whether or not the test passed, so a rejected
                            // tower leaves the map as it was. An accepted tower blocks them again
                            // further down.
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y].IsPassable = pointBInitialValue;
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y + 1].IsPassable = pointCInitialValue;
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y + 1].IsPassable = pointDInitialValue;
                        }

                        //塔能建立
                        if (buildAsked)
                        {
                            // copy武器的类型
                            Tower tower = (Tower)Tower.Towers[ defenseWanted].Clone();
                            
                            //变量
                            tower.Variation = defenseWanted;

                            // 根据game world位置设置塔的位置
                            tower.Position = new Vector2(world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2, world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2);
                            //设置动画的角度
                            tower.Rotation = RandomMath.Random.Next(0, 360);
                            
                            //添加武器到塔
                            switch (defenseWanted)
                            {
                                // The index also selects the weapon class. An index matching no
                                // case keeps the Weapon reference that the shallow clone copied
                                // from its prototype.
                                case (int)Variation.Laser:
                                    tower.Weapon = new LaserWeapon(tower);
                                    break;
                                case (int)Variation.Freeze:
                                    tower.Weapon = new FreezeWeapon(tower);
                                    break;
                                case (int)Variation.Poison:
                                    tower.Weapon = new PoisonWeapon(tower);
                                    break;
                                case (int)Variation.Air:
                                    tower.Weapon = new AirWeapon(tower);
                                    break;
                                case (int)Variation.Rocket:
                                    tower.Weapon = new RocketWeapon(tower);
                                    break;
                                case (int)Variation.Magic:
                                    tower.Weapon = new MagicWeapon(tower);
                                    break;
                                case (int)Variation.Zone:
                                    tower.Weapon = new ZoneWeapon(tower);
                                    break;
                                case (int)Variation.Black:
                                    tower.Weapon = new BlackWeapon(tower);
                                    break;
                            }
                        
                            //声音
                            if (AudioManager.PlaySounds)
                            {
                                AudioManager.PlayCue("build");
                            }

                            //塔的建立
                            world.Towers.Add(tower);

                            // Gold drops by the tower's price: 500 gold and a price of 150 leave
                            // 350.
                            world.mapOptions.Gold -= tower.Price;

                            //删除四个设置的点
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 0;
                            // The four tiles now become impassable for good, after the path check
                            // has confirmed that a route remains.
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y].IsPassable = 0;
                            world.map.Area[world.SelectedPoint.X][ world.SelectedPoint.Y + 1].IsPassable = 0;
                            world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y + 1].IsPassable = 0;

                            //更新现有计算路径所有蜜蜂
                            foreach (Creep creep in world.Creeps)
                            {
                                //如果不是在空中飞行的
                                if (!creep.IsAircraft)
                                {
                                    // startIndex is the index of the creep's start point in StartPoints,
                                    // and is used to choose the matching entry in FoundPaths.
                                    int startIndex = 0;
                                    // startIndex advances in step with StartPoints, so
                                    // FoundPaths[startIndex] is the path stored for the creep's
                                    // own start point. A creep whose InitialPosition matches no
                                    // start point keeps its current path.
                                    foreach (Point point in Creep.StartPoints)
                                    {
                                        //更新她们的路径
                                        if (point.Equals(creep.InitialPosition))
                                        {
                                            // A creep still on the stored path for its start
                                            // reuses that path. Otherwise it computes its own
                                            // path.
                                            if (creep.IsOnSamePath(world, Creep.FoundPaths[startIndex]))
                                            {
                                                creep.foundPath = Creep.FoundPaths[startIndex];
                                            }
                                            else
                                            {
                                                creep.CalcultePathGrid(world);
                                            }
                                            // Only the first start point that matches is used.
                                            break;
                                        }
                                        startIndex++;
                                    }
                                }

                            }

                        }
                        // Clears the request whether or not the tower was built, so one key press
                        // gives at most one tower.
                        buildAsked = false;

                        break;

                    // A rock covers a single tile, so only SelectedPoint is tested and blocked.
                    case World.DefenseTypes.Block:

                        //建石头之前设置成buildAsked
                        if (world.selectionZone.BuildableState != SelectionZone.BuildableStates.Accepted)
                        {
                            // As with towers, a selection the zone does not accept cancels the
                            // request before any map change.
                            buildAsked = false;
                        }
                        else
                        {
                           
                            //设置
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 0;

                            //防止出现无通道现象计算路径
                            if (!new Creep().CalcultePathGrid(world, Creep.StartPoints))
                            {
                                // 如果阻止了路径，显示信息
                                world.messagePopupManager.AddMessage("Invalid movement", Color.Red, new Vector2(world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2, world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2));
                                //重置展台可用于建造的属性
                                buildAsked = false;
                            }

                            //复位
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 1;
                                
                        }

                        //挡石可以建造
                        if (buildAsked)
                        {
                            // 创建一个Rock对象
                            Rock rock = new Rock();
                            // The rock is placed at the tile's top-left coordinates, while a tower
                            // is offset by half a tile.
                            rock.Position = world.map.GetMouseCoordinates(world.SelectedPoint);
                            //加入到Rocks集合
                            world.Rocks.Add(rock);
                            
                            //购买建造费用
                            world.mapOptions.Gold -= rock.Price;
                           
                            //权值改变为不可以走的路径
                            world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 0;
                            
                            if (AudioManager.PlaySounds)
                            {
                                AudioManager.PlayCue("build");
                            }

                            //更新路径
                            foreach (Creep creep in world.Creeps)
                            {
                                // Unlike the tower branch, every ground creep recomputes its path
                                // here. Aircraft keep theirs.
                                if (!creep.IsAircraft)
                                {
                                    creep.CalcultePathGrid(world);
                                }
                            }

                        }

                        //重置允许建造布尔标志
                        buildAsked = false;

                        break;
                    // A bomb acts at once and is not stored. Nothing is built, so there is no path
                    // test.
                    case World.DefenseTypes.Bomb:
                        // 确保我们不是选中的地图之外等等. 我们希望延迟允许爆炸时绘制披露的标志.
                        if (world.selectionZone.BuildableState != SelectionZone.BuildableStates.Accepted)
                        {
                            buildAsked = false;
                        }

                        // The bomb slot maps to Bomb.Bombs by subtracting Towers.Count + 1. With 8
                        // towers, index 10 gives 1, the paralysing bomb.
                        if (buildAsked)
                        {
                            // 根据选中的武器获取英寸顺序
                            int wantedBomb = defenseWanted - (Tower.Towers.Count + 1);

                            // 复制该炸弹作为新的实例
                            Bomb bomb = (Bomb)Bomb.Bombs[wantedBomb].Clone();

                            // 设置世界炸弹的位置
                            bomb.Position = world.map.GetMouseCoordinates(world.SelectedPoint);

                            //购买建造费用
                            world.mapOptions.Gold -= bomb.Price;

                            // 爆炸炸弹
                            bomb.Explode();

                            // 杀死爆炸范围内的蜂蚧
                            foreach (Creep creep in world.Creeps)
                            {
                                // Comparing squared distances avoids a square root, and a creep
                                // exactly on the edge counts as a hit. With range 120, a creep 72
                                // pixels across and 96 down gives 5184 + 9216 = 14400 = 120², so
                                // it is touched.
                                if (Math.Pow(creep.Position.X - bomb.Position.X, 2) + Math.Pow(creep.Position.Y - bomb.Position.Y, 2) <= Math.Pow(bomb.Range, 2))
                                {
                                    // Creep.Touch receives the whole bomb, so the effect of its
                                    // damage or paralysis is decided there.
                                    creep.Touch(bomb);
                                }
                            }
                        }
                        
                        //重置检查建设
                        buildAsked = false;
                        
                        break;

                }
            }
        }


        /// <summary>
        /// Draws six neighbours around the selection, outermost first, so each nearer slot overlaps
        /// the one behind it.
        /// </summary>
        public void Draw(World world, GameTime gameTime, SpriteBatch spriteBatch)
        {
            int posTextY;

            double elapsedTime = gameTime.ElapsedGameTime.TotalSeconds;
            double totalTime = gameTime.TotalGameTime.TotalSeconds;

            posTextY = 250;
            // Adding NumberDefense before subtracting keeps left-hand indices non-negative. With
            // defenseWanted 1, the leftmost slot is (1 + 12 - 3) % 12 = 10.
            DrawDefense(world, spriteBatch, (defenseWanted + NumberDefense - 3) % NumberDefense, new Vector2(1020, posTextY), 0.6f, Color.White, 255);
            DrawDefense(world, spriteBatch, (defenseWanted + 3) % NumberDefense, new Vector2(1260, posTextY), 0.6f, Color.White, 255);
            DrawDefense(world, spriteBatch, (defenseWanted + NumberDefense - 2) % NumberDefense, new Vector2(1040, posTextY), 0.8f, Color.White, 255);
            DrawDefense(world, spriteBatch, (defenseWanted + 2) % NumberDefense, new Vector2(1240, posTextY), 0.8f, Color.White, 255);
            DrawDefense(world, spriteBatch, (defenseWanted + NumberDefense - 1) % NumberDefense, new Vector2(1080, posTextY), 1f, Color.White, 255);
            DrawDefense(world, spriteBatch, (defenseWanted + 1) % NumberDefense, new Vector2(1200, posTextY), 1f, Color.White, 255);
            // The connector is drawn after the neighbours but before the selected entry, so the
            // selected entry sits on top of it.
            world.presentation.DrawConnector(spriteBatch);
            // The selected entry is drawn in the centre at x 1140 and at the largest scale, 1.4.
            DrawDefense(world, spriteBatch, defenseWanted, new Vector2(1140, posTextY), 1.4f, Color.White, 255);

        }

        /// <summary>
        /// Draws one slot according to which index range it falls in. Indices above Towers.Count +
        /// 3 draw nothing, and only the selected slot also draws the text panel.
        /// </summary>
        private void DrawDefense(World world, SpriteBatch spriteBatch, int indexDefense, Vector2 position, float scale, Color color, byte alpha)
        {

            Texture2D texture = null;

            // The text panel column is at x 1020, with the cost line at y 80 and the descriptions
            // at y 320 and 520.
            int posTextX = 795 + 225;
            int posTextY = 80;
            Color colorText = Color.Orange;

            // A clone supplies the colour, price and description text, so the prototype is left
            // unchanged.
            if (indexDefense < Tower.Towers.Count)
            {
                //找到塔的位置
                Tower tower = (Tower)Tower.Towers[indexDefense].Clone();

                // A tower is drawn as two layers with the same centre: the primary texture tinted
                // with the tower's own colour, then the overlay in the given colour.
                texture = Tower.primaryTextures[indexDefense];
                spriteBatch.Draw(texture, position, null, new Color(tower.Color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                texture = Tower.overlayTextures[indexDefense];
                spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                
                //如果不够钱购买
                if (world.mapOptions.Gold < tower.Price)
                {
                    // When gold is below the price, the forbidden mark is drawn over the icon and
                    // the text turns red. The entry can still be selected.
                    texture = textureForbidden;
                    spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                    colorText = Color.Red;
                }

                //绘制信息属性文本
                if (indexDefense == defenseWanted)
                {

                    // Here indexDefense equals defenseWanted, so this is the same price as
                    // tower.Price.
                    spriteBatch.DrawString(gameFont20, String.Format("Cost: {0}", Tower.Towers[defenseWanted].Price), new Vector2(posTextX + 20, posTextY), colorText);
                    posTextY = 320;
                    tower.DescribMe(spriteBatch, posTextX, posTextY);
                    posTextY = 520;
                    tower.DescribMeMore(spriteBatch, posTextX, posTextY);
                }
            }

            if (indexDefense == Tower.Towers.Count)
            {
                texture = textureRock;
                // The rock texture is drawn at half the slot's scale, while its forbidden mark
                // uses the full scale.
                spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale / 2, SpriteEffects.None, 0);
                // A new Rock supplies the price and description text.
                Rock rock = new Rock();
                if (world.mapOptions.Gold < rock.Price)
                {
                    texture = textureForbidden;
                    spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                    colorText = Color.Red;
                }

                //绘制文本信息
                if (indexDefense == defenseWanted)
                {

                    spriteBatch.DrawString(gameFont20, String.Format("Cost: {0}", rock.Price), new Vector2(posTextX + 20, posTextY), colorText);
                    posTextY = 320;
                    rock.DescribMe(spriteBatch, posTextX, posTextY);
                    posTextY = 520;
                    rock.DescribMeMore(spriteBatch, posTextX, posTextY);
                }
            }

            // The bomb slots are the three indices after the rock and map to Bomb.Bombs the same
            // way as in Update.
            if (indexDefense >= Tower.Towers.Count + 1 && indexDefense <= Tower.Towers.Count + 3)
            {
                int wantedBomb = indexDefense - (Tower.Towers.Count + 1);

                texture = Bomb.textures[wantedBomb];

                spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                Bomb bomb = (Bomb)Bomb.Bombs[wantedBomb].Clone();
                if (world.mapOptions.Gold < bomb.Price)
                {
                    texture = textureForbidden;
                    spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0.0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                    colorText = Color.Red;
                }

                if (indexDefense == defenseWanted)
                {

                    spriteBatch.DrawString(gameFont20, String.Format("Cost: {0}", bomb.Price), new Vector2(posTextX + 20, posTextY), colorText);
                    posTextY = 320;
                    bomb.DescribMe(spriteBatch, posTextX, posTextY);
                    posTextY = 520;
                    bomb.DescribMeMore(spriteBatch, posTextX, posTextY);
                }
            }
        }
        

        /// <summary>
        /// Must run before Draw. The fields are static, so one load serves every DefenseManager.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            //图片
            textureSelection = contentManager.Load<Texture2D>("Textures/Selection");

            gameFont = contentManager.Load<SpriteFont>("Screens/gamefont");
            gameFont20 = contentManager.Load<SpriteFont>("Screens/gameFont20");

            textureForbidden = contentManager.Load<Texture2D>("Textures/Presentation/Forbidden");
            textureRock = contentManager.Load<Texture2D>("Textures/Defense/Rock");

        }
    }

}
