/*
 * Tests that a Timeline runs only events that have started, in list order, and passes each one the
 * time since its own start. The shaders draw into the frame that the constructor hands out.
 */
using System;
using System.Collections.Generic;
using Tidbit;
using Xunit;

namespace Tidbit.Tests
{
    public class TimelineTests
    {
        /// <summary>
        /// Logs each Progress call as name@seconds and stamps the name's first letter into every
        /// cell, so the last event to run is the one left visible.
        /// </summary>
        private class Recorder : Shader
        {
            private readonly List<string> log;
            private readonly string name;

            public Recorder(List<string> log, string name)
            {
                this.log = log;
                this.name = name;
            }

            public override Frame Progress(Frame frame, TimeSpan time)
            {
                log.Add(name + "@" + time.TotalSeconds);
                return frame;
            }

            public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
            {
                pixel.Character = name[0];
                return pixel;
            }
        }

        [Fact]
        public void ActiveEventsRunInListOrderWithTimeSinceTheirOwnStart()
        {
            var log = new List<string>();
            // The expected length of 40 matches the largest second argument.
            var events = new List<Event>
            {
                new Event(0, 10, new Recorder(log, "a")),
                new Event(2, 5, new Recorder(log, "b")),
                new Event(6, 40, new Recorder(log, "c")),
            };
            Frame frame;
            var timeline = new Timeline(4, 3, events, out frame);

            // At 3 s, c has not started at 6 s, so only a and b run, with 3 - 0 = 3 and 3 - 2 = 1
            // seconds.
            timeline.RunActiveEvents(TimeSpan.FromSeconds(3));

            Assert.Equal(new[] { "a@3", "b@1" }, log);
            // Cell (3,2) is the bottom-right of the 4 by 3 frame, and b ran after a, so its letter
            // overwrote a's.
            Assert.Equal('b', frame[3, 2].Character);
            Assert.Equal(TimeSpan.FromSeconds(40), timeline.GetLength());
        }
    }
}
