/*
 * Paints a cyan background disc centred on column 16, row 11, whose squared radius pulses with a
 * cosine of x * y and time.
 */
using System;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class FruityShader : Shader
    {
        public FruityShader()
        {
            
        }

        public override Frame Process(Frame frame, TimeSpan time)
        {
            frame = base.Process(frame, time);

            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            var centerX = 40 - 40 + 16;
            var centerY = 25 - 14;

            var dist =  (x - centerX) * (x - centerX) + (y - centerY) * (y - centerY);

            // Ranges from -100 to 100; at time 0 the sine is 0 and the cosine 1, so cells within
            // squared distance 100 turn cyan, and where it is negative nothing changes.
            var intensity = Math.Cos(x*y * Math.Sin(time.TotalSeconds * 2.5) * 0.06f) * 100;
            
            if (dist < intensity)
            {
                pixel.Background = ConsoleColor.Cyan;
            }
                    
            return pixel;
        }
    }
}
