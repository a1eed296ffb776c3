/*
 * A fixed grid of Pixel cells sized at construction, read and written by [x, y], with Copy
 * producing an independent grid of the same size.
 */
using System;

namespace Tidbit
{
    /// <summary>
    /// A width by height grid of console cells, indexed [x, y]. A new frame is blank black.
    /// </summary>
    public class Frame
    {
        private readonly Pixel[,] pixels;

        public Frame(int width, int height)
        {
            pixels = new Pixel[width, height];

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    pixels[x, y] = new Pixel(' ', ConsoleColor.Gray, ConsoleColor.Black);
                }
            }
        }

        public int Width
        {
            get { return pixels.GetLength(0); }
        }

        public int Height
        {
            get { return pixels.GetLength(1); }
        }

        public Pixel this[int x, int y]
        {
            get { return pixels[x, y]; }
            set { pixels[x, y] = value; }
        }

        public Frame Copy()
        {
            Frame copy = new Frame(Width, Height);
            // Both arrays have the same dimensions, so copying every element matches cell for
            // cell, and since Pixel is a struct the copy shares no cells with this frame.
            Array.Copy(pixels, copy.pixels, pixels.Length);
            return copy;
        }
    }
}
