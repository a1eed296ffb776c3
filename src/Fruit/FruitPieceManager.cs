/*
 * Keeps a fixed pool of 20 flying fruit pieces. StartPiece revives the first dead slot with a
 * random drift and spin. Update moves each live piece one step per call and kills it once it
 * leaves the screen, and Draw renders the live pieces slightly enlarged. All pieces are allocated
 * in the constructor and then reused, so KillAllPieces only clears their flags.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class FruitPieceManager
    {
        /// <summary>
        /// Pool size. When all 20 pieces are alive, StartPiece finds no free slot and the request
        /// is dropped without any signal.
        /// </summary>
        private const int MaxPieces = 20;

        private FruitPiece[] pieces = new FruitPiece[MaxPieces];

        public FruitPieceManager()
        {
            for (int i = 0; i < MaxPieces; i++)
            {
                pieces[i] = new FruitPiece();
            }
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < MaxPieces; i++)
            {
                FruitPiece currentPiece = pieces[i];

                if (currentPiece.IsAlive == true)
                {
                    // Velocity and spin are added once per Update call and are not scaled by
                    // elapsed time.
                    currentPiece.Position += currentPiece.Velocity;
                    currentPiece.Rotation += currentPiece.RotationRate;

                    // A piece dies once it is 40 px below the bottom edge or 40 px past the left
                    // edge. On the right it dies as soon as X reaches the viewport width.
                    if (currentPiece.Position.Y >= (FruitGame.Device.Viewport.Height + 40) ||
                        currentPiece.Position.X < -40 || currentPiece.Position.X >= FruitGame.Device.Viewport.Width)
                        currentPiece.IsAlive = false;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < MaxPieces; i++)
            {
                FruitPiece currentPiece = pieces[i];

                if (currentPiece.IsAlive == true)
                {
                    // The fruit type's integer value indexes Textures.FruitTextures. The origin is
                    // Vector2.Zero, so each piece rotates about its texture's top-left corner.
                    spriteBatch.Draw(Textures.FruitTextures[(int)currentPiece.Type],
                        currentPiece.Position, null, Color.White, currentPiece.Rotation,
                        Vector2.Zero, new Vector2(1.1f, 1.1f), SpriteEffects.None, 0f);
                }
            }
        }


        public void KillAllPieces()
        {
            for (int i = 0; i < MaxPieces; i++)
            {
                pieces[i].IsAlive = false;
            }
        }

        public void StartPiece(Vector2 position, FruitTypes type)
        {
            for (int i = 0; i < MaxPieces; i++)
            {
                FruitPiece currentPiece = pieces[i];

                if (currentPiece.IsAlive == false)
                {
                    currentPiece.IsAlive = true;
                    currentPiece.Position = position;
                    currentPiece.Type = type;
                    // Y is positive (4.5 to 5.5 per update), so in screen coordinates every piece
                    // falls, while X adds a sideways drift of up to 5 either way.
                    currentPiece.Velocity = new Vector2(RandomHelper.RandomBetween(-5f, 5f), RandomHelper.RandomBetween(4.5f, 5.5f));
                    // This is a random angle of up to one full turn, split over 60 updates. For
                    // example, a draw of π gives π/60 rad per update, which is half a turn every
                    // 60 updates.
                    currentPiece.RotationRate = (RandomHelper.RandomBetween(0, MathHelper.TwoPi)) / 60.0f;
                    currentPiece.Rotation = 0;

                    return;
                }
            }
        }
    }

    /// <summary>
    /// A class rather than a struct, so the manager's loops change the pooled piece itself through
    /// the local variable.
    /// </summary>
    public class FruitPiece
    {
        public FruitTypes Type;
        public Vector2 Position;
        public Vector2 Velocity;
        public float Rotation;
        public float RotationRate;
        public bool IsAlive;
    }
}
