/*
 * Renders both shaders per pixel from the same original pixel, mixes their colours by a clamped
 * progress value and dithers the mix back into a console pixel, with text from the second shader
 * kept on top. Both shaders must support the per-pixel Process overload.
 */
using System;
using Tidbit;

namespace TidbitTest.Shaders
{
    /// <summary>
    /// Blends from s1 to s2 per pixel as time goes from fadeStart to fadeEnd. The times are
    /// seconds since the start of the event that plays the shader.
    /// </summary>
    internal class FadeInShader : Shader
    {
        private TimeSpan fadeStart, fadeEnd;
        private IShader  s1, s2;

        public FadeInShader(IShader s1, IShader s2, double fadeStart, double fadeEnd)
        {
            this.s1 = s1;
            this.s2 = s2;

            this.fadeStart = TimeSpan.FromSeconds(fadeStart);
            this.fadeEnd = TimeSpan.FromSeconds(fadeEnd);
        }

        public FadeInShader(IShader s2, double fadeStart, double fadeEnd)
        {
            // Starting from an EmptyShader means the fade begins from whatever the frame already
            // holds.
            this.s1 = new EmptyShader();
            this.s2 = s2;

            this.fadeStart = TimeSpan.FromSeconds(fadeStart);
            this.fadeEnd = TimeSpan.FromSeconds(fadeEnd);
        }

        public override Frame Process(Frame frame, TimeSpan time)
        {
            // Fraction of the way from fadeStart to fadeEnd: with 0 and 5 s, time 2 s gives 0.4. A
            // fadeStart later than fadeEnd, as HumpShader uses, makes it fall from 1 at the
            // fadeEnd time to 0 at the fadeStart time.
            var progress = ((time.TotalSeconds - this.fadeStart.TotalSeconds) /
                (this.fadeEnd.TotalSeconds - this.fadeStart.TotalSeconds));

            progress = Math.Min(1, progress);
            progress = Math.Max(0, progress);

            s1.Process(frame.Copy(), time);
            s2.Process(frame.Copy(), time);

            for (var x = 0; x < frame.Width; ++x)
            {
                for (var y = 0; y < frame.Height; ++y)
                {
                    var originalPixel = frame[x, y];

                    var pixel1 = s1.Process(originalPixel, x, y, time);
                    var pixel2 = s2.Process(originalPixel, x, y, time);

                    var color1 = ColorMapping.GetPixelColor(pixel1);
                    var color2 = ColorMapping.GetPixelColor(pixel2);

                    var colorAv = ColorMapping.GetAverage(color1, color2, progress);

                    var result = ColorMapping.GetDitheredPixel(colorAv);

                    // Text from s2 keeps its character and foreground at any progress, so it is
                    // not faded.
                    if (pixel2.IsText())
                    {
                        result.Character = pixel2.Character;
                        result.Foreground = pixel2.Foreground;
                    }

                    frame[x, y] = result;
                }
            }
            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            throw new NotSupportedException();
        }
    }
}
