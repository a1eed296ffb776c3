/*
 * Draws one player's queued attack orbs as a vertical column beside that player's grid and makes
 * the newest orb blink after one is added. Update compares the attack count with the count seen on
 * its previous call to spot a new orb, then starts the blink and fires a particle burst. Draw
 * hides the last orb during the off phases of the blink. The particle system is created here but
 * only initialized on the first Draw, and this element both updates and draws it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class AttackUIElement
    {
        private const int MaxAttackOrbs = 3;
        private Player player;
        private Vector2 position;

        // blink when attack orb is added
        private int lastAttackCount;
        private bool blink;
        private int blinkTime;
        private int totalBlinkTime;
        private bool drawBlink = true;

        // particle system for cool blink effect
        private AttackParticleSystem particleSystem;
        private bool particlesInitialized;



        public AttackUIElement(Player player)
        {
            this.player = player;

            // The first player's column sits 250 pixels right of its grid's origin and the other
            // player's sits 50 pixels left of it, both 355 pixels down.
            if (player.IsFirstPlayer)
            {
                position = new Vector2(player.Grid.Position.X + 250, player.Grid.Position.Y + 355);
            }
            else
            {
                position = new Vector2(player.Grid.Position.X - 50, player.Grid.Position.Y + 355);
            }

            lastAttackCount = player.Attacks.Count;
            particleSystem = new AttackParticleSystem(1);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!particlesInitialized)
            {
                particleSystem.Initialize();
                particlesInitialized = true;
            }

            int count = 0;
            for (var node = player.Attacks.First; node != null; node = node.Next)
            {
                AttackTypes attackType = node.Value;
                Texture2D texture = Textures.AttackOrbTextures[(int) attackType];

                // Blinking affects only the last orb in the list; every other orb is drawn on
                // every call.
                bool shouldDraw = count == player.Attacks.Count - 1 ? (blink ? drawBlink : true) : true;
                if (shouldDraw)
                {
                    spriteBatch.Draw(texture, new Vector2(position.X, position.Y + (count*texture.Height) + 5), Color.White);
                }
                count++;
            }

            particleSystem.Draw(spriteBatch);
        }

        public void Update(GameTime gameTime)
        {
            // blink when an orb is added
            if (player.Attacks.Count > lastAttackCount)
            {
                blink = true;

                // add some cool particles
                int numOrbs = player.Attacks.Count - 1;
                // The burst uses a fixed 40-pixel step per orb rather than the texture height.
                // With three orbs, numOrbs is 2, so the burst lands at position.Y + 100.
                particleSystem.AddParticles(new Vector2(position.X + 20, position.Y + (numOrbs * 40) + 20));
            }
            lastAttackCount = player.Attacks.Count;

            if (blink)
            {
                blinkTime++;
                if (blinkTime >= 30)
                {
                    blinkTime = 0;
                    drawBlink = !drawBlink;
                }
                totalBlinkTime++;
                // The timers count Update calls, not seconds. drawBlink flips on every 30th call,
                // so a 300-call blink flips it 10 times and leaves it true again. A new orb that
                // arrives during a blink does not restart this window.
                if (totalBlinkTime >= 300)
                {
                    blink = false;
                    blinkTime = 0;
                    totalBlinkTime = 0;
                }
            }

            particleSystem.Update(gameTime);
        }
    }
}
