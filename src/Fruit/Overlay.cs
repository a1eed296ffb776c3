using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// An animating overlay that appears when a user causes a special event.
    /// </summary>
    public class Overlay
    {
        /// <summary>
        /// Pooled by OverlayManager; a false value marks the slot as free to reuse.
        /// </summary>
        public bool IsAlive;

        public Vector2 Position;

        /// <summary>
        /// Age counts down from Lifetime, in update calls, and is compared with it to work out the
        /// fade.
        /// </summary>
        public int Age;
        public int Lifetime;

        public Texture2D Texture;

        public int Combo;
        public string ComboString;
    }
}
