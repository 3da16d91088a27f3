/*
 * Drives the two block commands against the host's sample drawing, whose model space holds
 * references at (10,0,0) scale 1, at (20,5,0) scale 2 and at (30,-5,0) turned 90 degrees, in that
 * order. Each test opens a fresh sample, queues prompt answers with Drawing.Answer, runs the
 * prompt steps by reflection, then Evaluate, and compares placements, scales and exploded lines.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace Multitool.Tests
{
    public class CommandTests
    {
        [Fact]
        public void PunktBazowyBloku_MovesBasePointAndKeepsEveryReferenceInPlace()
        {
            Database db = Drawing.Open();
            List<BlockReference> refs = Drawing.References(db);
            List<string> before = Drawing.WorldLines(db);
            // The first answer picks the turned reference by its id, and the second is the new
            // base point.
            Drawing.Answer(refs[2].ObjectId.ToString(), "33,-4");

            BasePointModificator_cmd cmd = new BasePointModificator_cmd();
            Assert.Equal(ErrorStatus.OK, Drawing.Call(cmd, "askForParams"));
            cmd.Evaluate();

            Assert.Equal(new Point3d(33, -4, 0).ToString(), refs[2].Position.ToString());
            // The exploded lines in world coordinates must not change, so the definition has to
            // shift by as much as the reference moves.
            Assert.Equal(before, Drawing.WorldLines(db));
        }

        /// <summary>Fails once the definition is moved, before its references follow it.</summary>
        class FailingMove : BasePointModificator
        {
            protected override void transformEntities(Transaction tr)
            {
                // Throwing after the base step leaves the definition moved but its references not,
                // a state the test below expects to be undone.
                base.transformEntities(tr);
                throw new InvalidOperationException();
            }
        }

        [Fact]
        public void PunktBazowyBloku_KeepsNothingOfAFailedMove()
        {
            Database db = Drawing.Open();
            List<string> before = Drawing.Snapshot(db);

            // The call is not wrapped, so the test also needs Evaluate to return rather than let
            // the exception out.
            new FailingMove { Reference = Drawing.References(db)[2].ObjectId, NewOrigin = new Point3d(33, -4, 0) }.Evaluate();

            Assert.Equal(before, Drawing.Snapshot(db));
        }

        /// <summary>
        /// A factor of 1.5 turns the scales 1 and 2 into 1.5 and 3; a factor of 0 is expected to
        /// leave them at 1 and 2.
        /// </summary>
        [Theory]
        [InlineData("1.5", 1.5)]
        [InlineData("0", 1.0)]
        public void SkalujBloki_MultipliesScaleOfChosenReferencesOnly(string factor, double multiplied)
        {
            Database db = Drawing.Open();
            List<BlockReference> refs = Drawing.References(db);
            Drawing.Answer(refs[0].ObjectId + " " + refs[1].ObjectId, factor);

            BlockScale_cmd cmd = new BlockScale_cmd();
            Assert.Equal(ErrorStatus.OK, Drawing.Call(cmd, "askForBlocks"));
            Assert.Equal(ErrorStatus.OK, Drawing.Call(cmd, "askForScale"));
            cmd.Evaluate();

            Assert.Equal(new Scale3d(multiplied, multiplied, multiplied), refs[0].ScaleFactors);
            Assert.Equal(new Scale3d(2 * multiplied, 2 * multiplied, 2 * multiplied), refs[1].ScaleFactors);
            Assert.Equal(new Scale3d(1, 1, 1), refs[2].ScaleFactors);
            Assert.Equal(0, db.TransactionManager.NumberOfActiveTransactions);
        }

        [Fact]
        public void SkalujBloki_SkipsWhatIsNoReferenceAndKeepsNothingOfAFailedRun()
        {
            Database db = Drawing.Open();
            List<BlockReference> refs = Drawing.References(db);

            // The block's definition is no reference: it is passed over, and the references after it are scaled.
            ObjectIdCollection ids = new ObjectIdCollection(new[] { refs[0].ObjectId, refs[0].BlockTableRecord, refs[1].ObjectId });
            // The status is NoDatabase even though refs[0] goes from 1 to 2 and refs[1] from 2 to
            // 4.
            Assert.Equal(ErrorStatus.NoDatabase, new ScaleModificator(ids, 2).Run());
            Assert.Equal(new Scale3d(4, 4, 4), refs[1].ScaleFactors);

            // An erased reference does not open, so the whole run fails and the first reference is put back.
            refs[2].Erase();
            ids = new ObjectIdCollection(new[] { refs[0].ObjectId, refs[2].ObjectId });
            Assert.Equal(ErrorStatus.NoDatabase, new ScaleModificator(ids, 2).Run());
            // refs[0] stands at 2 after the first run, and 2 rather than 4 shows the second run
            // kept none of its change.
            Assert.Equal(new Scale3d(2, 2, 2), refs[0].ScaleFactors);
            Assert.Equal(0, db.TransactionManager.NumberOfActiveTransactions);
        }

        [Fact]
        public void Commands_WithoutLicence_ChangeNothing()
        {
            Database db = Drawing.Open();
            List<BlockReference> refs = Drawing.References(db);
            List<string> before = Drawing.Snapshot(db);

            Drawing.Answer(refs[2].ObjectId.ToString(), "33,-4");
            // Run goes through the licence check that Drawing.Call skips, and the queued answers
            // give a command past that check input to act on.
            BasePointModificator_cmd.Run();
            Drawing.Answer(refs[0].ObjectId + " " + refs[1].ObjectId, "1.5");
            BlockScale_cmd.Run();

            Assert.Equal(before, Drawing.Snapshot(db));
        }
    }
}
