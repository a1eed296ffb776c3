/*
 * Defines the apple-collecting quest. The base class's Update adds to totalElapsed and sets
 * progress from apples collected out of 30, for example 15 apples gives 50; this class supplies
 * the target, the starting game and the time-based score.
 */
namespace Fruit
{
    public class CollectApplesQuest : CollectFruitQuest
    {
        public override string Name
        {
            get { return "Apple of my Eye"; }
        }


        public override string Description
        {
            // The 30 in this text repeats NumberOfFruitToCollect, so change both together.
            get { return "Collect 30 apples as fast as you can."; }
        }

        public override FruitTypes FruitTypeToCollect
        {
            get { return FruitTypes.Apple; }
        }

        public override int NumberOfFruitToCollect
        {
            get { return 30; }
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest,
                                                                           5,
                                                                           GameDifficulty.Easy);
            // Clears the elapsed time so that replaying the same instance is scored only on the
            // new run.
            this.totalElapsed = System.TimeSpan.Zero;
            LoadingScreen.Load(screenManager, true, gameplay);
        }

        public override long GetScore()
        {
            // the score is based on the time the user spent to complete the challenge
            int timeBonus = 180 - (int)this.totalElapsed.TotalSeconds;
            if (timeBonus < 0)
                timeBonus = 0;
            // Example: finishing in 100 s gives 1000 + 10 * 80 = 1800; at 180 s or more the score
            // is 1000.
            return 1000 + 10 * timeBonus;
        }
    }
}
