/*
 * Flashes a wheat-coloured fill at the start of every 0.46875 s period and fades it out over the
 * first 0.1 s. Progress snaps lastReset to the latest period boundary and rebuilds the fade shader
 * with start and end reversed, so the fill is strongest at the boundary and gone after duration.
 */
using System;
using System.Drawing;
using Tidbit;

namespace TidbitTest.Shaders
{
    public class HumpShader : Shader
    {
        private FadeInShader fadeShader;
        private TimeSpan lastReset;
        private Color color;
        private double duration = 0.1;
        private double beatrate = 0.46875;

        public HumpShader()
        {
            this.duration = 0.1;
            this.color = Color.Wheat;
            this.fadeShader = new FadeInShader(new FillShader(this.color), duration, 0);
            this.lastReset = TimeSpan.FromSeconds(0);
        }

        public override Frame Progress(Frame frame, TimeSpan time)
        {
            if (time - this.lastReset > TimeSpan.FromSeconds(this.beatrate))
            {
                this.lastReset = TimeSpan.FromSeconds(Math.Floor(time.TotalSeconds / this.beatrate) * this.beatrate);
                this.fadeShader = new FadeInShader(
                    new FillShader(this.color), this.lastReset.TotalSeconds + this.duration, this.lastReset.TotalSeconds);
            }

            return base.Progress(frame, time);
        }

        public override Frame Process(Frame frame, TimeSpan time)
        {
            this.Progress(frame, time);

            // At 1.0 s, 1.0 % 0.46875 = 0.0625 < 0.1, so the fade shader runs with lastReset
            // 0.9375 and progress 0.375.
            if (time.TotalSeconds % this.beatrate < this.duration)
            {
                return this.fadeShader.Process(frame, time);
            }
            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            throw new NotSupportedException();
        }
    }
}
