/*
 * Maps a computer difficulty version to an attack strategy: versions 1–3 get the naive one and 4–7
 * the counter-attacking one.
 */
namespace Fruit {
    public static class ComputerAttackStrategyFactory {
        public static IComputerAIAttackStrategy GetStrategy(int version) {
            IComputerAIAttackStrategy strategy = null;
            if (version >= 1 && version <= 3) {
                strategy = new NaiveAttackStrategy();
            }
            else if (version >= 4 && version <= 7) {
                strategy = new CounterAttackStrategy();
            }
            else {
                // Every other value, including zero and negatives, falls here.
                strategy = new NoMercyAttackStrategy();
            }
            return strategy;
        }
    }
}
