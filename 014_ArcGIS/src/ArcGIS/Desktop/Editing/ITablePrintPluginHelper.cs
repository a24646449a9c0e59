/*
 * Declares what a table print plug-in needs from a table view: its view model, row and header
 * heights, and encoded field data.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Editing;
using Field = ArcGIS.Core.Data.Field;

namespace ArcGIS.Desktop.Editing
{
    internal interface ITablePrintPluginHelper
	{
		TableControlCoreViewModel TableControlCoreViewModel { get; }
		void NotifyPrintPluginPaneContentChanged(string plugInPropertyName);
		string[] GetEncodedFieldInfo(bool convertToInches);
		double RowHeight { get; }
		double HeaderHeight { get; }
	}
}
