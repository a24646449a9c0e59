/*
 * Creates a new layout whose page size and printer settings come from a printer settings dialog.
 * On click it shows the dialog, builds a CIMPage from the chosen paper, printer preferences and
 * dialog margin, and passes it to LayoutsModule.CreateLayoutAsync, which activates the new layout.
 * Converting the paper units to a linear unit runs on a QueuedTask. Any exception along the way is
 * shown to the user in a message box.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class SelectPageFromPrinter : Button
    {
        public SelectPageFromPrinter()
        { }

        protected override async void OnClick()
        {
            base.OnClick();
            // Nothing happens when the layouts module cannot be found.
            var layoutsModule = FrameworkApplication.FindModule("esri_layouts") as LayoutsModule;
            if (layoutsModule == null)
            {
                return;
            }

            try
            {
                PaperDescriptor selectedPaper;
                CIMPrinterPreferences printerPref;

                // The paper and printer preferences come out of the view model's constructor,
                // while the margin is read from the view model after the dialog closes.
                var printerSettingsDialogVM = new PrinterSettingsDialogViewModel(null, out selectedPaper, out printerPref);
                DialogManager.ShowDialog(printerSettingsDialogVM);
                // A paper whose caption matches the test page resource ends the click without
                // creating a layout.
                if (selectedPaper.Caption.Equals(Resources.TestPageID))
                    return;
                // The copy keeps the chosen paper's fields but passes an empty string as its last
                // argument.
                PaperDescriptor selectedDescriptor = new PaperDescriptor(selectedPaper.Caption, selectedPaper.Description, selectedPaper.PaperID, selectedPaper.Width, selectedPaper.Height, selectedPaper.Landscape, selectedPaper.Units, string.Empty);

                var page = new CIMPage()
                {
                    Width = selectedDescriptor.Width,
                    Height = selectedDescriptor.Height,
                    StretchElements = false,
                    PrinterPreferences = printerPref,
                    Units = selectedDescriptor.Units != null ? 
                        await QueuedTask.Run(() => CIMGeomertyHelper.ToCoreUnit(selectedDescriptor.Units) as ArcGIS.Core.Geometry.LinearUnit, System.Threading.Tasks.TaskCreationOptions.None): null,
                    Margin = printerSettingsDialogVM.PrinterMargin,
                    ShowGuides = true,
                    ShowRulers = true
                };
                //calling module CreateLayout will activate the new layout
                await LayoutsModule.CreateLayoutAsync(page);
            }
            catch(System.Exception ex)
            {
                // OnClick is async void, so this catch is where failures from the awaited calls
                // are handled.
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
            }
        }
    }
}
