/*
 * Plug-in entry point whose load and unload hooks do nothing.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;

namespace Multitool
{
    public class PlugInApplication : IExtensionApplication
    {
        public void Initialize()
        {
        }

        public void Terminate()
        {
        }
    }
}
