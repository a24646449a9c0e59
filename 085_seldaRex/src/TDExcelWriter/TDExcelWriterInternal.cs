/*
 * Writes rows of text into a new sheet of an existing Open XML workbook, streaming them with an
 * OpenXmlWriter instead of building the sheet in memory. Init opens the book, settles a clash with
 * an existing sheet of the same name, registers a new sheet, and opens the Worksheet and SheetData
 * elements. AddRow then writes one row per call, and Close ends those two elements and releases
 * the book. Every public member except ErrorCode clears the error code, so it reflects only the
 * most recent call.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Linq;
using System.Text;

namespace seldaRex.TDExcelWriter {
    internal class TDExcelWriterInternal : MarshalByRefObject, IDisposable {
        /// <summary>
        /// Stored as the error code when the sheet name is already taken and overwriting is not
        /// allowed.
        /// </summary>
        public const int _errCodeSheetExists = 1;
        private const int ALPHABET_LENGTH = 26;
        private const int FIRST_LETTER_CODE = 65;
        private OpenXmlWriter _writer;
        private SpreadsheetDocument _spreadsheet;
        private string _sheetName;
        private Row _rowTmp;
        private Cell _cellTmp;
        private int _colIdx;
        private int _errorCode;

        public TDExcelWriterInternal() {
            // -1 marks that no sheet is open; Init sets it to 1 and Close sets it back to -1.
            _colIdx = -1;
            _errorCode = 0;
        }

        ~TDExcelWriterInternal() {
            Dispose();
        }

        public void Dispose() {
            _errorCode = 0;
            if (_IsInitialized()) {
                try {
                    Close(false);
                    GC.SuppressFinalize(this);
                } catch (Exception) { }
            } else if (_spreadsheet != null) {
                // Init failed after opening the book (the sheet name was taken), so the book is
                // released here, where the wrapper disposes the failed writer.
                _spreadsheet.Dispose();
                _spreadsheet = null;
            }
        }

        public void Init(string bookPath, string sheetName, bool overwriteOutput) {
            _errorCode = 0;
            if (bookPath.Length == 0 || sheetName.Length == 0) {
                throw new ArgumentException();
            }
            if (_IsInitialized()) {
                throw new InvalidOperationException();
            }
            // The book is opened for editing; if a later step throws, it stays open until Dispose
            // releases it.
            _spreadsheet = SpreadsheetDocument.Open(bookPath, true);
            _sheetName = sheetName;
            _DeleteSheet(overwriteOutput);
            var sheets = _spreadsheet.WorkbookPart.Workbook.GetFirstChild<Sheets>();
            if (sheets == null) {
                throw new InvalidOperationException();
            }
            // The new id is one more than the highest existing id, e.g. ids 1 and 3 give 4; an
            // empty Sheets element gives 1.
            uint sheetId = 1;
            if (sheets.Elements<Sheet>().Count() > 0) {
                sheetId = sheets.Elements<Sheet>().Select(s => s.SheetId.Value).Max() + 1;
            }
            var sheetPart = _spreadsheet.WorkbookPart.AddNewPart<WorksheetPart>();
            var sheet = new Sheet() {
                Id = _spreadsheet.WorkbookPart.GetIdOfPart(sheetPart),
                SheetId = sheetId,
                Name = sheetName
            };
            sheets.Append(sheet);
            _writer = OpenXmlWriter.Create(sheetPart);
            _writer.WriteStartElement(new Worksheet());
            _writer.WriteStartElement(new SheetData());
            // Row numbers start at 1, and AddRow raises this after each row; this one Row object
            // is reused for every row.
            _rowTmp = new Row() { RowIndex = 1 };
            // Every cell is written as a string-typed value, and this one Cell object is reused
            // for every column.
            _cellTmp = new Cell() { DataType = CellValues.String, CellValue = new CellValue() };
            _colIdx = 1;
        }

        public void Close(bool needSave) {
            _errorCode = 0;
            if (!_IsInitialized()) {
                throw new InvalidOperationException();
            }
            try {
                _rowTmp = null;
                _cellTmp = null;
                // The two end elements close SheetData and then Worksheet, the reverse of the
                // order in which Init opened them.
                _writer.WriteEndElement();
                _writer.WriteEndElement();
                _writer.Close();
                if (!needSave) {
                    // Without a save, the sheet just added is removed again by name and its part
                    // deleted.
                    _DeleteSheet(true);
                }
            } finally {
                // The book is released even if ending the stream fails.
                _spreadsheet.Dispose();
                _writer = null;
                _spreadsheet = null;
                _sheetName = "";
                _colIdx = -1;
                GC.Collect();
            }
        }

        public bool Initialized {
            get {
                // Reading this clears the error code, so ErrorCode must be read first.
                _errorCode = 0;
                return _IsInitialized();
            }
        }

        public int ErrorCode {
            get {
                return _errorCode;
            }
        }

        public void AddRow(ref string[] values) {
            _errorCode = 0;
            if (!_IsInitialized()) {
                throw new InvalidOperationException();
            }
            // The row's start element carries the current RowIndex.
            _writer.WriteStartElement(_rowTmp);
            try {
                _colIdx = 1;
                // A null array makes Array.ForEach throw; the finally still ends the row, but
                // RowIndex is not advanced. An empty array yields an empty row.
                Array.ForEach(values, _AddCell);
            } finally {
                _writer.WriteEndElement();
            }
            _rowTmp.RowIndex = _rowTmp.RowIndex.Value + 1;
        }

        private bool _IsInitialized() {
            // Only the stream writer counts, so a book left open by a failed Init reads as not
            // initialized.
            return _writer != null;
        }

        private void _AddCell(string value) {
            _cellTmp.CellValue.Text = value;
            _cellTmp.CellReference = _GetCurCellReference();
            // WriteElement writes the cell's current state, which is why the same Cell object can
            // serve every column.
            _writer.WriteElement(_cellTmp);
            _colIdx++;
        }

        private string _GetCurCellReference() {
            var col = _colIdx;
            StringBuilder colName = new StringBuilder();
            // Turns the 1-based column number into letters in bijective base 26, least significant
            // letter first. For 28: 27 % 26 = 1 gives 'B' and col becomes 27 / 26 = 1; then 0
            // gives 'A' and col becomes 0. The loop below reverses "BA" to "AB", and row 3 makes
            // "AB3". Column 26 gives just "Z".
            while (col > 0) {
                colName.Append(Convert.ToChar(FIRST_LETTER_CODE + (col - 1) % ALPHABET_LENGTH));
                col = (col - 1) / ALPHABET_LENGTH;
            }
            for (int i = 0, len = colName.Length; i < len / 2; i++) {
                char tmp = colName[i];
                colName[i] = colName[len - 1 - i];
                colName[len - 1 - i] = tmp;
            }
            colName.Append(_rowTmp.RowIndex.Value);
            return colName.ToString();
        }

        private void _DeleteSheet(bool overwriteOutput) {
            // Sheets are matched by name, and only the first match is removed.
            var sheets = _spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name == _sheetName);
            if (sheets.Count() > 0) {
                if (overwriteOutput) {
                    var sheet = sheets.First();
                    sheet.Remove();
                    // Both the sheet entry and its worksheet part are deleted, and the workbook is
                    // saved at once.
                    _spreadsheet.WorkbookPart.DeletePart(sheet.Id);
                    _spreadsheet.WorkbookPart.Workbook.Save();
                } else {
                    _errorCode = _errCodeSheetExists;
                    // The thrown Exception carries no message; callers read ErrorCode to learn the
                    // cause.
                    throw new Exception();
                }
            }
        }
    }
}
