using System;
using System.Drawing;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class SecretWolfShader : Shader
    {
        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            // Phase of the sweep, in radians, taken from the time.
            double a = time.TotalMilliseconds / 100 / Math.PI * 2.112 / 2;
            x -= 40;
            // x is shifted to the screen centre; x+1 is then zero in column 39, which is left as
            // it is.
            double factor = x + 1 == 0 ? 0 : Math.Sin(((y-12)/5d)/(x+1) + a) * 100;
            Color c = ColorMapping.GetPixelColor(pixel);

            // Only red changes, by up to plus or minus 100.
            return ColorMapping.GetDitheredPixel(ColorMapping.SafeFromRgb(c.R + factor, c.G + 0, c.B + 0));
        }
    }
}
