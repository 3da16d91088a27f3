/*
 * Reads, writes and appends string values under subkeys of HKEY_LOCAL_MACHINE; each call opens its
 * key, acts on it and closes it. Append is a Read followed by a Save of the joined text.
 */
using Microsoft.Win32;

namespace UserPC
{
//Klasa odpowiedzialna za zapisywanie / odczytywanie wartości w rejestrze
    class Rejestr
    {

        private Rejestr(){ }

        public static string Read(string path, string val)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(path);
            if (rk == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException(path);
            }

            // The cast throws if the stored value is not a string; a missing value yields null.
            string text = (string)rk.GetValue(val);

            rk.Close();
            return text;
        }

        public static void Save(string path, string key, string val)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(path, true);
            if (rk == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException(path);
            }

            rk.SetValue(key, val);

            rk.Close();
        }

        public static void Append(string path, string key, string val)
        {
            string text = Rejestr.Read(path, key);
            // A missing value reads as null, and null plus val is just val, so Append then creates
            // the value.
            text += val;

            Rejestr.Save(path, key, text);
        }



    }
}
