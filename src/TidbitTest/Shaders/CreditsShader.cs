/*
 * Draws a white line of text that scrolls right at ten columns per second and bobs up to two rows
 * on a cosine wave; other pixels pass through.
 */
using System;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class CreditsShader : Shader
    {
        private string text;
        private int textX;
        private int textY;

        public CreditsShader(string text, int textX, int textY)
        {
            this.text = text;
            this.textX = textX;
            this.textY = textY;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            double a = time.TotalMilliseconds / 100;

            x -= (int)a;
            // tx is the character index under this column: with textX = -30 at 3 s, a is 30 and tx
            // equals x, so the text starts at column 0.
            var tx = x - textX;
            y -= (int)(Math.Cos(tx / 4 + a / 2 - textX) * 2);

            if (y == textY && tx >= 0 && tx < text.Length)
            {
                pixel.Character = text[tx];
                pixel.Foreground = ConsoleColor.White;
            }

            return pixel;
        }
    }
}
