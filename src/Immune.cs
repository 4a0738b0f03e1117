/*
 * Immunity flags for eight damage kinds, plus a content reader that builds them from compiled
 * content. The reader reads eight booleans in a fixed order (Laser, Freeze, Poison, Air, Rocket,
 * Magic, Zone, Black), so stored content must hold them in that same order. Every flag defaults to
 * false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TowerDefense {
    public class Immune {
        //Common useful fields
        public bool Laser = false;
        public bool Freeze = false;
        public bool Poison = false;
        public bool Air = false;
        public bool Rocket = false;
        public bool Magic = false;
        public bool Zone = false;
        public bool Black = false;
    }
    public class ImmuneContentReader : ContentTypeReader<Immune> {
        /// <summary>
        /// existingInstance is ignored, so each read returns a new Immune.
        /// </summary>
        protected override Immune Read(ContentReader input, Immune existingInstance) {
            Immune immune = new Immune();
            immune.Laser = input.ReadBoolean();
            immune.Freeze = input.ReadBoolean();
            immune.Poison = input.ReadBoolean();
            immune.Air = input.ReadBoolean();
            immune.Rocket = input.ReadBoolean();
            immune.Magic = input.ReadBoolean();
            immune.Zone = input.ReadBoolean();
            immune.Black = input.ReadBoolean();
            return immune;
        }
    }
}
