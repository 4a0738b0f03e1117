/*
 * Holds one player's score, money and display colour as plain read-write properties with no
 * checks, so any value, including a negative one, is stored as given; the colour starts as white.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TowerDefense {
    public class Player {
        public int Score {
            get { return score; }
            set { score = value; }
        }
        int score;

        public int Money {
            get { return money; }
            set { money = value; }
        }
        int money;

        public Color Color {
            get { return color; }
            set { color = value; }
        }
        Color color = Color.White;
    }
}
