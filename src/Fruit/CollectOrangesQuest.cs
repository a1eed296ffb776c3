/*
 * Defines the orange-collecting quest. The base class's Update adds to totalElapsed and sets
 * progress from oranges collected out of 60, for example 30 oranges gives 50; this class supplies
 * the target, a level 10 Easy game and the time-based score.
 */
namespace Fruit
{
    public class CollectOrangesQuest : CollectFruitQuest
    {
        public override string Name
        {
            get { return "Orange you Glad?"; }
        }


        public override string Description
        {
            // The 60 in this text repeats NumberOfFruitToCollect, so change both together.
            get { return "Collect 60 oranges as fast as you can."; }
        }

        public override FruitTypes FruitTypeToCollect
        {
            get { return FruitTypes.Orange; }
        }

        public override int NumberOfFruitToCollect
        {
            get { return 60; }
        }


        public override void Start(ScreenManager screenManager)
        {
            OnePlayerGameplayScreen gameplay = new OnePlayerGameplayScreen(GameMode.Quest,
                                                                           10,
                                                                           GameDifficulty.Easy);
            // Clears the elapsed time so that replaying the same instance is scored only on the
            // new run.
            this.totalElapsed = System.TimeSpan.Zero;
            LoadingScreen.Load(screenManager, true, gameplay);
        }


        public override long GetScore()
        {
            // the score is based on the time the user spent to complete the challenge
            int timeBonus = 300 - (int)this.totalElapsed.TotalSeconds;
            if (timeBonus < 0)
                timeBonus = 0;
            // Example: finishing in 120 s gives 2000 + 10 * 180 = 3800; at 300 s or more the score
            // is 2000.
            return 2000 + 10 * timeBonus;
        }
    }
}
