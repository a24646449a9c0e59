using C1.WPF.Grid;
using C1.WPF.Grid.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Framework.Controls;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    // In C1.Wpf.Grid, we can have different custom column derived from BaseGridColumn for different section/rows.
    // Each GridColumn has a delegate property called AllowEdit which if returns false will prevent the editing of the entire column.
    // We need cell level control in our grid for it to be editable. Hence, Column level control is not desirable.
    // Below class sets the data context to the correctly bound column/row control, because for a given column (DataSource property) can point to any body
    // based on the column type and the corresponding data source (which might not necessarily be an attribute). Eg. for RelatedDocuments the DataSource/DataContext will be of Type InstanceGroup.

    /// <summary>
    /// This will act as custom edit control for the provenance grid in Details view.
    /// </summary>
    internal class ProvenanceGridColumn : GridColumn
    {
        /// <summary>
        /// This is a per-cell check. Editing is allowed only when the row holds a provenance value
        /// whose name matches this column's header and that value is not read-only.
        /// </summary>
        protected override bool AllowEditing(GridRow row)
        {
            if (row.DataItem is not InstanceProvenance provenance)
                return false;

            if (provenance.IsDifferentProvenanceRow)
                return false;

            // A null Values list falls back to -1 and the edit is refused. The header comparison
            // is case-sensitive.
            var index = provenance.Values?.FindIndex(p => p.Name.Equals(Header)) ?? -1;

            if (index != -1)
                return !provenance.Values[index].IsReadOnly;

            return false;
        }

        /// <summary>
        /// This exposes the protected check so code outside the column type can ask whether a row
        /// is editable.
        /// </summary>
        internal bool AllowEditingInternal(GridRow gridRow)
        {
            return AllowEditing(gridRow);
        }
    }
}
