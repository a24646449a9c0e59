/*
 * An undoable operation that applies or validates data source changes for one item through the map
 * authoring service on the queued task thread, behind a cancelable progressor. Do and Redo send
 * the stored arguments unchanged. Undo builds a reversed copy whose new values are each entry's
 * current connection, dataset and parent dataset, with the paths kept. The service also reports
 * status back through this object, and those messages reach the progressor only while an update
 * runs.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal class UpdateDataSourcesOperation : Operation, IDataSourcesStatusUpdateCallback
  {
    #region Construction/Private
    private UpdateDatasourceArgs[] _updateArgs;
    private IDataSourcesEditorCallback _callback;
    private string _itemIdentifier;
    /// <summary>
    /// Passed to the service to choose between validating and applying, and it picks the progressor
    /// message.
    /// </summary>
    private bool _validate;

    /// <summary>
    /// Construct the operation.
    /// </summary>
    /// <param name="updateArgs">The collection of arguments telling the native method what data source to update and how.</param>
    /// <param name="itemIdentifier">The Item identifier.</param>
    /// <param name="validate">Validate the data sources, otherwise apply the changes.</param>
    /// <param name="callback">The callback interface, implemented in the UI.</param>
    public UpdateDataSourcesOperation(UpdateDatasourceArgs[] updateArgs, string itemIdentifier, bool validate, IDataSourcesEditorCallback callback)
    {
      _updateArgs = updateArgs;
      _callback = callback;
      _itemIdentifier = itemIdentifier;
      _validate = validate;
    }

    public override string Category
    {
      get { return DataSourceViewRes.DSE_UpdateOperation_Category; }
    }

    public override string Name
    {
      get { return DataSourceViewRes.DSE_UpdateOperation_Name; }
    }

    public override bool CanRedo
    {
      // Redo and undo are offered only with at least one argument; a null or empty array gives
      // false.
      get { return _updateArgs != null && _updateArgs.Count() > 0; }
    }

    public override bool CanUndo
    {
      get { return _updateArgs != null && _updateArgs.Count() > 0; }
    }

    /// <summary>
    /// Exists only for the length of UpdateDataSources and is reset in finally, so
    /// ProgressStatusMessage ignores any status that arrives outside a running update.
    /// </summary>
    CancelableProgressorSource _cancelableProgressorSource;
    private async Task UpdateDataSources(UpdateDatasourceArgs[] updateArgs)
    {
      try
      {
        string srcMessage = _validate ? DataSourceViewRes.DSE_ValidateApplyProgressorMessage : DataSourceViewRes.DSE_ApplyProgressorMessage;

        using (_cancelableProgressorSource = new CancelableProgressorSource(srcMessage, SymbolizerRes.GenerateUniqueValuesCancel, false))
        {
          // Passing this as the status callback routes service messages into
          // ProgressStatusMessage; the array length is passed alongside the array.
          await QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateDatasources(Project.Current.GetID(), _itemIdentifier, updateArgs, updateArgs.Length, _validate, _callback, this), 
              _cancelableProgressorSource.Progressor);
        }
      }
      catch (Exception e)
      {
        throw;
      }
      finally
      {
        _cancelableProgressorSource = null;
      }
    }

    protected override Task DoAsync()
    {
      return UpdateDataSources(_updateArgs);
    }

    protected override Task RedoAsync()
    {
      if (!this.CanRedo)
        return Task.CompletedTask;

      return UpdateDataSources(_updateArgs);
    }

    protected override Task UndoAsync()
    {
      if (!this.CanUndo)
        return Task.CompletedTask;

      // Swaps current values into the updated slots; an entry whose current dataset is "A" and
      // updated dataset is "B" is sent back with updated dataset "A", and the current fields of
      // the copy stay at their defaults.
      var updateArgs = new UpdateDatasourceArgs[_updateArgs.Length];
      for (int i = 0; i < _updateArgs.Length; i++)
      {
        updateArgs[i].mapPath = _updateArgs[i].mapPath;
        updateArgs[i].cimPath = _updateArgs[i].cimPath;
        updateArgs[i].newDataConnectionXML = _updateArgs[i].currentDataConnectionXML;
        updateArgs[i].updatedWorkspaceConnection = _updateArgs[i].currentWorkspaceConnection;
        updateArgs[i].updatedDatasetName = _updateArgs[i].currentDatasetName;
        updateArgs[i].updatedParentDatasetName = _updateArgs[i].currentParentDatasetName;
      }

      return UpdateDataSources(updateArgs);
    }
    #endregion


    #region IDataSourcesStatusUpdateCallback
    public void ProgressStatusMessage(string statusMessage)
    {
      if (_cancelableProgressorSource == null)
        return;

      // Once cancellation is requested, the status is blanked and later messages are dropped.
      if (_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
      {
        _cancelableProgressorSource.Status = String.Empty;
        return;
      }

      _cancelableProgressorSource.Status = statusMessage;
    }
    #endregion
  }
}
