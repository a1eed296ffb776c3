/*
 * Outcome of a column collision test: nothing hit, the floor, or fruit.
 */
namespace Fruit
{
    public enum ColumnCollisionType
    {
        None,
        Floor,
        Fruit,
    }
}
