using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Fruit
{
	/// <summary>
	/// This screen presents the user with information
	/// about quests and provides a way to start them.
	/// </summary>
	public class QuestScreen : GameScreen
	{
		int viewingQuestIndex;
		
		// Used to determine changes in application track.
		bool isTrialMode;	

		public QuestScreen()
		{
			// Slow down the transition as this screen
			// needs more time to gather the user's attention.
			TransitionOnTime = TimeSpan.FromSeconds(0.5);

			// Opens on the player's current quest.
			viewingQuestIndex = QuestManager.CurrentQuestIndex;
			// Cached so Update can notice a purchase made while this screen is open.
			isTrialMode = FruitGame.IsTrialMode;

			this.ControllerUIHelper.AddBackUIElement( );
			this.ControllerUIHelper.RegisterUIElement( "Start Quest", Buttons.A );

			UpdateControllerUI( );
		}

		void UpdateControllerUI( )
		{
			if ( IsViewingQuestLocked )
			{
				// Index 1 is the A-button element registered after the back element.
				ControllerUIHelper[1].Text = "Unlock Full Game";
			}
			else if ( QuestManager.GetQuestPointsResult( viewingQuestIndex ) != 0 )
			{
				ControllerUIHelper[1].Text = "Replay Quest";
			}
			else
			{
				ControllerUIHelper[1].Text = "Start Quest";
			}
		}

		/// <summary>
		/// Checks for an application track change.
		/// </summary>
		public override void Update( GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen )
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// Only the change from trial to full is handled; once the purchase is seen, the labels
			// are refreshed once.
			if ( !FruitGame.IsTrialMode && isTrialMode )
			{
				// if we were trail mode, and now we're not, we need
				// to do some update
				isTrialMode = false;
				UpdateControllerUI( );
			}
		}

		public override void HandleInput( InputState input )
		{
			// Start the quest in the viewing quest
			if ( input.MenuSelect )
			{
				if ( !IsViewingQuestLocked )
				{
					// Plays a sound and starts the quest
					AudioManager.PlayCue( AudioCues.MenuSelect );
					QuestManager.StartQuest( ScreenManager, viewingQuestIndex );
				}
				else
				{
					// A locked quest opens the purchase offer instead of starting.
					FruitGame.ShowMarketplaceOffer();
				}
			}
			else if ( input.MenuLeft || input.IsNewButtonPress( Buttons.LeftShoulder ) )
			{
				// Move into the previous quest
				if ( viewingQuestIndex > 0 )
				{
					viewingQuestIndex--;
					AudioManager.PlayCue( AudioCues.MenuMove );
					UpdateControllerUI( );
				}
			}
			else if ( input.MenuRight || input.IsNewButtonPress( Buttons.RightShoulder ) )
			{
				// Move the the next quest
				if ( viewingQuestIndex < QuestManager.QuestCount - 1 )
				{
					viewingQuestIndex++;
					AudioManager.PlayCue( AudioCues.MenuMove );
					UpdateControllerUI();
				}
			}
			else if(input.MenuCancel)
			{
				// Exits the quest screen (plays a sound)
				AudioManager.PlayCue( AudioCues.MenuSelect );
				ExitScreen();
			}
		}

		public override void Draw( GameTime gameTime )
		{
			//Don't draw if we're not mostly on this current screen - makes for a smoother
			//transition.
			if ( TransitionPosition != 0f )
			{
				// Draws nothing while transitioning, so the screen pops in fully rather than
				// fading.
				return;
			}

			Quest quest = ViewingQuest;
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

			// Start drawing
			spriteBatch.Begin();

			// Draw string that shows the name of the screen.
			Vector2 screenNameTextPosition = new Vector2( 200, 75 );
			Fonts.DrawCenteredText( spriteBatch, Fonts.MenuFont, "Quest Mode", screenNameTextPosition, Color.White, 0, Vector2.Zero, 1.25f, SpriteEffects.None, 0 );

			// Draw the quest information string in the center of the screen.
			Vector2 viewPortTextPosition = new Vector2( 
				( FruitGame.Device.Viewport.Width / 2 ), 
				( FruitGame.Device.Viewport.Height / 2 ) );

			Fonts.DrawCenteredText( spriteBatch, Fonts.MenuFont, "Objective:", new Vector2(viewPortTextPosition.X, 440 ), Color.Goldenrod  );
			Fonts.DrawCenteredText( spriteBatch, Fonts.MenuFont, quest.Description, new Vector2(viewPortTextPosition.X, 500), Color.White );

			// Draws a string that informs the user of the quest number
			string questText = String.Format( "Quest {0} of {1}:", viewingQuestIndex + 1, QuestManager.QuestCount );
			Fonts.DrawCenteredText( spriteBatch, Fonts.MenuFont, questText, new Vector2( viewPortTextPosition.X, 230 ), Color.Goldenrod );
			Fonts.DrawCenteredText( spriteBatch, Fonts.MenuFont, quest.Name, new Vector2( viewPortTextPosition.X, 265 ), Color.White );

			if ( viewingQuestIndex > 0 )
			{
				// The left arrow appears only when a previous quest exists; it is the cursor
				// texture flipped.
				spriteBatch.Draw( Textures.MenuCursorTexture, new Vector2(220, 230), null, Color.White, 0f, new Vector2(15, 15), 1f, SpriteEffects.FlipHorizontally, 0 );
			}

			if ( viewingQuestIndex < QuestManager.QuestCount - 1 )
			{
				// The right arrow appears only when a following quest exists.
				spriteBatch.Draw( Textures.MenuCursorTexture, new Vector2( 1060, 230 ), null, Color.White, 0f, new Vector2( 15, 15 ), 1f, SpriteEffects.None, 0 );
			}

			int points = QuestManager.GetQuestPointsResult( viewingQuestIndex );

			if ( IsViewingQuestLocked )
			{
				DrawLabelStamp( spriteBatch, Textures.LockedTexture );
			}
			else if ( points != 0 )
			{
				DrawLabelStamp( spriteBatch, Textures.CompletedTexture );
				Fonts.DrawCenteredText( spriteBatch, Fonts.MenuFont, string.Format( "Earned {0} quest points.", Fonts.FormatQuestPointsString( points ) ), new Vector2( viewPortTextPosition.X, 300 ), Color.Goldenrod );
			}

			DrawPlayerStats( spriteBatch );

			if ( IsActive )
			{
				this.ControllerUIHelper.DrawUIElements( spriteBatch );
			}

			// End drawing
			spriteBatch.End();
		}

		private void DrawLabelStamp( SpriteBatch spriteBatch, Texture2D texture )
		{
			Vector2 position = new Vector2( texture.Width / 2, texture.Height / 2 );
			// Rotates the stamp about 135 degrees around its centre at the middle of the viewport,
			// with both flips applied.
			spriteBatch.Draw( texture, new Vector2( ( FruitGame.Device.Viewport.Width / 2 ), ( FruitGame.Device.Viewport.Height / 2 ) ), null, Color.White, 2.35677f, position, 1f, SpriteEffects.FlipVertically | SpriteEffects.FlipHorizontally, 0 );
		}

		private void DrawPlayerStats( SpriteBatch spriteBatch )
		{
			Vector2 position = new Vector2( 200, 115 );
			spriteBatch.Draw( Textures.StatsBackgroundTexture, position, Color.White );

			// Assumes a signed-in main user; a null MainUser would throw here.
			spriteBatch.Draw( UserManager.MainUser.GamerPicture, new Vector2( position.X + 12, position.Y + 10 ), Color.White );
			spriteBatch.DrawString( Fonts.MenuFont, UserManager.MainUser.Gamertag, new Vector2( position.X + 78, position.Y + 10 ), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0 );
			
			string questsText = String.Format( "{0}/{1} Quests Completed", 
				QuestManager.CompletedQuestsCount, QuestManager.QuestCount );
			spriteBatch.DrawString( Fonts.MenuFont, questsText, new Vector2( position.X + 78, position.Y + 26 ), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0 );

			string scoreText = String.Format("{0} points",
				Fonts.FormatQuestPointsString((int)QuestManager.TotalQuestPoints));
			spriteBatch.DrawString( Fonts.MenuFont, scoreText, new Vector2( position.X + 78, position.Y + 41 ), Color.Goldenrod, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0 );
		}

		bool IsViewingCurrentQuest
		{
			get { return viewingQuestIndex == QuestManager.CurrentQuestIndex; }
		}

		bool IsViewingQuestLocked
		{
			get 
			{ 
				// gets the quest state.
				return FruitGame.IsTrialMode && viewingQuestIndex != 2 && viewingQuestIndex != 8; 
			}
		}

		Quest ViewingQuest
		{
			get { return QuestManager.GetQuestByIndex( viewingQuestIndex ); }
		}
	}
}
