using System;

namespace Tidbit
{
    public interface IShader
    {
        Frame Process(Frame frame, TimeSpan time);

        Pixel Process(Pixel pixel, int x, int y, TimeSpan time);
    }

    /// <summary>
    /// A frame pass runs Progress once and then the pixel pass over every cell, in place.
    /// </summary>
    public abstract class Shader : IShader
    {
        public virtual Frame Process(Frame frame, TimeSpan time)
        {
            frame = Progress(frame, time);

            for (int x = 0; x < frame.Width; x++)
            {
                for (int y = 0; y < frame.Height; y++)
                {
                    frame[x, y] = Process(frame[x, y], x, y, time);
                }
            }

            return frame;
        }

        /// <summary>
        /// Advances the shader's own state once a frame; does nothing by default.
        /// </summary>
        public virtual Frame Progress(Frame frame, TimeSpan time)
        {
            return frame;
        }

        public abstract Pixel Process(Pixel pixel, int x, int y, TimeSpan time);
    }
}
