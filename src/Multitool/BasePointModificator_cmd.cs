/*
 * Command PunktBazowyBloku asks for a block reference and a new base point, then passes both to
 * BasePointModificator. Run calls Init, which checks the license, opens an undo mark and prompts
 * through askForParams. Evaluate and Finalize run only when Init returns OK.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace Multitool
{
    public class BasePointModificator_cmd : BlockReference_cmd
    {
        private Point3d _px;

        [CommandMethod("PunktBazowyBloku", CommandFlags.Modal)]
        public static void Run()
        {
            try
            {
                BasePointModificator_cmd cmd = new BasePointModificator_cmd();

                ErrorStatus es = cmd.Init();
                if (es != ErrorStatus.OK) return;

                cmd.Evaluate();

                cmd.Finalize();
            }
            catch (System.Exception e)
            {
                // A user break ends the command quietly; any other exception is printed.
                if (e is ZWLibrary.UserBreakError) { return; }
                ZWLibrary.ZWPrinter.Print(e);
            }
        }
        internal void Evaluate()
        {
            if (!IsInitialized()) { return; }
            // The chosen id and point go to a fresh modificator, which does the database work in
            // its own transaction.
            BasePointModificator mod = new BasePointModificator() {Reference= _refId, NewOrigin= _px }; 
            mod.Evaluate();
        }
        protected override ErrorStatus askForParams()
        {
            ErrorStatus es = askForBlock(MTool_Txt.Get("IDS_ResetBasePoint_SelectBlockPrompt"));
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            // The point prompt runs only after a block was obtained.
            es = askForBasePoint(MTool_Txt.Get("IDS_ResetBasePoint_PromptForPoint"));
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            return ErrorStatus.OK;
        }

        private ErrorStatus askForBasePoint(string prompt)
        {
            ZWLibrary.PointSelector px = new ZWLibrary.PointSelector(prompt);
            px.Evaluate();
            // askForBasePoint reports OK whatever the selector did, and the point is taken as it
            // stands.
            _px = px.Selected;
            return ErrorStatus.OK;
        }

        private bool IsInitialized()
        {
            if (!_refId.IsValid) { return false; }
            if (_px == null) { return false; }
            return true;
        }
    }

}
