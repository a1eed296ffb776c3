/*
 * Decides each frame whether the computer should attack, firing once when an attack on it begins
 * and again whenever it holds exactly three attacks.
 */
namespace Fruit {
    public class CounterAttackStrategy : IComputerAIAttackStrategy {

        private bool hasBeenAttacked;

        public bool ShouldAttack(ComputerAI computer) {

            // The flag stays set until the attack ends.
            if (!hasBeenAttacked && computer.Player.IsUnderAttack) {
                hasBeenAttacked = true;

                if (computer.Player.CanAttack) {
                    return true;
                }
            }
            else if (!computer.Player.IsUnderAttack) {
                hasBeenAttacked = false;
            }

            if (computer.Player.Attacks.Count == 3) {
                return true;
            }

            return false;
        }
    }
}
