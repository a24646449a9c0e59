/*
 * Declares a one-method contract that implementing types fulfil for a given C1 grid cell view.
 */
using C1.WPF.Core;
using C1.WPF.Grid;
using C1.WPF.GridControl;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportRowHeaderUpdate
    {
        void UpdateRowHeader(GridCellView cell);
    }
}
