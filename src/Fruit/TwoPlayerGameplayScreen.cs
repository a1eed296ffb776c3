/*
 * The constructor builds both players for the mode, makes each the other's opponent and
 * initializes them and ColumnManager. It then chooses score panels and the timed music, or attack
 * panels and the battle music. Update runs only while the game window is active and this screen is
 * active. It advances players and panels, counts down the clock in timed rounds, and calls
 * DoEndRound once either player reports the game ended. After the end music stops, a select press
 * either leaves for the menus, if WinManager reports a match winner, or loads a new screen for the
 * next round.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// One round of a two-player match, against the computer (VersusCom) or a second person
    /// (VersusHuman). A battle round ends when a grid loses; a timed round when the clock runs out,
    /// won by the higher score. WinManager counts the rounds across screens.
    /// </summary>
    public class TwoPlayerGameplayScreen : GameplayScreen
    {
        /// <summary>
        /// level, timeLimit, version and timed are kept so the next round's screen can be built
        /// with the same settings.
        /// </summary>
        int level;
        TimeSpan timeLimit;
        TimeSpan timeRemaining;
        int version;
        bool timed;

        AttackUIElement attackUI1;
        AttackUIElement attackUI2;
        ScoreUIElement scoreUI1;
        ScoreUIElement scoreUI2;
        RoundUIElement roundUI;

        /// <summary>
        /// Set by DoEndRound; it keeps the win count and the music to once per round and gates the
        /// press that continues.
        /// </summary>
        bool endRoundCompleted;
        Cue endMusic;

        public TwoPlayerGameplayScreen(GameMode mode, int level, TimeSpan timeLimit, int version, bool timed)
            : base(mode)
        {
            this.level = level;
            this.timeLimit = timeLimit;
            this.timeRemaining = timeLimit;
            this.version = version;
            this.timed = timed;

            // Against the computer, the second player is built with no user and with the version
            // passed in. Between two people, both players take users from UserManager.
            if (mode == GameMode.VersusCom)
            {
                player1 = new Player(UserManager.MainUser, 2, 1, true);
                player2 = new Player(null, 2, 1, false, version);
            }
            else
            {
                player1 = new Player(UserManager.MainUser, 2, 2, true);
                player2 = new Player(UserManager.SecondaryUser, 2, 2, true);
            }

            // opponents and attacks must be set before Initialize picks the fruit needed per level
            player1.Opponent = player2;
            player2.Opponent = player1;
            // Attacks run only in battle rounds; timed rounds are decided by score.
            player1.AttackEnabled = !timed;
            player2.AttackEnabled = !timed;
            player1.Level = level;
            player2.Level = level;
            player1.Initialize();
            player2.Initialize();

            // ColumnManager is used through its type, so its state is shared and is set up again
            // for these two players each round.
            ColumnManager.NumPlayers = 2;
            ColumnManager.Initialize(player1, player2);

            if (timed)
            {
                scoreUI1 = new ScoreUIElement(player1);
                // Score panels sit 300 pixels left of player one's grid and 300 pixels right of
                // player two's, level with the grid tops.
                scoreUI1.Position = new Vector2(player1.Grid.Position.X - 300, player1.Grid.Position.Y);
                scoreUI2 = new ScoreUIElement(player2);
                scoreUI2.Position = new Vector2(player2.Grid.Position.X + 300, player2.Grid.Position.Y);
                AudioManager.PushMusic(AudioCues.TimedModeMusic);
            }
            else
            {
                attackUI1 = new AttackUIElement(player1);
                attackUI2 = new AttackUIElement(player2);
                AudioManager.PushMusic(AudioCues.BattleMusic);
            }

            roundUI = new RoundUIElement(WinManager.Round, new Vector2(640, 360));

            player1.PostTextMessage("Get Ready!");
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Returning before base.Update also holds screen transitions while the window is
            // inactive.
            if (!ScreenManager.Game.IsActive)
                return;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                player1.Update(gameTime);
                player2.Update(gameTime);
                roundUI.Update(gameTime);

                if (timed)
                {
                    scoreUI1.Update(gameTime);
                    scoreUI2.Update(gameTime);
                }
                else
                {
                    attackUI1.Update(gameTime);
                    attackUI2.Update(gameTime);
                    AttackManager.Update(gameTime);
                }

                if (!player1.HasGameEnded() && !player2.HasGameEnded())
                {
                    // The clock stays still while player one's grid is Starting, so the countdown
                    // begins once play does.
                    if (timed && player1.Grid.State != GridState.Starting)
                    {
                        timeRemaining -= gameTime.ElapsedGameTime;

                        // The clock is clamped at zero so that it shows 00:00. For example, 10 ms
                        // left minus a 16 ms frame gives -6 ms, which becomes zero.
                        if (timeRemaining <= TimeSpan.Zero)
                        {
                            timeRemaining = TimeSpan.Zero;

                            // a tie wins the round for nobody
                            player1.HasWon = player1.Score > player2.Score;
                            player2.HasWon = player2.Score > player1.Score;
                        }
                    }
                }
                else
                {
                    DoEndRound();
                }
            }
        }

        /// <summary>
        /// Counts the round for its winner and plays the end music, once.
        /// </summary>
        private void DoEndRound()
        {
            if (endRoundCompleted)
                return;

            // At most one win is counted per round, and none when neither player has won.
            if (player1.HasWon)
                WinManager.Player1WinCount++;
            else if (player2.HasWon)
                WinManager.Player2WinCount++;

            // The round's music is stopped before the end cue starts.
            AudioManager.StopMusic();

            // against the computer the music is the person's; between two people somebody won
            if (gameMode == GameMode.VersusCom && !player1.HasWon)
                endMusic = AudioManager.GetCue(AudioCues.LoseMusic);
            else
                endMusic = AudioManager.GetCue(AudioCues.WinMusic);

            endMusic.Play();

            endRoundCompleted = true;
        }

        public override void HandleInput(InputState input)
        {
            if (input.PauseGame)
                PauseGameplay();

            // A press counts only after the round has ended and the end music has finished.
            // Presses while the music plays are ignored.
            if (endRoundCompleted && input.MenuSelect && !endMusic.IsPlaying)
            {
                // One of the players has won enough rounds for the match, as reported by
                // WinManager.
                if (WinManager.HasPlayer1Won || WinManager.HasPlayer2Won)
                {
                    ExitToMenu();
                }
                else
                {
                    WinManager.Round++;
                    // The round number goes up before the new screen is built, so its round
                    // display shows the next round.
                    LoadingScreen.Load(ScreenManager, true, new TwoPlayerGameplayScreen(gameMode, level, timeLimit, version, timed));
                }
            }
        }

        protected override void PauseGameplay()
        {
            // The pause menu gets a new set of menu screens to return to on each call.
            ScreenManager.AddScreen(new PauseMenuScreen(MenuScreens()));
        }

        /// <summary>
        /// The menus the match was started from.
        /// </summary>
        private GameScreen[] MenuScreens()
        {
            // A match against the computer returns through the one-player menus to the computer
            // battle menu. A match between two people returns to the two-player menu.
            if (gameMode == GameMode.VersusCom)
                return new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new OnePlayerMenuScreen(), new ComputerBattleMenuScreen() };

            return new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new TwoPlayerMenuScreen() };
        }

        /// <summary>
        /// Ends the match; beating the computer's newest version unlocks the next one.
        /// </summary>
        private void ExitToMenu()
        {
            // The next version unlocks only when player one wins the match against the highest
            // version unlocked so far, and that version is below NumVersions. For example, with
            // MaxAIVersion 2 and NumVersions 3, beating version 2 raises the maximum to 3. Beating
            // version 3 then changes nothing.
            if (gameMode == GameMode.VersusCom && WinManager.HasPlayer1Won &&
                version == FruitGame.SaveData.MaxAIVersion && version < ComputerAI.NumVersions)
            {
                FruitGame.SaveData.MaxAIVersion++;
            }

            List<GameScreen> screens = new List<GameScreen>(MenuScreens());

            // In trial mode a nag screen is added after the menus.
            if (FruitGame.IsTrialMode)
                screens.Add(new NagScreen(NagScreenType.MiddleGame));

            LoadingScreen.Load(ScreenManager, true, screens.ToArray());

            // The save starts after MaxAIVersion has been raised, so it includes any unlock.
            FruitGame.BeginSaveGame();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            DrawBackground(spriteBatch, false);
            DrawBorders(spriteBatch);

            player1.Draw(spriteBatch);
            player2.Draw(spriteBatch);

            if (timed)
            {
                scoreUI1.Draw(spriteBatch);
                scoreUI2.Draw(spriteBatch);
                DrawClock(spriteBatch);
            }
            else
            {
                attackUI1.Draw(spriteBatch);
                attackUI2.Draw(spriteBatch);
            }

            DrawWins(spriteBatch, player1, WinManager.Player1WinCount);
            DrawWins(spriteBatch, player2, WinManager.Player2WinCount);

            roundUI.Draw(spriteBatch);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        private void DrawClock(SpriteBatch spriteBatch)
        {
            Texture2D clock = Textures.ClockBackgroundTexture;
            Vector2 clockPosition = new Vector2((ScreenManager.GraphicsDevice.Viewport.Width - clock.Width) / 2, 600);

            spriteBatch.Draw(clock, clockPosition, Color.White);

            // Hours are dropped. For example, 1 minute 5.4 seconds shows "01:05".
            string timeString = string.Format("{0:00}:{1:00}", timeRemaining.Minutes, timeRemaining.Seconds);
            // Gold while a minute or more remains, red in the last minute.
            Fonts.DrawCenteredText(spriteBatch, Fonts.ScoreFont, timeString,
                new Vector2(clockPosition.X + clock.Width / 2, clockPosition.Y + clock.Height / 2),
                timeRemaining >= TimeSpan.FromSeconds(60) ? Color.Gold : Color.Red);
        }

        /// <summary>
        /// One indicator a round won, in a row under the player's grid.
        /// </summary>
        private void DrawWins(SpriteBatch spriteBatch, Player player, int wins)
        {
            for (int i = 0; i < wins; i++)
            {
                // Each mark sits 50 pixels to the right of the one before, 545 pixels below the
                // grid's top.
                spriteBatch.Draw(Textures.WinIndicatorTexture,
                    new Vector2(player.Grid.Position.X + i * 50, player.Grid.Position.Y + 545), Color.White);
            }
        }
    }
}
