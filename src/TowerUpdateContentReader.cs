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
    public class TowerUpdateContentReader : ContentTypeReader<TowerUpdate>
    {
        protected override TowerUpdate Read(ContentReader input, TowerUpdate existingInstance)
        {
            // A new object is always returned and existingInstance is ignored.
            TowerUpdate towerUpdate = new TowerUpdate();

            // The read order must match the order the pipeline writer used for these four values.
            towerUpdate.DamageMin = input.ReadInt32();
            towerUpdate.DamageMax = input.ReadInt32();
            towerUpdate.DelayFire = input.ReadSingle();
            towerUpdate.Range = input.ReadInt32();

            return towerUpdate;
        }
    }
}
