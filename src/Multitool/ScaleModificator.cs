/*
 * Multiplies the scale factors of each listed block reference by one factor inside a single
 * transaction on the active document. Run starts the transaction, rejects an empty list or a
 * factor near zero, scales each reference and commits. An exception disposes the transaction, so
 * nothing is kept. Ids that are not block references make Run return NoDatabase, yet the others
 * are still scaled and committed.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using Exception = System.Exception;
using Geometry = ZwSoft.ZwCAD.Geometry;

namespace Multitool
{
    internal class ScaleModificator
    {
        readonly ObjectIdCollection _blocks;
        readonly double _scale;
        public ScaleModificator(ObjectIdCollection blocks, double scale)
        {
            this._blocks = blocks;
            this._scale = scale;
        }
        /// <summary>
        /// main method
        /// </summary>
        /// <returns></returns>
        internal ErrorStatus Run()
        {
            ErrorStatus es = Initialize();
            if(es!= ErrorStatus.OK) return es;
            // An empty list or a factor with absolute value under 1e-6 ends the transaction
            // without changes.
            if (!IsInitialized()) { _tr.Dispose(); return ErrorStatus.NoDatabase; }
            try
            {
                es = Evaluate();
            }
            catch (Exception e)
            {
                // After an exception the transaction ends without a commit, so references scaled
                // before the failure are put back.
                ZWLibrary.ZWPrinter.Print(e);
                _tr.Dispose();
                return ErrorStatus.NoDatabase;
            }
            // The commit runs even when some ids were skipped.
            Finalize();
            return es;
        }
        /// <summary>
        /// Before main method
        /// </summary>
        /// <returns></returns>
       
        ErrorStatus Initialize()
        {
            ZwSoft.ZwCAD.ApplicationServices.Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            _tr = doc.TransactionManager.StartTransaction();
            return ErrorStatus.OK;
        }

        /// <summary>
        /// After main method
        /// </summary>
        void Finalize()
        {
            _tr.Commit();
        }

        bool IsInitialized()
        {
            if (_blocks.Count == 0) return false;
            // Negative factors pass this check and flip the sign of each scale factor.
            if (Math.Abs(_scale) < 1e-6) return false;
            return true;
        }

        internal ErrorStatus Evaluate()
        {
            ErrorStatus es = ErrorStatus.OK;
            foreach (ObjectId id in _blocks)
            {
                ErrorStatus tes = Evaluate(id);
                // The loop continues after a failed id, and the last failing status is the one
                // returned.
                if (tes != ErrorStatus.OK) { es = tes; }
            }
            return es;
        }

        Transaction _tr;
        private ErrorStatus Evaluate(ObjectId id)
        {
            // An id that is not a block reference gives null here and is skipped with NoDatabase.
            BlockReference r = _tr.GetObject(id, OpenMode.ForWrite) as BlockReference;
            if (r == null) { return ErrorStatus.NoDatabase; }

            Geometry.Scale3d scale = r.ScaleFactors;
            // Every axis is multiplied by the same factor: (2, 2, 1) with 1.5 becomes (3, 3, 1.5).
            Geometry.Scale3d newscale = new Geometry.Scale3d(scale.X * _scale, scale.Y * _scale, scale.Z * _scale);
            r.ScaleFactors = newscale;
            return ErrorStatus.OK;
        }
    }

}
