using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Fruit
{
	/// <summary>
	/// Shows the controls of the game
	/// </summary>
	public class ControlsScreen : GameScreen
	{
		/// <summary>
		/// Constructs a new controls screen.
		/// </summary>
		public ControlsScreen( )
		{
			// The only element registered here, so the back prompt is all the controller UI shows.
			this.ControllerUIHelper.AddBackUIElement( );
		}

		#region HandleInput method

		/// <summary>
		/// Responds to user input, closing the screen.
		/// </summary>
		public override void HandleInput( InputState input )
		{
			// Either cancel or select closes the screen; there is nothing else to choose.
			if ( input.MenuCancel || input.MenuSelect )
			{
				AudioManager.PlayCue( AudioCues.MenuSelect );
				ExitScreen( );
			}
		}

		#endregion

		#region Draw method


		/// <summary>
		/// Draws the controls screen.
		/// </summary>
		public override void Draw( GameTime gameTime )
		{
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Integer division happens before the float conversion, so an odd width drops the half
            // pixel.
            float screenCenterX = FruitGame.Device.Viewport.Width / 2;
            float screenCenterY = FruitGame.Device.Viewport.Height / 2;

			// start sprite batch
			spriteBatch.Begin( );

			//	ACTUALLY DRAW THE BOX

			Texture2D texture = Textures.ControlsTexture;

			// Centres the texture on the viewport, then moves it 20 pixels down.
			spriteBatch.Draw( texture, new Vector2(screenCenterX - texture.Width / 2, screenCenterY - texture.Height / 2 + 20), Color.White);


			// back arrow
			if ( IsActive )
			{
				// Prompts are hidden while another screen has focus, so only the active screen
				// shows its back arrow.
				this.ControllerUIHelper.DrawUIElements( spriteBatch );
			}

			

			// end the sprite batch
			spriteBatch.End( );
		}

		#endregion
	}
}
