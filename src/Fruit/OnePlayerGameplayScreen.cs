/*
 * Runs a single-player round in Timed, Marathon or Quest mode. The constructor creates the player,
 * sets up the column manager for one player, chooses which side panels show for the mode and
 * starts the music. Each frame, Update advances the player and the visible panels, counts the
 * clock down, records marathon progress, drives the quest, and once the game has ended calls
 * DoEndGame, which plays the win or lose music a single time. HandleInput leaves through
 * ExitToMenu only after that music stops; ExitToMenu picks a screen stack by mode, trial status
 * and win, then starts a save.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class OnePlayerGameplayScreen : GameplayScreen
    {
        #region Fields
        /// <summary>
        /// Counts down only while showTime is set; Timed mode starts it at five minutes, and the
        /// TimeLimit setter overwrites it.
        /// </summary>
        TimeSpan timeRemaining;
        TimeSpan timeLimit;
        GameDifficulty difficulty;

        ScoreUIElement scoreUI;
        LevelUIElement levelUI;
        HiScoreUIElement hiScoreUI;

        /// <summary>
        /// Latches after the first DoEndGame call, so the end music is fetched and played only once
        /// even though Update keeps calling it.
        /// </summary>
        bool endGameCompleted;
        /// <summary>
        /// Timed and Marathon set these flags in the constructor; in Quest mode they stay false
        /// unless set through the properties.
        /// </summary>
        bool showScore;
        bool showLevel;
        bool showTime;
        Quest quest;

        /// <summary>
        /// Stays null until DoEndGame runs; HandleInput reads it to wait for the music to finish.
        /// </summary>
        Cue endMusic;
        #endregion

        #region Construction
        public OnePlayerGameplayScreen(GameMode mode, int startingLevel, GameDifficulty difficulty)
            : base(mode)
        {
            this.difficulty = difficulty;

            // The player must exist and be initialized before ColumnManager.Initialize, which gets
            // null for the second player because only one is playing.
            player1 = new Player(UserManager.MainUser, 1, 1, true);
            player1.Level = startingLevel;
            player1.Initialize();
            ColumnManager.NumPlayers = 1;
            ColumnManager.Initialize(player1, null);

            if (mode == GameMode.Timed)
            {
                timeRemaining = TimeSpan.FromMinutes(5);
                showLevel = false;
                showTime = true;
                showScore = true;
                FruitGame.SetPresence((GamerPresenceMode)35);
            }
            else if (mode == GameMode.Marathon)
            {
                showScore = true;
                showLevel = true;
                showTime = false;
                FruitGame.SetPresence((GamerPresenceMode)37);
            }

            // Marathon music is pushed for every mode; it is stopped in DoEndGame.
            AudioManager.PushMusic(AudioCues.MarathonMusic);

            scoreUI = new ScoreUIElement(player1);
            // Panels sit 260 pixels left of the grid: score at the grid top, level 120 below it,
            // high score 220 below it.
            scoreUI.Position = new Vector2(player1.Grid.Position.X - 260, player1.Grid.Position.Y);

            levelUI = new LevelUIElement(player1, new Vector2(player1.Grid.Position.X - 260, player1.Grid.Position.Y + 120));

            hiScoreUI = new HiScoreUIElement(difficulty, new Vector2(player1.Grid.Position.X - 260, player1.Grid.Position.Y + 220));

            if (gameMode == GameMode.Quest)
            {
                quest = QuestManager.CurrentQuest;
                FruitGame.SetPresence((GamerPresenceMode)14);
            }

            player1.PostTextMessage("Get Ready!");
        }
        #endregion

        #region Update & Draw
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // While the game window is inactive nothing advances, so the clock does not run down.
            if (!ScreenManager.Game.IsActive)
                return;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if(IsActive)
            {
                player1.Update(gameTime);

                if(showScore)
                    scoreUI.Update(gameTime);
                if(showLevel)
                    levelUI.Update(gameTime);
                // The high-score panel is only updated in Timed mode, the only mode that compares
                // against the stored high score.
                if(showTime && gameMode == GameMode.Timed)
                    hiScoreUI.Update(gameTime);

                if (gameMode == GameMode.Marathon)
                {
                    // Keeps the highest marathon level ever reached in the save data.
                    if(player1.Level > FruitGame.SaveData.MaxMarathonLevel)
                        FruitGame.SaveData.MaxMarathonLevel = player1.Level;

                    // Trial builds end a marathon as soon as level 10 is reached.
                    if (FruitGame.IsTrialMode && player1.Level >= 10)
                        ExitToMenu();
                }

                if (!player1.HasGameEnded())
                {
                    // The clock drops even while the grid is Starting, but expiry is checked only
                    // after that state ends.
                    if(showTime)
                        timeRemaining -= gameTime.ElapsedGameTime;

                    if (gameMode == GameMode.Timed && player1.Grid.State != GridState.Starting)
                    {
                        // Clamping to zero keeps the display at 00:00 rather than showing a
                        // negative time.
                        if (timeRemaining <= TimeSpan.Zero)
                        {
                            timeRemaining = TimeSpan.Zero;
                            player1.Grid.EndGame();

                            // Winning a timed game means strictly beating the stored score for
                            // this difficulty; a tie does not count. Example: stored 5000, score
                            // 5200 stores 5200 and sets HasWon, so the win music plays and the
                            // high-score panel blinks.
                            if (player1.Score > FruitGame.SaveData.TimedGameHiScores[(int)difficulty])
                            {
                                FruitGame.SaveData.TimedGameHiScores[(int)difficulty] = player1.Score;
                                player1.HasWon = true;
                                hiScoreUI.Blink = true;
                            }
                        }
                    }
                    else if (gameMode == GameMode.Quest)
                    {
                        QuestManager.Update((FruitGame)ScreenManager.Game, player1, gameTime);
                    }
                }
                else
                {
                    // Called on every frame after the game ends; the endGameCompleted guard keeps
                    // this cheap.
                    DoEndGame();
                }
            }
        }

        private void DoEndGame()
        {
            if (endGameCompleted)
                return;

            // HasWon picks the music; only the timed high-score path and code outside this class
            // set it.
            if (player1.HasWon)
            {
                AudioManager.StopMusic();
                endMusic = AudioManager.GetCue(AudioCues.WinMusic);
            }
            else
            {
                AudioManager.StopMusic();
                endMusic = AudioManager.GetCue(AudioCues.LoseMusic);
            }

            endMusic.Play();

            endGameCompleted = true;
        }

        public override void HandleInput(InputState input)
        {
            if (input.PauseGame)
                PauseGameplay();

            // A menu press only leaves after the game has ended and the end music has stopped
            // playing.
            if (player1.HasGameEnded() && input.MenuSelect && !endMusic.IsPlaying)
            {
                ExitToMenu();
            }
        }

        protected override void PauseGameplay()
        {
            // Adds the pause menu on top of this screen, with a quest flag and a fresh background,
            // main menu and one-player menu screen list.
            ScreenManager.AddScreen(new PauseMenuScreen(gameMode == GameMode.Quest, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new OnePlayerMenuScreen() }));
        }

        private void ExitToMenu()
        {
            // Outside Quest mode the player returns to the one-player menu, and trial builds also
            // get the mid-game nag screen on top.
            if (gameMode != GameMode.Quest)
            {
                GameScreen[] screens = null;

                if (FruitGame.IsTrialMode)
                {
                    screens = new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new OnePlayerMenuScreen(), new NagScreen(NagScreenType.MiddleGame) };
                }
                else
                {
                    screens = new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new OnePlayerMenuScreen() };
                }
                
                LoadingScreen.Load(ScreenManager, true, screens);
            }
            else if (player1.HasWon)
            {
                // A won quest returns to the quest list with the completion screen for this quest
                // stacked on top.
                LoadingScreen.Load(ScreenManager, true, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new OnePlayerMenuScreen(), new QuestScreen(), new QuestCompletedScreen(quest) });
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new OnePlayerMenuScreen(), new QuestScreen() });
            }

            // The save is started after the new screens are queued, so it includes the marathon
            // level or timed high score written in Update.
            FruitGame.BeginSaveGame();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            DrawBackground(spriteBatch, false);

            // The small title is drawn for every mode except VersusCom.
            if(gameMode != GameMode.VersusCom)
            {
                Vector2 position = new Vector2(830, 560);
                spriteBatch.Draw(Textures.SmallTitleTexture, position, Color.White);
            }

            DrawBorders(spriteBatch);
            DrawUI(spriteBatch);

            // The player is drawn after the borders and panels, so the grid sits on top of them.
            player1.Draw(spriteBatch);

            spriteBatch.End();

            // base.Draw runs after End, outside this screen's sprite batch.
            base.Draw(gameTime);
        }

        private void DrawUI(SpriteBatch spriteBatch)
        {
            if (showScore)
                scoreUI.Draw(spriteBatch);

            if(showLevel)
                levelUI.Draw(spriteBatch);

            if(showTime)
            {
                // The time panel uses the same spot as the level panel; Timed mode shows time and
                // Marathon shows level, so they do not overlap there.
                Vector2 timeBackgroundPosition = new Vector2(player1.Grid.Position.X - 260, player1.Grid.Position.Y + 120);

                spriteBatch.Draw(Textures.TimeBackgroundTexture, timeBackgroundPosition, Color.White);

                // Shows whole minutes and seconds, dropping the fraction; for example, 4 minutes
                // 7.6 seconds shows as 04:07.
                string timeString = string.Format("{0:00}:{1:00}", timeRemaining.Minutes, timeRemaining.Seconds);
                Vector2 measureString = Fonts.ScoreFont.MeasureString(timeString);

                // Right-aligns the text so it ends 235 pixels into the panel; it is gold at 60
                // seconds or more and red below that.
                spriteBatch.DrawString(Fonts.ScoreFont, timeString, new Vector2(timeBackgroundPosition.X + 235 - measureString.X, timeBackgroundPosition.Y + 40), timeRemaining >= TimeSpan.FromSeconds(60) ? Color.Gold : Color.Red);

                if(gameMode == GameMode.Timed)
                    hiScoreUI.Draw(spriteBatch);
            }

            if(gameMode == GameMode.Quest)
            {
                // The quest panel sits 250 pixels right of the grid's left edge and 220 below its
                // top.
                Vector2 progressBackgroundPosition = new Vector2(player1.Grid.Position.X + 240 + 10, player1.Grid.Position.Y + 220);

                spriteBatch.Draw(Textures.QuestBackgroundTexture, progressBackgroundPosition, Color.White);

                // Progress can pass 100, so it is capped for display; for example, 130 is shown as
                // 100%.
                int progress = (quest.Progress > 100) ? 100 : quest.Progress;
                Fonts.DrawCenteredText(spriteBatch, Fonts.ScoreFont, string.Format("{0}%", progress), new Vector2(progressBackgroundPosition.X + 120, progressBackgroundPosition.Y + 60), Color.Gold);
            }
        }
        #endregion

        #region Properties
        public TimeSpan TimeLimit
        {
            get { return timeLimit; }
            // Setting a limit also resets the remaining time, so it restarts the countdown.
            set 
            { 
                timeLimit = value;
                timeRemaining = timeLimit;
            }
        }

        public bool ShowScore
        {
            get { return showScore; }
            set { showScore = value; }
        }

        public bool ShowLevel
        {
            get { return showLevel; }
            set { showLevel = value; }
        }

        public bool ShowTime
        {
            get { return showTime; }
            set { showTime = value; }
        }

        #endregion
    }
}
