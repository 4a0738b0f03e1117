/*
 * Turns tower definitions into the compiled content the game loads at runtime. TowerData carries
 * one tower's stats, its textures and its list of upgrade levels, each a TowerUpdateData.
 * TowerWriter writes the tower's fields in a fixed order and hands the upgrade list to the content
 * writer's object path, which writes each level through TowerUpdateWriter. Both writers name the
 * runtime type and reader that rebuild these objects in the game.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TowerDefense.Pipeline
{
    #region Data

    /// <summary>
    /// Build-time form of TowerDefense.TowerUpdate: the stats of one upgrade level.
    /// </summary>
    public class TowerUpdateData
    {
        public int DamageMin;
        public int DamageMax;
        public float DelayFire;
        public int Range;
    }

    /// <summary>
    /// Build-time form of TowerDefense.Tower: the fields its content reader reads.
    /// </summary>
    public class TowerData
    {
        public string Name;
        public string Description;
        public bool GroundTarget;
        public bool AirTarget;
        public int Range;
        public int Price;
        public float MultiFactor;
        public Color Color;
        public List<TowerUpdateData> TowerUpdates = new List<TowerUpdateData>();
        public string PrimaryTextureName;
        public string OverlayTextureName;
    }

    #endregion

    #region Writers

    /// <summary>
    /// Writes an upgrade level in the order TowerUpdateContentReader reads it.
    /// </summary>
    [ContentTypeWriter]
    public class TowerUpdateWriter : ContentTypeWriter<TowerUpdateData>
    {
        /// <summary>
        /// The four writes are the whole format of an upgrade level, so the reader must take two
        /// ints, a float and an int, in this order.
        /// </summary>
        protected override void Write(ContentWriter output, TowerUpdateData value)
        {
            output.Write(value.DamageMin);
            output.Write(value.DamageMax);
            output.Write(value.DelayFire);
            output.Write(value.Range);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "TowerDefense.TowerUpdate, TowerDefense";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "TowerDefense.TowerUpdateContentReader, TowerDefense";
        }
    }

    /// <summary>
    /// Writes a tower in the order TowerContentReader (Tower.cs) reads it.
    /// </summary>
    [ContentTypeWriter]
    public class TowerWriter : ContentTypeWriter<TowerData>
    {
        /// <summary>
        /// The order of these writes is the file format: moving, adding or removing one shifts
        /// every later field, so any change must be mirrored in TowerContentReader.
        /// </summary>
        protected override void Write(ContentWriter output, TowerData value)
        {
            output.Write(value.Name);
            output.Write(value.Description);
            output.Write(value.GroundTarget);
            output.Write(value.AirTarget);
            output.Write(value.Range);
            output.Write(value.Price);
            output.Write(value.MultiFactor);
            // Written as a single packed value.
            output.Write(value.Color);
            // Goes through WriteObject, not inline, so the list writer handles the count and each
            // level's bytes come from TowerUpdateWriter.
            output.WriteObject(value.TowerUpdates);
            output.Write(value.PrimaryTextureName);
            output.Write(value.OverlayTextureName);
        }

        /// <summary>
        /// Type and assembly are named as strings, so renaming either in the game means changing
        /// these to match.
        /// </summary>
        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "TowerDefense.Tower, TowerDefense";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "TowerDefense.TowerContentReader, TowerDefense";
        }
    }

    #endregion
}
