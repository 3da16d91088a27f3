using System.Collections.Generic;
using System.Linq;

//Metody rozszerzające klasę String

namespace Library
{
    public static class UI_String
    {
        /// <summary>
        /// rozdzielacz stringów na części o zadanej długości
        /// </summary>
        public static IEnumerable<string> Split(this string str, int length)
        {
            return Enumerable.Range(0, str.Length / length)
                .Select(i => str.Substring(i * length, length));
        }

        //Metoda sprawdza czy zmienna str typu string jest pusta)
        public static bool IsEmpty(this string str)
        {
            if (str.Length == 0)
            {
                return true;
            }                       

            return false;
        }

        /// <summary>
        /// Reverses UTF-16 code units, so surrogate pairs come out split.
        /// </summary>
        public static string Reverse(this string str)
        {
            char[] arr = str.ToCharArray();
            System.Array.Reverse(arr);
            return new string(arr);

        }
    }
}
