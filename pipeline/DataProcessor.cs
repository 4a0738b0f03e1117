#region Using Statements
using Microsoft.Xna.Framework.Content.Pipeline;
#endregion

namespace TowerDefense.Pipeline
{
    /// <summary>
    /// Hands the imported data on unchanged. The data items name this processor so that mgcb,
    /// which rebuilds an item when its processor's assembly changes, rebuilds them whenever
    /// the writers of this assembly change.
    /// </summary>
    [ContentProcessor(DisplayName = "Tower Defense Data")]
    public class DataProcessor : ContentProcessor<object, object>
    {
        public override object Process(object input, ContentProcessorContext context)
        {
            return input;
        }
    }
}
