/*
 * Base for the commands: Init checks the license first, opens an undo mark, then calls the
 * askForParams hook that subclasses override to prompt for input. Finalize closes the undo mark
 * with SetUndoMark(false).
 */
using System;
using ZwSoft.ZwCAD.Internal;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using Exception = System.Exception;

namespace Multitool
{
    public class Multitool_cmd
    {
        protected ErrorStatus Init()
        {
            Multitool_License license = new Multitool_License();
            if (!license.IsActive())
            {
                // Returned before the undo mark and before any prompt, so an inactive license
                // leaves the drawing untouched.
                return ErrorStatus.CouldNotLoadLicense;
            }

            ZwSoft.ZwCAD.Internal.Utils.SetUndoMark(true);

            ErrorStatus askForParamsResult = askForParams();
            if (askForParamsResult != ErrorStatus.OK) { return askForParamsResult; }

            return ErrorStatus.OK;
        }

        protected virtual ErrorStatus askForParams()
        {
            // Default: no input needed.
            return ErrorStatus.OK;
        }

        protected virtual void Finalize()
        {
            ZwSoft.ZwCAD.Internal.Utils.SetUndoMark(false);
        }
    }
}
