using System;

namespace ArcGIS.Desktop.DefenseMapping.Dialogs
{
    internal partial class ReplaceColorItem
    {
        // Rows are not ordered among themselves; as in the dialog's other version, comparing is refused.
        public int CompareTo(object obj)
        {
            throw new NotSupportedException();
        }
    }
}
