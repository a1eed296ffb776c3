/*
 * Draws a tan-and-cosine colour pattern over the existing frame, sampling it at coordinates
 * multiplied by scale, which Progress enlarges slowly once the time term d passes 50; the frame
 * overload runs every pixel and then calls Progress.
 */
using System;
using System.Linq;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class DandyShader : Shader
    {
        private double speed;
        private double scale = 100;

        public DandyShader(double speed = 1)
        {
            this.speed = speed;
        }

        public override Frame Process(Frame frame, TimeSpan time)
        {
            for (var x = 0; x < frame.Width; ++x)
            {
                for (var y = 0; y < frame.Height; ++y)
                {
                    var result = frame[x, y];
                    result = Process(result, (int)(x * scale), (int)(y * scale), time);
                    frame[x, y] = result;
                }
            }
            frame = Progress(frame, time);

            return frame;
        }

        public override Frame Progress(Frame frame, TimeSpan time)
        {
            var d = Math.Pow(time.TotalSeconds, this.speed) * 2;
            // Scale stays at 100 until d exceeds 50, which with speed 1 is after 25 s, and then
            // grows by a factor on every call, so its growth depends on the frame rate.
            this.scale *= 1 + (Math.Max(50, d) - 50) * 0.0000001;
            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            var d = Math.Pow(time.TotalSeconds, this.speed) * 2;

            double xx = x, yy = y;
            var color = ColorMapping.GetPixelColor(pixel);
            double r = color.R, g = color.G, b = color.B;

                        r += 50;
                        g += 50;
                        b += 50;

                        xx -= (int) (40 * scale);
                        yy += 17 * scale;

            // The red term runs only while d < 90; its last factor is 1 up to d = 70 and then
            // shrinks, to 1 / 11 at d = 80.
            if (d < 90)
                        r += Math.Tan(xx / (yy + 0.1) + d) * Math.Cos(yy) * 100 * (1 / (Math.Max(70, d) - 69));


                        b -= Math.Tan(xx / (yy - 13 * scale + 0.1) + d) * Math.Cos(yy) * 30;
            return ColorMapping.GetDitheredPixel(ColorMapping.SafeFromRgb(r, g, b));
        }
    }
}
