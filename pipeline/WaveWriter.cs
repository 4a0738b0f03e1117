#region Using Statements
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TowerDefense.Pipeline
{
    /// <summary>
    /// Build-time form of TowerDefense.Wave: which creep (level and index in that level's list),
    /// how long the wave lasts, and how its groups are released.
    /// </summary>
    public class WaveData
    {
        public int CreepLevel;
        public int CreepIdentifiant;
        public float WaveInterval;
        public int NumberByGroup;
        public int NumberOfGroup;
        public float GroupInterval;
    }

    /// <summary>
    /// Writes a wave in the order WaveContentReader reads it.
    /// </summary>
    [ContentTypeWriter]
    public class WaveWriter : ContentTypeWriter<WaveData>
    {
        protected override void Write(ContentWriter output, WaveData value)
        {
            output.Write(value.CreepLevel);
            output.Write(value.CreepIdentifiant);
            output.Write(value.WaveInterval);
            output.Write(value.NumberByGroup);
            output.Write(value.NumberOfGroup);
            output.Write(value.GroupInterval);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "TowerDefense.Wave, TowerDefense";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "TowerDefense.WaveContentReader, TowerDefense";
        }
    }
}
