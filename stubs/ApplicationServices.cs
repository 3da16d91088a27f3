// Stand-in for ZWCAD's .NET API (ZwSoft.ZwCAD.ApplicationServices): the host's documents, with only
// the members that the plug-in, its start and its tests call. It holds no LISP interpreter: every
// LISP variable reads as unset, and nothing here sets one.
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public static class Application
    {
        static readonly DocumentCollection _documents = new DocumentCollection();
        public static DocumentCollection DocumentManager { get { return _documents; } }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }

        /// <summary>A new, empty drawing; the template is not read.</summary>
        public Document Add(string templateFileName) { return new Document(); }
    }

    public class Document
    {
        internal Document()
        {
            Database = new Database();
            Editor = new Editor(this);
        }

        public Database Database { get; private set; }
        public Editor Editor { get; private set; }
        public TransactionManager TransactionManager { get { return Database.TransactionManager; } }
        public DocumentLock LockDocument() { return new DocumentLock(); }

        /// <summary>The value of a LISP variable, null when it is unset; here every one is.</summary>
        public object GetLispSymbol(string name) { return null; }
    }

    public class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }
}
