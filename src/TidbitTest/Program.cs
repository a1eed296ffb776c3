/*
 * Runs the demo in a text console: it sizes and titles the console, tries fullscreen, derives a
 * frame budget from the display's highest refresh rate, and hands a list of shader-wrapping events
 * to a Timeline. The loop then asks the timeline to run the events active at the current playback
 * time, draws the frame it filled, and sleeps out the rest of the budget until playback time
 * reaches the timeline's length. Playback time comes from a stopwatch, so the picture follows
 * wall-clock time rather than a frame count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Tidbit;
using TidbitTest.Shaders;

namespace TidbitTest
{
    class Program
    {
        private const int width  = 80;
        private const int height = 25;

        /// <summary>
        /// Added to the stopwatch time on every frame, so a non-zero value starts playback partway
        /// into the timeline; zero plays from the beginning.
        /// </summary>
        private static readonly TimeSpan startAt = TimeSpan.FromSeconds(0);

        static void Main(string[] args)
        {
            Console.Title = "Förbjuden Frukt";
            Console.CursorVisible = false;
            Console.SetWindowSize(width, height);
            // A NotImplementedException from SetBufferSize is swallowed and startup continues with
            // the current buffer size.
            try { Console.SetBufferSize(width, height); } catch (NotImplementedException) { }

            if (!Console32.SetFullscreen(true))
            {
                Console.WriteLine("Fullscreen not supported. Running in windowed mode.");
            }

            int refreshRate = DisplayInfo.GetHighestRefreshRate();
            // One frame's time budget: at 60 Hz it is 1000 / 60 ≈ 16.67 ms, at 144 Hz about 6.94
            // ms.
            TimeSpan renderDelta = TimeSpan.FromMilliseconds(1000.0 / refreshRate);

            Console.Write("Generating color spectrum...");
            // Runs before the shaders are created and before any frame is drawn, since the shaders
            // convert colours and pixels through ColorMapping.
            ColorMapping.Initialize();

            var events = new List<Event>()
                {
            		new Event(0, 38, new FillShader(Color.Black)),

                    new Event(2, 18,  new FadeInShader(new GifShader("frodo.jpg", 0, width, height), 0, 5)),
                    new Event(13.125, 24, new GifShader("frodo.gif", 64, width, height)),
                    new Event(20.6, 38, new GifShader("orly.gif", 66, width, height)),

                    new Event(7.50, 33, new SecretWolfShader()),

                    // Credits
                    new Event(14, 40, new CreditsShader("GREETZ TO", -30, 4)),
                    new Event(17, 40, new CreditsShader("PIXELCREW", -30, 17)),
                    new Event(17.5, 40, new CreditsShader("SOUTHERN BYTE PARTY", -30, 8)),
                    new Event(18, 40, new CreditsShader("nOISEMAKER", -30, 10)),
                    new Event(18.5, 40, new CreditsShader("VOXEL", -30, 12)),
                    new Event(19.5, 40, new CreditsShader("RASTERJAG", -30, 7)),
                    new Event(20, 40, new CreditsShader("B1TFL1P", -30, 11)),

                    // End Credits
                    new Event(35, 36, new FadeInShader(new FillShader(Color.White), 0, 1)),
                    new Event(36, 38, new FadeInShader(new GifShader("tg.jpg", 0, width, height), 0, 0.3)),
                    new Event(37.4, 40, new FadeInShader(new FillShader(Color.Black), 0, 1)), //  nice fade down to black at end

                    new Event(0, 20, new HumpShader()),
                };


            Frame lastFrame;
            // lastFrame is assigned only here, through the out parameter, and it is the object
            // drawn after every RunActiveEvents call.
            Timeline playback = new Timeline(width, height, events, out lastFrame);


            // Playback of the audio track in a .wav file
            if (File.Exists("audio.wav"))
            {
                var audioPlayer = new System.Media.SoundPlayer("audio.wav");
                // SoundPlayer.Play returns at once and plays on its own thread, so the loop below
                // starts right away; without the file the demo runs silent.
                audioPlayer.Play();
            }

            var length = playback.GetLength();
            Stopwatch playbackWatch = Stopwatch.StartNew();

            TimeSpan totalTime = TimeSpan.Zero;
            while (totalTime < length)
            {
                Stopwatch renderWatch = Stopwatch.StartNew();

                playback.RunActiveEvents(totalTime);
                Console32.Draw(lastFrame);
                Console.Title = renderWatch.ElapsedMilliseconds.ToString();

                if (renderWatch.Elapsed < renderDelta)
                {
                    // Sleeps only the unused part of the budget: with 16.67 ms and a 5 ms render
                    // it sleeps about 11.67 ms, while a frame that overruns starts the next one
                    // immediately.
                    Thread.Sleep(renderDelta - renderWatch.Elapsed);
                }

                // Because time is read from the stopwatch, a slow frame makes the next one jump
                // ahead in the timeline instead of stretching the demo.
                totalTime = playbackWatch.Elapsed + startAt;
            }

            Console.WriteLine("THIS DEMO IS PINING FOR THE FJORDS. . . ");
            Thread.Sleep(2500);
        }

        private static void Save(Frame frame, string path)
        {
            using (Bitmap bitmap = new Bitmap(frame.Width, frame.Height))
            {
                for (int x = 0; x < frame.Width; x++)
                {
                    for (int y = 0; y < frame.Height; y++)
                    {
                        Color color = ColorMapping.GetPixelColor(frame[x, y]);
                        bitmap.SetPixel(x, y, color);
                    }
                }
            	bitmap.Save(path);
            }
        }
    }
}
