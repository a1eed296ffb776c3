/*
 * Enters attack mode at three stored attacks or when a ceiling drops far, and leaves it when
 * attacks run out; it attacks only in that mode.
 */
namespace Fruit {
    public class NoMercyAttackStrategy : IComputerAIAttackStrategy {

        private bool inAttackMode;

        public bool ShouldAttack(ComputerAI computer) {
            if ( computer.Player.Attacks.Count == 0 ) {
                inAttackMode = false;
            }
            else if ( computer.Player.Attacks.Count == 3 && !inAttackMode ) {
                inAttackMode = true;
            }
            else if ( computer.Player.Opponent.Grid.CeilingPosition >= 5 ||
                      computer.Player.Grid.CeilingPosition >= 7 ) {
                inAttackMode = true;
            }

            if ( inAttackMode && computer.Player.CanAttack ) {
                return true;
            }

            return false;
        }
    }
}
