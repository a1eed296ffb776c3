/*
 * Animates a round-number label once: it grows from nothing to full size, holds, fades out, then
 * stops drawing. Update advances a per-call counter and steps through the states, and Draw reads
 * the same counter to compute scale or transparency. Timing is therefore measured in Update calls,
 * not elapsed time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class RoundUIElement
    {
        enum RoundUIElementState { FadingIn, Waiting, FadingOut, Done }

        int currentRoundNumber;
        Vector2 position;
        int age;
        int lifetime;

        RoundUIElementState state;

        public RoundUIElement(int round, Vector2 position)
        {
            this.currentRoundNumber = round;
            this.position = position;
            this.state = RoundUIElementState.FadingIn;
            this.age = 0;
            // Lifetimes are counts of Update calls: 60 to grow, 300 to hold and 60 to fade.
            this.lifetime = 60;
        }


        public void Update(GameTime gameTime)
        {
            if (state != RoundUIElementState.Done)
            {
                age++;

                if (age >= lifetime)
                {
                    if (state == RoundUIElementState.FadingIn)
                    {
                        state = RoundUIElementState.Waiting;
                        lifetime = 300;
                    }
                    else if (state == RoundUIElementState.Waiting)
                    {
                        state = RoundUIElementState.FadingOut;
                        lifetime = 60;
                    }
                    else if (state == RoundUIElementState.FadingOut)
                    {
                        state = RoundUIElementState.Done;
                        lifetime = 0;
                    }

                    // The counter restarts on every state change so that each phase measures only
                    // its own length.
                    age = 0;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (state != RoundUIElementState.Done)
            {
                float scale = 1.0f;
                Color color = Color.White;

                if (state == RoundUIElementState.FadingIn)
                {
                    // Halfway through the grow phase, at age 30 of 60, the label is drawn at scale
                    // 0.5.
                    scale = (float)age / lifetime;

                    if (scale > 1.0f)
                    {
                        scale = 1.0f;
                    }
                }
                else if (state == RoundUIElementState.FadingOut)
                {
                    // Alpha falls from 255 to 0, so at age 15 of 60 it is 255 × 0.75, about 191.
                    color = Color.FromNonPremultiplied(255, 255, 255, (byte)(255.0f * (1.0f - (float)age / lifetime)));
                }

                // Round numbers start at 1, so round 1 uses the first label texture.
                Texture2D label = Textures.RoundLabelTextures[currentRoundNumber - 1];

                // Centering the origin makes position the label's center, so scaling grows the
                // label outward from that point.
                Vector2 origin = new Vector2(label.Width / 2, label.Height / 2);

                spriteBatch.Draw(label,
                                 this.position,
                                 null,
                                 color,
                                 0.0f,
                                 origin,
                                 scale,
                                 SpriteEffects.None,
                                 0);
            }
        }
    }
}
