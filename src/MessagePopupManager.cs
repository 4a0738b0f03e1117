using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TowerDefense {
    /// <summary>
    /// Holds the floating messages and removes each one once it reports Finish.
    /// </summary>
    public class MessagePopupManager {
        public Vector2 Position;

        public BatchRemovalCollection<MessagePopup> MessagePopups = new BatchRemovalCollection<MessagePopup>();

        public MessagePopupManager() {
        }
        public void Update(float elapsedTime) {
            // Go through any interface messages and update them
            if (MessagePopups.Count != 0) {
                // Finished popups are queued rather than removed, so the collection is not changed
                // while the loop walks it.
                for (int i = MessagePopups.Count - 1; i >= 0; --i) {
                    MessagePopup popup = MessagePopups[i];
                    popup.Update(elapsedTime);
                    // Mark the popup for removal if it is flagged as finished
                    if (popup.Finish) {
                        MessagePopups.QueuePendingRemoval(popup);
                    }
                }
            }
            // All queued removals are applied together after the loop.
            MessagePopups.ApplyPendingRemovals();
        }

        public void Draw(float elapsedTime, SpriteBatch spriteBatch) {
            foreach (MessagePopup popup in MessagePopups)
                popup.Draw(elapsedTime, spriteBatch);
        }

        /// <summary>
        /// Add a popup message at a certain position
        /// </summary>
        public void AddMessage(string message, Color color, Vector2 position) {

            MessagePopup popup = new MessagePopup(message);
            // The popup is placed 40 px up and left of the given point. For example, (100, 200)
            // becomes (60, 160).
            popup.Position = new Vector2(position.X - 40f, position.Y - 40f);

            popup.Color = color;
            MessagePopups.Add(popup);
        }
    }
}
