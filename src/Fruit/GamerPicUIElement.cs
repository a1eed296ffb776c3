/*
 * Shows a player's picture next to their grid and floats short text messages above it. A human
 * shows the given texture, left of the grid for the first player and right of it otherwise. The
 * computer shows an animated four-frame sprite on the right, which speeds up when its grid is in
 * trouble. SetTextMessage starts a message; Update ages it and moves it up each call, and
 * DrawMessages fades it out as it ages.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Fruit
{
    public class GamerPicUIElement
    {
        private Player player;

        private Texture2D gamerPic;
        private string message;

        private Vector2 picPosition;
        private Vector2 messagePosition;
        private int messageAge;

        private bool messageCompleted = true;

        private AnimatedSprite computerSprite;

        public GamerPicUIElement(Player player, Texture2D gamerPic)
        {
            this.player = player;
            this.gamerPic = gamerPic;

            if (player.IsHuman == true)
            {
                float x;
                // The first player's picture sits 84 px left of the grid (64 plus a 20 px gap).
                // The other is placed 260 px right of the grid's X.
                if (player.IsFirstPlayer)
                    x = player.Grid.Position.X - 64 - 20;
                else
                    x = player.Grid.Position.X + 240 + 20;
                // The bottom edge sits on the grid's floor, 520 px below its top. For a grid at
                // (100, 50), the first-player picture lands at (16, 506).
                picPosition = new Vector2(x, (player.Grid.Position.Y + FruitGrid.GridHeight * FruitGrid.FruitHeight) - 64);
            }
            else
            {
                picPosition = new Vector2(player.Grid.Position.X + 240 + 20, (player.Grid.Position.Y + FruitGrid.GridHeight * FruitGrid.FruitHeight) - 64);

                // Only the computer gets a sprite, so computerSprite stays null for humans. Update
                // checks for that null, and Draw reaches the sprite only in the non-human branch.
                computerSprite = new AnimatedSprite(Textures.ComputerGamerPic, 64, 64, 1000, true);
                computerSprite.AddSequence("Default", new int[] { 0, 1, 2, 3 });
            }
        }

        public void Update(GameTime gameTime)
        {
            if (messageCompleted == false)
            {
                // Age counts down from 120 by one per call and the text rises 0.5 px per call, so
                // a full message drifts 60 px upward.
                this.messageAge -= 1;
                this.messagePosition.Y -= 0.5f;

                if (messageAge <= 0)
                {
                    messageAge = 0;
                    messageCompleted = true;
                }
            }

            if (computerSprite != null)
            {
                // When the grid's CeilingPosition is 6 or more, the delay falls from 1000 to 250,
                // making the animation four times faster.
                if (player.Grid.CeilingPosition >= 6)
                {
                    computerSprite.Delay = 250;
                }
                else
                {
                    computerSprite.Delay = 1000;
                }

                computerSprite.Update(gameTime);
            }
        }

        public void SetTextMessage(string message)
        {
            this.message = message;
            this.messageAge = 120;
            this.messageCompleted = false;
            // The message starts 32 px right of the picture's left edge and 5 px above its top.
            // DrawCenteredText then centers the text on that point.
            this.messagePosition = new Vector2(picPosition.X + 32, picPosition.Y - 5);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (player.IsHuman == true)
            {
                if (gamerPic != null)
                {
                    spriteBatch.Draw(gamerPic, picPosition, Color.White);
                }
            }
            else
            {
                computerSprite.Draw(spriteBatch, picPosition, Color.White);
            }
        }

        public void DrawMessages(SpriteBatch spriteBatch)
        {
            if (messageCompleted == false)
            {
                // Alpha scales with remaining age. At 120 it is 255; at 60 it is 127 (127.5,
                // truncated by the byte cast); near 0 the text is almost invisible.
                Color color = Color.FromNonPremultiplied(255, 255, 255, (byte)(this.messageAge / 120f * 255));
                Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, this.message, this.messagePosition, color, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
            }
        }
    }
}
