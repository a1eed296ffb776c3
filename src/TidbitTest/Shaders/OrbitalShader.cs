/*
 * Runs a two-body gravity step per frame and then colours each cell by its closeness to each orb.
 * The orbs are updated one after another, so the second orb is pulled toward the first one's
 * already moved position; base.Process then handles the frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class OrbitalShader : Shader
    {
        class Orb
        {
            public double x = 0;
            public double y = 0;
            public double z = 0;

            public double xVel = 0;
            public double yVel = 0;
            public double zVel = 0;
            public double mass = 0;

            public double size = 5;
        }

        List<Orb> orbs = new List<Orb>();

        public OrbitalShader()
        {
            // The heavy orb sits near the centre and the light one starts at column 20 with a
            // sideways velocity, so it is pulled toward the heavy one.
            orbs.Add(new Orb() { x = 40, y = 12, mass = 100000, size = 30, z = -10});
            orbs.Add(new Orb() { x = 20, y = 12, mass = 1, size = 7, xVel = 0.1, yVel = 0.3 , z = -100});
        }

        private TimeSpan lastUpdate = TimeSpan.Zero;
        public override Frame Process(Frame frame, TimeSpan time)
        {
            var delta = (time - lastUpdate);
            lastUpdate = time;

            var deltaTime = delta.TotalSeconds * 20;

            foreach (var o1 in this.orbs)
            {
                foreach (var o2 in this.orbs.Where(o => o != o1))
                {
                    // Gravitational Law: F = G * m1 * m2 / d2
                    var distance = (o1.x - o2.x) * (o1.x - o2.x) + (o1.y - o2.y)*(o1.y - o2.y)*2;

                    var dX = o2.x - o1.x;
                    var dY = o2.y - o1.y;
                    
                    // The direction uses the plain length, while distance above weights rows
                    // double and is already squared, so dividing by distance * distance follows
                    // its inverse square.
                    var k = Math.Sqrt(dX * dX + dY * dY);
                    var nX = dX / k;
                    var nY = dY / k;
                    
                    // Max(0, m2 - 1) makes a mass-1 orb exert no force, so the light orb never
                    // moves the heavy one.
                    var force = 0.0099403 * o1.mass * Math.Max(0, o2.mass - 1) / (distance * distance);
                    var xFactor = nX * force;
                    var yFactor = nY * force;

                    o1.xVel += xFactor / o1.mass * deltaTime;
                    o1.yVel += yFactor / o1.mass * deltaTime;
                }

                o1.x += o1.xVel * deltaTime;
                o1.y += o1.yVel * deltaTime;
                o1.z += o1.zVel * deltaTime;

            }

            return base.Process(frame, time);
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            double r=0;
            double g=0;
            double b=0;
            double totalMass=0;
            double light=0;
            foreach (var orb in this.orbs)
            {
                var dist = (x - orb.x) * (x - orb.x) + (y - orb.y) * (y - orb.y) * 2;
                // 1 at an orb's centre, falling to 0 at squared distance size; for the heavy orb,
                // squared distance 15 gives (30 - 15) / 30 = 0.5.
                var intensity = ((orb.size) - Math.Min(orb.size, dist)) / (orb.size);
                var Z = orb.z * intensity;

                // Where intensity is 0, Z is 0 and 1 / Z is infinite in double arithmetic, so
                // light is clamped to 1 below for any cell outside at least one orb.
                light += Math.Abs(1 / (Z));
                totalMass += orb.mass * intensity;
                r += intensity * 255;
                g += r / 3;
            }
            b = r / (totalMass + 1);
            
            light = Math.Min(1, Math.Max(0, light));
            
            var oldColor = ColorMapping.GetPixelColor(pixel);

            var color = ColorMapping.SafeFromRgb(r, g, b);

            pixel = ColorMapping.GetDitheredPixel(ColorMapping.GetAverage(oldColor, color, light));
            return pixel;
        }
    }
}
