using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

using ZwSoft.ZwCAD.Runtime;


namespace ZWLibrary
{
//Klasa ułatwia stosowanie okresu istnienia obiektu Transaction
    public class ActiveTransaction : System.IDisposable
    {
        Transaction _tr;
        Transaction _newTr;

        /// <summary>
        /// Order matters: a cached transaction first, then the document's top transaction, which
        /// this class does not own, and only then a new one that this instance owns.
        /// </summary>
        public Transaction GetOrCreate()
        {
            if (_tr != null)
            {
                return _tr;
            }

            var acDoc = Application.DocumentManager.MdiActiveDocument;
            var Db = acDoc.Database;

            if (Db.TransactionManager.NumberOfActiveTransactions > 0)
            {
                return (Db.TransactionManager.TopTransaction);
            }
            else
            {
                _tr = Db.TransactionManager.StartTransaction();
                _newTr = _tr;
            }

            

            return _tr;
        }

        void Commit()
        {
            _tr.Commit();
            _tr = null;
        }

        void Dispose()
        {
            _tr.Dispose();
            _tr = null;
        }

        /// <summary>
        /// Commits and ends only a transaction that this instance started itself, never one it
        /// borrowed from the top of the stack.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            if (_newTr != null)
            {
                _newTr.Commit();
                _newTr.Dispose();
                _newTr = null;
                _tr = null;
            }
        }

    }

}
