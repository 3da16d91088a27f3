using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;

// The tests share the active document and standard input.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Multitool.Tests
{
    /// <summary>The start's sample drawing, made active, and what the tests read of it.</summary>
    static class Drawing
    {
        public static Database Open()
        {
            return Host.OpenSample().Database;
        }

        /// <summary>The lines that the prompts to come read from standard input.</summary>
        public static void Answer(params string[] lines)
        {
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        }

        /// <summary>A step of a command past its licence check, such as askForParams.</summary>
        public static object Call(object cmd, string step)
        {
            return cmd.GetType().GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cmd, null);
        }

        public static List<BlockReference> References(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord model = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                return model.Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>().ToList();
            }
        }

        /// <summary>Every line of every reference, in world coordinates.</summary>
        public static List<string> WorldLines(Database db)
        {
            DBObjectCollection lines = new DBObjectCollection();
            References(db).ForEach(r => r.Explode(lines));
            return lines.Cast<Line>().Select(l => l.StartPoint + " " + l.EndPoint).ToList();
        }

        /// <summary>Each reference's placement and every line it shows.</summary>
        public static List<string> Snapshot(Database db)
        {
            return References(db).Select(r => r.Position + " " + r.ScaleFactors + " " + r.Rotation).Concat(WorldLines(db)).ToList();
        }
    }
}
