/*
 * Tests TDExcelWriter against a throwaway workbook. The constructor writes a file with one empty
 * sheet named Existing and SheetId 3, and Dispose deletes it; xUnit builds a new instance for each
 * test, so every test starts from that same file. Each test calls Init, then AddRow, then Close,
 * and reopens the file read-only through ReadSheet to check what was saved.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using seldaRex.TDExcelWrapper;
using Xunit;

namespace Tests.seldaRex
{
    public class TDExcelWriterTests : IDisposable
    {
        private readonly string book = Path.Combine(Path.GetTempPath(), "book_" + Guid.NewGuid().ToString("N") + ".xlsx");

        public TDExcelWriterTests()
        {
            using var document = SpreadsheetDocument.Create(book, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook);
            var workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook(new Sheets());
            var sheetPart = workbookPart.AddNewPart<WorksheetPart>();
            sheetPart.Worksheet = new Worksheet(new SheetData());
            // Using SheetId 3 rather than 1 shows which id the writer picks: the new sheet gets 4,
            // one above the highest id, not the sheet count plus one, which would be 2.
            workbookPart.Workbook.Sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(sheetPart), SheetId = 3, Name = "Existing" });
        }

        public void Dispose()
        {
            File.Delete(book);
        }

        /// <summary>
        /// Returns null when no sheet has the name, and otherwise one array per row of
        /// "reference=value" strings; SingleOrDefault throws if two sheets share the name.
        /// </summary>
        private string[][] ReadSheet(string name)
        {
            using var document = SpreadsheetDocument.Open(book, false);
            var sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().SingleOrDefault(s => s.Name == name);
            if (sheet == null)
                return null;
            var part = (WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id);
            return part.Worksheet.Descendants<Row>()
                .Select(r => r.Elements<Cell>().Select(c => c.CellReference + "=" + c.CellValue.Text).ToArray())
                .ToArray();
        }

        [Fact]
        public void RowsAreWrittenToANewSheetAndReadBack()
        {
            var writer = new TDExcelWriter();
            int errCode = 0;
            writer.Init(book, "Out", false, ref errCode);
            var header = new[] { "Name", "Sales" };
            writer.AddRow(ref header);
            // Twenty-eight cells run past column Z: index 25 is Z2=26, then AA, and index 27 is
            // AB2=28.
            var wide = Enumerable.Range(1, 28).Select(i => i.ToString()).ToArray();
            writer.AddRow(ref wide);
            writer.Close(true);

            var rows = ReadSheet("Out");
            Assert.Equal(new[] { "A1=Name", "B1=Sales" }, rows[0]);
            Assert.Equal("Z2=26", rows[1][25]);
            Assert.Equal("AB2=28", rows[1][27]);
            Assert.False(writer.Initialized);
            using var document = SpreadsheetDocument.Open(book, false);
            Assert.Equal(4u, document.WorkbookPart.Workbook.Descendants<Sheet>().Single(s => s.Name == "Out").SheetId.Value);
        }

        [Fact]
        public void ATakenSheetNameIsRefusedUnlessOverwritten()
        {
            var writer = new TDExcelWriter();
            int errCode = 0;
            Assert.ThrowsAny<Exception>(() => writer.Init(book, "Existing", false, ref errCode));
            Assert.Equal(1, errCode);
            Assert.False(writer.Initialized);

            // errCode is passed by ref and carries its 1 into this call. With overwrite set, the
            // sheet's rows are replaced, and Single() shows that only the new row remains.
            writer.Init(book, "Existing", true, ref errCode);
            var row = new[] { "new" };
            writer.AddRow(ref row);
            writer.Close(true);
            Assert.Equal(new[] { "A1=new" }, ReadSheet("Existing").Single());
        }

        [Fact]
        public void ClosingWithoutSavingRemovesTheNewSheet()
        {
            var writer = new TDExcelWriter();
            int errCode = 0;
            writer.Init(book, "Draft", false, ref errCode);
            var row = new[] { "x" };
            writer.AddRow(ref row);
            // Close(false) drops the unsaved Draft sheet without touching Existing, and the closed
            // writer then refuses further rows.
            writer.Close(false);

            Assert.Null(ReadSheet("Draft"));
            Assert.NotNull(ReadSheet("Existing"));
            Assert.Throws<InvalidOperationException>(() => writer.AddRow(ref row));
        }
    }
}
