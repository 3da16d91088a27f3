/*
 * Shared block-picking step for commands that work on one block reference.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace Multitool
{
    public class BlockReference_cmd : Multitool_cmd
    {
        protected ObjectId _refId;

        protected ErrorStatus askForBlock(String prompt)
        {
            // An id that is already set is kept, and no prompt is shown.
            if (_refId.IsValid) { return ErrorStatus.OK; }

            ObjectIdCollection ids = SSGet.GetActive();

            // A preselection of exactly one object is used as the block and then cleared; zero or
            // several preselected objects fall through to the prompt.
            if ((ids != null) && ids.Count == 1)
            {
                Block tmpBlock = new Block(ids[0]);
                if (tmpBlock != null)
                {
                    _refId = ids[0];
                    SSGet.ClearSelection();
                    return ErrorStatus.OK;
                }
            }
            // The second text is the selector's message for objects that are not blocks.
            BlockSelector block = new BlockSelector(prompt, MTool_Txt.Get("IDS_AddToBlock_OnlyBlockIsValidForThisOperation"));
            block.Evaluate();
            _refId = block.Selected;
            return ErrorStatus.OK;
        }
    }
}
