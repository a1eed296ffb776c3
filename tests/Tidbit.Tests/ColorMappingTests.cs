/*
 * Checks the mapping between RGB colours and console cells, each cell being a character with a
 * foreground and a background colour. Palette colours become whole cells, other colours become a
 * shading character that mixes two colours, and every cell maps back to the colour it shows.
 * Frames also round-trip through bitmaps, and Console32 writes a frame as ANSI escape sequences.
 */
using System;
using System.Drawing;
using System.IO;
using Tidbit;
using Xunit;

namespace Tidbit.Tests
{
    public class ColorMappingTests
    {
        /// <summary>
        /// Runs ColorMapping.Initialize once, before any test in the class touches ColorMapping.
        /// </summary>
        static ColorMappingTests()
        {
            ColorMapping.Initialize();
        }

        /// <summary>
        /// Sum of the absolute channel differences, ranging from 0 to 765.
        /// </summary>
        private static int Distance(Color a, Color b)
        {
            return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B);
        }

        [Fact]
        public void PaletteColoursAreWholeCellsAndMixesComeClose()
        {
            Pixel red = ColorMapping.GetDitheredPixel(Color.FromArgb(255, 0, 0));
            Assert.Equal(Color.FromArgb(255, 0, 0), ColorMapping.GetPixelColor(red));
            Assert.False(red.IsText());

            // between black and white lies a shading character, not a flat cell
            Color grey = Color.FromArgb(64, 64, 64);
            Pixel mix = ColorMapping.GetDitheredPixel(grey);
            Assert.Contains(mix.Character, "\u2591\u2592\u2593");
            Assert.True(Distance(grey, ColorMapping.GetPixelColor(mix)) < 30);

            Assert.True(new Pixel('A', ConsoleColor.White, ConsoleColor.Blue).IsText());
            // text shows as its background
            Assert.Equal(Color.FromArgb(0, 0, 128), ColorMapping.GetPixelColor(new Pixel('A', ConsoleColor.White, ConsoleColor.DarkBlue)));
        }

        [Fact]
        public void ChannelsAreClampedBlendedAndSnappedToThePalette()
        {
            // -40 clamps to 0, 300 clamps to 255, and NaN is expected to give 0.
            Assert.Equal(Color.FromArgb(0, 255, 0), ColorMapping.SafeFromRgb(-40, 300, double.NaN));
            // A quarter of the way from 0 to 255 is 63.75, which is expected as 63.
            Assert.Equal(Color.FromArgb(63, 63, 63), ColorMapping.GetAverage(Color.Black, Color.White, 0.25));
            Assert.Equal(Color.FromArgb(255, 0, 0), ColorMapping.GetClosestColor(Color.FromArgb(200, 10, 10)));
            // (120,10,10) lies nearer dark red at 128 than red at 255.
            Assert.Equal(Color.FromArgb(128, 0, 0), ColorMapping.GetClosestColor(Color.FromArgb(120, 10, 10)));
        }

        [Fact]
        public void FramesGoToBitmapsAndBack()
        {
            Frame frame = new Frame(3, 2);
            frame[2, 1] = ColorMapping.GetDitheredPixel(Color.FromArgb(0, 255, 255));

            Bitmap bitmap = ColorMapping.ToBitmap(frame);
            // The frame indexer takes x and then y, since GetPixel(2, 1) finds the cell set at [2,
            // 1]; a cell that was never set shows as black.
            Assert.Equal(Color.FromArgb(0, 255, 255).ToArgb(), bitmap.GetPixel(2, 1).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());

            Frame back = new Frame(3, 2);
            ColorMapping.ApplyBitmap(back, bitmap);
            Assert.Equal(frame[2, 1], back[2, 1]);
        }

        [Fact]
        public void Console32DrawsTheFrameWithItsColoursInOneWrite()
        {
            Frame frame = new Frame(2, 2);
            frame[1, 0] = new Pixel('X', ConsoleColor.Red, ConsoleColor.Blue);

            // as the demo does, it is asked for full screen first, which a terminal can't give
            Assert.False(Console32.SetFullscreen(true));

            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Each row starts with a 1-based cursor move. A colour code is written only when
                // the colours change, so row 2's two default cells share one code, and the output
                // ends with a reset.
                Console32.Draw(frame);
            }
            finally
            {
                // Console.Out is put back even if Draw throws.
                Console.SetOut(console);
            }

            // rows placed by cursor moves; red on bright blue is 91 on 104
            Assert.Equal("\u001b[1;1H\u001b[37;40m \u001b[91;104mX\u001b[2;1H\u001b[37;40m  \u001b[0m", output.ToString());
        }
    }
}
