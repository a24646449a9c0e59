/*
 * Compares a base and a test .xlsx workbook cell by cell and reports whether they match. Compare
 * walks both through XLSXCellsHelper enumerators in step. CompareCells checks text runs, fonts,
 * colors, alignment and anchored text position, and each difference is logged to the optional
 * LogFile and marked through MarkCell on the test helper. When CmpXLSXPath is set, the test file
 * is first copied there, so the marks land in the copy; the test workbook is saved only if a
 * difference was found.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Drawing = System.Drawing;

namespace dalraRa.ReportingCore.Excel
{
  public class XLSXComparer
	{
		public XLSXComparer(string testName)
		{
			TestName = testName;
		}

		/// <summary>
		/// Path for the marked copy; null or empty leaves the test file where it is.
		/// </summary>
		public string CmpXLSXPath { get; set; }

		/// <summary>
		/// Optional; every log helper returns without writing when it is null.
		/// </summary>
		public StreamWriter LogFile { get; set; }
		
		public string TestName { get; private set; }

		/// <summary>
		/// Iteration follows the base enumerator and stops at the first base cell with no test
		/// counterpart. Any exception from copying, opening or comparing is logged and yields
		/// false.
		/// </summary>
		public bool Compare(string baseXLSX, string testXLSX)
		{
			var isBaseAndTestXLSXSame = true;

			WriteLogHeader(baseXLSX, testXLSX);

			try
			{
				// An existing file at CmpXLSXPath is replaced, and the copy, opened writable,
				// receives the marks instead of the caller's test file.
				if (!string.IsNullOrEmpty(CmpXLSXPath))
				{
					if (File.Exists(CmpXLSXPath))
					{
						File.Delete(CmpXLSXPath);
					}

					File.Copy(testXLSX, CmpXLSXPath);
					testXLSX = CmpXLSXPath;
				}

				using (var objBaseXLSX = SpreadsheetDocument.Open(baseXLSX, false))
				{
					// Opened writable so marks can be written back; the base stays read-only.
					using (SpreadsheetDocument objTestXLSX = SpreadsheetDocument.Open(testXLSX, true))
					{
						var helperBase = new XLSXCellsHelper(objBaseXLSX);
						var itBase = helperBase.GetCellsEnumerator();

						var helperTest = new XLSXCellsHelper(objTestXLSX);
						var itTest = helperTest.GetCellsEnumerator();

						while (itBase.MoveNext())
						{
							var cBase = itBase.Current;
							if (!itTest.MoveNext())
							{
								LogAddMessage(string.Format("Cannot find cell '{0}' in test data", cBase.CellReference));
								isBaseAndTestXLSXSame = false;
								break;
							}
							var cTest = itTest.Current;

							var cell = helperBase.GetCurrentCellValue();
							var cellTest = helperTest.GetCurrentCellValue();

							if (!CompareCells(cell, cellTest, helperTest))
							{
								isBaseAndTestXLSXSame = false;
							}
						}

						// Saving only on a mismatch leaves a matching test file unmodified.
						if (!isBaseAndTestXLSXSame)
						{
							objTestXLSX.WorkbookPart.Workbook.Save();
						}
					}
				}
			}
			catch (Exception e)
			{
				LogAddMessage(e.ToString());
				isBaseAndTestXLSXSame = false;
			}

			return isBaseAndTestXLSXSame;
		}

		/// <summary>
		/// Returns false if anything differs but keeps checking, so one cell can log and mark
		/// several differences.
		/// </summary>
		private bool CompareCells(XLSXCellProperties baseCellValue, XLSXCellProperties testCellValue, XLSXCellsHelper helperTest)
		{
			var isBaseAndTestXLSXSame = true;

			// Same Count of words.
			if (baseCellValue.TextRuns.Length != testCellValue.TextRuns.Length)
			{
				// Runs cannot be paired by index when the counts differ, so per-run checks are
				// skipped. This case and alignment or position differences mark with FFFF0000,
				// while run property differences mark with FFFF00FF.
				LogAddMessage("baseCellValue.TextRuns.Length != testCellValue.TextRuns.Length");
				helperTest.MarkCell("FFFF0000");
				isBaseAndTestXLSXSame = false;
			}
			else
			{
				for (int i = 0; i < baseCellValue.TextRuns.Length; i++)
				{
					var baseText = baseCellValue.TextRuns[i];
					var testText = testCellValue.TextRuns[i];

					if (baseText.Bold != testText.Bold)
					{
						LogAddMessage(string.Format("'Bold' are different. Base Cell({0}): '{1}', Test Cell({2}): '{3}'", baseCellValue.CellReference, baseText.Bold, testCellValue.CellReference, testText.Bold));
						isBaseAndTestXLSXSame = false;
						helperTest.MarkCell("FFFF00FF");
					}

					if (baseText.FontName != testText.FontName)
					{
						LogAddMessage(string.Format("'FontName' are different. Base Cell({0}): '{1}', Test Cell({2}): '{3}'", baseCellValue.CellReference, baseText.FontName, testCellValue.CellReference, testText.FontName));
						isBaseAndTestXLSXSame = false;
						helperTest.MarkCell("FFFF00FF");
					}

					if (baseText.FontSize != testText.FontSize)
					{
						LogAddMessage(string.Format("'FontSize' are different. Base Cell({0}): {1}, Test Cell({2}): {3}", baseCellValue.CellReference, baseText.FontSize, testCellValue.CellReference, testText.FontSize));
						isBaseAndTestXLSXSame = false;
						helperTest.MarkCell("FFFF00FF");
					}

					if (baseText.Italic != testText.Italic)
					{
						LogAddMessage(string.Format("'Italic' are different. Base Cell({0}): '{1}', Test Cell({2}): '{3}'", baseCellValue.CellReference, baseText.Italic, testCellValue.CellReference, testText.Italic));
						isBaseAndTestXLSXSame = false;
						helperTest.MarkCell("FFFF00FF");
					}

					if (baseText.Underline != testText.Underline)
					{
						LogAddMessage(string.Format("'Underline' are different. Base Cell({0}): '{1}', Test Cell({2}): '{3}'", baseCellValue.CellReference, baseText.Underline, testCellValue.CellReference, testText.Underline));
						isBaseAndTestXLSXSame = false;
						helperTest.MarkCell("FFFF00FF");
					}

					if (baseText.Text != testText.Text)
					{
						// Texts that differ as strings still match when both parse as doubles
						// under the current culture and lie within 1e-13, so "1.50" and "1.5" are
						// equal where the decimal separator is a dot.
						var isDoublesEqual = false;
						if (double.TryParse(baseText.Text, out var baseDouble) && double.TryParse(testText.Text, out var testDouble))
						{
							isDoublesEqual = Math.Abs(baseDouble - testDouble) < 0.0000000000001;
						}

						if (!isDoublesEqual)
						{
							LogAddMessage(string.Format("'Text' are different. Base Cell({0}): '{1}', Test Cell({2}): '{3}'", baseCellValue.CellReference, baseText.Text, testCellValue.CellReference, testText.Text));
							isBaseAndTestXLSXSame = false;
							helperTest.MarkCell("FFFF00FF");
						}
					}

					if (baseText.RGB != testText.RGB)
					{
						LogAddMessage(string.Format("Text colors are different. Base Cell({0}): '{1}', Test Cell({2}): '{3}'", baseCellValue.CellReference, baseText.RGB, testCellValue.CellReference, testText.RGB));
						isBaseAndTestXLSXSame = false;
						helperTest.MarkCell("FFFF00FF");
					}
				}
			}

			//Horizontal
			if (baseCellValue.Horizontal != testCellValue.Horizontal)
			{
				LogAddMessage(string.Format("Horizontal alignments are different. Base Cell({0}): {1}, Test Cell({2}): {3}", baseCellValue.CellReference, baseCellValue.Horizontal, testCellValue.CellReference, testCellValue.Horizontal));
				helperTest.MarkCell("FFFF0000");
				isBaseAndTestXLSXSame = false;
			}

			//Vertical
			if (baseCellValue.Vertical != testCellValue.Vertical)
			{
				LogAddMessage(string.Format("Vertical alignments are different. Base Cell({0}): {1}, Test Cell({2}): {3}", baseCellValue.CellReference, baseCellValue.Vertical, testCellValue.CellReference, testCellValue.Vertical));
				helperTest.MarkCell("FFFF0000");
				isBaseAndTestXLSXSame = false;
			}

			GetTextPointPosition(baseCellValue, out var basePosX, out var basePosY);
			GetTextPointPosition(testCellValue, out var testPosX, out var testPosY);

			// Anchor points more than 5 units apart on either axis count as moved text.
			if (Math.Abs(basePosX - testPosX) > 5 || Math.Abs(basePosY - testPosY) > 5)
			{
				LogAddMessage(string.Format("Words '{0}' have different position in test data. Base Cell({1}), Test Cell({2})", baseCellValue.Text, baseCellValue.CellReference, testCellValue.CellReference));
				isBaseAndTestXLSXSame = false;
				helperTest.MarkCell("FFFF0000");
			}

			return isBaseAndTestXLSXSame;
		}

		/// <summary>
		/// Picks the point where text is anchored, based on alignment. With X 100 and Width 40,
		/// Center gives 120, Right gives 140 and anything else gives 100. Integer division rounds
		/// Width/2 down, and Y works the same way with Center, Bottom and top.
		/// </summary>
		private void GetTextPointPosition(XLSXCellProperties cellValue, out int textPositionX, out int textPositionY)
		{
			//Horizontal
			switch (cellValue.Horizontal)
			{
				case HorizontalAlignmentValues.Center: //Центр
					textPositionX = cellValue.X + cellValue.Width / 2;
					break;
				case HorizontalAlignmentValues.Right: //По правому краю
					textPositionX = cellValue.X + cellValue.Width;
					break;
				default:
					textPositionX = cellValue.X;
					break;
			}

			//Vertical
			switch (cellValue.Vertical)
			{
				case VerticalAlignmentValues.Center: //Центр
					textPositionY = cellValue.Y + cellValue.Height / 2;
					break;
				case VerticalAlignmentValues.Bottom: //По низу
					textPositionY = cellValue.Y + cellValue.Height;
					break;
				default:
					textPositionY = cellValue.Y;
					break;
			}
		}

		/// <summary>
		/// Writes $TN, $DT, $BASE and $TEST header lines, with the time stamp in local time, then a
		/// blank line before any $MSG lines.
		/// </summary>
		private void WriteLogHeader(string basePath, string testPath)
		{
			LogAddString("$TN: ");
			LogAddLine(TestName);
			LogAddString("$DT: ");
			LogAddLine(DateTime.Now.ToString());
			LogAddString("$BASE:");
			LogAddLine(basePath);
			LogAddString("$TEST:");
			LogAddLine(testPath);
			LogNewLine();
		}

		private void LogAddString(string str)
		{
			if (LogFile == null) return;
			LogFile.Write(str);
		}

		private void LogAddLine(string str)
		{
			if (LogFile == null) return;
			LogFile.WriteLine(str);
		}

		private void LogNewLine()
		{
			LogAddLine("");
		}

		/// <summary>
		/// Each message becomes one line prefixed with $MSG, so it can be told apart from the
		/// header lines.
		/// </summary>
		private void LogAddMessage(string p)
		{
			LogAddLine("$MSG " + p); // Message
		}
	}

}
