/*
 * Small helpers that zero-pad a number to two digits and build a texture filled with one colour.
 */
using System;
using UnityEngine;

namespace Util
{
    public class Data
    {
        /// <summary>
        /// Values below 10 get a leading zero: 7 gives "07", while 10 and 123 are unchanged.
        /// </summary>
        public static string IntToDoubleString(int i)
        {
            string s = String.Empty;

            if (i < 10)
            {
                s = "0" + i.ToString();
            }
            else
            {
                s = i.ToString();
            }

            return s;
        }

        public static Texture2D CreateFillTexture(Color color, int width, int height)
        {
            Texture2D texture = new Texture2D(width, height);

            // Every entry gets the same colour, so the x-then-y fill order does not affect the
            // result.
            Color[] pix = new Color[width * height];

            int c = 0;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    pix[c] = color;

                    c++;
                }
            }

            texture.SetPixels(pix);

            texture.Apply();

            return texture;
        }
    }
}
