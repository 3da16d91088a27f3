/*
 * Prompts the user for a number with a fixed message; Evaluate shows the prompt and stores the
 * result, and Selected then returns the value from that last prompt.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using Library;

namespace ZWLibrary
{
    class DoubleSelector
    {
        PromptDoubleResult _result;
        PromptDoubleOptions _opts;
        string _msg;

        public DoubleSelector(string msg)
        {
            _msg = msg;
            _opts = new PromptDoubleOptions(_msg);
        }

        internal ErrorStatus Evaluate()
        {
            var acDoc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            _result = acDoc.Editor.GetDouble(_opts);

            // Only a cancelled prompt returns Cancel; every other status is reported as OK.
            if (_result.Status == PromptStatus.Cancel)
            {
                return ErrorStatus.Cancel;
            }

            return ErrorStatus.OK;
        }

        internal double Selected()
        {
            return _result.Value;
        }
    }
}
