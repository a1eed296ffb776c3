/*
 * Holds the game's shared sprite fonts, along with text helpers for wrapping, centering, drawing
 * with a shadow and formatting numbers. Load must run before any font property is read, because
 * the properties only return the static fields that Load fills. The drawing helpers use a
 * SpriteBatch that the caller has already begun. The short centered overload works out its layer
 * depth from the vertical position, and the shadowed variants draw a black copy one pixel lower
 * before drawing the real text.
 */
using System;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public static class Fonts
    {
        /// <summary>
        /// Fills the static fonts from the content pipeline; until this runs, the font properties
        /// return null.
        /// </summary>
        public static void Load(ContentManager content)
        {
            scoreFont = content.Load<SpriteFont>("Fonts/ScoreFont");
            menuFont = content.Load<SpriteFont>("Fonts/MenuFont");
            controllerFont = content.Load<SpriteFont>("Images/UI/xboxControllerSpriteFont");
        }

        private static SpriteFont scoreFont;
        private static SpriteFont menuFont;
        private static SpriteFont controllerFont;

        /// <summary>
        /// Swaps chosen spaces for newlines so that no line goes past the limit wherever a space
        /// makes that possible. The inner loop steps through space positions from the last break
        /// and keeps the furthest one still inside the limit. For "aaa bbb ccc" with a limit of 5,
        /// the first pass picks index 3 and the second picks index 7, which gives three lines.
        /// </summary>
        public static string BreakTextIntoLines(string text, int maximumCharactersPerLine)
        {
            if (maximumCharactersPerLine <= 0)
            {
                throw new ArgumentOutOfRangeException("maximumCharactersPerLine");
            }
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Text shorter than the limit comes back unchanged. Text exactly at the limit also
            // comes back unchanged, because the loop condition below is false for it.
            if (text.Length < maximumCharactersPerLine)
            {
                return text;
            }

            // Edits go into a copy while positions are searched in the original text. Both keep
            // the same length, because each edit replaces one character with one character.
            StringBuilder builder = new StringBuilder(text);
            int lastPos = 0;
            int lineStart = 0;
            while (text.Length - lineStart > maximumCharactersPerLine)
            {
                int nextPos = 0;
                for (nextPos = lastPos; nextPos >= 0 && nextPos - lineStart < maximumCharactersPerLine; nextPos = text.IndexOf(' ', nextPos + 1))
                {
                    lastPos = nextPos;
                }

                // no space within the line; break at the next one
                if (lastPos <= lineStart)
                {
                    // A single word longer than the limit is broken at the next space after it. If
                    // no space is left, the rest stays as one long line.
                    lastPos = text.IndexOf(' ', lineStart + 1);
                    if (lastPos < 0)
                        break;
                }

                builder.Replace(' ', '\n', lastPos, 1);
                lineStart = lastPos + 1;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Layer depth goes from 1 at the top of a 720-pixel-high layout toward 0 at its bottom; a
        /// y of 360 gives 0.5. This only changes draw order when the batch sorts by depth.
        /// </summary>
        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font, string text,
            Vector2 position, Color color)
        {
            DrawCenteredText(spriteBatch, font, text, position, color, 0.0f, Vector2.Zero, 
                1.0f, SpriteEffects.None, 1.0f - (position.Y / 720));
        }

        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font, string text,
            Vector2 position, Color color,
                float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            if (spriteBatch == null)
            {
                throw new ArgumentNullException("spriteBatch");
            }
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Find out how long this text will be and how to center it at the position given
            Vector2 length = font.MeasureString(text);
            length.X *= scale;
            length.Y *= scale;

            // Moves back by half the scaled size, cut to whole pixels, so the middle of the text
            // lands on the given position.
            Vector2 centeredPosition = new Vector2(position.X - ((int)length.X / 2), position.Y - ((int)length.Y / 2));

            // Draw the text
            spriteBatch.DrawString(font, text, centeredPosition, color, rotation,
                origin, scale, effects, layerDepth);
        }

        public static void DrawStringShadowed(SpriteBatch spriteBatch, SpriteFont font, string text,
            Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            // The black shadow keeps the text's alpha, so it fades in and out together with the
            // text.
            Color shadowColor = new Color((byte)0, (byte)0, (byte)0, color.A);
            spriteBatch.DrawString(font, text, new Vector2(position.X, position.Y + 1), shadowColor, rotation, origin, scale, effects, layerDepth);
            spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        public static void DrawStringShadowed(SpriteBatch spriteBatch, SpriteFont font, string text,
            Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            // A uniform float scale is turned into the same value on both axes.
            DrawStringShadowed(spriteBatch, font, text, position, color, rotation, origin, new Vector2(scale, scale), effects, layerDepth);
        }

        /// <summary>
        /// Pads with zeros to eight digits, so 1234 becomes 00001234; larger scores simply print
        /// longer.
        /// </summary>
        public static string FormatScoreString(long score)
        {
            return score.ToString("00000000");
        }

        /// <summary>
        /// Adds group separators using the current culture, so 12345 becomes 12,345 in an English
        /// culture.
        /// </summary>
        public static string FormatQuestPointsString(int points)
        {
            return string.Format("{0:#,##0}", points);
        }

        public static SpriteFont ScoreFont { get { return scoreFont; } }
        public static SpriteFont MenuFont { get { return menuFont; } }
        public static SpriteFont ControllerFont { get { return controllerFont; } }
    }
}
