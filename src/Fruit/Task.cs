/*
 * Defines the steps the computer player carries out, which Move runs in order until each one sets
 * Completed. MoveToColumnTask and CycleColumnTask count Updates and act once every recovery
 * period, taken from the thinker when they are built. DropColumnTask and AttackTask act once and
 * finish in the same Update.
 */
using Microsoft.Xna.Framework;

namespace Fruit
{
    public abstract class Task
    {
        protected ComputerAI thinker;
        /// <summary>
        /// Set by the subclass; Move polls it after every Update to know when to start the next
        /// task.
        /// </summary>
        private bool completed;

        public Task(ComputerAI thinker)
        {
            this.thinker = thinker;
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public bool Completed
        {
            get { return completed; }
            set { completed = value; }
        }
    }

    public class MoveToColumnTask : Task
    {
        private int currentTime;
        private int recoveryTime;
        private int columnIndex;

        public MoveToColumnTask(ComputerAI thinker, int columnIndex)
            : base(thinker)
        {
            this.columnIndex = columnIndex;
            // Read once here, so a later change to the recovery time doesn't affect this task.
            recoveryTime = thinker.GetRecoveryTime();
        }

        public override void Update(GameTime gameTime)
        {
            int currentColumn = thinker.GetColumnIndex();
            // Checked before any waiting, so a task whose target is already reached finishes at
            // once without a press.
            if (currentColumn == columnIndex)
            {
                Completed = true;
                return;
            }

            currentTime++;
            if (currentTime >= recoveryTime)
            {
                currentTime = 0;

                // One press per recovery period; e.g. a recovery time of 3 presses on every third
                // Update. Completion is seen on a later Update, once the column index matches.
                ActionType action = currentColumn < columnIndex ? ActionType.MoveRight : ActionType.MoveLeft;
                if (thinker.Player.ReverseControls)
                {
                    // if our controls are reversed, we can still slip up.
                    int mistakeProbability = 100 / thinker.GetReversedControlsMistakeProbability();
                    // When ThrowDie returns 1 the direction is left uncorrected, so the reversed
                    // controls send the column the wrong way.
                    if (RandomHelper.ThrowDie(mistakeProbability) != 1)
                    {
                        // press the opposite direction to make up for the reversed controls.
                        action = action == ActionType.MoveLeft ? ActionType.MoveRight : ActionType.MoveLeft;
                    }
                }

                thinker.Player.DoAction(action);
            }
        }
    }

    public class DropColumnTask : Task
    {
        public DropColumnTask(ComputerAI thinker)
            : base(thinker)
        {
        }

        public override void Update(GameTime gameTime)
        {
            thinker.Player.DoAction(ActionType.MoveDown);
            Completed = true;
        }
    }

    public class CycleColumnTask : Task
    {
        private int currentTime;
        private int currentCount;
        private int recoveryTime;
        private int cycleCount;

        public CycleColumnTask(ComputerAI thinker, int cycleCount)
            : base(thinker)
        {
            this.cycleCount = cycleCount;
            recoveryTime = thinker.GetRecoveryTime();
        }

        public override void Update(GameTime gameTime)
        {
            currentTime++;
            if (currentTime >= recoveryTime)
            {
                currentTime = 0;
                // Checked on a tick before cycling, so completion comes one recovery period after
                // the last cycle. E.g. cycleCount 2 with recovery 3 cycles at Updates 3 and 6 and
                // completes at 9; cycleCount 0 completes at 3 without cycling.
                if (currentCount == cycleCount)
                {
                    Completed = true;
                    return;
                }

                thinker.Player.DoAction(ActionType.Cycle);
                currentCount++;
            }
        }
    }

    public class AttackTask : Task
    {
        public AttackTask(ComputerAI thinker)
            : base(thinker)
        {
        }

        public override void Update(GameTime gameTime)
        {
            thinker.Player.DoAction(ActionType.Attack);
            // Posts the attack taunt in the same Update as the attack.
            thinker.Player.PostTextMessage(TauntTypes.AttackTaunt);
            Completed = true;
        }
    }
}
