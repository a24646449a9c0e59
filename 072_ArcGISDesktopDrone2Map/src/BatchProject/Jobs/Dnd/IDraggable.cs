using System;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd
{
    /// <summary>
    /// An entry that can be dragged: its data is carried under DataType.
    /// </summary>
    internal interface IDraggable
    {
        Type DataType { get; }

        /// <summary>The entry's place in its list.</summary>
        int Index { get; }
    }
}
