using System;
using Microsoft.Xna.Framework;

namespace Fruit
{
    /// <summary>
    /// Controls a computer player.
    /// There are two parts to this class:
    /// 
    /// 1. Perception -- used to figure out where the fruit is at.
    /// 
    /// 2. Move -- a move it crafty. A move is composed of tasks, these tasks include
    /// things like moving columns, dropping the column, etc.
    /// </summary>
    public class ComputerAI
    {
        /// <summary>
        /// Versions run from 1 to 10; the tables are read at Version - 1, so version 0 is out of
        /// range.
        /// </summary>
        public const int NumVersions = 10;

        /// <summary>
        /// Recovery time for each version.
        /// </summary>
        private int[] recoveryTimes = new int[] { 
            60,
            55,
            50,
            40,
            35,
            30,
            25,
            20,
            10,
            10,
        };

        /// <summary>
        /// Probability of making a 
        /// move based on mistake.
        /// </summary>
        private int[] mistakeProbabilityTable = new int[] {
            50,
            40,
            30,
            20,
            10,
            7,
            5,
            3,
            2,
            1
        };

        /// <summary>
        /// Probability of making a mistake
        /// while controls are reversed.
        /// </summary>
        private int[] reverseControlsTable = new int[] {
            50,
            50,
            40,
            40,
            30,
            30,
            25,
            25,
            20,
            20
        };

        Player me;
        Column fallingColumn;
        Move currentMove;
        Perception perception;
        int version;
        IComputerAIAttackStrategy attackStrategy;
        bool firstFall;

        public ComputerAI(Player me, int version)
        {
            this.me = me;
            this.version = version;
            perception = new Perception(this);
            attackStrategy = ComputerAttackStrategyFactory.GetStrategy(version);
        }

        public void Update(GameTime gameTime)
        {
            // Check if there is a new column to interact with
            if (fallingColumn != me.ControlColumn)
            {
                if (!firstFall)
                {
                    // announce beginning fight
                    firstFall = true;
                    me.PostTextMessage(TauntTypes.IntroTaunt);
                }

                // Set the stored column equal to the new falling column
                fallingColumn = me.ControlColumn;

                // Process the board to determine how it should move
                perception.Update();

                // Prepare the "file" that defines the computer's move
                currentMove = new Move(this);
                currentMove.AddTask(new MoveToColumnTask(this, perception.BestColumnIndex));

                if (perception.BestCycleCount > 0)
                {
                    currentMove.AddTask(new CycleColumnTask(this, perception.BestCycleCount));
                }

                // No drop task while under NoCycle.
                if (!me.GetAttackConditionByType(AttackTypes.NoCycle))
                {
                    currentMove.AddTask(new DropColumnTask(this));
                }

                bool shouldAttack = attackStrategy.ShouldAttack(this);
                if (shouldAttack)
                {
                    currentMove.AddTask(new AttackTask(this));
                }
            }

            // Let the move update itself
            if (currentMove != null)
            {
                currentMove.Update(gameTime);
            }
        }

        public int GetColumnIndex()
        {
            return (int)(fallingColumn.Position.X - me.Grid.Position.X) / FruitGrid.FruitWidth;
        }

        public int GetRecoveryTime()
        {
            return recoveryTimes[Version - 1];
        }

        public int GetMistakeProbability()
        {
            return mistakeProbabilityTable[Version - 1];
        }

        public int GetReversedControlsMistakeProbability()
        {
            return reverseControlsTable[Version - 1]; 
        }

        public Player Player
        {
            get { return me; }
        }

        /// <summary>
        /// Gets the column that is falling. Should not
        /// be used outside of internal parsing because
        /// Player moves the columns around.
        /// </summary>
        public Column FallingColumn
        {
            get { return fallingColumn; }
        }

        public int Version
        {
            get 
            {
                // if the opponent has increased the speed
                // lower the ai level
                if (me.GetAttackConditionByType(AttackTypes.SpeedUp))
                {
                    // Under SpeedUp the skill drops by 3 from version 4 up, and versions 2 and 3
                    // drop to 1; for example 7 plays as 4.
                    if (version >= 4)
                    {
                        return version - 3;
                    }
                    if (version == 2 || version == 3)
                    {
                        return 1;
                    }
                }

                return version; 
            }
        }
    }
}
