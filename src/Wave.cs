/*
 * Holds one wave's creep settings, read by the XNA content pipeline, together with two runtime
 * counters that the serializer skips.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using Kali.Library;

namespace TowerDefense
{
    public class Wave
    {
        public int CreepLevel = 0;
        public int CreepIdentifiant = 0;
        public float WaveInterval;
        public int NumberByGroup;
        public int NumberOfGroup;
        public float GroupInterval;
        /// <summary>
        /// These counters are not part of the content data, so each loaded wave starts with its
        /// counters at their defaults.
        /// </summary>
        [ContentSerializerIgnore]
        public int currentGroup = 0;
        [ContentSerializerIgnore]
        public double internalTimer;

        public Wave()
        {
        }
    }
}
