/*
 * Plain data record of a cloud's position, variation and rotation.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;



namespace TowerDefense

{
    public class Cloud

    {

        public Vector2 Position;

        public int Variation;

        public float Rotation;

    }

}
