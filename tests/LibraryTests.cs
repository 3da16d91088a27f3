/*
 * Checks the helper libraries with fixed inputs and expected outputs: hex conversion and random
 * hex, angle measurement, string helpers, and the block and transaction helpers that read the
 * sample drawing Drawing.Open makes active.
 */
using System;
using System.Globalization;
using System.Linq;
using Library;
using QUATEZO;
using Xunit;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace Multitool.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void Randomize_calHex_GivesPaddedUpperCaseHexFromOneBelowMax()
        {
            // With a maximum of 2 the only value is 1; 100000 is 186A0 in hex, so values down to 1
            // are padded to five digits.
            Assert.Equal("1", Randomize.calHex(2));
            string hex = Randomize.calHex(100000);
            Assert.Matches("^[0-9A-F]{5}$", hex);
            Assert.InRange(UIMath.HexToDec(hex), 1, 99999);
        }

        [Fact]
        public void UIMath_HexConversions()
        {
            Assert.Equal("00FF", UIMath.DecToHex(255, 4));
            // A width shorter than the number needs cuts no digits.
            Assert.Equal("ABCDE", UIMath.DecToHex(0xABCDE, 2));
            Assert.Equal(255, UIMath.HexToDec("00ff"));
            // Nine hex digits need 36 bits, so the result must be a long.
            Assert.Equal(0xF234AB123L, UIMath.HexToDec("F234AB123"));
        }

        /// <summary>
        /// Results in the lower half plane are negative, and (-1,1) gives -5pi/4 rather than 3pi/4,
        /// so this is not the usual Math.Atan2 range; the comparison uses nine decimal places.
        /// </summary>
        [Theory]
        [InlineData(1, 1, Math.PI / 4)]
        [InlineData(-1, 1, -5 * Math.PI / 4)]
        [InlineData(-1, -1, -3 * Math.PI / 4)]
        [InlineData(1, -1, -Math.PI / 4)]
        [InlineData(1, 0, 0)]
        [InlineData(0, 1, Math.PI / 2)]
        [InlineData(-1, 0, -Math.PI)]
        [InlineData(0, -1, -Math.PI / 2)]
        public void UIMath_ComputeAngle_IsMeasuredFromXAxis(double dx, double dy, double expected)
        {
            Point3d start = new Point3d(2, 3, 0);
            Point3d end = start + new Vector3d(dx, dy, 0);
            Assert.Equal(expected, UIMath.ComputeAngle(start, end, Vector3d.XAxis, Matrix3d.Identity), 9);
        }

        [Fact]
        public void UI_String_SplitIsEmptyReverse()
        {
            // The trailing "g", shorter than three characters, is dropped.
            Assert.Equal(new[] { "abc", "def" }, "abcdefg".Split(3).ToArray());
            Assert.True("".IsEmpty());
            // A space counts as content.
            Assert.False(" ".IsEmpty());
            Assert.Equal("cba", "abc".Reverse());
        }

        [Fact]
        public void UIS_String_RtosAndIsNumeric()
        {
            // The second argument is the decimal separator and the third the number of digits, so
            // 1234.56 rounds to 1234.6.
            Assert.Equal("3,14", UIS_String.Rtos(3.14159, ",", 2));
            Assert.Equal("1234.6", UIS_String.Rtos(1234.56, ".", 1));
            Assert.True("1.5".IsNumeric(CultureInfo.InvariantCulture));
            // A leading minus is not accepted.
            Assert.False("-1".IsNumeric(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void BlockIns_ToString_NamesReferenceOnly()
        {
            Database db = Drawing.Open();
            Assert.Equal("Block: Name: B\nPosition: (10,0,0)\n", new BlockIns(Drawing.References(db)[0].ObjectId).ToString());
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The last entry is the line OpenSample adds after the three references.
                ObjectId line = ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Last();
                Assert.Equal("", new BlockIns(line).ToString());
            }
        }

        [Fact]
        public void Blocks_ModelSpaceAndHas()
        {
            Database db = Drawing.Open();
            Assert.Equal(db.CurrentSpaceId, new Blocks().ModelSpace());
            Assert.True(Blocks.Has("B"));
            Assert.False(Blocks.Has("C"));
        }

        [Fact]
        public void ActiveTransaction_BorrowsTopTransactionElseStartsOwnAndEndsIt()
        {
            Database db = Drawing.Open();
            using (Transaction top = db.TransactionManager.StartTransaction())
            {
                Assert.Same(top, new ActiveTransaction().GetOrCreate());
                // IsDynamic must leave the open transaction as the top one.
                Assert.False(new Block(Drawing.References(db)[0]).IsDynamic());
                Assert.Same(top, db.TransactionManager.TopTransaction);
            }
            using (ActiveTransaction atr = new ActiveTransaction())
            {
                // Without a top transaction GetOrCreate starts one, which disposing atr ends.
                Assert.Same(atr.GetOrCreate(), db.TransactionManager.TopTransaction);
            }
            Assert.Equal(0, db.TransactionManager.NumberOfActiveTransactions);
        }

        [Fact]
        public void MTool_Txt_GetsEachPromptFromResourceAssembly()
        {
            foreach (string id in new[] { "IDS_ResetBasePoint_SelectBlockPrompt", "IDS_ResetBasePoint_PromptForPoint",
                "IDS_AddToBlock_OnlyBlockIsValidForThisOperation", "IDS_BlockScale_promptforscale", "IDS_BlockScale_promptforblocks" })
            {
                // Each id must resolve to real text, not an empty string or the load-failure
                // message.
                string text = MTool_Txt.Get(id);
                Assert.False(string.IsNullOrEmpty(text), id);
                Assert.DoesNotContain("failed to load resource", text);
            }
        }
    }
}
