/*
 * Sends undoable grid edits through the active map's operation manager. Each add or delete method
 * wraps its model and update callback in an Operation object and passes it to DoAsync. Undo and
 * Redo forward to the manager only when it reports that they are possible. When no map is active,
 * every call completes without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.ClearingGrids.Operation;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Helper;

internal static class OperationHelper
{
    /// <summary>
    /// Read anew on every access, so it always follows the map that is active at the moment of the
    /// call.
    /// </summary>
    public static OperationManager? OperationManager => Common.Helpers.CommonDataHelper.ActiveMap?.OperationManager;

    public static async Task DoOperationAsync(ArcGIS.Desktop.Framework.Contracts.Operation operation)
    {
        // When there is no operation manager, the operation is skipped.
        await (OperationManager?.DoAsync(operation) ?? Task.CompletedTask);
    }

    public static async Task UndoOperationAsync()
    {
        // Undo runs on the QueuedTask worker, and OperationManager is read a second time inside
        // the lambda.
        if (OperationManager is { CanUndo: true }) await QueuedTask.Run(async () => { await OperationManager!.UndoAsync(); });
    }

    public static async Task RedoOperationAsync()
    {
        if (OperationManager is { CanRedo: true }) await QueuedTask.Run(async () => { await OperationManager!.RedoAsync(); });
    }

    /// <summary>
    /// Both the current and the new model are handed to AddNewPointOperation together with
    /// updateMethod.
    /// </summary>
    public static async Task AddNewPointOperationAsync(OperationModel currentData,
        OperationModel newData,
        Action<OperationModel> updateMethod)
    {
        Framework.Contracts.Operation operation = new AddNewPointOperation(currentData, newData, updateMethod);
        await (OperationManager?.DoAsync(operation) ?? Task.CompletedTask);
    }

    public static async Task AddExistingPointOperationAsync(OperationModel data, Action<OperationModel> updateMethod)
    {
        Framework.Contracts.Operation operation = new AddExistingPointOperation(data, updateMethod);
        await (OperationManager?.DoAsync(operation) ?? Task.CompletedTask);
    }

    /// <summary>
    /// Unlike the add variants, the delete callback receives a List&lt;object&gt; alongside the
    /// model.
    /// </summary>
    public static async Task DeletePointOperationAsync(OperationModel data, Action<OperationModel, List<object>> updateMethod)
    {
        Framework.Contracts.Operation operation = new DeletePointOperation(data, updateMethod);
        await (OperationManager?.DoAsync(operation) ?? Task.CompletedTask);
    }
}
