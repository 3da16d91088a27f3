using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    //Odczyt zmiennych LISP aktywnego dokumentu
    public class Lisp
    {
        /// <summary>
        /// Returns null when the variable is unset; a single value comes back as a one-item buffer,
        /// typed Text when it is a string.
        /// </summary>
        public static ResultBuffer getValue(string name)
        {
            object value = Application.DocumentManager.MdiActiveDocument.GetLispSymbol(name);
            if (value == null || value is ResultBuffer)
            {
                return (ResultBuffer)value;
            }
            LispDataType type = value is string ? LispDataType.Text : LispDataType.None;
            return new ResultBuffer(new TypedValue((short)type, value));
        }
    }
}
