/*
 * Chooses where the computer player's falling column should land and how many times to cycle it.
 * Update copies the player's grid into a private buffer, then for each column tests a cloned
 * falling column in every cycle order that is allowed. Each test marks matches in removeGrid and
 * scores the number of marked cells. From Version 5, a placement whose clears would let the
 * settled fruit form a second match can jump to top priority. If nothing scores or a random
 * mistake is rolled, the column with the deepest empty cell is chosen instead. The results are
 * read back through BestColumnIndex and BestCycleCount.
 */
namespace Fruit
{
    public class Perception
    {
        #region Fields
        /// <summary>
        /// Gives access to the player's grid, the falling column, the AI version and the mistake
        /// rate.
        /// </summary>
        ComputerAI thinker;

        /// <summary>
        /// Working copy of the player's grid; tests write the column into it and then clear those
        /// cells again.
        /// </summary>
        FruitTypes[,] grid = new FruitTypes[FruitGrid.GridHeight, FruitGrid.GridWidth];
        /// <summary>
        /// Cells that CheckMatches marks for clearing; all scoring and combo checks read it, so it
        /// must be reset before each test.
        /// </summary>
        bool[,] removeGrid = new bool[FruitGrid.GridHeight, FruitGrid.GridWidth];

        // the index of the best column position
        private int bestColumnIndex;
        public int BestColumnIndex
        {
            get { return bestColumnIndex; }
        }

        // the number of times the column should be cycled before placing it
        private int bestCycleCount;
        public int BestCycleCount
        {
            get { return bestCycleCount; }
        }
        #endregion

        public Perception(ComputerAI thinker)
        {
            this.thinker = thinker;
        }

        public void Update()
        {
            // Both results start at zero, so column 0 with no cycle is the default when no test
            // scores.
            bestColumnIndex = 0;
            bestCycleCount = 0;

            int row, column;
            FruitTypes fruitType;

            // Takes a snapshot of the live grid, so the tests never change the real grid.
            for (row = 0; row < FruitGrid.GridHeight; row++)
            {
                for (column = 0; column < FruitGrid.GridWidth; column++)
                {
                    fruitType = thinker.Player.Grid[row, column];
                    grid[row, column] = fruitType;
                }
            }

            // test each column placement
            TestResult best = TestResult.Empty;
            for (int index = 0; index < FruitGrid.GridWidth; index++)
            {
                // Each test gets a fresh clone, because the test cycles the column and must not
                // change the real falling column or later tests.
                Column column1 = (Column)thinker.FallingColumn.Clone();

                TestResult result = TestColumnPlacement(column1, index);

                // The comparison is strict, so the leftmost column wins a tie and a zero score
                // never replaces the empty result.
                if (result.Score > best.Score)
                {
                    best = result;
                    bestColumnIndex = index;
                    bestCycleCount = best.Cycles;
                }
            }

            int probability = 0;

            // roll for a deliberate mistake
            if (thinker.Player.CanCycle)
            {
                // Integer division turns the mistake percentage into die sides; for example, 20
                // gives a 5-sided die, and a roll of 1 means a deliberate mistake.
                int sides = 100 / thinker.GetMistakeProbability();

                probability = RandomHelper.ThrowDie(sides);
            }
            
            // Falls back to the deepest column when no placement clears anything, or when a
            // mistake was rolled even though a scoring move exists.
            if (best.Score == 0 || probability == 1)
            {
                int height = 0;

                for (int col = 0; col < FruitGrid.GridWidth; col++)
                {
                    // Scans each column from the bottom row up; the first empty cell lower than
                    // the best so far takes that column.
                    for (int emptyRow = 12; emptyRow >= 0; emptyRow--)
                    {
                        if (grid[emptyRow, col] == FruitTypes.Empty)
                        {
                            // The comparison is strict and height starts at 0, so the leftmost
                            // column wins a tie and a column whose only empty cell is row 0 is
                            // never picked.
                            if (emptyRow > height)
                            {
                                // set the best column to the one closest to the floor
                                // if there is a tie, the leftmost column gets it
                                height = emptyRow;
                                bestColumnIndex = col;	
                                break;
                            }
                        }
                    }
                }

                // if we can cycle the column and it holds two identical fruits
                if (thinker.Version > 1 && thinker.Player.CanCycle && thinker.FallingColumn.HasTwoIdenticalFruit)
                {
                    // check if we can match the two fruits
                    if (thinker.FallingColumn.Fruits[0] == thinker.FallingColumn.Fruits[2])
                    {
                        // The cycle count is chosen by which fruit matches the one in slot 2, so
                        // the matching pair ends up together.
                        bestCycleCount = 2;
                    }
                    else if (thinker.FallingColumn.Fruits[1] == thinker.FallingColumn.Fruits[2])
                    {
                        bestCycleCount = 1;
                    }
                }
            }
        }

        private TestResult TestColumnPlacement(Column column, int columnIndex)
        {
            // A column whose row 2 is filled cannot take a three-fruit column and scores zero.
            if (grid[2, columnIndex] != FruitTypes.Empty)
                return TestResult.Empty;

            // If nothing sits at or below row 3, the column lands on the bottom row, 12.
            int row = 12;

            // find the lowest empty cell in the column
            for (int i = 3; i < FruitGrid.GridHeight; i++)
            {
                if (grid[i, columnIndex] != FruitTypes.Empty)
                {
                    // The column lands just above the first filled cell; for example, fruit at row
                    // 9 puts the bottom fruit at row 8 and the top fruit at row 6.
                    row = i - 1;
                    break;
                }
            }

            int bestCycle = 0;
            int bestScore = 0;

            // Pass i tests the column after i cycles, with Fruits[2] at the landing row and
            // Fruits[0] two rows above it; if cycling is blocked, only pass 0 runs.
            for (int i = 0; i < 3; i++)
            {
                ResetRemoveGrid();

                // don't check all cycles if canCycle == false
                if (i > 0 && !thinker.Player.CanCycle)
                    break;

                // cycle on every pass but the first
                if (i > 0)
                {
                    // Cycles add up across passes, because the same clone is cycled again on each
                    // pass.
                    column.Cycle();
                }

                // place the column in the test grid at the given location
                grid[row, columnIndex] = column.Fruits[2];
                grid[row - 1, columnIndex] = column.Fruits[1];
                grid[row - 2, columnIndex] = column.Fruits[0];

                // check for matches
				CheckMatches(grid);

                // test the score
                int score = ScoreTest();

                // from version 5 on, look for placements that set up a combo
                if (thinker.Version >= 5 && ComboCheck())
                {
                    // The random gate makes a combo more likely as the version rises: 1 in 3 for
                    // versions 5 to 7, 1 in 2 for 8 and 9, and every time from 10 up.
                    bool doIt = true;

                    // don't combo every time - it's too unfair
                    if (thinker.Version == 5 || thinker.Version == 6 || thinker.Version == 7)
                        doIt = RandomHelper.ThrowDie(3) == 1;
                    else if (thinker.Version == 8 || thinker.Version == 9)
                        doIt = RandomHelper.ThrowDie(2) == 1;

                    if (doIt)
                    {
                        // 1000 beats any count of cleared cells, so an accepted combo wins over
                        // ordinary clears in this column and in the compare inside Update.
                        bestScore = 1000;
                        bestCycle = i;
                        thinker.Player.PostTextMessage(TauntTypes.ComboTaunt);
                    }
                }

                // a combo setup that is passed up still scores as a normal clear
                if (score > bestScore)
                // if the test score is greater than the previous test score
                {
                    // Keeps the highest score and its cycle count; strict comparison lets the
                    // earlier pass win a tie.
                    bestScore = score;
                    bestCycle = i;
                }

                // reset the grid for next time
                grid[row, columnIndex] = FruitTypes.Empty;
                // The three test cells are cleared again so the next pass and the next column see
                // the original snapshot.
                grid[row - 1, columnIndex] = FruitTypes.Empty;
                grid[row - 2, columnIndex] = FruitTypes.Empty;
            }

            return new TestResult(bestScore, bestCycle);
        }

        /// <summary>
        /// Marks every straight run of three or more equal non-empty cells in removeGrid: first
        /// rows, then columns, then both diagonals. It only sets marks, so a cell that is in
        /// several runs is counted once.
        /// </summary>
        private void CheckMatches(FruitTypes[,] grid)
        {
            // check horizontal matches
            for (int i = 0; i < FruitGrid.GridHeight; i++)
            {
                // Run-length scan: test holds the current kind, n its length and start its first
                // index.
                FruitTypes test = FruitTypes.Empty;
                int n = 0, start = 0;

                for (int j = 0; j < FruitGrid.GridWidth; j++)
                {
                    FruitTypes type = grid[i, j];

                    if (type != test)
                    {
                        // A run is closed when the kind changes; for example, Apple Apple Apple
                        // Pear marks columns 0 to 2 when Pear is read.
                        if (n >= 3)
                            RemoveHorizontalMatch(i, start, n);

                        test = type;
                        n = 1;
                        start = j;
                    }
                    else if (test != FruitTypes.Empty)
                    {
                        // Empty cells restart the count but never grow it, so gaps never form a
                        // match.
                        n++;
                    }
                }

                // Closes a run that reaches the last column.
                if (n >= 3)
                    RemoveHorizontalMatch(i, start, n);
            }

            // check vertical matches
            for (int i = 0; i < FruitGrid.GridWidth; i++)
            {
                FruitTypes test = FruitTypes.Empty;
                int n = 0, start = 0;

                for (int j = 0; j < FruitGrid.GridHeight; j++)
                {
                    FruitTypes type = grid[j, i];

                    if (type != test)
                    {
                        if (n >= 3)
                            RemoveVerticalMatch(i, start, n);

                        test = type;
                        n = 1;
                        start = j;
                    }
                    else if (test != FruitTypes.Empty)
                    {
                        n++;
                    }
                }

                // Closes a run that reaches the bottom row.
                if (n >= 3)
                    RemoveVerticalMatch(i, start, n);
            }

            // Diagonals are traced from every non-empty cell toward higher rows, once down-right
            // and once down-left.
            for (int i = 0; i < FruitGrid.GridHeight; i++)
            {
                for (int j = 0; j < FruitGrid.GridWidth; j++)
                {
                    FruitTypes fruit = grid[i, j];

                    if (fruit == FruitTypes.Empty)
                        continue;

                    int x = j;
                    int y = i;
                    int length = 1;

                    // test / diagonal
                    while (++x < FruitGrid.GridWidth && ++y < FruitGrid.GridHeight)
                    {
                        // Counts equal cells along the diagonal until a different one or the grid
                        // edge is reached.
                        FruitTypes test = grid[y, x];
                        if (test != fruit)
                        {
                            // A run that ends at a different cell is marked here; it may be marked
                            // again after the loop, which is harmless because marks are only set
                            // true.
                            if (length >= 3)
                                RemoveDiagonalMatch(j, i, length, 1);

                            break;
                        }
                        else if (fruit != FruitTypes.Empty)
                        {
                            length++;
                        }
                    }

                    // check it at the bottom of the while loop
                    if (length >= 3)
                        RemoveDiagonalMatch(j, i, length, 1);

                    // The start cell is reset before the down-left walk.
                    x = j;
                    y = i;
                    length = 1;

                    // test \ diagonal
                    while (--x >= 0 && ++y < FruitGrid.GridHeight)
                    {
                        FruitTypes test = grid[y, x];

                        if (test != fruit)
                        {
                            if (length >= 3)
                                RemoveDiagonalMatch(j, i, length, -1);

                            break;
                        }
                        else if (fruit != FruitTypes.Empty)
                        {
                            length++;
                        }
                    }

                    // check it at the bottom of the while loop
                    if (length >= 3)
                        RemoveDiagonalMatch(j, i, length, -1);
                }
            }
        }

        private void RemoveHorizontalMatch(int lineIndex, int start, int length)
        {
            int end = start + length;
            for (int i = start; i < end; i++)
                removeGrid[lineIndex, i] = true;
        }

        private void RemoveVerticalMatch(int columnIndex, int start, int length)
        {
            int end = start + length;
            for (int i = start; i < end; i++)
                removeGrid[i, columnIndex] = true;
        }

        /// <summary>
        /// Marks length cells, starting at (startY, startX); each step moves one row down and one
        /// column in dir, which is 1 for right and -1 for left.
        /// </summary>
        private void RemoveDiagonalMatch(int startX, int startY, int length, int dir)
        {
            for (int i = 0; i < length; i++)
            {
                removeGrid[startY, startX] = true;

                startX += dir;
                startY++;
            }
        }

        /// <summary>
        /// The score is the number of distinct marked cells; for example, a row of three and a
        /// column of three that share a corner score 5.
        /// </summary>
        private int ScoreTest()
        {
            int ret = 0;

            for (int i = 0; i < FruitGrid.GridHeight; i++)
            {
                for (int j = 0; j < FruitGrid.GridWidth; j++)
                {
                    if (removeGrid[i, j])
                        ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Clears every mark so one test's matches do not carry into the next.
        /// </summary>
        private void ResetRemoveGrid()
        {
            for (int i = 0; i < FruitGrid.GridHeight; i++)
            {
                for (int j = 0; j < FruitGrid.GridWidth; j++)
                {
                    removeGrid[i, j] = false;
                }
            }
        }

        /// <summary>
        /// Simulates one clear and asks whether the settled fruit would match again. It clears the
        /// marked cells in a copy, drops the fruit above them down each column, and runs
        /// CheckMatches on the result. removeGrid is left holding only the second-round marks.
        /// </summary>
        private bool ComboCheck()
        {
            // A new array starts all Empty; copying leaves the working grid unchanged.
            FruitTypes[,] newGrid = new FruitTypes[FruitGrid.GridHeight, FruitGrid.GridWidth];

            for (int i = 0; i < FruitGrid.GridHeight; i++)
            {
                for (int j = 0; j < FruitGrid.GridWidth; j++)
                {
                    newGrid[i, j] = grid[i, j];
                }
            }

            for (int i = 0; i < FruitGrid.GridHeight; i++)
            {
                for (int j = 0; j < FruitGrid.GridWidth; j++)
                {
                    // Each mark is cleared as it is applied, so CheckMatches below marks only the
                    // new matches.
                    if (removeGrid[i, j])
                    {
                        newGrid[i, j] = FruitTypes.Empty;
                        removeGrid[i, j] = false;
                    }
                }
            }

            for (int col = 0; col < FruitGrid.GridWidth; col++)
            {
                // stays -1 in a full column, which has nothing to pack
                int bottom = -1;

                for (int row = 12; row >= 0; row--)
                {
                    // Finds the lowest empty cell in each column; fruit above it are packed down.
                    if (newGrid[row, col] == FruitTypes.Empty)
                    {
                        bottom = row;
                        break;
                    }
                }

                // Packs fruit down from the lowest gap; for example, with row 10 empty and fruit
                // at row 9, that fruit moves to row 10 and the next fruit goes to row 9.
                for (int i = bottom; i >= 0; i--)
                {
                    if (newGrid[i, col] != FruitTypes.Empty)
                    {
                        newGrid[bottom, col] = newGrid[i, col];
                        newGrid[i, col] = FruitTypes.Empty;
                        bottom--;
                    }
                }
            }

            // Shares removeGrid with the main scan, so any mark now comes from the settled grid.
            CheckMatches(newGrid);

            for (int row = 0; row < FruitGrid.GridHeight; row++)
            {
                for (int col = 0; col < FruitGrid.GridWidth; col++)
                {
                    if (removeGrid[row, col])
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A helper class used to assist in perception.
        /// </summary>
        private class TestResult
        {
            /// <summary>
            /// Number of cells cleared, or 1000 for an accepted combo.
            /// </summary>
            public int Score;
            /// <summary>
            /// Number of cycles to apply before dropping.
            /// </summary>
            public int Cycles;

            public TestResult(int score, int cycles)
            {
                this.Score = score;
                this.Cycles = cycles;
            }

            /// <summary>
            /// One shared zero result, used as the starting best and for blocked columns; any
            /// positive score replaces it.
            /// </summary>
            public static TestResult Empty = new TestResult(0, 0);
        }
    }
}
