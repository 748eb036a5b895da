/*
 * Converts raw YUV frames in planar, semi-planar and packed layouts into an int array of
 * width*height*3 values, stored R, G, B per pixel. The methods differ only in where they find each
 * pixel's Y, U and V bytes. All but I420ToRGB pass those bytes to yuvTorgb, which applies one
 * fixed set of coefficients and clamps each channel to 0..255; I420ToRGB inlines the same
 * arithmetic. Callers supply the byte count the layout implies, for example width*height*3/2 for
 * 4:2:0 and width*height*2 for 4:2:2.
 */
using System;
using System.Linq;

namespace SoltaRix.Helpers.Record
{
    /// <summary>
    /// Holds one clamped pixel returned by yuvTorgb.
    /// </summary>
    public class RGB
    {
        public byte r;
        public byte g;
        public byte b;
    }
    public class YuvToRGB
    {
        /// <summary>
        /// Offsets of each channel within a pixel's 3-value output group.
        /// </summary>
        private static int R = 0, G = 1, B = 2;

        /// <summary>
        /// Planar I420: Y plane, then U at frameSize and V at frameSize*5/4.
        /// </summary>
        public static int[] I420ToRGB(byte[] src, int width, int height)
        {

            int frameSize = width * height;

            int r, g, b, rgbIndex = 0;

            // U starts after the Y plane and V a quarter plane later; for 640x480, frameSize is
            // 307200, so U is at 307200 and V at 384000.
            int uvp = 0, vvp = 0, u_offset = frameSize, v_offset = (frameSize / 4) + frameSize, p;

            int[] rgb = new int[frameSize * 3];

            // 逐行扫描 convert every pixel
            for (int j = 0; j < height; j++)
            {
                p = j * width;

                //u、v是P分量，即色度信???率是Y分量的一半，
                //u_offset、v_offset是偏移量，它们之间的偏移量为Y_Component_Size的1/4。所以u=src[u_offset +（j/2）*（Width/2）+(i/2)]  
                uvp = u_offset + (j >> 1) * (width >> 1);
                // Each chroma row has width/2 bytes and serves two luma rows; for example, j = 5
                // at width 640 reads chroma row 2, at offset 640 into each plane.
                vvp = v_offset + (j >> 1) * (width >> 1);

                // 以y为基准
                for (int i = 0; i < width; i++)
                {
                    int yp = p + i;
                    // Two horizontally adjacent pixels share one U and one V sample.
                    int up = uvp + (i >> 1);
                    int vp = vvp + (i >> 1);

                    rgbIndex = yp * 3;
                    // R uses only V, B uses only U, and G uses both.
                    r = (int)((src[yp] & 0xFF) + 1.4075 * ((src[vp] & 0xFF) - 128));
                    rgb[rgbIndex + R] = (r < 0 ? 0 : (r > 255 ? 255 : r));

                    g = (int)((src[yp] & 0xFF) - 0.3455 * ((src[up] & 0xFF) - 128)
                        - 0.7169 * ((src[vp] & 0xFF) - 128));
                    rgb[rgbIndex + G] = (g < 0 ? 0 : (g > 255 ? 255 : g));

                    b = (int)((src[yp] & 0xFF) + 1.779 * ((src[up] & 0xFF) - 128));
                    rgb[rgbIndex + B] = (b < 0 ? 0 : (b > 255 ? 255 : b));

                }
            }
            return rgb;
        }

        /// <summary>
        /// Y, U, V in that order; the callers reorder their source bytes to match this signature.
        /// </summary>
        private static RGB yuvTorgb(byte Y, byte U, byte V)
        {

            RGB rgb = new RGB();


            int r = (int)((Y & 0xFF) + 1.4075 * ((V & 0xFF) - 128));
            int g = (int)((Y & 0xFF) - 0.3455 * ((U & 0xFF) - 128) - 0.7169 * ((V & 0xFF) - 128));
            int b = (int)((Y & 0xFF) + 1.779 * ((U & 0xFF) - 128));

            rgb.r = (byte)(r < 0 ? 0 : (r > 255 ? 255 : r)); // R
            rgb.g = (byte)(g < 0 ? 0 : (g > 255 ? 255 : g));// G
            rgb.b = (byte)(b < 0 ? 0 : (b > 255 ? 255 : b));// B

            return rgb;
        }

        /// <summary>
        /// Planar 4:2:2: the Y plane, then a U plane of frameSize/2 bytes, then V at frameSize*3/2.
        /// Every luma row has its own half-width chroma row.
        /// </summary>
        public static int[] YV16ToRGB(byte[] src, int width, int height)
        {
            int[] rgb = new int[width * height * 3];
            int frameSize = width * height;
            int yIndex = 0;

            int uI = frameSize;
            int vI = (frameSize / 2) + frameSize;

            // Convert every line element by element
            for (int j = 0; j < height; j++)
            {
                int index = j * width;
                // For example, width 640 and j = 3 give chroma offset 960, which is three rows of
                // 320 bytes.
                int line = j * width / 2;
                int uI_line = uI + line;
                int vI_line = vI + line;

                for (int i = 0; i < width; i++)
                {
                    var n = (yIndex + (i + index));
                    int dIndex = n * 3;
                    RGB rgb2 = yuvTorgb(src[n], src[uI_line + (i >> 1)], src[vI_line + (i >> 1)]);
                    rgb[dIndex + R] = rgb2.r;
                    rgb[dIndex + G] = rgb2.g;
                    rgb[dIndex + B] = rgb2.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Same plane offsets as I420, but the first chroma plane is passed as V and the second as
        /// U, following YV12's V-before-U order.
        /// </summary>
        public static int[] YV12ToRGB(byte[] src, int width, int height)
        {
            int[] rgb = new int[width * height * 3];

            int frameSize = width * height;

            int Y_Index = 0;

            int U_Index = frameSize;

            int V_Index = (frameSize / 4) + frameSize;

            // Convert every line element by element
            for (int j = 0; j < height; j++)
            {
                int index = j * width;

                // Integer halving shares each chroma row between two luma rows.
                int line = (j / 2) * (width / 2);

                int uI_line = U_Index + line;
                int vI_line = V_Index + line;

                for (int i = 0; i < width; i++)
                {
                    var n = (Y_Index + (i + index));
                    int dIndex = n * 3;
                    RGB rgb2 = yuvTorgb(src[n], src[vI_line + (i >> 1)], src[uI_line + (i >> 1)]);

                    rgb[dIndex + R] = rgb2.r;
                    rgb[dIndex + G] = rgb2.g;
                    rgb[dIndex + B] = rgb2.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Packed Y0 U Y1 V; each 4-byte group produces two pixels with the same U and V.
        /// </summary>
        public static int[] YUY2ToRGB(byte[] src, int width, int height)
        {
            int[] rgb = new int[width * height * 3];

            int line = 2 * width;

            for (int Y = 0; Y < height; Y++)
            {
                int shift = Y * line;

                for (int X = 0; X < line; X += 4)
                {
                    int x = X + shift;
                    int y1 = x + 2;
                    int u = x + 1;
                    int v = x + 3;
                    // Example: at width 640, row 1 and X = 4 give x = 1284, which is pixel 642 and
                    // output index 1926.
                    int dIndex = ((x >> 1) * 3);


                    RGB rgb0 = yuvTorgb(src[x], src[u], src[v]);
                    rgb[dIndex + R] = rgb0.r;
                    rgb[dIndex + G] = rgb0.g;
                    rgb[dIndex + B] = rgb0.b;

                    dIndex += 3;

                    RGB rgb1 = yuvTorgb(src[y1], src[u], src[v]);
                    rgb[dIndex + R] = rgb1.r;
                    rgb[dIndex + G] = rgb1.g;
                    rgb[dIndex + B] = rgb1.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Packed U Y0 V Y1. The variable names follow position, not role: src[x] is U, src[x+2] is
        /// V, and src[x+1] and src[x+3] are the two luma samples.
        /// </summary>
        public static int[] UYVYToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int line = 2 * width;

            for (int Y = 0; Y < height; Y++)
            {
                int shift = Y * line;

                for (int X = 0; X < line; X += 4)
                {
                    int x = X + shift;
                    int y1 = x + 1;
                    int u = x + 3;
                    int v = x + 2;
                    int dIndex = ((x >> 1) * 3);

                    RGB rgb0 = yuvTorgb(src[y1], src[x], src[v]);
                    rgb[dIndex + R] = rgb0.r;
                    rgb[dIndex + G] = rgb0.g;
                    rgb[dIndex + B] = rgb0.b;

                    dIndex += 3;

                    RGB rgb1 = yuvTorgb(src[u], src[x], src[v]);
                    rgb[dIndex + R] = rgb1.r;
                    rgb[dIndex + G] = rgb1.g;
                    rgb[dIndex + B] = rgb1.b;
                }
            }

            return rgb;


        }

        /// <summary>
        /// Semi-planar: a Y plane, then interleaved chroma rows of width bytes, each serving two
        /// luma rows.
        /// </summary>
        public static int[] NV21ToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int frameSize = width * height;
            int yIndex = 0;

            // Going to each line
            for (int j = 0; j < height; j++)
            {
                // Going from left to right using UV as reference
                int index = j * width;
                int line = (j / 2 * width);
                int uvOffset = frameSize + line;


                for (int i = 0; i < width; i++)
                {

                    var n = yIndex + (i + index);

                    int n2 = uvOffset + (i / 2);
                    int ALPHA = n2 + 1;
                    // The byte at n2 is passed as V and the byte after it as U.
                    RGB rgb2 = yuvTorgb(src[n], src[ALPHA], src[n2]);

                    int dIndex = n * 3;
                    rgb[dIndex + R] = rgb2.r;
                    rgb[dIndex + G] = rgb2.g;
                    rgb[dIndex + B] = rgb2.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Same layout as NV21, with U before V in each interleaved pair.
        /// </summary>
        public static int[] NV12ToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int frameSize = width * height;
            int yIndex = 0;

            // Going to each line
            for (int j = 0; j < height; j++)
            {
                // Going from left to right using UV as reference
                int index = j * width;
                int line = (j / 2 * width);
                int uvOffset = frameSize + line;


                for (int i = 0; i < width; i++)
                {

                    var n = yIndex + i + index;

                    // (i/2)*2 picks the start of the pair; for example, i = 5 reads U at
                    // uvOffset+4 and V at uvOffset+5.
                    int uIndex = uvOffset + (i / 2) * 2;
                    int vIndex = uIndex + 1;
                    RGB rgb2 = yuvTorgb(src[n], src[uIndex], src[vIndex]);

                    int dIndex = n * 3;
                    rgb[dIndex + R] = rgb2.r;
                    rgb[dIndex + G] = rgb2.g;
                    rgb[dIndex + B] = rgb2.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Semi-planar 4:2:2: every luma row has its own interleaved chroma row of width bytes,
        /// with U first in each pair.
        /// </summary>
        public static int[] NV16ToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int frameSize = width * height;
            int yIndex = 0;

            // Going to each line
            for (int j = 0; j < height; j++)
            {
                // Going from left to right using UV as reference
                int index = j * width;
                int line = (j * width);
                int uvOffset = frameSize + line;


                for (int i = 0; i < width; i++)
                {
                    var n = yIndex + (i + index);
                    int uIndex = uvOffset + (i / 2) * 2;
                    int vIndex = uIndex + 1;
                    RGB rgb2 = yuvTorgb(src[n], src[uIndex], src[vIndex]);

                    int dIndex = n * 3;
                    rgb[dIndex + R] = rgb2.r;
                    rgb[dIndex + G] = rgb2.g;
                    rgb[dIndex + B] = rgb2.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Same layout as NV16, but the first byte of each pair is passed as V and the second as U.
        /// </summary>
        public static int[] NV61ToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int frameSize = width * height;
            int yIndex = 0;

            // Going to each line
            for (int j = 0; j < height; j++)
            {
                // Going from left to right using UV as reference
                int index = j * width;
                int line = (j * width);
                int uvOffset = frameSize + line;


                for (int i = 0; i < width; i++)
                {
                    var n = yIndex + (i + index);
                    int uIndex = uvOffset + (i / 2) * 2;
                    int vIndex = uIndex + 1;
                    RGB rgb2 = yuvTorgb(src[n], src[vIndex], src[uIndex]);

                    int dIndex = n * 3;
                    rgb[dIndex + R] = rgb2.r;
                    rgb[dIndex + G] = rgb2.g;
                    rgb[dIndex + B] = rgb2.b;
                }
            }

            return rgb;
        }


        /// <summary>
        /// Packed Y0 V Y1 U: src[x+1] is passed as V and src[x+3] as U.
        /// </summary>
        public static int[] YVYUToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int line = 2 * width;

            for (int Y = 0; Y < height; Y++)
            {
                int shift = Y * line;

                // Going from left to right using UV as reference
                for (int X = 0; X < line; X += 4)
                {
                    int x = X + shift;
                    int y1 = x + 2;
                    int u = x + 1;
                    int v = x + 3;
                    int dIndex = ((x >> 1) * 3);


                    RGB rgb0 = yuvTorgb(src[x], src[v], src[u]);
                    rgb[dIndex + R] = rgb0.r;
                    rgb[dIndex + G] = rgb0.g;
                    rgb[dIndex + B] = rgb0.b;

                    dIndex += 3;

                    RGB rgb1 = yuvTorgb(src[y1], src[v], src[u]);
                    rgb[dIndex + R] = rgb1.r;
                    rgb[dIndex + G] = rgb1.g;
                    rgb[dIndex + B] = rgb1.b;
                }
            }

            return rgb;
        }

        /// <summary>
        /// Packed V Y0 U Y1: src[x] is passed as V, src[x+2] as U, and src[x+1] and src[x+3] as the
        /// two luma samples.
        /// </summary>
        public static int[] VYUYToRGB(byte[] src, int width, int height)
        {

            int[] rgb = new int[width * height * 3];

            int line = 2 * width;

            for (int Y = 0; Y < height; Y++)
            {
                int shift = Y * line;

                // Going from left to right using UV as reference
                for (int X = 0; X < line; X += 4)
                {
                    int x = X + shift;
                    int y1 = x + 1;
                    int u = x + 3;
                    int v = x + 2;
                    int dIndex = ((x >> 1) * 3);

                    RGB rgb0 = yuvTorgb(src[y1], src[v], src[x]);
                    rgb[dIndex + R] = rgb0.r;
                    rgb[dIndex + G] = rgb0.g;
                    rgb[dIndex + B] = rgb0.b;

                    dIndex += 3;

                    RGB rgb1 = yuvTorgb(src[u], src[v], src[x]);
                    rgb[dIndex + R] = rgb1.r;
                    rgb[dIndex + G] = rgb1.g;
                    rgb[dIndex + B] = rgb1.b;
                }
            }

            return rgb;
        }
    }
}
