/*
 * Wraps the ObjectId of a block reference and edits it through database transactions: exploding it
 * into separate entities, erasing it, and reading or writing attribute values by tag. Explode and
 * Erase each come in two forms; one works in the caller's Transaction and leaves the commit to the
 * caller, the other starts, commits and ends its own. IsDynamic borrows a running transaction
 * through ActiveTransaction. The reference is reopened from its id on every call, so nothing stays
 * open between calls.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using System.Collections.Generic;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;

using System;



namespace ZWLibrary
{
    class Block
    {
        ObjectId _id;

        public Block(ObjectId id)
        {
            _id = id;
        }

        public Block(BlockReference reference)
        {
            _id = reference.ObjectId;
        }


        /// <summary>
        /// Lets both Erase forms return without work when the id is not valid, such as a default
        /// ObjectId.
        /// </summary>
        internal bool IsInitialized()
        {
            if (_id.IsValid == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Puts the exploded copies into the block that owns the reference, normally the space it
        /// sits in; the reference itself stays, and the caller must commit tr for the new entities
        /// to persist.
        /// </summary>
        internal void Explode(Transaction tr, out ObjectIdCollection items)
        {
            items = new ObjectIdCollection();

            BlockReference acBlkRef = (BlockReference)tr.GetObject(_id, OpenMode.ForRead, false);
            if (acBlkRef == null)
            {
                return;
            }

            var acCurSpaceBlkTblRec = tr.GetObject(acBlkRef.OwnerId, OpenMode.ForWrite) as BlockTableRecord;

            using (var acDBObjColl = new DBObjectCollection())
            {
                acBlkRef.Explode(acDBObjColl);
                foreach (DBObject acEnt in acDBObjColl)
                {
                    // Each piece is first appended to an owner and then registered with tr; items
                    // collects the new ids in explode order.
                    acCurSpaceBlkTblRec.AppendEntity(acEnt as Entity);
                    tr.AddNewlyCreatedDBObject(acEnt, true);
                    items.Add(acEnt.ObjectId);
                }
            }

        }

        /// <summary>
        /// Unlike the overload above, the pieces go into the active drawing's current space rather
        /// than the reference's owner, and the method commits its own transaction.
        /// </summary>
        internal void Explode(out ObjectIdCollection items)
        {
            var acDoc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var Db = acDoc.Database;

            var tr = Db.TransactionManager.StartTransaction();
            using (tr)
            {
                items = new ObjectIdCollection();

                BlockTableRecord acCurSpaceBlkTblRec = tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                BlockReference acBlkRef = (BlockReference)tr.GetObject(_id, OpenMode.ForRead, false);
                if (acBlkRef != null)
                {

                    using (var acDBObjColl = new DBObjectCollection())
                    {
                        acBlkRef.Explode(acDBObjColl);
                        foreach (DBObject acEnt in acDBObjColl)
                        {
                            acCurSpaceBlkTblRec.AppendEntity(acEnt as Entity);
                            tr.AddNewlyCreatedDBObject(acEnt, true);
                            items.Add(acEnt.ObjectId);
                        }
                    }
                }

                // Commits even when nothing was exploded, so the transaction ends normally either
                // way.
                tr.Commit();
            }
        }

        /// <summary>
        /// The erase takes effect only when the caller commits tr.
        /// </summary>
        internal void Erase(Transaction tr)
        {
            if (IsInitialized() == false)
            {
                return;
            }

            BlockReference acBlkRef = (BlockReference)tr.GetObject(_id, OpenMode.ForWrite , false);
            if (acBlkRef != null)
            {
                acBlkRef.Erase();
            }
        }

        /// <summary>
        /// Same as the overload above, but in its own transaction, committed at once.
        /// </summary>
        internal void Erase()
        {
            if (IsInitialized() == false)
            {
                return;
            }

            var acDoc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var Db = acDoc.Database;

            var tr = Db.TransactionManager.StartTransaction();
            using (tr)
            {
                BlockReference acBlkRef = (BlockReference)tr.GetObject(_id, OpenMode.ForWrite, false);
                if (acBlkRef != null)
                {
                    acBlkRef.Erase();
                }

                tr.Commit();
            }


        }

        /// <summary>
        /// The returned collection holds ObjectIds of the attribute references, which must be
        /// opened through a transaction to read them.
        /// </summary>
        public AttributeCollection GetAttributes(Transaction tr)
        {
            var acBlkRef = (BlockReference)tr.GetObject(_id, OpenMode.ForRead , false);

            return acBlkRef.AttributeCollection;
        }

        /// <summary>
        /// Returns the text of the first attribute whose tag matches exactly, case included; throws
        /// KeyNotFoundException when none matches.
        /// </summary>
        public string GetAttributeValue(string tag, Transaction tr)
        {
            var acBlkRef = tr.GetObject(_id, OpenMode.ForRead, false) as BlockReference;
            if (acBlkRef == null)
            {
                throw new NullReferenceException();
            }

            foreach (ObjectId id in acBlkRef.AttributeCollection)
            {
                var acAttRef = tr.GetObject(id, OpenMode.ForRead, false) as AttributeReference;
                if (acAttRef == null)
                {
                    continue;
                }

                if (acAttRef.Tag == tag)
                {
                    return acAttRef.TextString;

                }

            }

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Writes text into every attribute with a matching tag, not only the first; an unknown tag
        /// changes nothing and raises no error.
        /// </summary>
        public void SetAttributeValue(string tag, string text, Transaction tr)
        {
            var acBlkRef = tr.GetObject(_id, OpenMode.ForWrite, false) as BlockReference;
            if (acBlkRef == null)
            {
                return;
            }

            foreach (ObjectId id in acBlkRef.AttributeCollection)
            {
                var acAttRef = tr.GetObject(id, OpenMode.ForWrite, false) as AttributeReference;
                if (acAttRef == null)
                {
                    continue;
                }

                if (acAttRef.Tag == tag)
                {
                    acAttRef.TextString = text;

                }

            }
        }

        /// <summary>
        /// Same tag test as GetAttributeValue, but reports a match as true and none as false
        /// instead of throwing.
        /// </summary>
        public bool HasAttribute(string tag, Transaction tr)
        {
            var acBlkRef = tr.GetObject(_id, OpenMode.ForRead, false) as BlockReference;
            if (acBlkRef == null)
            {
                throw new NullReferenceException();
            }

            foreach (ObjectId id in acBlkRef.AttributeCollection)
            {
                var acAttRef = tr.GetObject(id, OpenMode.ForRead, false) as AttributeReference;
                if (acAttRef == null)
                {
                    continue;
                }

                if (acAttRef.Tag == tag)
                {
                    return true;
                }

            }

            return false;
        }

        internal bool IsDynamic()
        {
            // ActiveTransaction reuses the top transaction if one is running; otherwise it starts
            // one, and leaving this using block commits and disposes it.
            using (ActiveTransaction atr = new ActiveTransaction())
            {
                return _isDynamic(atr.GetOrCreate());
            }

        }

        bool _isDynamic(Transaction tr)
        {
            BlockReference acCurBlockRef = (tr.GetObject(_id, OpenMode.ForRead, false) as BlockReference);

            if (acCurBlockRef.IsDynamicBlock)
            {
                return true;
            }

            return false;
        }
    }
}
