/*
 * Names the three combined states of a group of check boxes.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    internal enum CheckBoxesState
    {
        checkBoxesAllChecked = 0,
        checkBoxesAllUnchecked = 1,
        checkBoxesMixed = 2
    }
}
