/*
 * Share item that holds several project outputs under one grouping label, readable as a list, as a
 * count, or by identifier lookup.
 */
using System.Collections.Generic;

using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    internal interface IMultiOutputShareItem
    {
        string GroupingLabel { get; }
        IProjectOutput GetProductOutputByIdentifier(string id);
        int OutputCount { get; }
        IReadOnlyList<IProjectOutput> Outputs { get; }
    }
}
