/*
 * Holds the property names, keys, button sizes and default label templates used by the grid,
 * graticule, measured grid, reference grid and topographic panels. It also holds enums for
 * coordinate system sources, view constraints, and feature guide and glossary table fields. Every
 * member is a const or an enum value, so each use is compiled in as a literal.
 */
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal enum CSItemType
  {
    Map = 0,
    Layer = 1,
    Projection = 2,
  }

  internal static class CustomGridPanelConstants
  {
    /// <summary>
    /// This constant is kept apart from MeasuredGridPanelConstants.c_buttonSize even though both
    /// are 40, so changing one leaves the other as it is.
    /// </summary>
    internal const double c_buttonSize = 40d;
  }

  internal static class GraticulePanelConstants
  {
    internal const string c_showCardinalDirection = "ShowCardinalDirection";
    internal const string c_ddValue = "DDValue";
    internal const string c_displayType = "DisplayType";
    internal const string c_dms = "DMS";
    internal const string c_ddm = "DDM";
    internal const string c_dd = "DD";
  }

  internal static class GridPanelConstants
  {
    /// <summary>
    /// Each value is a property name spelled out exactly, so an ordinal comparison against a
    /// renamed or differently cased property no longer matches.
    /// </summary>
    internal const string c_NameProp = "Name";
    internal const string c_IsVisibleProp = "IsVisible";
    internal const string c_IsAutoScaledProp = "IsAutoScaled";
    internal const string c_GridLinesProp = "GridLines";
    internal const string c_GeographicCoordinateSystemProp = "GeographicCoordinateSystem";
    internal const string c_ProjectedCoordinateSystemProp = "ProjectedCoordinateSystem";
    /// <summary>
    /// These two strings equal the names of System.Windows.Visibility members, so Enum.Parse turns
    /// either into that value; Hidden has no counterpart here.
    /// </summary>
    internal const string c_Visible = "Visible";
    internal const string c_Collapsed = "Collapsed";
    internal const string c_CustomOriginProp = "CustomOrigin";
    internal const string c_MapGridEdgesProp = "MapGridEdges";
    internal const string c_MaxInteriorAngleProp = "MaxInteriorAngle";
    internal const string c_EdgeMinimumLengthProp = "EdgeMinimumLength";
    internal const double c_defaultTickLength = 0.08333333333333333;
    internal const double c_defaultTickOffset = 0d;
    internal const double c_defaultMGRSLabelOffset = 0.2777777777777778;
    /// <summary>
    /// The escaped quotes become plain quotes in the stored string, so each template is a dynamic
    /// text tag with quoted attribute values.
    /// </summary>
    internal const string c_defaultDMSLabelTemplate = "<dyn type=\"grid\" units=\"dms\" decimalPlaces=\"0\" showDirections=\"True\" showZeroMinutes=\"False\" showZeroSeconds=\"False\"/>";
    internal const string c_defaultLadderLabelTemplate = "<dyn type=\"grid\" showDirections=\"False\" separator=\"False\" placeValue=\"1000\" digits=\"2\"/>";
    /// <summary>
    /// The literal text before the tag stays in the label as written.
    /// </summary>
    internal const string c_defaultGZDLabelTemplate = "UTM GZD <dyn type=\"gridzonedesignator\"/>";
    internal const string c_defaultLabelTemplate = "<dyn type=\"grid\" decimalPlaces=\"0\" />";
    internal const int c_100k = 100000;
  }

  internal static class MeasuredGridPanelConstants
  {
    internal const double c_buttonSize = 40d;
    /// <summary>
    /// This is the same string as GridPanelConstants.c_ProjectedCoordinateSystemProp, but it is
    /// declared separately.
    /// </summary>
    internal const string c_ProjectedCoordinateSystemProp = "ProjectedCoordinateSystem";
  }

  internal static class ReferenceGridPanelConstants
  {
    internal const string c_ColumnCount = "ColumnCount";
    internal const string c_RowCount = "RowCount";
  }

  internal static class TopoConstants
  {
    internal const string AutoGenerateIDNumber = "<Auto Generate ID Number>";
    internal const string AutoGenerateGridReference = "<Auto Calculate Grid Reference>";
  }

  internal enum ViewConstraint
  {
    None = 0,
    FixedExtent = 1,
    FixedCenter = 2,
    FixedCenterAndScale = 3,
    FixedScale = 4,
    LinkedMapFrameExtent = 5,
    LinkedMapFrameCenter = 6,
    LinkedMapFrameCenterAndScale = 7,
    LinkedMapFrameScale = 8,
    MapSeriesShape = 9,
    MapSeriesCenter = 10,
  }

  internal enum eFeatureGuideFieldType
  {
    /// <summary>
    /// None is -1, so the four real field kinds keep the numbers 0 to 3.
    /// </summary>
    None = -1,
    CategoryField = 0,
    GridReferenceField = 1,
    IDNumberField = 2,
    NameField = 3,
  }

  internal enum eGlossaryTableFieldType
  {
    None = -1,
    TermField = 0,
    DefinitionField = 1,
    AuxiliaryDefinitionField = 2,
    /// <summary>
    /// ENUM_COUNT (3) equals the number of real fields, 0 to 2; a new field must take 3 and move
    /// ENUM_COUNT up, or ENUM_COUNT no longer counts them.
    /// </summary>
    ENUM_COUNT = 3,
  }
}
