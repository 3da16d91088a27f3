using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
    //Zbiór wskazanych obiektów: aktywny (pickfirst) albo wybrany na zapytanie
    public class SSGet
    {
        string _prompt;
        ObjectIdCollection _items;

        public SSGet(string prompt)
        {
            _prompt = prompt;
        }

        public ObjectIdCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The pickfirst (implied) selection, or null when there is none.
        /// </summary>
        public static ObjectIdCollection GetActive()
        {
            PromptSelectionResult res = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();
            if (res.Status != PromptStatus.OK)
            {
                return null;
            }
            return new ObjectIdCollection(res.Value.GetObjectIds());
        }

        public static void ClearSelection()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(new ObjectId[0]);
        }

        /// <summary>
        /// Asks for objects and keeps the block references among them in Items; returns the prompt's
        /// status, and Items is set only when it is OK.
        /// </summary>
        public PromptStatus AskForBlocks()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = _prompt;

            PromptSelectionResult res = acDoc.Editor.GetSelection(opts);
            if (res.Status != PromptStatus.OK)
            {
                return res.Status;
            }

            _items = new ObjectIdCollection();
            using (Transaction tr = acDoc.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in res.Value.GetObjectIds())
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is BlockReference)
                    {
                        _items.Add(id);
                    }
                }
                tr.Commit();
            }
            return res.Status;
        }
    }
}
