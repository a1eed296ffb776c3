/*
 * Simulates particles that spawn near the screen centre, accelerate outward and stick when they
 * reach the edge of a box, then lights each cell by the particles near it. Progress advances every
 * particle by the time since its previous call, adds 20 new ones per second and removes those
 * stuck for 2 s; the per-pixel Process only reads the list. The generator is seeded with 0, so
 * each run spawns the same particles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tidbit;

namespace TidbitTest.Shaders
{
    class KaosShader : Shader
    {
        class Corn
        {
            public double x = 40;
            public double y = 13;
            public double z = 0;

            public double xVel = 0;
            public double yVel = 0;
            public double zVel = 0;

            public double uptime = 0;
            public double stuckTime = 0;
            public bool stuck = false;

            public Corn(System.Random rand)
            {
                // Random.Next excludes its upper bound, so x lands in 20..59 and y in 5..20;
                // NextDouble is below 1, so each velocity is in [-0.5, 0.5).
                x += rand.Next(-20, 20);
                y += rand.Next(-8, 8);

                xVel = rand.NextDouble() % 1 - 0.5;
                yVel = rand.NextDouble() % 1 - 0.5;
                zVel = rand.NextDouble() % 1 - 0.5;
            }
        }

        private int totalAddedCorns = 0;

        private List<Corn> corns = new List<Corn>();

        private System.Random rand = new System.Random(0);


        private readonly int width;
        private readonly int height;
        private readonly int depth;
        
        public KaosShader(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.depth = 20;
        }

        private TimeSpan lastUpdate = TimeSpan.Zero;
        public override Frame Progress(Frame frame, TimeSpan time)
        {
            var renderDelta = (time - lastUpdate);
            lastUpdate = time;
            // Iterates over a copy so corns.Remove below does not break the enumeration; a removed
            // corn still finishes this pass.
            foreach (var corn in corns.ToList())
            {
                corn.uptime += renderDelta.TotalSeconds;

                if (corn.stuck)
                    corn.stuckTime += renderDelta.TotalSeconds;

                if (corn.stuckTime >= 2)
                    corns.Remove(corn);

                if (!corn.stuck)
                {
                    // Velocity is multiplied by 1 + 10 * dt on each update and grows roughly
                    // exponentially: at dt = 0.016 that is 1.16 times per frame.
                    var deltaTime = renderDelta.TotalSeconds * 10;
                    corn.xVel *= (1 + deltaTime);
                    corn.yVel *= (1 + deltaTime);
                    corn.zVel *= (1 + deltaTime);

                    corn.x += deltaTime * corn.xVel;
                    corn.y += deltaTime * corn.yVel;
                    corn.z += deltaTime * corn.zVel;
                }

                // Leaving x 0..width, y 0..height or z -10..40 clamps the corn to that wall and
                // freezes it.
                if (corn.x < 0)
                {
                    corn.x = 0;
                    corn.stuck = true;
                }
                else if (corn.x > width)
                {
                    corn.x = width;
                    corn.stuck = true;
                }

                if (corn.y < 0)
                {
                    corn.y = 0;
                    corn.stuck = true;
                }
                else if (corn.y > height)
                {
                    corn.y = height;
                    corn.stuck = true;
                }

                if (corn.z < -depth / 2)
                {
                    corn.z = -depth / 2;
                    corn.stuck = true;
                }
                else if (corn.z > depth * 2)
                {
                    corn.z = depth * 2;
                    corn.stuck = true;
                }
            }

            // The cast binds before the division, so the count is whole milliseconds / 50, e.g. 24
            // at 1.23 s; totalAddedCorns counts every corn ever added, so removed corns are not
            // replaced.
            var wantedNumOfCorns = (int) time.TotalMilliseconds / 50;

            for (int i = this.totalAddedCorns; i < wantedNumOfCorns; ++i)
            {
                corns.Add(new Corn(rand));
                ++this.totalAddedCorns;
            }

            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            var oldColor = ColorMapping.GetPixelColor (pixel);

            var color = new{
                r = (double)oldColor.R,
                g = (double)oldColor.G,
                b = (double)oldColor.B,
            };

            foreach (var corn in this.corns)
            {
                var dist = (x - corn.x) * (x - corn.x) + (y - corn.y) * (y - corn.y) * 2;
                // Positive only within squared distance z + 25 of the corn, with rows counting
                // double, and zero farther out; z is at least -10, so that limit is at least 15.
                var intensity = ((corn.z + 25) - Math.Min(dist, corn.z + 25));
                // Ramps a new corn in: 0 at uptime 0, 0.5 after 0.01 s.
                intensity *= 1 - (1 / (corn.uptime * 100 + 1));
                intensity *= 1 + corn.stuckTime * (10);

                color = new
                {
                    r = color.r + intensity * (corn.stuckTime) * 50,
                    g = color.g + intensity * 2,
                    b = color.b,
                };

                // This scaling ignores distance, so each stuck corn darkens every cell: stuck for
                // 0.5 s it halves every channel, and past 1 s the factor turns negative.
                color = new{
                    r = color.r * (1 - Math.Min(2, corn.stuckTime)),
                    g = color.g * (1 - Math.Min(2, corn.stuckTime)),
                    b = color.b * (1 - Math.Min(2, corn.stuckTime)),
                };
            }

            return ColorMapping.GetDitheredPixel(ColorMapping.SafeFromRgb(color.r, color.g, color.b));
        }
    }
}
