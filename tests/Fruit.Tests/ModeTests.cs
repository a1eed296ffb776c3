/*
 * Plays each game mode end to end. The menus are walked with keys as a user would walk them, and
 * private fields of the gameplay screen are then read or set by reflection to reach the players
 * and the clock, so that a win, a new level or a run-out clock happens within a few frames.
 * WithFullGame turns the simulated trial off around a test body. The game, its save data and the
 * managers are shared static state, so some tests put back the values they change.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Fruit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Fruit.Tests.GameHarness;

namespace Fruit.Tests
{
    /// <summary>
    /// The game modes, entered through the menus; the players are reached inside the gameplay
    /// screens to make things happen quickly.
    /// </summary>
    public class ModeTests
    {
        /// <summary>
        /// Searches the runtime type and then each base type, since reflection on a derived type
        /// does not return private fields declared in its base classes; throws
        /// MissingFieldException when no class in the chain declares the name.
        /// </summary>
        private static T Field<T>(object screen, string name)
        {
            for (Type type = screen.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(screen);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Looks only on the screen's own runtime type, so the field must be declared on that exact
        /// class.
        /// </summary>
        private static void SetField(object screen, string name, object value)
        {
            screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(screen, value);
        }

        /// <summary>
        /// Waits out the end music, then presses Enter to go on.
        /// </summary>
        private static void FinishWithEnter(GameScreen screen)
        {
            // Waits for the endMusic cue to exist first, since the loop below reads IsPlaying on
            // it.
            FramesUntil(() => Field<Microsoft.Xna.Framework.Audio.Cue>(screen, "endMusic") != null);
            // At most 300 rounds of a 10 ms sleep and one frame, about three seconds of wall time;
            // Enter is pressed afterwards whether or not the music has stopped.
            for (int i = 0; i < 300 && Field<Microsoft.Xna.Framework.Audio.Cue>(screen, "endMusic").IsPlaying; i++)
            {
                System.Threading.Thread.Sleep(10);
                Frames(1);
            }
            Press(Keys.Enter);
        }

        private static void WithFullGame(Action action)
        {
            // The finally puts trial mode back even when the action throws, so other tests still
            // start in trial.
            Guide.SimulateTrialMode = false;
            try { action(); }
            finally { Guide.SimulateTrialMode = true; }
        }

        [Fact]
        public void SaveDataRoundTripsThroughTheStorageUnderTheGamertag()
        {
            Run(() =>
            {
                StartAtMainMenu();
                FruitGame.SaveData.MaxMarathonLevel = 7;
                FruitGame.SaveData.MusicVolume = 0.5f;

                // Saves with level 7 and music at 0.5, then changes the level in memory, so the
                // load has to bring 7 back from the file.
                FruitGame.SaveGame();
                FruitGame.SaveData.MaxMarathonLevel = 1;
                FruitGame.LoadGame(PlayerIndex.One);

                // The file is expected under XDG_DATA_HOME, in a FruitAttack folder, named after
                // the main user's gamertag.
                string file = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "FruitAttack",
                                           UserManager.MainUser.Gamertag + ".sav");
                Assert.True(File.Exists(file));
                Assert.Equal(7, FruitGame.SaveData.MaxMarathonLevel);
                // Loading also applies the saved music volume to the audio engine.
                Assert.Equal(0.5f, AudioTests.CategoryVolume("Music"));

                // Put back in both places so later tests start at full music volume.
                FruitGame.SaveData.MusicVolume = 1f;
                AudioManager.SetMusicVolume(1f);
            });
        }

        [Fact]
        public void MarathonRaisesTheHighestLevelAndTheTrialLeavesAtLevelTen()
        {
            Run(() =>
            {
                StartAtMainMenu();
                FruitGame.SaveData.MaxMarathonLevel = 9;

                // 1 Player, Marathon, start at the highest level reached
                Navigate(Keys.Enter, Keys.Enter,
                     Keys.Enter);
                OnePlayerGameplayScreen screen = Play<OnePlayerGameplayScreen>();
                Player player = Field<Player>(screen, "player1");
                // The marathon starts at the highest level reached.
                Assert.Equal(9, player.Level);

                // Scoring exactly the fruit still needed, at combo 1, takes the player from 9 to
                // 10, where the trial ends the game.
                player.IncreaseScore(player.FruitNeededForNextLevel, 1);
                FramesUntil(() => Top() is NagScreen);

                // The new highest level is saved. The stack holds the background, the main menu
                // and then the one-player menu, so index 2 is that menu.
                Assert.Equal(10, FruitGame.SaveData.MaxMarathonLevel);
                Assert.IsType<OnePlayerMenuScreen>(Screens.GetScreens()[2]);
            });
        }

        [Fact]
        public void TimeAttackSavesANewHiScoreForItsDifficultyAndBlinksIt()
        {
            Run(() =>
            {
                StartAtMainMenu();
                // Index 1 holds the Medium hi-score, the difficulty picked by the single Right
                // below.
                FruitGame.SaveData.TimedGameHiScores[1] = 100;

                // 1 Player, Time Attack, Medium
                Navigate(Keys.Enter, Keys.Down,
                     Keys.Enter, Keys.Right,
                     Keys.Enter);
                OnePlayerGameplayScreen screen = Play<OnePlayerGameplayScreen>();
                Player player = Field<Player>(screen, "player1");
                FramesUntil(() => player.Grid.State == GridState.Falling);

                player.IncreaseScore(3, 1);
                // Cutting the clock to 0.1 seconds ends the timed game within a few frames.
                SetField(screen, "timeRemaining", TimeSpan.FromSeconds(0.1));
                FramesUntil(() => player.HasGameEnded());

                // The player's score is stored as the Medium hi-score, the player counts as the
                // winner, and the hi-score display blinks.
                Assert.Equal(player.Score, FruitGame.SaveData.TimedGameHiScores[1]);
                Assert.True(player.HasWon);
                Assert.True(Field<HiScoreUIElement>(screen, "hiScoreUI").Blink);
            });
        }

        [Fact]
        public void AWonQuestShowsItsCompletionAndSavesItsPoints()
        {
            Run(() =>
            {
                StartAtMainMenu();
                // Clearing the save data leaves this quest's result as the only one, so the total
                // below must equal it.
                FruitGame.SaveData.ClearData();

                // 1 Player, Quest Mode; the trial opens the third quest: 10,000 points in 3 minutes
                Navigate(Keys.Enter, Keys.Down,
                     Keys.Down, Keys.Enter);
                Assert.IsType<QuestScreen>(Top());
                Navigate(Keys.Enter);
                Assert.IsType<QuestScreen>(Top());
                Navigate(Keys.Right, Keys.Right,
                     Keys.Enter);
                OnePlayerGameplayScreen screen = Play<OnePlayerGameplayScreen>();

                // 200 fruit at the quest's level 5
                Field<Player>(screen, "player1").IncreaseScore(200, 1);
                FinishWithEnter(screen);
                FramesUntil(() => Top() is QuestCompletedScreen);

                // Index 2 is the third quest.
                Assert.True(FruitGame.SaveData.QuestPointsResults[2] > 0);
                Assert.Equal(FruitGame.SaveData.QuestPointsResults[2], FruitGame.SaveData.TotalQuestPoints);
                Assert.Equal(0, FruitGame.SaveData.CurrentQuestIndex);
            });
        }

        [Fact]
        public void AQuestStartedAgainHasItsWholeTimeAgain()
        {
            Run(() => WithFullGame(() =>
            {
                StartAtMainMenu();

                // No Cycle Challenge, part 1 (3 minutes) and the first Expert Challenge (level 32,
                // with a bonus for each of 480 seconds not used)
                foreach (int index in new[] { 8, 12 })
                {
                    // a first attempt runs ten minutes, then the quest is started again
                    QuestManager.StartQuest(Screens, index);
                    Player player = Field<Player>(Play<OnePlayerGameplayScreen>(), "player1");
                    // The GameTime's elapsed time is ten minutes, so this single update runs the
                    // quest clock past both time limits.
                    QuestManager.GetQuestByIndex(index).Update(GameHarness.Game, player,
                        new GameTime(TimeSpan.Zero, TimeSpan.FromMinutes(10)));
                    // Starting the quest again must reset its clock, or no unused seconds would be
                    // left for the score below.
                    QuestManager.StartQuest(Screens, index);
                    Play<OnePlayerGameplayScreen>();
                }

                // The fresh three-minute attempt has not run out, so its progress stays below 100.
                Assert.True(QuestManager.GetQuestByIndex(8).Progress < 100);
                // 100 a level, and 25 a second for all but the few seconds of the second attempt
                Assert.InRange(QuestManager.GetQuestByIndex(12).GetScore(), 100 * 32 + 470 * 25,
                               100 * 32 + 480 * 25);
            }));
        }

        [Fact]
        public void BeatingTheNewestComputerInABestOfThreeUnlocksTheNextVersion()
        {
            Run(() => WithFullGame(() =>
            {
                StartAtMainMenu();
                FruitGame.SaveData.MaxAIVersion = 2;

                // 1 Player, Battle Vs. Computer, the newest version
                Navigate(Keys.Enter, Keys.Up,
                     Keys.Enter, Keys.Enter);

                // Up from the first entry of the one-player menu wraps to its last, Battle Vs.
                // Computer. Two won rounds decide a best of three, so the loop plays two.
                for (int round = 1; round <= 2; round++)
                {
                    TwoPlayerGameplayScreen screen = Play<TwoPlayerGameplayScreen>();
                    Player computer = Field<Player>(screen, "player2");
                    Assert.False(computer.IsHuman);
                    FramesUntil(() => computer.Grid.State == GridState.Falling);

                    // the computer's stack reaches its ceiling
                    computer.Grid[0, 0] = FruitTypes.Banana;
                    // A fruit in row 0, the ceiling row, ends the computer's game and gives player
                    // one the round.
                    FramesUntil(() => computer.HasGameEnded());

                    Assert.True(Field<Player>(screen, "player1").HasWon);
                    Assert.Equal(round, WinManager.Player1WinCount);
                    FinishWithEnter(screen);
                    // Waits until the round's screen and any loading screen are gone.
                    FramesUntil(() => Top() != screen && !(Top() is LoadingScreen));
                }

                Assert.True(WinManager.HasPlayer1Won);
                // The second win ends the match and unlocks the version after 2.
                Assert.Equal(3, FruitGame.SaveData.MaxAIVersion);
                Assert.IsType<ComputerBattleMenuScreen>(Top());
            }));
        }

        [Fact]
        public void AnAttackHitsTheOpponentAndWearsOff()
        {
            Run(() =>
            {
                StartAtMainMenu();

                // 1 Player, Battle Vs. Computer: the trial plays version 5
                Navigate(Keys.Enter, Keys.Up, Keys.Enter, Keys.Enter);
                TwoPlayerGameplayScreen screen = Play<TwoPlayerGameplayScreen>();
                Player player = Field<Player>(screen, "player1");
                Player computer = Field<Player>(screen, "player2");
                FramesUntil(() => computer.Grid.State == GridState.Falling);

                // Space attacks with the first attack earned
                player.Attacks.AddLast(AttackTypes.NoCycle);
                // One Space sends the first queued attack and removes it from the list.
                Press(Keys.Space);
                Assert.Empty(player.Attacks);
                Assert.True(computer.GetAttackConditionByType(AttackTypes.NoCycle));
                Assert.False(computer.CanCycle);

                // two speed-ups at once raise the level by 10, and it comes down with them
                int level = computer.Level;
                player.Attacks.AddLast(AttackTypes.SpeedUp);
                player.Attacks.AddLast(AttackTypes.SpeedUp);
                // With one Space each, the two speed-ups lift the computer's level by 10 in all.
                Press(Keys.Space);
                Press(Keys.Space);
                Assert.Equal(level + 10, computer.Level);

                // they last 15 seconds
                Frames(15 * 60);
                // 900 frames are 15 seconds at 60 a second; by then both attacks have worn off,
                // cycling is back and the level has come down.
                Assert.False(computer.IsUnderAttack);
                Assert.True(computer.CanCycle);
                Assert.True(computer.Level < level + 10);
            });
        }

        [Fact]
        public void TimedVersusIsWonOnScoreWhenTheClockRunsOut()
        {
            Run(() => WithFullGame(() =>
            {
                StartAtMainMenu();
                // player two joins from the third pad
                UserManager.SecondaryUser = new User("Player Two", PlayerIndex.Three);

                // 2 Players, Timed Versus, start with the shortest time
                Navigate(Keys.Down, Keys.Enter);
                Assert.IsType<TwoPlayerMenuScreen>(Top());
                // Down and Enter pick Timed Versus; Down then reaches the time, and four Lefts
                // bring it to its shortest, one minute.
                Navigate(Keys.Down, Keys.Enter,
                     Keys.Down, Keys.Left,
                     Keys.Left, Keys.Left,
                     Keys.Left, Keys.Enter);
                TwoPlayerGameplayScreen screen = Play<TwoPlayerGameplayScreen>();
                Assert.Equal(TimeSpan.FromMinutes(1), Field<TimeSpan>(screen, "timeLimit"));

                Player one = Field<Player>(screen, "player1");
                Player two = Field<Player>(screen, "player2");
                Assert.True(two.IsHuman);
                FramesUntil(() => one.Grid.State == GridState.Falling);
                // a clear of fewer than the 20 fruit a level needs leaves the level where it was
                int level = two.Level;
                two.IncreaseScore(3, 1);
                Assert.Equal(level, two.Level);
                // Player two has scored and player one has not, so player two wins on score when
                // the 0.1 seconds run out.
                SetField(screen, "timeRemaining", TimeSpan.FromSeconds(0.1));
                FramesUntil(() => one.HasGameEnded());
                Frames(1);

                Assert.True(two.HasWon);
                Assert.False(one.HasWon);
                Assert.True(WinManager.HasPlayer2Won);
                // Cleared so that later tests run with no second user.
                UserManager.SecondaryUser = null;
            }));
        }
    }
}
