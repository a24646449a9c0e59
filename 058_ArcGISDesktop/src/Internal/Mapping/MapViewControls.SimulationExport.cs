using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewControls
  {
    /// <summary>
    /// Exports the active simulation layer's run to files through the viewer, with a progress dialog that can cancel it:
    /// true when the export finished, false when the user cancelled it, null when there is no active simulation or the
    /// export failed. The single time (-1 for the whole run) already tells an export of the current state only.
    /// </summary>
    public async Task<bool?> ExportSimulation(string fileName, string folderPath, bool useCacheInterval, bool useIterations,
      bool useTimeStep, double singleTime, int iterations, double timeStep, bool exportWaterDepth, bool exportWaterAbsoluteHeight,
      bool exportWaterVelocity, bool exportWaterSpeed, bool exportInitialState, double verticalMetersPerUnit, bool exportCRF,
      double startTime, bool currentStateOnly)
    {
      int id = ActiveSimulationLayerId;
      var mapViewer = MapViewer;
      if (id < 0 || mapViewer == null)
        return null;

      using var progDlg = new ProgressDialog(SimulationRes.ExportSimulation, string.Empty, false, true);
      progDlg.Show();
      var export = QueuedTask.Run(() => mapViewer.ExportSimulation(id, fileName, folderPath, useCacheInterval, useIterations,
        useTimeStep, singleTime, iterations, timeStep, exportWaterDepth, exportWaterAbsoluteHeight, exportWaterVelocity,
        exportWaterSpeed, exportInitialState, verticalMetersPerUnit, exportCRF, startTime));

      bool cancelled = false;
      while (!export.IsCompleted && !cancelled)
      {
        await Task.WhenAny(export, Task.Delay(200));
        if (progDlg.HasUserCancelled && !export.IsCompleted)
        {
          cancelled = true;
          mapViewer.CancelSimulationExport();
        }
      }
      try
      {
        await export;
      }
      catch (Exception)
      {
        return cancelled ? false : null;
      }
      finally
      {
        progDlg.Hide();
      }
      return !cancelled;
    }
  }
}
