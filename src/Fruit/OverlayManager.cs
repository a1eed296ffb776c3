/*
 * Shows short-lived combo overlays from a fixed pool of MaxOverlays slots. StartOverlay claims the
 * first slot that is not alive, and the request is ignored while all five are alive. Each Update
 * call ages an alive overlay by one and moves it up, and Draw fades and zooms it using the ratio
 * of Age to Lifetime.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// A class used to display and manage overlays.
    /// </summary>
    public class OverlayManager
    {
        public const int MaxOverlays = 5;

        /// <summary>
        /// The constructor fills every slot, so Update, Draw and StartOverlay never meet a null
        /// entry.
        /// </summary>
        Overlay[] overlays = new Overlay[MaxOverlays];

        public OverlayManager()
        {
            for (int i = 0; i < MaxOverlays; i++)
            {
                Overlay overlay = new Overlay();
                overlays[i] = overlay;
            }
        }

        /// <summary>
        /// Called to update the overlays.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            for ( int i = 0; i < MaxOverlays; i++ )
            {
                Overlay overlay = overlays[i];

                if ( overlay.IsAlive )
                {
                    // Movement and ageing happen once per call rather than per unit of elapsed
                    // time, so the speed follows how often Update runs.
                    overlay.Position.Y -= 0.1f;
                    
                    overlay.Age--;
                    if ( overlay.Age <= 0 )
                    {
                        overlay.IsAlive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the overlays that are alive.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            for ( int i = 0; i < MaxOverlays; i++ )
            {
                Overlay overlay = overlays[i];

                if (overlay.IsAlive)
                {
                    // With Lifetime 60 and Age 30, percent is 0.5, the byte cast truncates 127.5
                    // to 127, and zoom is 1.5. The text grows from 0 toward 3 as the overlay
                    // fades.
                    float percent = (float)overlay.Age / overlay.Lifetime;
                    byte transparency = (byte)(255 * percent);

                    float zoom = 3f * (1f - percent);

                    Color textureColor = Color.FromNonPremultiplied(255, 255, 255, transparency);
                    // The texture is centred on Position. The combo text starts 20 pixels in from
                    // its right edge and uses the same alpha.
                    Vector2 position = new Vector2(overlay.Position.X - overlay.Texture.Width / 2, overlay.Position.Y - overlay.Texture.Height / 2);
                    spriteBatch.Draw(overlay.Texture, position, textureColor);

                    spriteBatch.DrawString(
                        Fonts.MenuFont, 
                        overlay.ComboString,
                        new Vector2(position.X + overlay.Texture.Width - 20, position.Y),
                        Color.FromNonPremultiplied(215, 11, 7, transparency),
                        0,
                        Vector2.Zero,
                        zoom,
                        SpriteEffects.None,
                        0);
                }
            }
        }

        /// <summary>
        /// Starts an overlay.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="lifetime"></param>
        /// <param name="combo"></param>
        public void StartOverlay(Vector2 position, int lifetime, int combo)
        {
            for ( int i = 0; i < MaxOverlays; i++ )
            {
                Overlay overlay = overlays[i];

                if ( !overlay.IsAlive )
                {
                    overlay.IsAlive = true;
                    overlay.Age = lifetime;
                    overlay.Lifetime = lifetime;
                    overlay.Position = position;
                    overlay.Combo = combo;

                    int comboIndex = combo;
                    // Combos above 4 share the last texture, so combos 2, 3 and 4-or-more map to
                    // indices 0, 1 and 2, while ComboString still shows the real count, such as
                    // "7x". The combo is expected to be at least 2.
                    if ( comboIndex > 4 )
                    {
                        comboIndex = 4;
                    }

                    overlay.Texture = Textures.ComboOverlayTextures[comboIndex - 2];
                    overlay.ComboString = String.Format("{0}x", combo);

                    break;
                }
            }
        }
    }
}
