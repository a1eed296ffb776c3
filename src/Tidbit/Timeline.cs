using System;
using System.Collections.Generic;

namespace Tidbit
{
    /// <summary>
    /// A shader that is active from Start up to End, in seconds of the timeline.
    /// </summary>
    public class Event
    {
        public Event(double start, double end, IShader shader)
        {
            Start = TimeSpan.FromSeconds(start);
            End = TimeSpan.FromSeconds(end);
            Shader = shader;
        }

        public TimeSpan Start { get; private set; }
        public TimeSpan End { get; private set; }
        public IShader Shader { get; private set; }
    }

    /// <summary>
    /// Runs the events over one frame, which the caller draws.
    /// </summary>
    public class Timeline
    {
        private readonly List<Event> events;
        private readonly Frame frame;

        public Timeline(int width, int height, List<Event> events, out Frame frame)
        {
            this.events = events;
            this.frame = new Frame(width, height);
            frame = this.frame;
        }

        /// <summary>
        /// The end of the last event.
        /// </summary>
        public TimeSpan GetLength()
        {
            TimeSpan length = TimeSpan.Zero;

            foreach (Event e in events)
            {
                if (e.End > length)
                    length = e.End;
            }

            return length;
        }

        /// <summary>
        /// Runs, in list order, every event active at time, each given the time since its own
        /// start, so later events draw over earlier ones.
        /// </summary>
        public void RunActiveEvents(TimeSpan time)
        {
            foreach (Event e in events)
            {
                if (time >= e.Start && time < e.End)
                {
                    e.Shader.Process(frame, time - e.Start);
                }
            }
        }
    }
}
