/*
 * Shows the points earned by the quest just finished and the new quest-point total, counting both
 * numbers up on screen. The constructor takes the last quest score and starts the total counter at
 * the total minus that score. It then sets a per-update step sized so the count takes about 240
 * updates. Update advances both counters only while the screen is fully transitioned on.
 * HandleInput lets the player leave only after both counters have reached their targets.
 */
namespace Fruit
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public class QuestCompletedScreen : GameScreen
    {
        private Quest quest;
        private long questPointsCount;
        private long totalQuestPointsCount;
        private long questPoints;
        /// <summary>
        /// Amount added to both counters on each update; it is never less than 1.
        /// </summary>
        private long questPointDelta;

        public QuestCompletedScreen(Quest quest)
        {
            this.quest = quest;
            this.questPoints = QuestManager.LastQuestScore;
            // Starts at the total before this quest, so it rises by exactly questPoints.
            this.totalQuestPointsCount = QuestManager.TotalQuestPoints - questPoints;
            // Adds a Continue hint for the A button to the screen's controller hints.
            ControllerUIHelper.RegisterUIElement("Continue", Buttons.A);
            // Example: 12,000 points gives 12000 / 4 / 60 = 50 per update, reaching the score in
            // 240 updates. Scores under 240 divide to 0 and are bumped to 1.
            questPointDelta = (questPoints / 4) / 60;
            if (questPointDelta == 0)
            {
                questPointDelta = 1;
            }
        }

        public override void HandleInput(InputState input)
        {
            // Input is ignored until both counters have finished, so the count-up can't be
            // skipped.
            if (questPointsCount == questPoints && totalQuestPointsCount == QuestManager.TotalQuestPoints)
            {
                if (input.MenuCancel || input.MenuSelect)
                {
                    ExitScreen();
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Counting waits until the screen is fully on, so the count-up starts after the
            // transition.
            if (TransitionPosition == 0)
            {
                if (questPointsCount != questPoints)
                {
                    questPointsCount += questPointDelta;
                    if (questPointsCount >= questPoints)
                    {
                        questPointsCount = questPoints;
                    }
                }

                if (totalQuestPointsCount != QuestManager.TotalQuestPoints)
                {
                    totalQuestPointsCount += questPointDelta;
                    // Clamped so a step larger than the remaining gap doesn't overshoot the live
                    // total.
                    if (totalQuestPointsCount > QuestManager.TotalQuestPoints)
                    {
                        totalQuestPointsCount = QuestManager.TotalQuestPoints;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            float fullCenter = FruitGame.Device.Viewport.Width / 2;

            Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, "Quest Completed!", new Vector2(fullCenter, 160), Color.Goldenrod);
            Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, "Quest Points Received:", new Vector2(fullCenter, 200), Color.White);
            // "#,##0" shows group separators and at least one digit, e.g. 12,000 or 0.
            Fonts.DrawCenteredText(spriteBatch, Fonts.ScoreFont, string.Format("{0:#,##0}", questPointsCount), new Vector2(fullCenter, 235), Color.Goldenrod);
            Fonts.DrawCenteredText(spriteBatch, Fonts.MenuFont, "Total Quest Points:", new Vector2(fullCenter, 300), Color.White);
            Fonts.DrawCenteredText(spriteBatch, Fonts.ScoreFont, string.Format("{0:#,##0}", totalQuestPointsCount), new Vector2(fullCenter, 335), Color.Goldenrod);

            if (IsActive)
            {
                ControllerUIHelper.DrawUIElements(spriteBatch);
            }

            spriteBatch.End();
        }
    }
}
