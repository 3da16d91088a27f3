// The start: a short console playing ZWCAD's part. It opens a sample drawing, loads the plug-in DLL
// named on its command line as NETLOAD does, starts its IExtensionApplication classes, then runs the
// [CommandMethod] named by each line of standard input and prints the drawing after it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace StandIn
{
    public static class Host
    {
        static void Main(string[] args)
        {
            Document doc = OpenSample();
            Print(doc.Database);
            Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
            List<IExtensionApplication> applications = types
                .Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IExtensionApplication)Activator.CreateInstance(t)).ToList();
            applications.ForEach(a => a.Initialize());
            Dictionary<string, MethodInfo> commands = types.SelectMany(t => t.GetMethods())
                .Where(m => m.IsDefined(typeof(CommandMethodAttribute), false))
                .ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName.ToUpperInvariant());
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                MethodInfo command;
                if (line.Trim().Length == 0) { continue; }
                if (!commands.TryGetValue(line.Trim().ToUpperInvariant(), out command))
                {
                    Console.WriteLine("Unknown command: " + line.Trim());
                    continue;
                }
                command.Invoke(command.IsStatic ? null : Activator.CreateInstance(command.DeclaringType), null);
                Print(doc.Database);
            }
            applications.ForEach(a => a.Terminate());
        }

        /// <summary>
        /// Adds a new drawing and makes it active: block "B" of three lines, three references of it
        /// (the second at scale 2, the third turned by 90 degrees) and one line in model space.
        /// </summary>
        public static Document OpenSample()
        {
            Document doc = Application.DocumentManager.Add("");
            Application.DocumentManager.MdiActiveDocument = doc;
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable table = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord def = new BlockTableRecord { Name = "B" };
                ObjectId defId = table.Add(def);
                def.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)));
                def.AppendEntity(new Line(new Point3d(4, 0, 0), new Point3d(4, 2, 0)));
                def.AppendEntity(new Line(new Point3d(4, 2, 0), new Point3d(0, 0, 0)));
                BlockTableRecord model = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                model.AppendEntity(new BlockReference(new Point3d(10, 0, 0), defId));
                model.AppendEntity(new BlockReference(new Point3d(20, 5, 0), defId) { ScaleFactors = new Scale3d(2, 2, 2) });
                model.AppendEntity(new BlockReference(new Point3d(30, -5, 0), defId) { Rotation = Math.PI / 2 });
                model.AppendEntity(new Line(new Point3d(0, 10, 0), new Point3d(40, 10, 0)));
                tr.Commit();
            }
            return doc;
        }

        /// <summary>Each entity of each block table record, with its number and type.</summary>
        static void Print(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId recordId in (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))
                {
                    BlockTableRecord record = (BlockTableRecord)tr.GetObject(recordId, OpenMode.ForRead);
                    Console.WriteLine(record.Name + ":");
                    foreach (ObjectId id in record)
                    {
                        DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                        BlockReference r = obj as BlockReference;
                        Line l = obj as Line;
                        string text = r != null ? r.Name + " at " + r.Position + " scale " + r.ScaleFactors + " rotation " + (r.Rotation * 180 / Math.PI) + " deg"
                            : l != null ? l.StartPoint + " " + l.EndPoint : "";
                        Console.WriteLine("  " + id + " " + obj.GetType().Name + " " + text);
                    }
                }
                tr.Commit();
            }
        }
    }
}
