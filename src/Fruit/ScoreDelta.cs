/*
 * A floating score-change label that rises one pixel and fades a step each Update for 60 updates.
 * After that it reports itself completed so its owner can reuse it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class ScoreDelta
    {
        private string display;
        private Vector2 size;
        private Vector2 position;
        private int age;
        private bool completed;

        public ScoreDelta()
        {
            // Starts completed so a fresh instance counts as a free slot.
            completed = true;
        }

        public void Initialize(long amount, Vector2 scorePosition)
        {
            age = 60;
            completed = false;

            // The sign is chosen by hand: -150 shows "-150" and 200 shows "+200".
            display = string.Format("{0}{1}",
                                    ( amount > 0 ) ? "+" : "-",
                                    Math.Abs( amount ) );

            size = Fonts.ScoreFont.MeasureString(display);
            // Right-aligned to the same 235-pixel edge as the score, 8 pixels higher.
            position = new Vector2(scorePosition.X + 235 - size.X,
                                   scorePosition.Y + FruitGrid.FruitHeight - 8);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Alpha follows the remaining age: at age 30 it is 127, since 127.5 is truncated.
            byte alpha = (byte)(age / 60f * 255f);

            Color color = Color.FromNonPremultiplied(
                Color.Gold.R, Color.Gold.G, Color.Gold.B, alpha);

            spriteBatch.DrawString(Fonts.ScoreFont, display, position, color);
        }

        public void Update(GameTime gameTime)
        {
            position.Y -= 1;

            if (--age <= 0)
            {
                age = 0;
                completed = true;
            }
        }

        public bool Completed
        {
            get
            {
                return completed;
            }
        }
    }
}
