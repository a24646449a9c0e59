/*
 * Lets the territory controls react to a drag leaving them: only the leave handler acts, clearing
 * the active solution's drag operation once one has started, while enter, over and drop do
 * nothing.
 */
using ArcGIS.Desktop.TerritoryDesign.Controls;
using System.Windows;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal class DragDropSupportHandler : IDragDropSupport
    {
        ModifyTerritoriesViewModel _vm;

        public DragDropSupportHandler(ModifyTerritoriesViewModel vm)
        {
            _vm = vm;
        }

        public void OnDragEnter(object sender, DragEventArgs e)
        {
        }

        public void OnDragOver(object sender, DragEventArgs e)
        {
        }

        public void OnDragLeave(object sender, DragEventArgs e)
        {
            if(_vm.ActiveSolution == null || !_vm.ActiveSolution.DragDropOperation.IsStarted)
            {
                return;
            }

            // Reset runs before the flag is cleared, and both are skipped when no drag is in
            // progress.
            _vm.ActiveSolution.DragDropOperation.Reset();

            _vm.ActiveSolution.DragDropOperation.IsDragOverTDControls = false;
        }

        public void OnDrop(object sender, DragEventArgs e)
        {
        }
    }
}
