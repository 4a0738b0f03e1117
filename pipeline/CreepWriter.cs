/*
 * Defines the build-time shapes of a creep and its immunity flags, and writes them into compiled
 * content for the game to load. CreepWriter writes the creep's fields one after another and passes
 * Immune to WriteObject, which hands it to ImmuneWriter for its eight flags. Each writer names its
 * runtime type and reader as strings, so the order of the writes here must match the order those
 * readers read.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TowerDefense.Pipeline
{
    #region Data

    /// <summary>
    /// Build-time form of TowerDefense.Immune: one flag per attack type.
    /// </summary>
    public class ImmuneData
    {
        public bool Laser;
        public bool Freeze;
        public bool Poison;
        public bool Air;
        public bool Rocket;
        public bool Magic;
        public bool Zone;
        public bool Black;
    }

    /// <summary>
    /// Build-time form of TowerDefense.Creep: the fields its content reader reads.
    /// </summary>
    public class CreepData
    {
        public string Name;
        public string Description;
        public int Life;
        public int Level;
        public int GoldAward;
        public int Speed;
        public bool IsBoss;
        public bool IsAircraft;
        /// <summary>
        /// Starts as a fresh instance, so unless the data replaces it, all eight flags are written
        /// as false.
        /// </summary>
        public ImmuneData Immune = new ImmuneData();
        public Color Color;
        public string PrimaryTextureName;
        public string OverlayTextureName;
    }

    #endregion

    #region Writers

    /// <summary>
    /// Writes the eight flags in the order ImmuneContentReader reads them.
    /// </summary>
    [ContentTypeWriter]
    public class ImmuneWriter : ContentTypeWriter<ImmuneData>
    {
        protected override void Write(ContentWriter output, ImmuneData value)
        {
            // The write order is the read order: moving or adding a flag breaks loading unless the
            // reader changes in the same way.
            output.Write(value.Laser);
            output.Write(value.Freeze);
            output.Write(value.Poison);
            output.Write(value.Air);
            output.Write(value.Rocket);
            output.Write(value.Magic);
            output.Write(value.Zone);
            output.Write(value.Black);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            // The string is "namespace.type, assembly", and the game looks it up when it loads the
            // content. Renaming the game type or its assembly means changing this string.
            return "TowerDefense.Immune, TowerDefense";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "TowerDefense.ImmuneContentReader, TowerDefense";
        }
    }

    /// <summary>
    /// Writes a creep in the order CreepContentReader reads it.
    /// </summary>
    [ContentTypeWriter]
    public class CreepWriter : ContentTypeWriter<CreepData>
    {
        protected override void Write(ContentWriter output, CreepData value)
        {
            output.Write(value.Name);
            output.Write(value.Description);
            output.Write(value.Life);
            output.Write(value.Level);
            output.Write(value.GoldAward);
            output.Write(value.Speed);
            output.Write(value.IsBoss);
            output.Write(value.IsAircraft);
            // Unlike the plain Write calls, WriteObject adds a type marker and lets the writer
            // registered for ImmuneData write the value.
            output.WriteObject(value.Immune);
            // Written as four bytes: R, G, B, A.
            output.Write(value.Color);
            output.Write(value.PrimaryTextureName);
            output.Write(value.OverlayTextureName);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "TowerDefense.Creep, TowerDefense";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "TowerDefense.CreepContentReader, TowerDefense";
        }
    }

    #endregion
}
