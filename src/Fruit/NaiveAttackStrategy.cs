/*
 * Attacks whenever the computer's player is able to attack.
 */
namespace Fruit {
    public class NaiveAttackStrategy : IComputerAIAttackStrategy {
        public bool ShouldAttack(ComputerAI computer) {
            return computer.Player.CanAttack;
        }
    }
}
