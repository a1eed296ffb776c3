using System;
using System.Drawing;

namespace Tidbit
{
    /// <summary>
    /// Maps between RGB colours and console cells. A cell shows its Foreground over its Background
    /// in the share that its shading character covers, so the 16 console colours and the shading
    /// characters mix into a spectrum of colours; a colour is drawn as the nearest mix.
    /// </summary>
    public static class ColorMapping
    {
        // shading characters, from none of the foreground to all of it
        private static readonly char[] shades = { ' ', '\u2591', '\u2592', '\u2593', '\u2588' };

        // the console's 16 colours, in ConsoleColor order
        private static readonly Color[] palette =
        {
            Color.FromArgb(0, 0, 0), Color.FromArgb(0, 0, 128), Color.FromArgb(0, 128, 0), Color.FromArgb(0, 128, 128),
            Color.FromArgb(128, 0, 0), Color.FromArgb(128, 0, 128), Color.FromArgb(128, 128, 0), Color.FromArgb(192, 192, 192),
            Color.FromArgb(128, 128, 128), Color.FromArgb(0, 0, 255), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 255, 255),
            Color.FromArgb(255, 0, 0), Color.FromArgb(255, 0, 255), Color.FromArgb(255, 255, 0), Color.FromArgb(255, 255, 255),
        };

        // colours are looked up by their top 5 bits a channel
        private const int Levels = 32;
        private static Pixel[] spectrum;

        /// <summary>
        /// Finds the nearest mix for every colour of the lookup table; run once before any other
        /// call.
        /// </summary>
        public static void Initialize()
        {
            var mixes = new System.Collections.Generic.List<Pixel>();
            for (int fg = 0; fg < palette.Length; fg++)
            {
                for (int bg = 0; bg < palette.Length; bg++)
                {
                    for (int s = 0; s < shades.Length; s++)
                    {
                        // the full and empty shades only need one of the two colours
                        if ((s == 0 && fg != 0) || (s == shades.Length - 1 && bg != 0))
                            continue;
                        mixes.Add(new Pixel(shades[s], (ConsoleColor)fg, (ConsoleColor)bg));
                    }
                }
            }

            Color[] mixColors = mixes.ConvertAll(GetPixelColor).ToArray();

            spectrum = new Pixel[Levels * Levels * Levels];
            for (int i = 0; i < spectrum.Length; i++)
            {
                int r = Expand(i / (Levels * Levels)), g = Expand(i / Levels % Levels), b = Expand(i % Levels);
                spectrum[i] = mixes[Nearest(mixColors, r, g, b)];
            }
        }

        /// <summary>
        /// The colour a cell shows. Text shows as its background.
        /// </summary>
        public static Color GetPixelColor(Pixel pixel)
        {
            double coverage = GetCoverage(pixel.Character);
            if (coverage < 0)
                coverage = 0;

            return GetAverage(palette[(int)pixel.Background], palette[(int)pixel.Foreground], coverage);
        }

        public static Pixel GetDitheredPixel(Color color)
        {
            return spectrum[(color.R >> 3) * Levels * Levels + (color.G >> 3) * Levels + (color.B >> 3)];
        }

        /// <summary>
        /// Blends from a (amount 0) to b (amount 1).
        /// </summary>
        public static Color GetAverage(Color a, Color b, double amount)
        {
            return SafeFromRgb(a.R + (b.R - a.R) * amount,
                               a.G + (b.G - a.G) * amount,
                               a.B + (b.B - a.B) * amount);
        }

        /// <summary>
        /// Each channel is clamped to 0 to 255.
        /// </summary>
        public static Color SafeFromRgb(double r, double g, double b)
        {
            return Color.FromArgb(Clamp(r), Clamp(g), Clamp(b));
        }

        /// <summary>
        /// The nearest of the console's 16 colours.
        /// </summary>
        public static Color GetClosestColor(Color color)
        {
            return palette[Nearest(palette, color.R, color.G, color.B)];
        }

        /// <summary>
        /// One bitmap pixel per cell.
        /// </summary>
        public static Bitmap ToBitmap(Frame frame)
        {
            Bitmap bitmap = new Bitmap(frame.Width, frame.Height);

            for (int x = 0; x < frame.Width; x++)
            {
                for (int y = 0; y < frame.Height; y++)
                {
                    bitmap.SetPixel(x, y, GetPixelColor(frame[x, y]));
                }
            }

            return bitmap;
        }

        public static void ApplyBitmap(Frame frame, Bitmap bitmap)
        {
            for (int x = 0; x < frame.Width; x++)
            {
                for (int y = 0; y < frame.Height; y++)
                {
                    frame[x, y] = GetDitheredPixel(bitmap.GetPixel(x, y));
                }
            }
        }

        /// <summary>
        /// The share of the cell that a shading character covers, or -1 for any other character.
        /// </summary>
        internal static double GetCoverage(char character)
        {
            int index = Array.IndexOf(shades, character);
            return index < 0 ? -1 : index / (double)(shades.Length - 1);
        }

        private static int Clamp(double value)
        {
            return value > 255 ? 255 : value > 0 ? (int)value : 0;
        }

        private static int Expand(int level)
        {
            return level * 255 / (Levels - 1);
        }

        private static int Nearest(Color[] colors, int r, int g, int b)
        {
            int best = 0;
            int bestDistance = int.MaxValue;

            for (int i = 0; i < colors.Length; i++)
            {
                int dr = colors[i].R - r, dg = colors[i].G - g, db = colors[i].B - b;
                int distance = dr * dr + dg * dg + db * db;
                if (distance < bestDistance)
                {
                    best = i;
                    bestDistance = distance;
                }
            }

            return best;
        }
    }
}
