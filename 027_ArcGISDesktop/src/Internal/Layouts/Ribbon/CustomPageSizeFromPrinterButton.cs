/*
 * Applies a paper size chosen through printer settings to the active layout's page. The paper and
 * printer preferences come from the dialog model's out parameters and are checked after the dialog
 * closes. A caption equal to Resources.TestPageID means the user cancelled. Otherwise a cloned
 * page takes the paper's width, height and units, the printer preferences, and the dialog's
 * margin. It is written back with SetPageAsync, which resizes elements according to the module's
 * ResizeElements setting.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Internal.CIM;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class CustomPageSizeFromPrinterButton : Button
  {
    protected async override void OnClick()
    {
      base.OnClick();
      var activeView = LayoutsModule.ActiveLayoutView;
      if (activeView == null)
        return;
      var layout = activeView.Layout;
      if (layout != null)
      {
        PaperDescriptor selectedPaper;
        ArcGIS.Core.CIM.CIMPrinterPreferences selectedPrinterPreferences;
        var printerSettingsDialogVM = new PrinterSettingsDialogViewModel(layout.Page, out selectedPaper,
          out selectedPrinterPreferences);
        DialogManager.ShowDialog(printerSettingsDialogVM, null, null);
        //user cancelled
        if (selectedPaper.Caption.Equals(Resources.TestPageID))
          return;
        // The new descriptor keeps caption, description, id, size, landscape flag and units, with
        // the last two arguments set to empty and false.
        selectedPaper = new PaperDescriptor(selectedPaper.Caption, selectedPaper.Description, selectedPaper.PaperID,
          selectedPaper.Width, selectedPaper.Height, selectedPaper.Landscape, selectedPaper.Units, string.Empty, false);
        //Gets the page and modifies some page properties
        var newPage = await Util.CloneCIMObjectAsync(layout.Page);
        newPage.Width = selectedPaper.Width;
        newPage.Height = selectedPaper.Height;
        newPage.PrinterPreferences = selectedPrinterPreferences;
        // Unit conversion runs inside QueuedTask.Run; paper without units leaves the page units
        // null.
        newPage.Units = selectedPaper.Units != null ? (await QueuedTask.Run(() => CIMGeomertyHelper.ToCoreUnit(selectedPaper.Units as ArcGIS.Core.Internal.CIM.Unit))) as ArcGIS.Core.Geometry.LinearUnit : null;
        newPage.Margin = printerSettingsDialogVM.PrinterMargin;
        //Update the new page.
        await layout.SetPageAsync(newPage, PageUpdateHint.None, ((Core.ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements);
      }
    }
  }
}
