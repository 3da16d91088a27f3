using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
    class BlockSelector
    {
        PromptEntityResult _result;
        PromptEntityOptions _opts;

        /// <summary>
        /// Only a block reference can be picked; any other entity shows rejectMessage and asks again.
        /// </summary>
        public BlockSelector(string msg, string rejectMessage)
        {
            _opts = new PromptEntityOptions(msg);
            _opts.SetRejectMessage(rejectMessage);
            _opts.AddAllowedClass(typeof(BlockReference), true);
        }

        /// <summary>
        /// Any status but OK throws UserBreakError.
        /// </summary>
        internal void Evaluate()
        {
            var acDoc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            _result = acDoc.Editor.GetEntity(_opts);

            if (_result.Status != PromptStatus.OK)
            {
                throw new UserBreakError();
            }
        }

        internal ObjectId Selected
        {
            get { return _result.ObjectId; }
        }
    }
}
