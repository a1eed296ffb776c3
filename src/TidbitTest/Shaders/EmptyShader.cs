/*
 * Returns each pixel unchanged; FadeInShader's shorter constructor fades from it.
 */
using System;
using Tidbit;

namespace TidbitTest.Shaders
{
    internal class EmptyShader : Shader
    {
        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            return pixel;
        }
    }
}
