#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// A level map, loaded from content as "Maps/mapNNN": a grid of ground cells
    /// indexed [x][y], the points where creeps enter and the point they walk to.
    /// Cell (x, y) covers the pixels from (x * Tile_Size, y * Tile_Size) to one
    /// tile further right and down.
    /// </summary>
    public class Map : GameTray
    {
        #region Constants

        /// <summary>
        /// Size in pixels of one square map cell.
        /// </summary>
        const int TileSize = 32;

        #endregion

        #region Static Fields

        /// <summary>
        /// One texture per Ground.KingOfGround, in the order of the enum.
        /// </summary>
        static Texture2D[] groundTextures;

        /// <summary>
        /// 1x1 white texture, tinted to mark the impassable cells.
        /// </summary>
        static Texture2D blankTexture;

        #endregion

        #region Properties

        /// <summary>
        /// Size in pixels of one square map cell.
        /// </summary>
        public static int GetTileSize
        {
            get { return TileSize; }
        }

        /// <summary>
        /// Size in pixels of one square cell of this map.
        /// </summary>
        public int Tile_Size
        {
            get { return tileSize; }
        }

        /// <summary>
        /// Name of the map.
        /// </summary>
        public string Name;

        /// <summary>
        /// Asset name of the animal texture shown with this map.
        /// </summary>
        public string AnimalTextureName;

        /// <summary>
        /// Cells where the creeps enter the map.
        /// </summary>
        public List<Point> StartPoints = new List<Point>();

        /// <summary>
        /// Cell the creeps walk to.
        /// </summary>
        public Point EndPoint;

        /// <summary>
        /// When true, DrawUnbridgeablePoints marks every impassable cell.
        /// </summary>
        public bool ShowPassablePoints
        {
            get { return showPassablePoints; }
            set { showPassablePoints = value; }
        }

        bool showPassablePoints;

        #endregion

        #region Initialization

        /// <summary>
        /// Loads the textures every map draws with.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
            int count = System.Enum.GetValues(typeof(Ground.KingOfGround)).Length;

            groundTextures = new Texture2D[count];
            for (int i = 0; i < count; i++)
            {
                groundTextures[i] = content.Load<Texture2D>("Textures/Maps/Ground" + (i + 1));
            }

            blankTexture = content.Load<Texture2D>("Screens/blank");
        }

        /// <summary>
        /// Forgets the textures; the content manager that loaded them releases them.
        /// </summary>
        public static void UnloadContent()
        {
            groundTextures = null;
            blankTexture = null;
        }

        /// <summary>
        /// Makes a freshly loaded map ready to be played: the textures are loaded if
        /// they are not yet, and the impassable cells are not shown.
        /// </summary>
        public void Initialize(ContentManager content)
        {
            if (groundTextures == null || blankTexture == null)
                LoadContent(content);

            showPassablePoints = false;
        }

        #endregion

        #region Coordinates

        /// <summary>
        /// Gets the pixel position of the centre of a cell.
        /// </summary>
        public Vector2 GetMouseCoordinates(Point cell)
        {
            return new Vector2(cell.X * tileSize + tileSize / 2,
                               cell.Y * tileSize + tileSize / 2);
        }

        /// <summary>
        /// Gets the cell under a pixel position.
        /// </summary>
        public Point GetAreaCoordinates(int x, int y)
        {
            return new Point(x / tileSize, y / tileSize);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the ground of every cell. The sprite batch must have begun.
        /// </summary>
        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    spriteBatch.Draw(groundTextures[(int)Area[x][y].GroundType],
                                     new Rectangle(x * tileSize, y * tileSize, tileSize, tileSize),
                                     Color.White);
                }
            }
        }

        /// <summary>
        /// While ShowPassablePoints is on, marks every impassable cell with a
        /// translucent red square. The sprite batch must have begun.
        /// </summary>
        public void DrawUnbridgeablePoints(float elapsedTime, SpriteBatch spriteBatch)
        {
            if (!showPassablePoints)
                return;

            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    if (Area[x][y].IsPassable == 0)
                    {
                        spriteBatch.Draw(blankTexture,
                                         new Rectangle(x * tileSize, y * tileSize, tileSize, tileSize),
                                         Color.Red * 0.5f);
                    }
                }
            }
        }

        #endregion

        #region Content Reading

        /// <summary>
        /// Sets the tile size read from content.
        /// </summary>
        internal void SetTileSize(int size)
        {
            tileSize = size;
        }

        #endregion
    }
}
