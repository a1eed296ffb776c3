/*
 * A full-screen prompt asking a trial player to buy the full game. The NagScreenType given at
 * construction decides which button hints are registered and which buttons HandleInput acts on.
 * EndGame maps X to the marketplace offer, A to quitting and B to closing; MiddleGame maps B to
 * closing and A to the offer. For either type, the screen closes once the game is no longer in
 * trial mode, and it fades in and out over half a second.
 */
using System;

using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class NagScreen : GameScreen
    {
        private NagScreenType type;

        public NagScreen(NagScreenType type)
        {
            this.type = type;

            if (type == NagScreenType.EndGame)
            {
                this.ControllerUIHelper.RegisterUIElement("Unlock Full Game", Buttons.X);
                this.ControllerUIHelper.RegisterUIElement("Continue Trial", Buttons.B);
                this.ControllerUIHelper.RegisterUIElement("Exit", Buttons.A);

            }
            else if (type == NagScreenType.MiddleGame)
            {
                this.ControllerUIHelper.RegisterUIElement("Continue Trial", Buttons.B);
                this.ControllerUIHelper.RegisterUIElement("Unlock Full Game", Buttons.A);
            }

            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            // Each branch acts on at most one button per call; if several are pressed, the
            // earliest check in the chain wins.
            if (type == NagScreenType.EndGame)
            {
                if (input.IsNewButtonPress(Buttons.X))
                {
                    FruitGame.ShowMarketplaceOffer();
                }
                else if (input.IsNewButtonPress(Buttons.A))
                {
                    this.ScreenManager.Game.Exit();
                }
                else if (input.IsNewButtonPress(Buttons.B))
                {
                    ExitScreen();
                }

            }
            else if (type == NagScreenType.MiddleGame)
            {
                if (input.IsNewButtonPress(Buttons.B))
                {
                    ExitScreen();
                }
                else if (input.IsNewButtonPress(Buttons.A))
                {
                    FruitGame.ShowMarketplaceOffer();
                }
            }

            // Checked after the buttons on every input pass, so a completed purchase closes the
            // screen on the next call. Pressing B in that same call reaches ExitScreen twice.
            if (!FruitGame.IsTrialMode)
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            spriteBatch.Draw(Textures.NagScreenTexture, Vector2.Zero, Color.White);

            ControllerUIHelper.DrawUIElements(spriteBatch);

            spriteBatch.End();

            // Darken down any other screens that were drawn before this one.
            if (TransitionPosition > 0)
            {
                // The fade runs only while TransitionPosition is above 0, so once the screen is
                // fully shown, screens drawn before it are no longer darkened.
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }
    }
}
