/*
 * Injects two rows of random fruit into the opponent's grid as a one-time attack. AttackManager
 * runs DoAttack only while the grid is Falling, and because IsOneTimeUse is true it drops the
 * attack on its next Update without calling UndoAttack.
 */
using Microsoft.Xna.Framework;

namespace Fruit
{
    public class ExtraRowAttack : Attack
    {
        public ExtraRowAttack( Player opponent )
			: base( opponent )
        {}

        public override void DoAttack()
        {
            // One fruit per grid column.
            FruitTypes[] row = new FruitTypes[FruitGrid.GridWidth];
            FruitTypes[] row2 = new FruitTypes[FruitGrid.GridWidth];
            
			//Get a random row for each row - make sure that no two horizontal
            //fruits are the same (just to stave off some potential combo messes)
            for (int i = 0; i < FruitGrid.GridWidth; i++)
            {
                // Both rows get column i before the loop moves right, so each row[index - 1] check
                // sees a fruit that has already been chosen.
                AddRandomFruitToRow(row, i);
                AddRandomFruitToRow(row2, i);
            }

			opponent.Grid.InjectRow( 12, row );
            opponent.Grid.InjectRow( 12, row2 );

            if (opponent.ControlColumn != null)
            {
                Vector2 position = opponent.ControlColumn.Position;
                opponent.ControlColumn.Position = new Vector2( position.X, position.Y - 80 );
            }
        }

        private void AddRandomFruitToRow( FruitTypes[] row, int index )
        {
            FruitTypes fruitType;
            // Rerolls until the fruit differs from its left neighbour. Index 0 takes the first
            // roll, and only the left neighbour is checked.
            do
            {
                fruitType = RandomColumnFactory.GetRandomFruitType(opponent);
            } while (index != 0 && fruitType == row[index - 1]);

            row[index] = fruitType;
        }

        public override bool IsOneTimeUse
        {
            get { return true; }
        }

        public override string Name
        {
            get { return "Extra Rows!"; }
        }

        public override AttackTypes AttackType
        {
            get { return AttackTypes.ExtraRow; }
        }

        public override bool CanAttack
        {
            get { return opponent.Grid.State == GridState.Falling; }
        }
    }
}
