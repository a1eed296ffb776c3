/*
 * Runs the quest sequence from a fixed array of quests whose positions double as indexes into the
 * save data's current quest index and per-quest results. Each frame, Update forwards to the
 * current quest. Once that quest reports completion, it marks the player as the winner, adds any
 * improvement to the total quest points and moves the current index to the first quest with no
 * recorded result. A quest counts as completed when its stored result is non-zero. StartQuest or
 * StartNextQuest must reset and start a quest before its progress means anything.
 */
using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    public static class QuestManager
    {
        #region Quest Constants

        /// <summary>
        /// Each quest's position here is its index in SaveData.QuestPointsResults, so reordering or
        /// inserting entries changes which saved result belongs to which quest.
        /// </summary>
        private static Quest[] quests = new Quest[] {
            new CollectApplesQuest(),
            new MatchDiagonalsQuest(),
            new TimeAttackQuest("In the Nick of Time, part 1", "Get 10,000 points in 3 minutes.", TimeSpan.FromSeconds(180), 10000L, 5),
            new SmokinComboQuest("Zen and the Art of the Combo, part 1", "Get a Smokin' (4x) combo.", 4, 6),
            
            new CollectOrangesQuest(),
            new TimeAttackQuest("In the Nick of Time, part 2", "Get 50,000 points in 7 minutes.", TimeSpan.FromMinutes(7), 50000L, 10),
            new SmokinComboQuest("Zen and the Art of the Combo, part 2", "Get a 5x chain combo.", 5, 7),

            new CollectGrapesQuest(),
            new NoCycleQuest("No Cycle Challenge, part 1", TimeSpan.FromMinutes(3), 15),
            new TimeAttackQuest("In the Nick of Time, part 3", "Get 100,000 points in 10 minutes.", TimeSpan.FromMinutes(10), 100000L, 15),

            new GolfQuest("Tee Time, part 1", TimeSpan.FromMinutes(3), 7000, 18),
            new SmokinComboQuest("Zen and the Art of the Combo, part 3", "Get a 6x chain combo.", 6, 8),

            new BeatLevelQuest(32, 480),
            new NoCycleQuest("No Cycle Challenge, part 2", TimeSpan.FromMinutes(3), 20),
            new GolfQuest("Tee Time, part 2", TimeSpan.FromMinutes(4), 17000, 22),
            new BeatLevelQuest(50, 720),
        };

        #endregion

        #region Methods

        public static void Update(FruitGame game, Player player, GameTime gameTime)
        {
            Quest currentQuest = QuestManager.quests[FruitGame.SaveData.CurrentQuestIndex];

            currentQuest.Update(game, player, gameTime);

            // A quest is won only once progress reaches 100 and the grid is resting between columns (Falling).
            if (currentQuest.Progress >= 100 && player.Grid.State == GridState.Falling)
            {
                player.HasWon = true;

                // Only the gain over the best result so far is added to the total. An old result
                // of 300 and a new score of 500 add 200 to TotalQuestPoints and set LastQuestScore
                // to 200, while a new score of 400 against an old 500 adds nothing and sets
                // LastQuestScore to 0.
                int oldResult = FruitGame.SaveData.QuestPointsResults[FruitGame.SaveData.CurrentQuestIndex];
                int newResult = (int)currentQuest.GetScore();

                // Only update total QP if this is a higher score.
                if (newResult > oldResult)
                {
                    int difference = newResult - oldResult;

                    FruitGame.SaveData.TotalQuestPoints += difference;
                    FruitGame.SaveData.QuestPointsResults[FruitGame.SaveData.CurrentQuestIndex] = newResult;

                    lastQuestScore = difference;
                }
                else
                {
                    lastQuestScore = 0;
                }

                // Go back to the first quest after winning it.
                FruitGame.SaveData.CurrentQuestIndex = 0;

                // Or go to another quest.
                for (int i = 0; i < QuestCount; i++)
                {
                    // The quest just won already has its result stored, so this search picks the
                    // first quest still unfinished. If every result is non-zero, the index stays
                    // at the 0 set just above.
                    if (FruitGame.SaveData.QuestPointsResults[i] == 0)
                    {
                        FruitGame.SaveData.CurrentQuestIndex = i;
                        return;
                    }
                }
            }
        }

        public static void StartNextQuest(ScreenManager mgr)
        {
            int currentQuestIndex = FruitGame.SaveData.CurrentQuestIndex;
            // Progress is reset before Start so that a quest replayed from the same shared
            // instance begins from zero.
            quests[currentQuestIndex].ResetProgress();
            quests[currentQuestIndex].Start(mgr);
        }

        public static void StartQuest(ScreenManager mgr, int questIndex)
        {
            // The chosen index is stored first so that Update and CurrentQuest follow the quest
            // started here.
            FruitGame.SaveData.CurrentQuestIndex = questIndex;
            quests[questIndex].ResetProgress();
            quests[questIndex].Start(mgr);
        }

        public static Quest GetQuestByIndex(int questIndex)
        {
            return quests[questIndex];
        }

        public static int GetQuestPointsResult(int questIndex)
        {
            return FruitGame.SaveData.QuestPointsResults[questIndex];
        }

        public static Quest CurrentQuest
        {
            get
            {
                return quests[FruitGame.SaveData.CurrentQuestIndex];
            }
        }

        public static long TotalQuestPoints
        {
            get
            {
                return FruitGame.SaveData.TotalQuestPoints;
            }
            set
            {
                FruitGame.SaveData.TotalQuestPoints = value;
            }
        }

        public static int CurrentQuestIndex
        {
            get
            {
                return FruitGame.SaveData.CurrentQuestIndex;
            }
            set
            {
                FruitGame.SaveData.CurrentQuestIndex = value;
            }
        }

        public static int LastQuestScore
        {
            get
            {
                return QuestManager.lastQuestScore;
            }
        }

        public static int QuestCount
        {
            get
            {
                return quests.Length;
            }
        }

        public static bool AllQuestsCompleted
        {
            get
            {
                for (int i = 0; i < QuestCount; i++)
                {
                    if (FruitGame.SaveData.QuestPointsResults[i] == 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Counts the quests with a non-zero stored result, which is the same completion test that
        /// AllQuestsCompleted and Update use.
        /// </summary>
        public static int CompletedQuestsCount
        {
            get
            {
                int completed = 0;

                for (int i = 0; i < QuestCount; i++)
                {
                    if (FruitGame.SaveData.QuestPointsResults[i] != 0)
                    {
                        completed++;
                    }
                }

                return completed;
            }
        }

        #endregion

        #region Private methods and data members

        /// <summary>
        /// Set only when Update records a win: it holds the quest points gained by that win, or 0
        /// when the win did not beat the previous result.
        /// </summary>
        private static int lastQuestScore = 0; // Last quest completion score.

        #endregion
    }
}
