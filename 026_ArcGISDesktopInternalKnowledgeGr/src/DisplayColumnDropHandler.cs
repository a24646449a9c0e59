/*
 * Lets the user reorder the view model's display columns by dragging them. OnDragOver shows a move
 * effect with an insert marker whenever there is drag info and a target item. OnDrop moves the
 * dropped columns, in their current order, to the insert position and flags each moved column as
 * changed.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Reflection.Emit;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Serialization;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class DisplayColumnDropHandler : DropHandlerBase
    {
        private DisplayColumnsPaneViewModel _viewModel;
        public DisplayColumnDropHandler(DisplayColumnsPaneViewModel displayColumnViewModel)
        {
            _viewModel= displayColumnViewModel;
        }

        public override void OnDragOver(DropInfo dropInfo)
        {
            if (CanAcceptData(dropInfo))
            {                
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }
        private bool CanAcceptData(DropInfo dropInfo)
        {
            if (dropInfo.DragInfo is null || dropInfo.VisualTargetItem is null)
                return false;

            return true;
        }

        public override void OnDrop(DropInfo dropData)
        {
            // Keeps only dropped columns already in the list and sorts them by current position,
            // so the moved block keeps its relative order.
            var list = dropData.Items.Where(it => (it.Data as QueryResultDataColumn) is QueryResultDataColumn col && _viewModel.DisplayColumns.Contains(col))
                .Select(it => it.Data).Cast<QueryResultDataColumn>()
                .OrderBy(it => _viewModel.DisplayColumns.IndexOf(it)).ToList();

            if (list.Count > 0)
            {
                int index = dropData.InsertIndex;
                foreach (var it in list)
                {
                    int nIndex = _viewModel.DisplayColumns.IndexOf(it);
                    // Moving a column from above the target shifts the target up by one. For
                    // example, moving index 1 to insert index 4 lands at 3.
                    if (nIndex < index)
                        index--;
                    _viewModel.DisplayColumns.Move(nIndex, index);
                    // Places the next dropped column directly after this one.
                    index++;
                    it.HasChanges= true;
                }
            }
        }
    }
}
