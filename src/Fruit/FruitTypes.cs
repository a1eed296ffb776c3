/*
 * Cell contents of a grid, with Empty as zero, so new FruitTypes arrays start all Empty.
 */
namespace Fruit
{
    public enum FruitTypes : int
    {
        Empty,
        Apple,
        Orange,
        Grapes,
        Watermelon,
        Banana,
        Pear,
    }
}
