/*
 * SlugFallShader paints a red tan pattern with a cosine band cutting into its left half.
 * BarrelBallShader draws a similar background plus a ball that Progress moves left while falling
 * and bouncing, wraps back to the right, and dims the top rows.
 */
using System;
using System.Linq;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class SlugFallShader : Shader
    {
        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            double g, b;
            x -= 40;
            y -= 28;
            y /= 1;
            x /= 1;
            double a = time.TotalSeconds * 5;
            // V is zero from column 40 rightward (x >= 0), since -10 * (x + 10) <= -100 there and
            // the cosine adds at most 100; at x = -10 it reaches up to 200.
            double V = Math.Max(0, -Math.Cos((a + y) / 10) * 100 - 10 * (x + 10)) * 2;
            // tan has poles, so r can swing far out of range; SafeFromRgb is relied on to bring it
            // back into range.
            double r = Math.Tan(a + (x * y) * 0.01) * 100 + 100 - V;
            g = 0;
            b = 50;
            return ColorMapping.GetDitheredPixel(ColorMapping.SafeFromRgb(r, g, b));
        }
    }

    internal class BarrelBallShader : Shader
    {
        class Ball
        {
            public double x = 80;
            public double y = 110;

            public double xVel = -0.15d;
            public double yVel = 0;
        }

        Ball ball = new Ball();

        TimeSpan lastUpdate = TimeSpan.Zero;
        public override Frame Progress(Frame frame, TimeSpan time)
        {
            var delta = (time - lastUpdate);
            lastUpdate = time;
            ball.yVel += delta.TotalSeconds * 3.23;

            // If the next step would take the ball below row 18 it is sent up at a fixed 1, which
            // is 80 rows per second; starting at y = 110, this repeats on every step until it
            // climbs to 18.
            if (ball.y + (ball.yVel * delta.TotalSeconds * 80) > 18)
            {
                ball.yVel = -1;
            }

            ball.x += (ball.xVel * delta.TotalSeconds * 80);
            ball.y += (ball.yVel * delta.TotalSeconds * 80);

            // Horizontal speed is -0.15 * 80 = -12 columns per second; past column -10 the ball
            // reappears at 90.
            if (ball.x < -10)
                ball.x = 90;

            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            double r, g, b;
            double shiftedX = x - 40;
            double shiftedY = y - 28;
            double a = time.TotalSeconds * 5;
            r = Math.Tan(a + (shiftedX * shiftedY) * 0.01) * 10 + 100;

            g = 0;
            b = 50;

            var dist = (x - ball.x) * (x - ball.x) + (y - ball.y) * (y - ball.y) * 2;

            if (dist < 50)
            {
                r += Math.Sin(y) * (x - 10) * dist * 0.1;
                g += Math.Cos(y) * (x - 10) * dist * 0.07;
                b += Math.Sin(y) * (x - 10) * dist * 0.05;

                r += +20;
                g += +20;
                b += 20;
            }
            else
            {
                if (dist < 60)
                {
                    r = 255;
                    g += 50;
                    b += 50;
                }
            }

            var color = ColorMapping.SafeFromRgb(r, g, b);
            color = ColorMapping.GetClosestColor(color);

            r = color.R;

            // Dims the top rows: row 0 loses 300 red, row 9 loses 30, and rows 10 and below lose
            // none.
            r -= Math.Max(0, (10 - y)) * 30;
            color = ColorMapping.SafeFromRgb(r, color.G, color.B);

            return ColorMapping.GetDitheredPixel(color);
        }
    }
}
