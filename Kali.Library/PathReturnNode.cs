using System;

namespace Kali.Library
{
    /// <summary>
    /// One cell of a path found by the PathFinder. Two nodes are equal when they
    /// name the same cell.
    /// </summary>
    public struct PathReturnNode : IEquatable<PathReturnNode>
    {
        /// <summary>
        /// Column of the cell.
        /// </summary>
        public int PosX;

        /// <summary>
        /// Row of the cell.
        /// </summary>
        public int PosY;

        public PathReturnNode(int posX, int posY)
        {
            PosX = posX;
            PosY = posY;
        }

        public bool Equals(PathReturnNode other)
        {
            return PosX == other.PosX && PosY == other.PosY;
        }

        public override bool Equals(object obj)
        {
            return obj is PathReturnNode && Equals((PathReturnNode)obj);
        }

        public override int GetHashCode()
        {
            return PosX * 397 ^ PosY;
        }
    }
}
