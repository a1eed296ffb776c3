/*
 * Kinds of taunt message a player can post, such as combo taunts.
 */
namespace Fruit
{
    public enum TauntTypes
    {
        ComboTaunt,
        IntroTaunt,
        BadConditionTaunt,
        AttackTaunt
    }
}
