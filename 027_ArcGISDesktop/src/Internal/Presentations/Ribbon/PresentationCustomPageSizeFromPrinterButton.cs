/*
 * Ribbon command that resizes the active presentation's page to a paper chosen in the printer
 * settings dialog. It edits a clone of the page settings and shows the dialog with margins and
 * element resizing turned off. It then takes the chosen paper's width, height and units, plus the
 * dialog's printer preferences. The old and new page and aspect ratio are serialized to XML and
 * run as one ChangePageSettingsOperation through the active operation manager.
 */
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class PresentationCustomPageSizeFromPrinterButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		public PresentationCustomPageSizeFromPrinterButton() : base() { }

		protected override async void OnClick()
		{
			base.OnClick();

			Presentation presentation = PresentationsModule.ActiveVM?.Presentation;
			if (presentation == null)
				return;

			CIMPage newPage = presentation.PageSettings?.Clone() ?? new CIMPage();
			if (newPage.PrinterPreferences == null)
				newPage.PrinterPreferences = new CIMPrinterPreferences();

			//Set up the PrinterSettingsDialogViewModel and wire up the Design/Properties dialog
			PrinterSettingsDialogViewModel vm = new(newPage, out var selectedPaper, out var printerPreferences);
			vm.UseMargins = false;
			vm.SupportsResizeElements = false;
			DialogManager.ShowDialog(vm);

			// Choosing the test page entry leaves the presentation unchanged.
			if (selectedPaper.Caption.Equals(Resources.TestPageID))
				return;

			PaperDescriptor selectedPaperSize = new PaperDescriptor(selectedPaper.Caption, selectedPaper.Description, selectedPaper.PaperID, selectedPaper.Width, selectedPaper.Height, selectedPaper.Landscape, selectedPaper.Units, string.Empty, false);

			newPage.Width = selectedPaperSize.Width;
			newPage.Height = selectedPaperSize.Height;
			newPage.PrinterPreferences = printerPreferences;

			// Unit conversion runs inside QueuedTask.Run; a paper without units leaves the page
			// Units null.
			newPage.Units = selectedPaperSize.Units != null
					? await QueuedTask.Run(() => CIMGeomertyHelper.ToCoreUnit(selectedPaperSize.Units) as ArcGIS.Core.Geometry.LinearUnit)
					: null;

			// Margins are cleared, and the aspect ratio is taken straight from the paper size, so
			// 11 by 8.5 paper gives an aspect of Width 11 and Height 8.5.
			newPage.Margin = null;
			CIMAspectRatio newAspect = new()
			{
				Width = selectedPaperSize.Width,
				Height = selectedPaperSize.Height
			};
			string oldPageStr = XmlUtil.SerializeCartoXObject(presentation.PageSettings);
			string newPageStr = XmlUtil.SerializeCartoXObject(newPage);
			string oldSurroundStr = XmlUtil.SerializeCartoXObject(presentation.AspectRatio.ToCIMAspectRatio());
			string designAspectStr = XmlUtil.SerializeCartoXObject(newAspect);

			ChangePageSettingsOperation op = new(
				PresentationRes.UpdatePageSettings, presentation.URI, presentation.PageGraphicsMap.URI,
				oldPageStr, newPageStr, oldSurroundStr, designAspectStr, double.NaN);

			await PresentationsModule.ActiveOperationManager.DoAsync(op);
		}
	}
}
