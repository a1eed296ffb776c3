/*
 * A serializable record of the player's progress and settings, with the starting defaults as
 * initializers. ClearData puts the progress fields back to those defaults.
 */
using System;

namespace Fruit
{
    [Serializable]
    public class GameSaveData
    {
        public int MaxMarathonLevel = 1;

        public GameDifficulty DifficultyPreference = GameDifficulty.Easy;

        public long[] TimedGameHiScores = new long[4];

        public long TotalQuestPoints = 0;
        public int CurrentQuestIndex = 0;

        public int[] QuestPointsResults = new int[QuestManager.QuestCount];

        public float MusicVolume = 1f;
        public float EffectsVolume = 1f;

        public int MaxAIVersion = 1;

        /// <summary>
        /// Resets progress only; MusicVolume and EffectsVolume keep their values. Hi-scores are
        /// zeroed in place, but quest results get a new array sized by QuestManager.QuestCount.
        /// </summary>
        public void ClearData()
        {
            MaxMarathonLevel = 1;
            DifficultyPreference = GameDifficulty.Easy;
            for (int i = 0; i < TimedGameHiScores.Length; i++)
            {
                TimedGameHiScores[i] = 0;
            }
            TotalQuestPoints = 0;
            CurrentQuestIndex = 0;
            QuestPointsResults = new int[QuestManager.QuestCount];
            MaxAIVersion = 1;
        }
    }
}
