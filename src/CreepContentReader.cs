/*
 * Builds each Creep from compiled content. ContentReader reads sequentially, so this order of
 * reads fixes the binary layout, and reordering any read shifts every later field. A new Creep is
 * created on each call.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace TowerDefense
{
    public class CreepContentReader : ContentTypeReader<Creep>
    {
        protected override Creep Read(ContentReader input, Creep existingInstance)
        {
            Creep creep = new Creep();
            creep.Name = input.ReadString();
            creep.Description = input.ReadString();
            // One stored value fills both MaxLife and Life, so every creep starts at full life.
            // Creep.Update divides Life by MaxLife for its life bar.
            creep.MaxLife = creep.Life = input.ReadInt32();
            creep.Level = input.ReadInt32();
            creep.GoldAward = input.ReadInt32();
            creep.Speed = input.ReadInt32();
            creep.IsBoss = input.ReadBoolean();
            creep.IsAircraft = input.ReadBoolean();

            creep.Immune = input.ReadObject<Immune>();
            creep.Color = input.ReadColor();

            creep.PrimaryTextureName = input.ReadString();
            creep.OverlayTextureName = input.ReadString();

            return creep;
        }
    }
}
