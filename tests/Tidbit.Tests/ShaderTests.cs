/*
 * Tests for the demo's shaders. Each test runs a shader over one fresh blank frame at a chosen
 * time and inspects cells of the result. Colours are read back through ColorMapping, which the
 * static constructor prepares before any test runs. The checks cover the order of a pass, a fade's
 * blend, scrolling credits, beat flashes and GIF frame stepping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tidbit;
using TidbitTest.Shaders;
using Xunit;

namespace Tidbit.Tests
{
    /// <summary>
    /// The shaders that the demo's timeline plays.
    /// </summary>
    public class ShaderTests
    {
        static ShaderTests()
        {
            // Done once for the class, because the tests convert pixels with
            // ColorMapping.GetPixelColor.
            ColorMapping.Initialize();
        }

        /// <summary>
        /// Each call builds a new frame, so any effect of earlier runs must come from state held in
        /// the shader itself.
        /// </summary>
        private static Frame Run(IShader shader, double seconds, int width = 80, int height = 25)
        {
            return shader.Process(new Frame(width, height), TimeSpan.FromSeconds(seconds));
        }

        private static int Distance(Color a, Color b)
        {
            // Summed per-channel difference, from 0 to 765; for example, (128,128,128) against
            // (140,120,128) gives 12 + 8 + 0 = 20.
            return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B);
        }

        private class Recorder : Shader
        {
            public readonly List<string> Log = new List<string>();

            public override Frame Progress(Frame frame, TimeSpan time)
            {
                Log.Add("progress");
                return frame;
            }

            public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
            {
                Log.Add(x + "," + y);
                return pixel;
            }
        }

        [Fact]
        public void AFramePassRunsProgressFirstThenEveryCell()
        {
            Recorder recorder = new Recorder();
            // A 2 by 1 frame has only the cells (0,0) and (1,0), so the log must show Progress
            // once and then those two cells in x order.
            Run(recorder, 0, 2, 1);
            Assert.Equal(new[] { "progress", "0,0", "1,0" }, recorder.Log);
        }

        [Fact]
        public void FadeBlendsFromTheFirstLayerToTheSecondOverItsWindow()
        {
            FadeInShader fade = new FadeInShader(new FillShader(Color.White), 0, 1);

            Assert.Equal(Color.Black.ToArgb(), ColorMapping.GetPixelColor(Run(fade, 0)[5, 5]).ToArgb());
            // Halfway through the window the colour only has to come within a summed distance of
            // 40 of mid grey.
            Assert.True(Distance(Color.FromArgb(128, 128, 128), ColorMapping.GetPixelColor(Run(fade, 0.5)[5, 5])) < 40);
            Assert.Equal(Color.White.ToArgb(), ColorMapping.GetPixelColor(Run(fade, 2)[5, 5]).ToArgb());
        }

        [Fact]
        public void CreditsScrollInFromTheLeft()
        {
            CreditsShader credits = new CreditsShader("GREETZ TO", -30, 4);

            // At 0 s the nine characters start at column -30 and lie wholly left of the frame, so
            // no cell holds text.
            Assert.DoesNotContain(Text(Run(credits, 0)), c => c != ' ');

            // 3.5 s on, the text has moved 35 cells: its G stands in column 5
            string shown = Text(Run(credits, 3.5));
            // Spaces are removed so the result does not depend on whether the blank between words
            // counts as a text cell.
            Assert.Equal("GREETZTO", shown.Replace(" ", ""));
        }

        /// <summary>
        /// The text characters of a frame, column by column.
        /// </summary>
        private static string Text(Frame frame)
        {
            // Reading column by column puts a single row of text in left-to-right order, and cells
            // without text are skipped.
            var text = new System.Text.StringBuilder();
            for (int x = 0; x < frame.Width; x++)
                for (int y = 0; y < frame.Height; y++)
                    if (frame[x, y].IsText())
                        text.Append(frame[x, y].Character);
            return text.ToString();
        }

        [Fact]
        public void TheBeatFlashesWheatAtEachBeatAndFades()
        {
            HumpShader hump = new HumpShader();
            Func<double, bool> flashes = seconds =>
            {
                Color color = ColorMapping.GetPixelColor(Run(hump, seconds)[0, 0]);
                // Wheat is (245,222,179), so these thresholds accept it and colours faded slightly
                // from it.
                return color.R > 150 && color.G > 150 && color.B > 100;
            };

            // a hundredth into the flash it has faded a little from Wheat, and it is gone by 0.2 s
            Assert.True(flashes(0.01));
            Assert.Equal(Color.Black.ToArgb(), ColorMapping.GetPixelColor(Run(hump, 0.2)[0, 0]).ToArgb());
            // the next beat, 0.46875 s on
            Assert.True(flashes(0.48));

            // at 60 frames a second every beat still flashes; the 32nd beat is at 15 s
            hump = new HumpShader();
            int frame = 0;
            // Frames 0 to 900 are run, and the loop stops at 901, which is 15.017 s, just after
            // the beat at 15 s (32 × 0.46875).
            for (; frame / 60.0 <= 15; frame++)
            {
                Run(hump, frame / 60.0);
            }
            Assert.True(flashes(frame / 60.0));
        }

        [Fact]
        public void GifFramesPlayInTurnAndStillImagesStay()
        {
            // The steps at 0, 0.064 and 0.128 s are whole multiples of the 64 passed in, read here
            // as milliseconds per frame.
            GifShader gif = new GifShader("frodo.gif", 64, 80, 25);
            Pixel first = Run(gif, 0)[10, 10];
            Pixel second = Run(gif, 0.064)[10, 10];

            Assert.NotEqual(first, second);
            Assert.Equal(first, Run(gif, 0.128)[10, 10]);

            GifShader still = new GifShader("frodo.jpg", 0, 80, 25);
            // The top-left cell at 0 s must equal the bottom-right cell at 5 s.
            Assert.Equal(Run(still, 0)[0, 0], Run(still, 5)[79, 24]);
        }
    }
}
