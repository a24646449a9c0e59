/*
 * Handles a drag of base features over rows of the territory table. When a feature payload is
 * dragged onto a row and a drag operation has started, the row becomes the view model's selected
 * row, the solution's drag operation is updated for that row's territory on the queued task, and
 * the drop effect is refreshed once that update finishes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using System;
using System.Windows;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal partial class SelectionDropHandler : DropHandlerBase
    {
        ModifyTerritoriesViewModel _vm;

        public SelectionDropHandler(ModifyTerritoriesViewModel vm)
        {
            _vm = vm;
        }

        public async override void OnDragOver(DropInfo dropInfo)
        {
            // Defaults to no effect and no adorner, so any early return below refuses the drop.
            dropInfo.Effects = DragDropEffects.None;
            dropInfo.DropTargetAdorner = null;
            dropInfo.Handled = true;
           
            // Nothing is accepted without an active solution at a level above zero, while drilled,
            // or without a data object and a target item.
            if ((_vm.ActiveSolution == null || _vm.ActiveSolution.ActiveLevel <= 0) || 
                _vm.IsDrilled || dropInfo.Data == null || dropInfo.VisualTargetItem == null ||
                !(dropInfo.Data is DataObject))
            {
                return;
            }

            BaseFeaturesDragPayLoad pl = (dropInfo.Data as DataObject).GetData(typeof(BaseFeaturesDragPayLoad)) as BaseFeaturesDragPayLoad;

            if (pl == null || !_vm.ActiveSolution.DragDropOperation.IsStarted)
            {
                return;
            }

            var fe = dropInfo.VisualTargetItem as FrameworkElement;
            if (fe != null)
            {
                // Selecting the row under the cursor is a side effect of dragging over it.
                _vm.SelectedRow = fe.DataContext as DataTableSourceRow;
                if (_vm.SelectedRow != null)
                {
                    _vm.ActiveSolution.DragDropOperation.IsDragOverTDControls = true;

                    if(!_vm.ActiveSolution.DragDropOperation.UpdateDragOperationTask.IsCompleted)
                    {
                        //The previous operation hasn't finished before the next dragover.
                        //This can happen if the user drags the features out and back while
                        //it is still refreshing the stats.  Just return and when the task finishes
                        //the target territory or level should update appropriately.
                        dropInfo.Effects = _vm.ActiveSolution.DragDropOperation.DragOverEffect;
                        return;
                    }

                    dropInfo.Effects = _vm.ActiveSolution.DragDropOperation.DragOverEffect;

                    var dragOverTerr = new TerritoryProperties
                    {
                        ID = _vm.SelectedRow.TerritoryID,
                        PrimaryOID = _vm.SelectedRow.TerritoryPrimaryOID,
                        Name = _vm.SelectedRow.TerritoryName
                    };

                    // The update runs on the queued task and is stored so the next drag-over can
                    // see whether it is still running.
                    _vm.ActiveSolution.DragDropOperation.UpdateDragOperationTask =
                        ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
                            await _vm.ActiveSolution.DragDropOperation.UpdateForNewDragOverTerritory(pl.SelectedBaseFeaturesTask, dragOverTerr));

                    dropInfo.DropTargetAdorner = ArcGIS.Desktop.Framework.DragDrop.DropTargetAdorners.Highlight;

                    await _vm.ActiveSolution.DragDropOperation.UpdateDragOperationTask;


                    // Read again after the await, since the update can change the effect for the
                    // new territory.
                    dropInfo.Effects = _vm.ActiveSolution.DragDropOperation.DragOverEffect;
                }
            }
        }
    }
}
