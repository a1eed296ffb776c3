/*
 * Draws a player's score and, when the score changes, starts a rising delta label from a fixed
 * pool of three. Update compares the player's score with the last seen value, hands the difference
 * to the first finished delta, refreshes the cached score text, then advances every active delta.
 * Draw renders the text and the active deltas.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class ScoreUIElement
    {
        private const int MaxDeltas = 3;

        private Player player;

        /// <summary>
        /// Set through the Position property. Deltas copy it when they start, so moving it later
        /// does not move labels already running.
        /// </summary>
        private Vector2 position;

        private long lastScore;

        private string scoreDisplay;

        private ScoreDelta[] deltas = new ScoreDelta[MaxDeltas];

        public ScoreUIElement(Player player)
        {
            this.player = player;

            lastScore = player.Score;

            UpdateDisplayString();

            for (int i = 0; i < MaxDeltas; ++i)
            {
                deltas[i] = new ScoreDelta();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Textures.ScoreBackgroundTexture, position, Color.White);

            Vector2 size = Fonts.ScoreFont.MeasureString(scoreDisplay);

            // The right edge of the score text sits 235 pixels from the panel's left, one fruit
            // height down.
            spriteBatch.DrawString(
                Fonts.ScoreFont,
                scoreDisplay,
                new Vector2(position.X + 235 - size.X, position.Y + FruitGrid.FruitHeight),
                Color.Gold);

            for (int i = 0; i < MaxDeltas; ++i)
            {
                if (!deltas[i].Completed)
                {
                    deltas[i].Draw(spriteBatch);
                }
            }
        }

        private void UpdateDisplayString()
        {
            scoreDisplay = Fonts.FormatScoreString(player.Score);
        }

        public void Update(GameTime gameTime)
        {
            // check for score changes
            if (player.Score != lastScore)
            {
                long delta = player.Score - lastScore;

                // kick off a new delta display
                for (int i = 0; i < MaxDeltas; ++i)
                {
                    // If all three deltas are still running, this change gets no label, though the
                    // score text is still refreshed.
                    if (deltas[i].Completed)
                    {
                        deltas[i].Initialize(delta, position);
                        break;
                    }
                }

                lastScore = player.Score;
                UpdateDisplayString();
            }

            // update available deltas
            for (int i = 0; i < MaxDeltas; ++i)
            {
                if (!deltas[i].Completed)
                {
                    deltas[i].Update(gameTime);
                }
            }
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
            }
        }
    }
}
