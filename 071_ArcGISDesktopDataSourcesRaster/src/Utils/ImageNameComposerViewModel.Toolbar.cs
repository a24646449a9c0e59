/*
 * Builds the toolbar for the image name composer and handles its add-column action.
 * InitializeToolbar fills ToolbarCommands once with four read-only command entries, each a
 * RelayCommand whose enable test reads the camera table and the current selection. Adding a column
 * appends one new composer to every camera table entry, built from the camera record at the same
 * index. It is refused once the first entry already holds eight composers.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
    internal partial class ImageNameComposerViewModel : ViewModelBase
    {
        private void InitializeToolbar()
        {
            // Returning early keeps later calls from replacing the list the toolbar is already
            // bound to.
            if (ToolbarCommands != null)
                return;
            // Enable rules: add and delete need a camera table. Apply format needs a selected
            // item, exactly one selected record and more than one camera table entry, for example
            // two entries with one record selected. Reset needs a selected item and at least one
            // selected record.
            ToolbarCommands = new List<object> {
                  new CommandInfo(
                       new RelayCommand(async () => await OnAddComposerColumnAsync(), () => ImageNameComposerParameters.CameraTable != null, true, true),
                 RasterResources.AddColumn,
                 RasterResources.AddColumnDesc,
                  Application.Current.Resources["GenericAdd16"] as ImageSource,
                 "_addComposer",
                 ""
                      ),
                  new CommandInfo(
                       new RelayCommand(async () => await OnDeleteComposerColumnAsync(), () => ImageNameComposerParameters.CameraTable != null, true, true),
                 RasterResources.DeleteColumn,
                 RasterResources.DeleteColumnDesc,
                  Application.Current.Resources["GenericDeleteRed16"] as ImageSource,
                 "_delComposer",
                 ""
                      ),
                new CommandInfo(
                       new RelayCommand(async () => await OnApplyRecordFormatAsync(),
                       () => SelectedItem != null && SelectedRecords.Count == 1 && ImageNameComposerParameters.CameraTable.Count > 1
                       , true, true),
                 RasterResources.ApplyFormat,
                 RasterResources.ApplyFormatDesc,
                  Application.Current.Resources["GenericCheckMark16"] as ImageSource,
                 "_applyRecord",
                 ""
                      ),
                 new CommandInfo(
                       new RelayCommand(async () => await OnResetRecordAsync(), () => SelectedItem != null && SelectedRecords.Count > 0, true, true),
                 RasterResources.ResetRecord,
                 RasterResources.ResetRecordDesc,
                  Application.Current.Resources["GenericReset16"] as ImageSource,
                 "_resetRecord",
                 ""
                      )

            }.AsReadOnly();
        }

        /// <summary>
        /// The work runs synchronously and hands back a completed task so the command lambda can
        /// await it.
        /// </summary>
        private Task OnAddComposerColumnAsync()
        {
            //Limit to a max of 8 for now
            if ((ImageNameComposerParameters.CameraTable[0].Composers as ObservableCollection<object>).Count() >= 8)
            {
                // Only the first entry is counted. The loop below adds to every entry in one call,
                // so entries grow in step.
                MessageBox.Show((string)(RasterResources.AddComposerErrorMsg), (string)RasterResources.AddComposerError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return Task.CompletedTask;
            }

            var firstComposerEntry = ImageNameComposerParameters.CameraTable as ObservableCollection<object>;

            for (var i=0; i<firstComposerEntry.Count; i++)
            {
                // Index i is shared between CameraTable and _cameraRecords, so _cameraRecords
                // needs at least as many items as the table has entries. Each entry gains exactly
                // one composer per call.
                ImageNameComposerParameters.CameraTable[i].Composers.Add(CreateComposer(_cameraRecords[i]));
            }
            
            return Task.CompletedTask;
        }
    }
}
