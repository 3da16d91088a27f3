/*
 * Asks the active document's user for one point: the constructor fixes the prompt message,
 * Evaluate asks and stores the answer, and Selected reads the point from that stored answer, so
 * Evaluate must run before Selected.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
    class PointSelector
    {
        PromptPointResult _result;
        PromptPointOptions _opts;

        public PointSelector(string msg)
        {
            _opts = new PromptPointOptions(msg);
        }

        /// <summary>
        /// Any status but OK throws UserBreakError, so no default point is ever taken.
        /// </summary>
        internal void Evaluate()
        {
            var acDoc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            _result = acDoc.Editor.GetPoint(_opts);

            if (_result.Status != PromptStatus.OK)
            {
                throw new UserBreakError();
            }
        }

        internal Point3d Selected
        {
            get { return _result.Value; }
        }
    }
}
