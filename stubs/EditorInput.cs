// Stand-in for ZWCAD's .NET API (ZwSoft.ZwCAD.EditorInput): the command line, with only the members
// that the plug-in, its start and its tests call. Each prompt is written to standard output and
// answered by one line of standard input: a number, a point "x,y[,z]", an entity's number as the start
// lists it, or such numbers separated by spaces. An answer that does not fit asks again; an empty line
// or the end of input cancels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    public enum PromptStatus { OK, Cancel, Error }

    public class Editor
    {
        delegate bool Parse<T>(string answer, out T value);

        readonly Document _document;
        ObjectId[] _implied = new ObjectId[0];

        internal Editor(Document document) { _document = document; }

        public void WriteMessage(string message) { Console.Write(message); }
        /// <summary>
        /// Does nothing here; the host redraws the drawing window.
        /// </summary>
        public void UpdateScreen() { }

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            double value;
            PromptStatus status = Ask(options.Message, (string a, out double v) => double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out v), out value);
            return new PromptDoubleResult { Status = status, Value = value };
        }

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            Point3d value;
            PromptStatus status = Ask(options.Message, TryPoint, out value);
            return new PromptPointResult { Status = status, Value = value };
        }

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            ObjectId value;
            PromptStatus status = Ask(options.Message, (string a, out ObjectId id) =>
            {
                if (!TryEntity(a, out id)) { return false; }
                DBObject obj = id.Object;
                if (options.Allowed.Count == 0 || options.Allowed.Any(c => c.Value ? c.Key == obj.GetType() : c.Key.IsInstanceOfType(obj))) { return true; }
                WriteMessage(options.RejectMessage + "\n");
                return false;
            }, out value);
            return new PromptEntityResult { Status = status, ObjectId = value };
        }

        public PromptSelectionResult GetSelection(PromptSelectionOptions options)
        {
            ObjectId[] value;
            PromptStatus status = Ask(options.MessageForAdding, (string a, out ObjectId[] ids) =>
            {
                // Repeated numbers are kept, so "5 5" yields the same id twice, whereas a host
                // selection set holds each object once.
                string[] words = a.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                ids = new ObjectId[words.Length];
                for (int i = 0; i < words.Length; i++) { if (!TryEntity(words[i], out ids[i])) { return false; } }
                return true;
            }, out value);
            return new PromptSelectionResult { Status = status, Value = new SelectionSet(value) };
        }

        /// <summary>The pickfirst selection; Error when nothing is selected.</summary>
        public PromptSelectionResult SelectImplied()
        {
            return new PromptSelectionResult { Status = _implied.Length > 0 ? PromptStatus.OK : PromptStatus.Error, Value = new SelectionSet(_implied) };
        }

        public void SetImpliedSelection(ObjectId[] selectedObjects) { _implied = selectedObjects; }

        static PromptStatus Ask<T>(string message, Parse<T> parse, out T value)
        {
            while (true)
            {
                Console.WriteLine(message);
                string answer = Console.In.ReadLine();
                value = default(T);
                if (string.IsNullOrWhiteSpace(answer)) { return PromptStatus.Cancel; }
                if (parse(answer.Trim(), out value)) { return PromptStatus.OK; }
            }
        }

        static bool TryPoint(string answer, out Point3d point)
        {
            point = new Point3d();
            double[] c = new double[3];
            string[] parts = answer.Split(',');
            if (parts.Length < 2 || parts.Length > 3) { return false; }
            for (int i = 0; i < parts.Length; i++)
            {
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i])) { return false; }
            }
            point = new Point3d(c[0], c[1], c[2]);
            return true;
        }

        /// <summary>An entity of the current space, by its number.</summary>
        bool TryEntity(string answer, out ObjectId id)
        {
            id = new ObjectId();
            int n;
            List<DBObject> objects = _document.Database.Objects;
            if (!int.TryParse(answer, out n) || n < 1 || n > objects.Count) { return false; }
            DBObject obj = objects[n - 1];
            if (!(obj is Entity) || obj.IsErased || obj.OwnerId.Object != _document.Database.CurrentSpaceId.Object) { return false; }
            id = obj.ObjectId;
            return true;
        }
    }

    public class PromptDoubleOptions
    {
        public PromptDoubleOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class PromptEntityOptions
    {
        internal readonly List<KeyValuePair<Type, bool>> Allowed = new List<KeyValuePair<Type, bool>>();
        internal string RejectMessage;
        public PromptEntityOptions(string message) { Message = message; }
        public string Message { get; set; }
        public void SetRejectMessage(string message) { RejectMessage = message; }
        public void AddAllowedClass(Type type, bool exactMatch) { Allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch)); }
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult() { }
        public PromptStatus Status { get; internal set; }
    }

    public class PromptDoubleResult : PromptResult
    {
        public double Value { get; internal set; }
    }

    public class PromptPointResult : PromptResult
    {
        public Point3d Value { get; internal set; }
    }

    public class PromptEntityResult : PromptResult
    {
        public ObjectId ObjectId { get; internal set; }
    }

    public class PromptSelectionResult : PromptResult
    {
        public SelectionSet Value { get; internal set; }
    }

    public class SelectionSet
    {
        readonly ObjectId[] _ids;
        internal SelectionSet(ObjectId[] ids) { _ids = ids; }
        public ObjectId[] GetObjectIds() { return _ids; }
    }
}
