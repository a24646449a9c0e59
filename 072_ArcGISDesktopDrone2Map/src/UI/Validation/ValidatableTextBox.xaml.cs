/*
 * Declares the text box validation rules and the numeric comparison operators; both enums default
 * to their first members, PositiveInteger and Equal.
 */
using ArcGIS.Desktop.Drone2Map.UI.FlexGrid;

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.UI.Validation
{
    public enum TextBoxValidationTypeEnum
    {
        PositiveInteger,
        PositiveDouble,
        PositiveDoubleGT0,
        Double0to100,
        FileExists
    }
    
    public enum NumericComparatorValidationTypeEnum
    {
        Equal,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual
    }
}
