/*
 * Runs a queue of AI tasks one at a time, with one Update per frame. Each Update takes the next
 * queued task when none is current, updates it, and drops it once its Completed flag is set. The
 * move completes on the first Update that finds both the queue and the current task empty, which
 * is one frame after its last task.
 */
namespace Fruit
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    public class Move
    {
        private bool completed;
        private ComputerAI thinker;
        private Task currentTask;
        /// <summary>
        /// Tasks wait here in the order added; AddTask may still be called while the move is
        /// running.
        /// </summary>
        private Queue<Task> tasks = new Queue<Task>();

        public Move(ComputerAI thinker)
        {
            this.thinker = thinker;
        }

        public void Update(GameTime gameTime)
        {
            // Once completed, later Updates return here, so tasks added afterwards are never run.
            if (completed)
            {
                // do nothing.
                return;
            }

            if (tasks.Count > 0)
            {
                // we have tasks to do, get one if we don't have one already.
                if (currentTask == null)
                {
                    currentTask = tasks.Dequeue();
                }
            }
            else
            {
                // no tasks to process...
                if (currentTask == null)
                {
                    completed = true;
                }
            }

            if (currentTask != null)
            {
                currentTask.Update(gameTime);
                // The next task is dequeued on the following Update, not this one.
                if (currentTask.Completed)
                {
                    currentTask = null;
                }
            }
        }

        public void AddTask(Task task)
        {
            tasks.Enqueue(task);
        }

        public bool Completed
        {
            get { return completed; }
        }
    }
}
