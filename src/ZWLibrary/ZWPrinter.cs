using System;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{
    //Wypisuje komunikaty w linii poleceń aktywnego dokumentu
    public class ZWPrinter
    {
        public static void Print(Exception e)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + e.Message + "\n");
        }
    }
}
