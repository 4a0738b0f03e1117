using System.Collections.Generic;

namespace TowerDefense
{
    /// <summary>
    /// A list whose removals can be deferred. Items are queued while the list is being enumerated
    /// and removed together afterwards.
    /// </summary>
    public class BatchRemovalCollection<T>
        : List<T>
    {
        /// <summary>
        /// The list of objects to remove
        /// </summary>
        private List<T> pendingRemovals;


        /// <summary>
        /// Initializes a new instance of the BatchRemovalCollection 
        /// class, adding batch remove functionality to the traditional list
        /// </summary>
        public BatchRemovalCollection()
            : base()
        {
            pendingRemovals = new List<T>();
        }


        /// <summary>
        /// Queues an item in our pending removal list
        /// </summary>
        public void QueuePendingRemoval(T item)
        {
            pendingRemovals.Add(item);
        }


        /// <summary>
        /// Removes all objects in our pending removal list
        /// </summary>
        public void ApplyPendingRemovals()
        {
            foreach (T item in pendingRemovals)
            {
                // Remove takes only the first equal entry. Items queued twice remove two entries,
                // and absent items are ignored.
                base.Remove(item);
            }

            // Cleared so the same items are not removed again on the next apply.
            pendingRemovals.Clear();
        }

    }//end of class BatchRemovalCollection<T> : List<T>
}
