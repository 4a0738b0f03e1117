namespace TowerDefense
{
    #region Using Statements

    using Microsoft.Xna.Framework.Content;

    #endregion

    /// <summary>
    /// This class will be instantiated by the XNA Framework Content Pipeline
    /// to read the specified data type from binary .xnb format.
    ///
    /// Unlike the other Content Pipeline support classes, this should
    /// be a part of your main game project, and not the Content Pipeline
    /// Extension Library project.
    /// </summary>
    public class WaveContentReader : ContentTypeReader<Wave>
    {
        protected override Wave Read(ContentReader input, Wave existingInstance)
        {
            // The existing instance is ignored, so each read yields a fresh Wave.
            Wave wave = new Wave();

            // Fields are read in the exact order the pipeline writer stored them; reordering or
            // adding a field without matching the writer shifts every later value.
            wave.CreepLevel = input.ReadInt32();
            wave.CreepIdentifiant = input.ReadInt32();
            wave.WaveInterval = input.ReadSingle();
            wave.NumberByGroup = input.ReadInt32();
            wave.NumberOfGroup = input.ReadInt32();
            wave.GroupInterval = input.ReadSingle();

            return wave;
        }
    }
}
