/*
 * Attack effects; the last member, NumAttackTypes, equals the count of the real ones.
 */
namespace Fruit
{
    public enum AttackTypes
    {
        ReverseControls,
        NoCycle,
        SpeedUp,
        ExtraRow,
        NumAttackTypes,
    }
}
