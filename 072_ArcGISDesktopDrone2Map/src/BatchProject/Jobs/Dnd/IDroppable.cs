using System;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd
{
    /// <summary>
    /// An entry that dragged entries can be dropped on: it takes data carried under DataType.
    /// </summary>
    internal interface IDroppable
    {
        Type DataType { get; }

        /// <summary>The entry's place in its list.</summary>
        int Index { get; }

        bool CanDrop(IDraggable dragged, int index);

        void Drop(object data, int index);
    }
}
