/*
 * Looks up interface texts by resource id in a separate assembly, _Multitool_LP.dll, loaded from
 * the folder of the running assembly. The ResourceManager is static, so the assembly is loaded on
 * the first lookup and reused by later calls. Failures to load or read are shown in a message box
 * rather than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Multitool
{
    internal class MTool_Txt
    {
        public static string Get(string ID)
        {
            MTool_Txt txt = new MTool_Txt();
            return txt.get(ID);
        }
        string get(string ID)
        {
            if (resourceManager == null)
            {
                initResources();
            }
            try
            {
                return resourceManager.GetString(ID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            // Reached only after GetString threw, including when resourceManager is still null;
            // the result is the fixed prefix followed by the id.
            return "failed to load resource" + ID;
        }

        void initResources()
        {
            try
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // If loading fails, resourceManager stays null and the next lookup tries again.
                Assembly ass = Assembly.UnsafeLoadFrom(path + "\\_Multitool_LP.dll");
                resourceManager = new ResourceManager("LP.Properties.Resources", ass);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
        static ResourceManager resourceManager = null;
    }
}
