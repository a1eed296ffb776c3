using System;

namespace Tidbit
{
    /// <summary>
    /// One console cell: a character drawn in Foreground over Background.
    /// </summary>
    public struct Pixel
    {
        public Pixel(char character, ConsoleColor foreground, ConsoleColor background)
            : this()
        {
            Character = character;
            Foreground = foreground;
            Background = background;
        }

        public char Character { get; set; }
        public ConsoleColor Foreground { get; set; }
        public ConsoleColor Background { get; set; }

        /// <summary>
        /// True for a character that is not one of the shading characters that dithering uses.
        /// </summary>
        public bool IsText()
        {
            return ColorMapping.GetCoverage(Character) < 0;
        }
    }
}
