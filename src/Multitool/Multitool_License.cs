/*
 * Reports the license as active when the Lisp variable Multitool holds a value whose first item is
 * text.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;


namespace Multitool
{
    public class Multitool_License
    {
        public Multitool_License() { }
        internal bool IsActive()
        {
            ResultBuffer data = ZWLibrary.Lisp.getValue("Multitool");
            if (data == null)
            {
                return false;
            }
            ResultBufferEnumerator enumer = data.GetEnumerator();
            // Only the type of the first item is checked; its content is not compared.
            enumer.MoveNext();
            if (enumer.Current.TypeCode != (short)LispDataType.Text)
            { return false; }
            return true;
        }
    }
}
