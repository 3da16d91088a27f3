/*
 * Looks up block definitions and the model space record in the drawing database, each call in its
 * own short read-only transaction.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{
    public class Blocks
    {
        internal static bool Has(string BlockName)
        {
            // This is the working database, which need not be the active document's database that
            // ModelSpace uses.
            var Db = ZwSoft.ZwCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;

            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTable blockTbl = (BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForRead);

                if (blockTbl != null)
                {
                    if (blockTbl.Has(BlockName))
                    {
                        // Both paths commit, which ends the read-only transaction without aborting
                        // it.
                        tr.Commit();
                        return true;
                    }
                }

                tr.Commit();
            }
            return false;
        }

        public ObjectId ModelSpace()
        {
            var acDoc = Application.DocumentManager.MdiActiveDocument;
            var acCurDb = acDoc.Database;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {

                // The id stays usable after the transaction ends, so it can be returned.
                ObjectId id = ((BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace];

                tr.Dispose();

                return id;
            }
        }
    }
}
