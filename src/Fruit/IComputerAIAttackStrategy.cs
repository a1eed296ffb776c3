/*
 * Decides, for a given computer player, whether it should attack now.
 */
namespace Fruit
{
    public interface IComputerAIAttackStrategy
    {
        bool ShouldAttack(ComputerAI computer);
    }
}
