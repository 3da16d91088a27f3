/*
 * Picks a random integer from 1 to Max−1 and returns it as uppercase hex, zero-padded to
 * floor(log10(Max)) digits.
 */
using System;

namespace Library
{
    public class Randomize
    {
        static readonly Random rnd = new Random();

        public static string calHex(int Max)
        {
            //Number of hex digits
            int digits = Convert.ToInt32(Math.Floor(Math.Log10(Max)));
            return UIMath.DecToHex(rnd.Next(1, Max), digits);
        }

    }
}
