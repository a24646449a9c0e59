using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.UI.FlexGrid
{
    /// <summary>
    /// How a new selection combines with the current one.
    /// </summary>
    public enum ProFlexGridSelectionOperation
    {
        NewSelection,
        AddSelection,
        RemoveSelection
    }

    /// <summary>
    /// Data objects that should implement this interface represent rows in a fully bound FlexGrid that supports adding selection.
    /// For example, these objects support one a subset of feautres that meet the data grids search and filter criteria.
    /// </summary>
    public interface ISupportProFlexGridSelection
    {
        /// <summary>
        /// Selection flag on a bound row, kept on the data object so it stays set through filtering
        /// and sorting.
        /// </summary>
        bool IsSelected { get; set; }
    }

    /// <summary>
    /// Classes that implement this interface are capable of applying an IProFlexGridSelectionStrategy to themselves. 
    /// </summary>
    public interface IImplementProFlexGridSelection
    {
        /// <summary>
        /// Selects every row of the given data grid type.
        /// </summary>
        void SelectAll(Type dataGridType);
        /// <summary>
        /// Applies the operation to the listed rows: replace, add to or remove from the current
        /// selection.
        /// </summary>
        void UpdateSelection(List<object> selected, ProFlexGridSelectionOperation selectionOperation);
        /// <summary>
        /// True when the grid shows every record instead of only the selected subset.
        /// </summary>
        bool ShowAllRecords { get; }
    }
}
