using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A copy of the project (or of one map or layout of it) in a virtual repository of the engine,
  /// so that a long job (an export, a print) works on the copy in the background while the project
  /// stays open for work. Disposing it removes the copy.
  /// </summary>
  public sealed class VirtualClone : IDisposable
  {
    private int _repositoryID = -1;

    /// <summary>The ID of the virtual repository; -1 while there is no copy.</summary>
    public int RepositoryID => _repositoryID;

    /// <summary>Copies the project into a virtual repository (on the worker thread).</summary>
    public void CreateClone(int projectID, string mapOrLayoutUri = null, bool includeFeatureSelection = false, bool validate = true)
    {
      _repositoryID = MappingModule.Current.MapAuthoringService.CreateVirtualRepository(projectID, mapOrLayoutUri, includeFeatureSelection, validate);
    }

    /// <summary>
    /// Runs the job with the copy's repository ID on a background thread while a progress dialog
    /// shows the message; its cancel button calls <paramref name="cancel"/>. Without a copy the job
    /// falls back to the project itself (its ID) on the worker thread. The dialog has no title line:
    /// the title is not shown.
    /// </summary>
    public async Task ExecuteInBackgroundWithFallback(Action<int> job, Action cancel, string title, string message, string cancelMessage)
    {
      if (job == null)
        return;
      if (_repositoryID == -1)
      {
        await QueuedTask.Run(() => job(Project.Current.GetID()));
        return;
      }
      using var dialog = new ProgressDialog(message, cancel == null ? string.Empty : cancelMessage, 0, false);
      var progressorSource = new CancelableProgressorSource(dialog);
      using var registration = progressorSource.CancellationTokenSource.Token.Register(() => cancel?.Invoke());
      dialog.Show();
      try
      {
        int repositoryID = _repositoryID;
        await Task.Run(() => job(repositoryID));
      }
      finally
      {
        dialog.Hide();
      }
    }

    public void Dispose()
    {
      if (_repositoryID == -1)
        return;
      MappingModule.Current.MapAuthoringService.RemoveVirtualRepository(_repositoryID);
      _repositoryID = -1;
    }
  }
}
