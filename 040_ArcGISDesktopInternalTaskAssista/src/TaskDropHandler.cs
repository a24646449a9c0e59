/*
 * Accepts the drop of a single task file from the Windows shell and imports it through the task
 * assistant module. OnDragOver allows Move only for one file with the task extension and leaves
 * None otherwise. OnDrop takes the first item's data as the file path.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.TaskAssistant;
using System.Windows;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal class TaskDropHandler : DropHandlerBase
    {
        #region DropTarget
        public override void OnDragOver(DropInfo dropInfo)
        {
            // The effect starts as None, so every early return refuses the drop.
            dropInfo.Effects = DragDropEffects.None;

            if (dropInfo.Data == null)
                return;

            DataObject dropOjbectDataObject = dropInfo.Data as DataObject;
            if (dropOjbectDataObject == null)
                return;

            // Files
            if (dropOjbectDataObject != null)
            {

                if (!dropOjbectDataObject.GetDataPresent(DataFormats.FileDrop))
                    return;

                string[] dropPath = dropOjbectDataObject.GetData(DataFormats.FileDrop) as string[];
                // More than one file is refused. The extension check ignores case by lowering both
                // sides.
                if (dropPath.Count() > 1)
                    return;

                if (!dropPath[0].ToLower().EndsWith(TaskConstants.TaskFileExtWithDot.ToLower()))
                    return;

                dropInfo.Effects = DragDropEffects.Move;
            }
        }

        public override void OnDrop(DropInfo dropInfo)
        {
            // This relies on OnDragOver having admitted only a single task file path.
            string dropPath = dropInfo.Items[0].Data as string;                         // Comes from Windows File Drag drop

            TaskAssistantModule.Current.ImportTaskFile(dropPath, true);
        }

        #endregion

    }
}
