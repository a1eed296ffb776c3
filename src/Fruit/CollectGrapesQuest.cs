/*
 * Defines the grape-collecting quest. The base class's Update adds to totalElapsed and sets
 * progress from grapes collected out of 100, for example 25 grapes gives 25; this class supplies
 * the target, a level 15 Easy game and the time-based score.
 */
namespace Fruit
{
    public class CollectGrapesQuest : CollectFruitQuest
    {
        public override string Name
        {
            get { return "Sour Grapes"; }
        }


        public override string Description
        {
            // The 100 in this text repeats NumberOfFruitToCollect, so change both together.
            get { return "Collect 100 grapes as fast as you can."; }
        }

        public override FruitTypes FruitTypeToCollect
        {
            get { return FruitTypes.Grapes; }
        }

        public override int NumberOfFruitToCollect
        {
            get { return 100; }
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest,
                                                                           15,
                                                                           GameDifficulty.Easy);
            // Clears the elapsed time so that replaying the same instance is scored only on the
            // new run.
            totalElapsed = System.TimeSpan.Zero;
            LoadingScreen.Load(screenManager, true, gameplay);
        }

        public override long GetScore()
        {
            // the score is based on the time the user spent to complete the challenge
            int timeBonus = 600 - (int)this.totalElapsed.TotalSeconds;
            if (timeBonus < 0)
                timeBonus = 0;
            // Example: finishing in 250 s gives 3000 + 10 * 350 = 6500; at 600 s or more the score
            // is 3000.
            return 3000 + 10 * timeBonus;
        }
    }
}
