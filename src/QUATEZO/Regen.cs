/*
 * Makes the active drawing's editor redraw its screen, so changes made so far show at once.
 */
using ZwSoft.ZwCAD.ApplicationServices;

namespace QUATEZO
{
    //Klasa zastoonwana do wymuszania odświeżania ekranu
    class Regen
    {
        public static void UpdateScreen()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            acDoc.Editor.UpdateScreen();            
        }
    }
}
