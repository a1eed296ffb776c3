/*
 * Replaces every pixel with the dithered console pixel for one fixed colour, ignoring the input
 * pixel and position.
 */
using System.Drawing;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class FillShader : Shader
    {
        private Color color;

        public FillShader(Color color)
        {
            this.color = color;
        }

        public override Pixel Process(Pixel pixel, int x, int y, System.TimeSpan time)
        {
            return ColorMapping.GetDitheredPixel(this.color);
        }
    }
}
