using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Tidbit
{
    /// <summary>
    /// Draws an image scaled to width by height as dithered cells: a still image, or an animated
    /// GIF's frames in turn, each shown for frameDelay milliseconds (0 keeps the first frame).
    /// </summary>
    public class GifShader : Shader
    {
        private readonly Pixel[][,] frames;
        private readonly int frameDelay;

        public GifShader(string path, int frameDelay, int width, int height)
        {
            this.frameDelay = frameDelay;

            using (Image image = Image.FromFile(path))
            {
                FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
                frames = new Pixel[image.GetFrameCount(dimension)][,];

                for (int i = 0; i < frames.Length; i++)
                {
                    image.SelectActiveFrame(dimension, i);

                    using (Bitmap scaled = new Bitmap(image, width, height))
                    {
                        frames[i] = new Pixel[width, height];
                        for (int x = 0; x < width; x++)
                        {
                            for (int y = 0; y < height; y++)
                            {
                                frames[i][x, y] = ColorMapping.GetDitheredPixel(scaled.GetPixel(x, y));
                            }
                        }
                    }
                }
            }
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            int index = frameDelay == 0 ? 0 : (int)(time.TotalMilliseconds / frameDelay) % frames.Length;
            return frames[index][x, y];
        }
    }
}
