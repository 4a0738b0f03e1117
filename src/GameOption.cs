/*
 * Game options: audio switches, difficulty, chosen continent and map indexes (both starting at 1),
 * display flags and a screen resize value.
 */
namespace TowerDefense
{
    public class GameOption
    {
        public bool PlayMusic = true;
        public bool PlaySounds = true;
        public Difficulties Difficulty;
        public int ContinentIndex = 1;
        public int MapIndex = 1;
        public bool ShowGrid;
        public bool ShowUnbridgablePoints;
        public bool ShowClouds;
        public bool GameFinished;
        public float ResizeScreen;
    }
}
