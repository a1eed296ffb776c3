/*
 * Blurs a whole frame by turning it into a bitmap, running a separable weighted blur over it and
 * writing the result back into the same frame. Reset builds a symmetric integer kernel plus a
 * table of every weight times every byte value, so the blur loops only look up and add. Blur
 * copies the three byte channels into int arrays, runs a horizontal pass into buffer arrays, then
 * a vertical pass that reads either those buffers or the untouched source, depending on BlurType.
 * RawBitmap locks a bitmap's pixel memory for pointer access while it is undisposed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Tidbit;

namespace TidbitTest.Shaders
{
    public class BlurShader : Shader
    {
        private int _radius;
        private int[] _kernel;    //This array will hold pixel weightings.
        private int _kernelSum;   //This will hold sum of pixel weightings. Used to scale the result later.
        private int[,] _multable; //This array will hold values to save time by preventing calculating the same thing over and over.
        private BlurType _blurType;

        public long t1;
        public long t2;
        public long t3;
        public long t4;

        public override Frame Process(Frame frame, TimeSpan time)
        {
            // Both bitmaps are disposed before returning; the blurred pixels have already been
            // copied into frame in place.
            using (Bitmap temp = ColorMapping.ToBitmap(frame))
            using (Bitmap blurred = Blur(temp))
            {
                ColorMapping.ApplyBitmap(frame, blurred);
            }

            return frame;
        }

        public override Pixel Process(Pixel pixel, int x, int y, TimeSpan time)
        {
            // Only the frame overload works, so wrapping this shader in FadeInShader, which calls
            // the per-pixel overload, throws.
            throw new NotSupportedException();
        }

        /// <param name="radius">Can be anything from 1 to infinity. This is the radius of the kernel. </param>
        /// <param name="type">0 = vertical and horizontal, 1 = horizontal, 2 = vertical. </param>
        public BlurShader(int radius = 1, BlurType type = BlurType.Both)
        {
            this.Reset(radius, type);
        }

        private void Reset(int radius = 1, BlurType type = BlurType.Both)
        {
            this._radius = radius;
            this._blurType = type;
            this._kernelSum = 0;

            // Weights fall off quadratically from the centre: radius 1 gives 1, 4, 1 with sum 6;
            // radius 2 gives 1, 4, 9, 4, 1 with sum 19. Radius 0 leaves a single centre weight of
            // 1, which copies the image unchanged.
            int kernelSize = this._radius * 2 + 1;
            this._kernel = new int[kernelSize];
            // One row per kernel tap and one column per byte value 0..255; the passes index it
            // with channel values, which stay in that range because every stored value is a
            // weighted average of bytes.
            this._multable = new int[kernelSize, 256];

            for (int i = 1; i <= this._radius; ++i)
            {
                int indexMinusI = this._radius - i;
                int indexPlusI = this._radius + i;

                this._kernel[indexPlusI] = this._kernel[indexMinusI] = (indexMinusI + 1) * (indexMinusI + 1);

                this._kernelSum += this._kernel[indexPlusI] + this._kernel[indexMinusI];

                for (int j = 0; j < 256; ++j)
                {
                    this._multable[indexMinusI, j] = this._multable[indexPlusI, j] = this._kernel[indexPlusI] * j;
                }
            }
            this._kernel[this._radius] = (this._radius + 1) * (this._radius + 1);
            this._kernelSum += this._kernel[this._radius];

            for (int j = 0; j < 256; ++j)
            {
                //preform math.
                this._multable[this._radius, j] = this._kernel[this._radius] * j;
            }
        }

        public unsafe Bitmap Blur(Bitmap origin)
        {
            Bitmap result = new Bitmap(origin.Width, origin.Height);

            using (var originBitmap = new RawBitmap(origin))
            using (var resultBitmap = new RawBitmap(result))
            {
                int length = originBitmap.Width * originBitmap.Height;

                int[] sourceRed = new int[length];
                int[] sourceGreen = new int[length];
                int[] sourceBlue = new int[length];
                int[] bufferRed = new int[length];
                int[] bufferGreen = new int[length];
                int[] bufferBlue = new int[length];

                // Padding bytes at the end of each locked row: width 81 gives 243 bytes of pixels
                // in a 244-byte stride, since GDI+ rounds strides up to a multiple of 4, so 1 byte
                // is skipped per row.
                int offset = originBitmap.GetOffset();

                int index = 0;
                byte* pInPixels = originBitmap.Begin;
                for (int y = 0; y < originBitmap.Height; ++y)
                {
                    for (int x = 0; x < originBitmap.Width; ++x)
                    {
                        // The arrays take bytes 0, 1 and 2 of each pixel in memory order, and
                        // results are written back to the same byte offsets, so channel order is
                        // kept end to end.
                        sourceRed[index] = *pInPixels++;
                        sourceGreen[index] = *pInPixels++;
                        sourceBlue[index] = *pInPixels++;
                        index++;
                    }
                    pInPixels += offset;
                }
                
                int sum;
                int sumG = 0;
                int sumB = 0;

                int row = 0;

                index = 0;

                if (this._blurType != BlurType.VerticalOnly)
                {
                    for (int y = 0; y < originBitmap.Height; ++y)
                    {
                        for (int x = 0; x < originBitmap.Width; ++x)
                        {
                            sumB = sumG = sum = 0;

                            // The first tap sits radius pixels left of the current one; taps
                            // before the row start or past its end reuse the row's first or last
                            // pixel, so edge pixels blend with copies of themselves.
                            int k = index - this._radius;

                            for (int i = 0; i < this._kernel.Length; ++i)
                            {
                                if (k < row) // Clamp left
                                {
                                    sum += this._multable[i, sourceRed[row]];
                                    sumG += this._multable[i, sourceGreen[row]];
                                    sumB += this._multable[i, sourceBlue[row]];
                                }
                                else if (k > row + originBitmap.Width - 1) // Clamp right
                                {
                                    int k1 = row + originBitmap.Width - 1;
                                    sum += this._multable[i, sourceRed[k1]];
                                    sumG += this._multable[i, sourceGreen[k1]];
                                    sumB += this._multable[i, sourceBlue[k1]];
                                }
                                else
                                {
                                    sum += this._multable[i, sourceRed[k]];
                                    sumG += this._multable[i, sourceGreen[k]];
                                    sumB += this._multable[i, sourceBlue[k]];
                                }
                                k++;
                            }

                            // Store data to BufferColors
                            bufferRed[index] = sum / this._kernelSum;
                            // Integer division truncates: with weights 1, 4, 1 and red values 250,
                            // 253, 255 the sum is 250 + 1012 + 255 = 1517, and 1517 / 6 stores
                            // 252.
                            bufferGreen[index] = sumG / this._kernelSum;
                            bufferBlue[index] = sumB / this._kernelSum;

                            // If blurType is HorizontalOnly then set pixels here and return the result
                            if (this._blurType == BlurType.HorizontalOnly)
                            {
                                resultBitmap[x, y][0] = (byte) (sum/this._kernelSum);
                                resultBitmap[x, y][1] = (byte) (sumG/this._kernelSum);
                                resultBitmap[x, y][2] = (byte) (sumB/this._kernelSum);
                            }
                            ++index;
                        }
                        row += originBitmap.Width;
                    }
                }

                if (this._blurType == BlurType.HorizontalOnly)
                {
                    // Returning here still unlocks both RawBitmaps through the using blocks.
                    return result;
                }

                // Calculate blurVertical
                for (int i = 0; i < originBitmap.Height; ++i)
                {
                    // p is the row of the first tap and is negative near the top, making row
                    // negative too; rr tracks the tap's row, so out-of-range taps take a clamp
                    // branch and k is never used as an index there.
                    int p = i - this._radius;
                    row = p * originBitmap.Width;

                    for (int j = 0; j < originBitmap.Width; ++j)
                    {
                        sumB = sumG = sum = 0;

                        int k = row + j;   // Pixel.

                        int rr = p; // Vertical continuing position. (r)

                        for (int l = 0; l < this._kernel.Length; l++)
                        {
                            // VerticalOnly skipped the horizontal pass and reads the source
                            // arrays; Both reads the horizontally blurred buffers, completing a
                            // two-pass blur.
                            if (this._blurType == BlurType.VerticalOnly)
                            {
                                if (rr < 0)
                                {
                                    // Taps above the top reuse column j of the first row, whose
                                    // index is just j.
                                    sum += this._multable[l, sourceRed[j]];
                                    sumG += this._multable[l, sourceGreen[j]];
                                    sumB += this._multable[l, sourceBlue[j]];
                                }
                                else if (rr > originBitmap.Height - 1)
                                {
                                    // Index of column j in the last row: with width 80 and height
                                    // 25, length is 2000, and column 5 gives 2000 - 75 = 1925 = 24
                                    // * 80 + 5.
                                    int k1 = length - (originBitmap.Width - j);
                                    sum += this._multable[l, sourceRed[k1]];
                                    sumG += this._multable[l, sourceGreen[k1]];
                                    sumB += this._multable[l, sourceBlue[k1]];
                                }
                                else
                                {
                                    sum += this._multable[l, sourceRed[k]];
                                    sumG += this._multable[l, sourceGreen[k]];
                                    sumB += this._multable[l, sourceBlue[k]];
                                }
                            }
                            else
                            {
                                if (rr < 0)
                                {
                                    sum += this._multable[l, bufferRed[j]];
                                    sumG += this._multable[l, bufferGreen[j]];
                                    sumB += this._multable[l, bufferBlue[j]];
                                }
                                else if (rr > originBitmap.Height - 1)
                                {
                                    int k1 = length - (originBitmap.Width - j);
                                    sum += this._multable[l, bufferRed[k1]];
                                    sumG += this._multable[l, bufferGreen[k1]];
                                    sumB += this._multable[l, bufferBlue[k1]];
                                }
                                else
                                {
                                    sum += this._multable[l, bufferRed[k]];
                                    sumG += this._multable[l, bufferGreen[k]];
                                    sumB += this._multable[l, bufferBlue[k]];
                                }
                            }

                            k += originBitmap.Width;
                            rr++;
                        }

                        // Unlike the horizontal pass, this writes straight into the result bitmap
                        // instead of a buffer.
                        resultBitmap[j, i][0] = (byte) (sum/this._kernelSum);
                        resultBitmap[j, i][1] = (byte) (sumG/this._kernelSum);
                        resultBitmap[j, i][2] = (byte) (sumB/this._kernelSum);
                    }
                }
            }

            return result;
        }

        public enum BlurType
        {
            Both,   // 0 - Both horizontal and vertical.
            HorizontalOnly, // 1 - Horizontal.
            VerticalOnly    // 2 - Vertical.
        }

        /// <summary>
        /// Locks an entire bitmap as 24-bit RGB for reading and writing in its constructor and
        /// unlocks it in Dispose; the pointers it hands out are valid only in between, so it
        /// belongs in a using block. A bitmap in another format, such as the default 32-bit one
        /// Blur creates, is converted by LockBits and written back on unlock.
        /// </summary>
        public class RawBitmap : IDisposable
        {
            private readonly Bitmap       _originBitmap;
            private readonly BitmapData   _bitmapData;

            private unsafe byte* _begin;

            public unsafe RawBitmap(Bitmap originBitmap)
            {
                _originBitmap = originBitmap;
                _bitmapData = _originBitmap.LockBits(new Rectangle(0, 0, _originBitmap.Width, _originBitmap.Height), ImageLockMode.ReadWrite,
                                                     PixelFormat.Format24bppRgb);
                _begin = (byte*) _bitmapData.Scan0;
            }

            public void Dispose()
            {
                _originBitmap.UnlockBits(_bitmapData);
            }

            public unsafe byte* Begin { get { return _begin; } }
            /// <summary>
            /// Address of pixel (x, y)'s first byte: y * Stride plus 3 bytes per pixel, with no
            /// bounds check; with stride 240, pixel (2, 1) is at byte 246.
            /// </summary>
            public unsafe byte* this[int x, int y] { get { return _begin + y * _bitmapData.Stride + x * 3; } }
            public unsafe byte* this[int x, int y, int offset] { get { return _begin + y * _bitmapData.Stride + x * 3 + offset; } }

            public int Stride { get { return _bitmapData.Stride; } }
            public int Width { get { return _bitmapData.Width; } }
            public int Height { get { return _bitmapData.Height; } }

            public int GetOffset()
            {
                return _bitmapData.Stride - _bitmapData.Width * 3;
            }

            public Bitmap OriginBitmap { get { return _originBitmap; } }
        }
    }
}
