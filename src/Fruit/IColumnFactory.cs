/*
 * Builds a new falling column for the given player.
 */
namespace Fruit
{
    public interface IColumnFactory
    {
        Column MakeColumn(Player player);
    }
}
