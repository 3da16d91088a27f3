// Stand-in for ZWCAD's .NET API (ZwSoft.ZwCAD.DatabaseServices): a plain drawing database in memory,
// with only the members that the plug-in, its start and its tests call. Every object gets a number
// when it is added; that number is its id as the start prints it and the prompts take it. Changes
// take effect at once; a transaction disposed without Commit puts back the fields of what it opened
// for write (a nested transaction's commit is not handed on to the outer one; no undo is rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public enum LispDataType { None, Text }

    public struct ObjectId
    {
        internal ObjectId(DBObject obj) : this() { Object = obj; }
        internal DBObject Object { get; private set; }
        public bool IsValid { get { return Object != null; } }
        public override string ToString() { return IsValid ? Object.Number.ToString() : "0"; }
    }

    public class ObjectIdCollection : IEnumerable
    {
        readonly List<ObjectId> _ids = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { _ids.AddRange(ids); }
        public int Count { get { return _ids.Count; } }
        public ObjectId this[int index] { get { return _ids[index]; } }
        public int Add(ObjectId id) { _ids.Add(id); return _ids.Count - 1; }
        public IEnumerator GetEnumerator() { return _ids.GetEnumerator(); }
    }

    public class DBObjectCollection : IEnumerable, IDisposable
    {
        readonly List<DBObject> _items = new List<DBObject>();
        public int Add(DBObject obj) { _items.Add(obj); return _items.Count - 1; }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public void Dispose() { }
    }

    public class DBObject : IDisposable
    {
        internal Database Database;
        internal int Number;
        internal bool IsErased;
        public ObjectId ObjectId { get { return Database == null ? new ObjectId() : new ObjectId(this); } }
        public ObjectId OwnerId { get; internal set; }
        public void Erase() { IsErased = true; }
        public void Dispose() { }

        internal DBObject Copy() { return (DBObject)MemberwiseClone(); }

        /// <summary>Sets every field back to the value that a Copy of this object holds.</summary>
        internal void PutBack(DBObject copy)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, f.GetValue(copy));
                }
            }
        }
    }

    public abstract class Entity : DBObject
    {
        public abstract void TransformBy(Matrix3d transform);

        /// <summary>A copy outside the database, transformed.</summary>
        internal Entity CopyTransformed(Matrix3d transform)
        {
            Entity copy = (Entity)MemberwiseClone();
            copy.Database = null;
            copy.OwnerId = new ObjectId();
            copy.TransformBy(transform);
            return copy;
        }
    }

    public class Line : Entity
    {
        public Line(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public override void TransformBy(Matrix3d m) { StartPoint = StartPoint.TransformBy(m); EndPoint = EndPoint.TransformBy(m); }
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            ScaleFactors = new Scale3d(1, 1, 1);
            AttributeCollection = new AttributeCollection();
        }
        public Point3d Position { get; set; }
        /// <summary>Turn about Z, in radians.</summary>
        public double Rotation { get; set; }
        public Scale3d ScaleFactors { get; set; }
        public ObjectId BlockTableRecord { get; private set; }
        public string Name { get { return ((BlockTableRecord)BlockTableRecord.Object).Name; } }
        /// <summary>
        /// Fixed at 1 here, unlike the host, where the factor follows the units of the definition
        /// and of the drawing.
        /// </summary>
        public double UnitFactor { get { return 1.0; } }
        /// <summary>
        /// Always false here, even for a reference that the host would report as a dynamic block.
        /// </summary>
        public bool IsDynamicBlock { get { return false; } }
        public AttributeCollection AttributeCollection { get; private set; }

        /// <summary>From the definition's units to the world: scaled, turned about Z, moved to Position.</summary>
        Matrix3d BlockTransform
        {
            get { return Matrix3d.Displacement(Position - Point3d.Origin) * Matrix3d.RotationAboutZ(Rotation) * Matrix3d.Scaling(ScaleFactors); }
        }

        /// <summary>Copies of the definition's entities, placed as this reference shows them.</summary>
        public void Explode(DBObjectCollection entitySet)
        {
            foreach (ObjectId id in (BlockTableRecord)BlockTableRecord.Object)
            {
                entitySet.Add(((Entity)id.Object).CopyTransformed(BlockTransform));
            }
        }

        public override void TransformBy(Matrix3d m)
        {
            Matrix3d t = m * BlockTransform;
            Vector3d x = Vector3d.XAxis.TransformBy(t);
            Position = Point3d.Origin.TransformBy(t);
            Rotation = Math.Atan2(x.Y, x.X);
            // Scale factors come out as axis lengths, so they are never negative and a mirroring
            // transform loses its sign here, whereas the host keeps a mirror as a negative factor.
            ScaleFactors = new Scale3d(x.Length, Vector3d.YAxis.TransformBy(t).Length, Vector3d.ZAxis.TransformBy(t).Length);
        }
    }

    /// <summary>
    /// Nothing can be added, so every reference reads as having no attributes; the host lists the
    /// attributes attached to the reference.
    /// </summary>
    public class AttributeCollection : IEnumerable
    {
        readonly List<ObjectId> _ids = new List<ObjectId>();
        public IEnumerator GetEnumerator() { return _ids.GetEnumerator(); }
    }

    public class AttributeReference : DBObject
    {
        public string Tag { get; set; }
        public string TextString { get; set; }
    }

    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        readonly List<Entity> _entities = new List<Entity>();
        public string Name { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            _entities.Add(entity);
            return Database.Add(entity, ObjectId);
        }

        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            // Both flags are ignored here: the list holds only references inserted straight from
            // this definition, whereas the host with directOnly false also counts references
            // nested in other blocks.
            return new ObjectIdCollection(Database.Objects.OfType<BlockReference>()
                .Where(r => !r.IsErased && r.BlockTableRecord.Object == this).Select(r => r.ObjectId).ToArray());
        }

        public IEnumerator<ObjectId> GetEnumerator() { return _entities.Where(e => !e.IsErased).Select(e => e.ObjectId).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class BlockTable : DBObject, IEnumerable<ObjectId>
    {
        readonly List<BlockTableRecord> _records = new List<BlockTableRecord>();

        public bool Has(string name) { return _records.Any(r => r.Name == name); }
        public ObjectId this[string name] { get { return _records.First(r => r.Name == name).ObjectId; } }

        public ObjectId Add(BlockTableRecord record)
        {
            _records.Add(record);
            return Database.Add(record, ObjectId);
        }

        public IEnumerator<ObjectId> GetEnumerator() { return _records.Select(r => r.ObjectId).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Database
    {
        internal readonly List<DBObject> Objects = new List<DBObject>();

        /// <summary>A new drawing: a block table holding model space only.</summary>
        internal Database()
        {
            TransactionManager = new TransactionManager();
            BlockTable table = new BlockTable();
            BlockTableId = Add(table, new ObjectId());
            // A new host drawing also has paper space records; here model space is the only record
            // in the block table.
            CurrentSpaceId = table.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
        }

        public TransactionManager TransactionManager { get; private set; }
        public ObjectId BlockTableId { get; private set; }
        public ObjectId CurrentSpaceId { get; private set; }

        internal ObjectId Add(DBObject obj, ObjectId ownerId)
        {
            Objects.Add(obj);
            obj.Database = this;
            obj.Number = Objects.Count;
            obj.OwnerId = ownerId;
            return obj.ObjectId;
        }
    }

    public class TransactionManager
    {
        internal readonly List<Transaction> Active = new List<Transaction>();
        public int NumberOfActiveTransactions { get { return Active.Count; } }
        public Transaction TopTransaction { get { return Active.LastOrDefault(); } }

        public Transaction StartTransaction()
        {
            Transaction tr = new Transaction(this);
            Active.Add(tr);
            return tr;
        }
    }

    public class Transaction : IDisposable
    {
        TransactionManager _manager;
        /// <summary>Each object opened for write, with a copy of it as it was then.</summary>
        readonly Dictionary<DBObject, DBObject> _before = new Dictionary<DBObject, DBObject>();
        internal Transaction(TransactionManager manager) { _manager = manager; }

        public DBObject GetObject(ObjectId id, OpenMode mode) { return GetObject(id, mode, false); }
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) { return GetObject(id, mode, openErased, false); }

        /// <summary>An erased object opens only with openErased.</summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            DBObject obj = id.Object;
            // The host throws its own runtime exception carrying eWasErased; this stub throws
            // InvalidOperationException instead.
            if (obj != null && obj.IsErased && !openErased) { throw new InvalidOperationException("eWasErased"); }
            if (obj != null && mode == OpenMode.ForWrite && _manager != null && !_before.ContainsKey(obj)) { _before[obj] = obj.Copy(); }
            return obj;
        }
        /// <summary>
        /// Does nothing here; in the host this hands a new object to the transaction, which closes
        /// it on commit and drops it on abort.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }

        /// <summary>Ends the transaction; ending it again does nothing.</summary>
        public void Commit()
        {
            if (_manager == null) { return; }
            _manager.Active.Remove(this);
            _manager = null;
            _before.Clear();
        }

        /// <summary>Ends the transaction; what it opened for write since is put back unless it was committed.</summary>
        public void Dispose()
        {
            // Only fields are restored: objects appended during the transaction stay in the
            // database after an abort here, while the host's abort removes them.
            foreach (KeyValuePair<DBObject, DBObject> pair in _before) { pair.Key.PutBack(pair.Value); }
            Commit();
        }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get { return Application.DocumentManager.MdiActiveDocument.Database; } }
    }

    public class ResultBuffer
    {
        readonly TypedValue[] _values;
        public ResultBuffer(params TypedValue[] values) { _values = values; }
        public ResultBufferEnumerator GetEnumerator() { return new ResultBufferEnumerator(_values); }
    }

    public class ResultBufferEnumerator
    {
        readonly TypedValue[] _values;
        int _index = -1;
        internal ResultBufferEnumerator(TypedValue[] values) { _values = values; }
        public bool MoveNext() { return ++_index < _values.Length; }
        public TypedValue Current { get { return _values[_index]; } }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) : this() { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; private set; }
        public object Value { get; private set; }
    }
}
