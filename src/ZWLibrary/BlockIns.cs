/*
 * Describes the block reference behind an id as text, giving its name and insertion position on
 * separate lines, read in its own short transaction on the active document's database.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    public class BlockIns
    {


        ObjectId _id;

        public BlockIns(ObjectId id)
        {
            _id = id;
        }

        public override string ToString()
        {
            var Db = Application.DocumentManager.MdiActiveDocument.Database;

            string str = "";

            // The transaction is only read from and ends without a commit.
            using (Transaction tr =  Db.TransactionManager.StartTransaction())
            {
                Entity ent = tr.GetObject(_id, OpenMode.ForRead) as Entity;

                // Any other entity type, or an object that is not an entity, leaves the result as
                // the empty string.
                if (ent != null && ent is BlockReference)
                {
                    using (BlockReference blo = (BlockReference)ent)
                    {
                        str = "Block: Name: " + blo.Name;
                        str += "\n";
                        str += "Position: " + blo.Position.ToString();
                        str += "\n";

                    }
                }
            }

            return str;
        }
    }
}
