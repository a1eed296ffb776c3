using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
	/// <summary>
	/// Shows a high score.
	/// </summary>
	public class HiScoreUIElement
	{
		private GameDifficulty difficulty;
		private long lastScore;
		private string scoreString;
		private Vector2 position;

		private bool blink;
		private int blinkTime;
		private bool drawBlink = true;

		/// <summary>
		/// Constructs a new hi score element.
		/// </summary>
		/// <param name="difficulty">The difficulty type of the score this element represents.</param>
		/// <param name="position">The position of the element on the screen.</param>
		public HiScoreUIElement( GameDifficulty difficulty, Vector2 position )
		{
			this.difficulty = difficulty;
			// Caches the score so Update can spot a change in the saved high score.
			lastScore = FruitGame.SaveData.TimedGameHiScores[(int)difficulty];
			this.position = position;

			UpdateScoreString();
		}

		public void Update( GameTime gameTime )
		{
			// Rebuilds the text when the saved score changes. lastScore is never refreshed, so
			// after the first change this runs every frame.
			if ( FruitGame.SaveData.TimedGameHiScores[(int)difficulty] != lastScore )
			{
				UpdateScoreString();
			}

			if ( blink )
			{
				blinkTime++;
				// Toggles visibility every 60 update calls.
				if ( blinkTime >= 60 )
				{
					blinkTime = 0;
					drawBlink = !drawBlink;
				}
			}
		}

		private void UpdateScoreString()
		{
			scoreString = Fonts.FormatScoreString(FruitGame.SaveData.TimedGameHiScores[(int)difficulty]);
		}

		public void Draw( SpriteBatch spriteBatch )
		{
			spriteBatch.Draw(Textures.HiScoreBackgroundTexture, position, Color.White);

			if ( drawBlink )
			{
				Vector2 scoreSize = Fonts.ScoreFont.MeasureString(scoreString);
				// Right-aligns the score so its right edge sits 235 pixels from the element's left
				// edge.
				spriteBatch.DrawString(Fonts.ScoreFont, scoreString, new Vector2(position.X + ( 235 - scoreSize.X ), position.Y + 40), Color.Gold);
			}
		}

		/// <summary>
		/// Gets or sets whether the score should blink to simulate a new hi score.
		/// </summary>
		public bool Blink
		{
			get { return blink; }
			// Switching blinking on or off starts with the score shown.
			set { blink = value; drawBlink = true; }
		}
	}
}
