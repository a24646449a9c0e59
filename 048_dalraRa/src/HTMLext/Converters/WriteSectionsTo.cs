/*
 * Declares an output sink for writing a report document. Start and End methods bracket the
 * document, sections, templates, tables, rows and cells, and the Start calls receive the
 * XPathNavigator node or Attributes being written. The remaining methods emit content such as
 * text, images, lines, charts, page breaks and vertical space.
 */
using HTMLext.Converters.Excel;
using System.Xml.XPath;
using dalraRa.ReportingCoreBase;

namespace HTMLext.Converters;

// Writing document

public interface WriteSectionsTo
{
	void StartWriteDocument(Attributes attr, XPathNavigator nav);

	void EndWriteDocument();

	void StartSection(XPathNavigator nav);

	void EndSection();

	void StartTemplate(XPathNavigator nav);

	void EndTemplate();

	void WriteNewPage(bool last);

	void WriteNewLine(); // \n

	void StartWriteTable(int columns, XPathNavigator nav);

	void StartWriteCell(XPathNavigator td); // xml element: <td>

	void EndWriteCell();

	void EndWriteRow();

	void EndWriteTable();

	void WriteText(string result);

	void WriteImgToCell(XPathNavigator node); // <img node="" />

	void WriteImgFixed(XPathNavigator node);

	void WriteSubTableToCell(XPathNavigator node);

	void WriteLine(ExcelNode node); // horizontal line

	bool NeedWriteMapImage();

	void WriteMapImage(XPathNavigator node, byte[] img);

	void WriteChart(XPathNavigator node, ChartObject chartObject, System.Data.DataTable chartData);

	void WriteMissColumns(int missColumns);

	void StartWriteRow(Attributes attr);

	void WriteVSpace(double dy); // vertical space

	void WriteImg(ExcelNode node);

	void WriteAny(ExcelNode node);

	/// <summary>
	/// fitWidth and fitHeight are nullable, so either bound can be left unset.
	/// </summary>
	public void WriteImageRaw(byte[] imageBytes, float offsetX, float offsetY, float? fitWidth, float? fitHeight);
}
