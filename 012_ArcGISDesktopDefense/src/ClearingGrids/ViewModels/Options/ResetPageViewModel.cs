/*
 * Backs the options page button that replaces DefenseModule.ClearingGridsOptions with a newly
 * constructed model and then reloads the options sheet, so every page shows the new values.
 */
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options
{
  internal class ResetPageViewModel : Page
  {
    /// <summary>
    /// True only while a reset runs. ReferenceGridPageViewModel reads it to skip writing its start
    /// letter into the fresh options.
    /// </summary>
    public static bool isResetTriggeredProgrammatically;

    /// <summary>
    /// Constructor
    /// </summary>
    public ResetPageViewModel()
    {
      ResetCommand = new RelayCommand(() => ResetCommandClearingGridsOptions(), true);
    }

    public RelayCommand ResetCommand { get; set; }

    /// <summary>
    /// Sets the model property back to the defaults
    /// </summary>
    public async void ResetCommandClearingGridsOptions()
    {
      try
      {
        isResetTriggeredProgrammatically = true;
        DefenseModule.ClearingGridsOptions = new ClearingGridsOptionsModel();
        //Reload ProPage
        await ReloadSheetAsync();
      }
      catch (Exception exc)
      {
        EventLog.Write(EventLog.EventType.Error, exc?.Message, false);
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.RestoreFailed, Resources.CaptionError, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      finally
      {
        // Cleared in finally so that a failed reset cannot leave the flag set.
        isResetTriggeredProgrammatically = false;
      }
    }
  }
}
