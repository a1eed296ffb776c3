/*
 * Shows a player's level and level-completion percentage on a background panel. Update rebuilds
 * the two text strings only when it sees those values change, so Draw just measures and draws
 * cached text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class LevelUIElement
    {
        private Player player;
        /// <summary>
        /// These are the last values turned into text, and Update compares against them to spot
        /// changes.
        /// </summary>
        private int lastLevel;
        private int lastPercent;
        private string levelString;
        private string percentString;
        private Vector2 position;

        public LevelUIElement(Player player, Vector2 position)
        {
            this.player = player;
            lastLevel = player.Level;
            lastPercent = player.PercentOfLevelCompleted;

            this.position = position;
            UpdateLevelString();
            UpdatePercentString();
        }

        public void Update(GameTime gameTime)
        {
            if (player.Level != lastLevel)
            {
                UpdateLevelString();
                lastLevel = player.Level;
            }

            if (player.PercentOfLevelCompleted != lastPercent)
            {
                UpdatePercentString();
                lastPercent = player.PercentOfLevelCompleted;
            }
        }

        private void UpdateLevelString()
        {
            // The level always has at least two digits, so level 5 shows as "05".
            levelString = string.Format("{0:00}", player.Level);
        }

        private void UpdatePercentString()
        {
            percentString = string.Format("{0}%", player.PercentOfLevelCompleted);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Textures.LevelBackgroundTexture, position, Color.White);

            // Measured so the level text can be right-aligned, with its right edge 235 pixels from
            // the panel's left.
            Vector2 size = Fonts.ScoreFont.MeasureString(levelString);

            spriteBatch.DrawString(
                Fonts.ScoreFont,
                levelString,
                new Vector2(position.X + 235 - size.X, position.Y + FruitGrid.FruitHeight),
                Color.Gold );

            // The percentage is left-aligned 20 pixels in, on the same line, one fruit height (40
            // pixels) below the panel top.
            spriteBatch.DrawString(
                Fonts.ScoreFont,
                percentString,
                new Vector2( position.X + 20, position.Y + FruitGrid.FruitHeight ),
                Color.Gold );
        }
    }
}
