/*
 * Draws a Frame to the console and can switch a Windows console to full screen. Draw chooses its
 * path from a platform flag fixed once at type load: on Windows it sets the console colours and
 * writes each cell in turn from the top-left, elsewhere it builds one string of ANSI cursor and
 * colour sequences and writes it in a single call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Tidbit
{
    /// <summary>
    /// Puts frames on the console. On Windows through the console's colours, elsewhere as one
    /// write of ANSI colour sequences a frame.
    /// </summary>
    public static class Console32
    {
        private static readonly bool isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        // ANSI colour numbers of the ConsoleColor values
        private static readonly int[] ansiColors = { 0, 4, 2, 6, 1, 5, 3, 7, 60, 64, 62, 66, 61, 65, 63, 67 };

        static Console32()
        {
            // Off Windows the output encoding is UTF-8, so characters beyond ASCII, such as the
            // shading blocks, reach the terminal encoded as UTF-8.
            if (!isWindows)
                Console.OutputEncoding = Encoding.UTF8;
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetStdHandle(int handle);

        [DllImport("kernel32.dll")]
        private static extern bool SetConsoleDisplayMode(IntPtr console, uint flags, out int newSize);

        /// <summary>
        /// Only a Windows console can go full screen; false where it can't.
        /// </summary>
        public static bool SetFullscreen(bool fullscreen)
        {
            if (!isWindows)
                return false;

            int size;
            // -11 is the Win32 standard output handle, and modes 1 and 2 are full screen and
            // windowed.
            return SetConsoleDisplayMode(GetStdHandle(-11), fullscreen ? 1u : 2u, out size);
        }

        public static void Draw(Frame frame)
        {
            if (isWindows)
                DrawWithConsoleColors(frame);
            else
                DrawWithAnsi(frame);
        }

        private static void DrawWithConsoleColors(Frame frame)
        {
            // Each frame overwrites the last one from the top-left instead of scrolling below it.
            Console.SetCursorPosition(0, 0);

            for (int y = 0; y < frame.Height; y++)
            {
                for (int x = 0; x < frame.Width; x++)
                {
                    Pixel pixel = frame[x, y];
                    Console.ForegroundColor = pixel.Foreground;
                    Console.BackgroundColor = pixel.Background;
                    // the last cell is left out, so the console does not scroll
                    if (x < frame.Width - 1 || y < frame.Height - 1)
                        Console.Write(pixel.Character);
                }
            }
        }

        private static void DrawWithAnsi(Frame frame)
        {
            StringBuilder text = new StringBuilder();
            // Both start as null, so the first cell always writes its colour sequence.
            ConsoleColor? foreground = null, background = null;

            for (int y = 0; y < frame.Height; y++)
            {
                // ANSI rows and columns count from 1, so row y goes to line y + 1, column 1, and
                // each row starts on its own line whatever the terminal's width.
                text.AppendFormat("\u001b[{0};1H", y + 1);

                for (int x = 0; x < frame.Width; x++)
                {
                    Pixel pixel = frame[x, y];

                    if (pixel.Foreground != foreground || pixel.Background != background)
                    {
                        // A sequence is written only when a colour changes; for example Blue (9)
                        // over DarkRed (4) maps to 30 + 64 = 94 and 40 + 1 = 41.
                        text.AppendFormat("\u001b[{0};{1}m", 30 + ansiColors[(int)pixel.Foreground], 40 + ansiColors[(int)pixel.Background]);
                        foreground = pixel.Foreground;
                        background = pixel.Background;
                    }

                    text.Append(pixel.Character);
                }
            }

            // Resets the attributes so later output is not drawn in the last cell's colours.
            text.Append("\u001b[0m");

            Console.Write(text.ToString());
            Console.Out.Flush();
        }
    }
}
