/*
 * Keeps one-shot explosion animations in a list, paired by index with a list of screen positions.
 * StartExplosion appends to both lists, Update advances every animation and drops the finished
 * ones, and Draw renders what is left. AreAllDead lets the caller wait until the list is empty.
 * Initialize must run before StartExplosion, because the frame size is read there.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// Plays Textures.ExplosionTexture, a strip of square frames, once at each cleared cell.
    /// </summary>
    public class ExplosionManager
    {
        // milliseconds each frame is shown
        private const int FrameDelay = 60;

        private int frameSize;
        private List<AnimatedSprite> sprites = new List<AnimatedSprite>();
        private List<Vector2> positions = new List<Vector2>();

        /// <summary>
        /// Needs the textures to be loaded.
        /// </summary>
        public void Initialize()
        {
            // The frames are square, so the strip's height is both the width and the height of
            // each frame.
            frameSize = Textures.ExplosionTexture.Height;
        }

        public void StartExplosion(Vector2 position)
        {
            sprites.Add(new AnimatedSprite(Textures.ExplosionTexture, frameSize, frameSize, FrameDelay, false));
            positions.Add(position);
        }

        public void Update(GameTime gameTime)
        {
            // Walks backwards so that RemoveAt(i) never shifts an entry not yet visited. Both
            // lists lose the same index, which keeps each sprite paired with its position.
            for (int i = sprites.Count - 1; i >= 0; i--)
            {
                sprites[i].Update(gameTime);

                if (sprites[i].AnimationFinished)
                {
                    sprites.RemoveAt(i);
                    positions.RemoveAt(i);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].Draw(spriteBatch, positions[i], Color.White);
            }
        }

        public bool AreAllDead()
        {
            return sprites.Count == 0;
        }
    }
}
