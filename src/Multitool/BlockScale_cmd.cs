/*
 * Command SkalujBloki multiplies the scale factors of a set of block references by one number.
 * Initialize runs Init (license and undo mark), then gets the blocks and then the factor, stopping
 * at the first non-OK status. Evaluate runs only on OK, while Finalize runs in every case that
 * does not throw. ScaleModificator does the actual work.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace Multitool
{
    public class BlockScale_cmd : Multitool_cmd
    {
        protected ObjectIdCollection _blocks;
        private double _scale;

        [CommandMethod("SkalujBloki", CommandFlags.Modal)]
        public static void Run()
        {
            try
            {
                BlockScale_cmd cmd = new BlockScale_cmd();
                ErrorStatus es = cmd.Initialize();
                if (es == ErrorStatus.OK)
                {
                    cmd.Evaluate();
                }
                // Finalize runs here even when Initialize returned an error, unlike in the base
                // point command.
                cmd.Finalize();
            }
            catch (System.Exception e)
            {
                if (e is ZWLibrary.UserBreakError) { return; }
                ZWLibrary.ZWPrinter.Print(e);
            }
        }

        private ErrorStatus Initialize()
        {
            ErrorStatus es = Init();
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            es = askForBlocks();
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            es = askForScale();
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            return ErrorStatus.OK;
        }
        private ErrorStatus askForScale()
        {
            DoubleSelector selector = new DoubleSelector(MTool_Txt.Get("IDS_BlockScale_promptforscale"));
            ErrorStatus es = selector.Evaluate();
            if (es != ErrorStatus.OK) { return es; }
            // The factor is stored only when the selector returned OK.
            _scale = selector.Selected();
            return ErrorStatus.OK;
        }
        private  ErrorStatus askForBlocks()
        {
            // Any non-empty preselection is taken as is, without checking here that its members
            // are block references.
            _blocks = SSGet.GetActive();
            if (_blocks != null && _blocks.Count > 0) { return ErrorStatus.OK; }
            
            SSGet ss = new SSGet(MTool_Txt.Get("IDS_BlockScale_promptforblocks"));
            // Cancelling the prompt is reported as UserBreak.
            if (ss.AskForBlocks() != PromptStatus.OK)
            {
                return ErrorStatus.UserBreak;
            }
            _blocks = ss.Items;
            return ErrorStatus.OK;
        }
        internal void Evaluate()
        {
            // ScaleModificator works in its own transaction and skips ids that are not block
            // references.
            ScaleModificator mod = new ScaleModificator(_blocks,_scale);
            mod.Run();
        }


    }
}
