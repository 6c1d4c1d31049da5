/*
 * BesideReport gives each test a new workbook with a NETINCOME report of the Finance model,
 * connected silently and with on-the-fly member recognition switched on for the sheet, and
 * afterwards closes the connection and the workbook. The tests type into cells through Range.Value
 * and then check the row axis of report 000 read by GetRowAxisMembers, a cell's formula or its
 * style. Accounts builds the unique names that axis is compared against, in the order given.
 */
using System;
using FPMXLClient.AutoConnection;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Member recognition while typing beside a report of the local server's Finance model (rows NETINCOME from A2), with
    // the on-the-fly recognition: a member taken from a cell, siblings of a filled member, a member by property, a shared
    // caption (in one cell or several), the undo of a member that the rescan refuses, the style of a label that no member has
    // and, without the recognition, a member formula typed under the rows.
    [Collection("AddIn")]
    public class TypingRecognitionTests
    {
        /// <summary>
        /// A member formula holding REVENUE's full unique name and caption, typed into A4 as the
        /// filled copy of the member above.
        /// </summary>
        private const string Revenue = "=EPMOlapMember(\"[Account].[PARENTH1].[REVENUE]\",\"\",\"Revenue\",\"\",\"000\")";

        private readonly AddInFixture _addIn;

        public TypingRecognitionTests(AddInFixture addIn) => _addIn = addIn;

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void BesideReport(Action<Excel.Worksheet> test)
        {
            // The connection string comes from DialogPlay, so this class works on the same model
            // as the other tests.
            const string finance = DialogPlay.Finance;
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // No anchor range is given, so the report starts at A1 with NETINCOME in A2, and
                // rows typed from A3 down extend it.
                Api.CreateReport(sheet, finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                Api.SetSheetOption(sheet, (int)SheetOptionType.ActiveOnTheFlyMemberRecognition, true);
                test(sheet);
            }
            finally
            {
                // Closing the connection in finally keeps a failed test from leaving it open for
                // the next one.
                Api.CloseConnection(finance);
                book.Close(false);
            }
        }

        /// <summary>
        /// For example Accounts("RENT") gives [Account].[PARENTH1].[RENT]; each expected axis
        /// starts with NETINCOME, the report's own row.
        /// </summary>
        private static string[] Accounts(params string[] ids) => Array.ConvertAll(ids, id => "[Account].[PARENTH1].[" + id + "]");

        [Fact]
        public void AMemberFormulaOnACellReferenceTakesTheMemberOfThatCell()
        {
            BesideReport(sheet =>
            {
                sheet.get_Range("H1").Value = "REVENUE";
                // The member id comes from H1, so the formula holds no unique name of its own;
                // recognition gives A3 the caption Revenue.
                sheet.get_Range("A3").Value = "=EPMOlapMember(H1,\"\",\"\",\"\",\"000\")";
                Assert.Equal("Revenue", sheet.get_Range("A3").Value2);
                Assert.StartsWith("=EPMOlapMember(H1,", (string)sheet.get_Range("A3").Formula); // the refresh keeps the reference
                Assert.Equal(Accounts("NETINCOME", "REVENUE"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void AMemberFormulaFilledToTheNextCellWritesTheNextSibling()
        {
            BesideReport(sheet =>
            {
                sheet.get_Range("A3").Value = "REVENUE";
                // A3:A4 is selected before A4 is written, as a fill down leaves it, so A4's copy
                // of REVENUE's formula is read as the next sibling, EXPENSES, rather than REVENUE
                // again.
                sheet.get_Range("A3:A4").Select();
                sheet.get_Range("A4").Value = Revenue;
                Assert.Equal(Accounts("NETINCOME", "REVENUE", "EXPENSES"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void APropertyBeforeTheTextFindsTheMemberByThatProperty()
        {
            BesideReport(sheet =>
            {
                sheet.get_Range("A3").Value = "ID=RENT";
                // An id that no member has is left as typed and adds no row.
                sheet.get_Range("A4").Value = "ID=NOSUCH";
                Assert.Equal(Accounts("NETINCOME", "RENT"), Api.GetRowAxisMembers(sheet, "000"));
                Assert.Equal("ID=NOSUCH", sheet.get_Range("A4").Value2);
            });
        }

        [Fact]
        public void ACaptionOfSeveralMembersIsTheOneOfItsNeighboursDimension()
        {
            BesideReport(sheet =>
            {
                sheet.get_Range("A3").Value = "Salaries"; // also the caption of the category PAYROLL
                Assert.Equal(Accounts("NETINCOME", "SALARIES"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void ACaptionOfSeveralMembersTypedIntoSeveralCellsIsTheOneOfTheRowAbove()
        {
            BesideReport(sheet =>
            {
                // One write fills both cells, and each is recognized as the account SALARIES, as
                // the row above makes it.
                sheet.get_Range("A3:A4").Value = "Salaries";
                Assert.Equal(Accounts("NETINCOME", "SALARIES", "SALARIES"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void WithoutRecognitionAMemberFormulaTypedUnderTheRowsIsOnTheRowAxisAtOnce()
        {
            BesideReport(sheet =>
            {
                // With recognition off, the member formula written right under the rows still
                // joins the row axis straight away.
                Api.SetSheetOption(sheet, (int)SheetOptionType.ActiveOnTheFlyMemberRecognition, false);
                sheet.get_Range("A3").Value = "=EPMOlapMember(\"[Account].[PARENTH1].[RENT]\",\"\",\"Rent\",\"\",\"000\")";
                Assert.Equal(Accounts("NETINCOME", "RENT"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void ACaptionOfSeveralMembersThatNoNeighbourTellsApartGetsTheNotUniqueFormula()
        {
            BesideReport(sheet =>
            {
                sheet.get_Range("C1:D1").Value = "Salaries"; // beside the columns' 2024.Q1: no time has that caption
                // Neither neighbour tells the members apart, so D1 gets a formula with no unique
                // name and the message as its last argument.
                Assert.Equal("=EPMOlapMember(\"\",\"\",\"Salaries\",\"\",\"Salaries is not unique\")", sheet.get_Range("D1").Formula);
            });
        }

        [Fact]
        public void AMemberFormulaThatTheRescanRefusesIsUndone()
        {
            BesideReport(sheet =>
            {
                Api.SetSheetOption(sheet, (int)SheetOptionType.ActiveOnTheFlyMemberRecognition, false);
                // A3 first holds plain text so that the undo has a value to restore.
                sheet.get_Range("A3").Value = "old";
                sheet.get_Range("A3").Value = "=EPMOlapMember(\"[Entity].[PARENTH1].[FR]\",\"\",\"France\",\"\",\"000\")"; // not an account
                // Formula returns the restored text, showing the Entity member was refused as a
                // row of the Account axis.
                Assert.Equal("old", sheet.get_Range("A3").Formula);
            });
        }

        [Fact]
        public void WithTheUserOptionALabelThatNoMemberHasGetsTheUnrecognizedStyle()
        {
            BesideReport(sheet =>
            {
                Api.SetUserOption("CreateStyleForUnrecognizedMembers", true);
                sheet.get_Range("A3").Value = "NOSUCH";
                // The style is read into a local before RENT is typed, because the recognized
                // member then gives the cell the Normal style.
                var unrecognized = sheet.get_Range("A3").Style;
                sheet.get_Range("A3").Value = "RENT";
                // The option is switched off before the assertions, so it is already off when one
                // of them fails.
                Api.SetUserOption("CreateStyleForUnrecognizedMembers", false);
                Assert.Equal("EPMUnrecognizedMember", unrecognized);
                Assert.Equal("Normal", sheet.get_Range("A3").Style);
            });
        }
    }
}
