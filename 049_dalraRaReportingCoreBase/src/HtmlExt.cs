/*
 * Defines the fixed strings for a markup vocabulary whose root element is named "HTMLextReport",
 * split into three nested internal static classes: attribute names, element names and attribute
 * values. There is no behaviour or state here, and the outer class has no members besides the
 * nested classes. Because the members are const, their values are copied into each use when the
 * assembly is built, so a change takes effect only after a rebuild. Each string's exact spelling,
 * including letter case, is its entire content.
 */
namespace dalraRa.ReportingCoreBase
{

    /// <summary>
    /// HTMLext constant strings
    /// </summary>
    public class HtmlExt
    {
        /// <summary>
        /// Attribute names. Some distinct constants share a value, so two names here can match the
        /// same attribute.
        /// </summary>
        internal static class Attribute
        {
            public const string Align = "align";
            public const string AlternatingStyle = "alternatingStyle";
            public const string AutoSizeRows = "autoSizeRows";
            public const string BackColor = "backColor";
            public const string IsStacked = "isStacked";
            public const string BarBorders = "barBorders";
            /// <summary>
            /// This value starts with a capital letter, unlike most here; CustomPercentFormat,
            /// CustomValueFormat and ReverseOrder do the same.
            /// </summary>
            public const string CaptionField = "CaptionField";
            public const string CaptionVariable = "captionVariable";
            public const string Color = "color";
            public const string Color2 = "color2";
            public const string ColorSourceField = "colorSourceField";
            public const string ColumnHeader = "columnHeader";
            public const string ColumnSpan = "colspan";
            public const string Compatibility = "compatibility";
            public const string ConditionField = "conditionField";
            public const string ConditionField2 = "conditionField2";
            public const string CustomPercentFormat = "CustomPercentFormat";
            public const string CustomValueFormat = "CustomValueFormat";
            public const string Query = "query";
            public const string DataLabels = "dataLabels";
            public const string DataLabelsStyle = "dataLabelsStyle";
            /// <summary>
            /// This is the only attribute value with a hyphen.
            /// </summary>
            public const string DataType = "data-type";
            public const string Decimals = "decimals";
            public const string DynamicColumns = "dynamicColumns";
            public const string DynamicRows = "dynamicRows";
            public const string EqualToZero = "equalToZero";
            public const string F = "f";
            public const string Field = "field";
            public const string Field1 = "field1";
            public const string Field2 = "field2";
            public const string FieldName = "fieldName";
            public const string SkipHeader = "skipHeader";
            /// <summary>
            /// The member name and its value are spelled differently, so callers must use the
            /// member name exactly as written.
            /// </summary>
            public const string FixedCoumns = "fixedColumns";
            public const string HasBorder = "hasBorder";
            public const string Height = "height";
            public const string Href = "href";
            /// <summary>
            /// The value is "hreff", not "href", so it stays distinct from Href above.
            /// </summary>
            public const string HrefField = "hreff";
            public const string Gridlines = "gridlines";
            public const string GridlinesColor = "gridlinescolor";
            public const string LineColor = "linecolor";
            public const string GridlinesCentered = "gridlinesCentered";
            public const string GroupBy = "groupBy";
            public const string Key = "key";
            /// <summary>
            /// The Indent member maps to the attribute "pad", not to a word like "indent".
            /// </summary>
            public const string Indent = "pad";
            public const string LabelParts = "labelParts";
            public const string LabelsAngle = "labelsAngle";
            public const string LabelsSourceField = "labelsSourceField";
            /// <summary>
            /// Left and MarginLeft both hold "left", so either constant matches the same attribute.
            /// </summary>
            public const string Left = "left";
            public const string LessThanZero = "lessThanZero";
            public const string Level = "level";
            public const string LineSpacing = "lineSpacing";
            public const string M = "m";
            public const string MarginLeft = "left";
            /// <summary>
            /// MarginRight and MarginBottom have no second constant with the same value, but
            /// MarginTop shares "top" with Top further down.
            /// </summary>
            public const string MarginRight = "right";
            public const string MarginTop = "top";
            public const string MarginBottom = "bottom";
            public const string MainTable = "mainTable";
            public const string Max = "max";
            public const string Name = "name";
            public const string OffsetX = "offsetX";
            public const string OffsetY = "offsetY";
            public const string Origin = "origin";
            public const string Order = "order";
            public const string Orientation = "orientation";
            public const string OverrideStyle = "overrideStyle";
            public const string PageSize = "pagesize";
            public const string Property = "property";
            public const string ReverseOrder = "ReverseOrder";
            public const string Placement = "placement";
            public const string PlacementOffset = "placementOffset";
            public const string RowHeader = "rowHeader";
            public const string RowSpan = "rowspan";
            public const string ScaleX = "scaleX";
            public const string ScaleY = "scaleY";
            public const string SeriesIn = "seriesIn";
            public const string Source = "source";
            public const string SpaceAfter = "spaceAfter";
            public const string SpaceBefore = "spaceBefore";
            public const string Src = "src";
            public const string Style = "style";
            /// <summary>
            /// These nine constants are "style" followed by every two-letter pair drawn from E, G
            /// and L, with each of the nine pairs used once.
            /// </summary>
            public const string StyleEE = "styleEE";
            public const string StyleGE = "styleGE";
            public const string StyleLE = "styleLE";
            public const string StyleEG = "styleEG";
            public const string StyleEL = "styleEL";
            public const string StyleGG = "styleGG";
            public const string StyleGL = "styleGL";
            public const string StyleLG = "styleLG";
            public const string StyleLL = "styleLL";
            public const string Summary = "summary";
            public const string Symbol = "symbol";
            public const string Suppress = "suppress";
            public const string Table = "table";
            public const string Text = "text";
            /// <summary>
            /// Text2 differs from Text only in the case of its first letter, so the two are
            /// separate strings under an ordinal, case-sensitive comparison.
            /// </summary>
            public const string Text2 = "Text";
            public const string Thousands = "thousands";
            public const string Thickness = "thickness";
            public const string Ticks = "ticks";
            public const string To = "to";
            /// <summary>
            /// Top holds the same value as MarginTop.
            /// </summary>
            public const string Top = "top";
            public const string Type = "type";
            public const string VAlign = "valign";
            public const string Value = "value";
            public const string Version = "version";
            public const string View3D = "view3D";
            public const string Width = "width";
            public const string Widths = "widths";
        }

        /// <summary>
        /// Element names. Several of them are short HTML-style tags ("b", "i", "u", "a", "br",
        /// "hr", "td", "tr").
        /// </summary>
        internal static class Element
        {
            public const string BackImage = "BackImage";
            public const string Bold = "b";
            public const string Case = "case";
            public const string Chart = "chart";
            public const string ChartTitle = "chartTitle";
            public const string CurrentDate = "currDate";
            public const string D = "d";
            /// <summary>
            /// "query" is also the value of Attribute.Query, so the same word is used both as an
            /// element name and as an attribute name.
            /// </summary>
            public const string Query = "query";
            public const string Def = "def";
            public const string Default = "default";
            public const string Field = "field";
            public const string Fields = "fields";
            public const string Group = "group";
            public const string GroupCount = "groupCount";
            public const string Hr = "hr";
            public const string Hyperlink = "a";
            public const string Image = "img";
            public const string Svg = "svg";
            public const string Italic = "i";
            public const string Join = "join";
            public const string Legend = "legend";
            public const string LineBreak = "br";
            public const string MapImage = "mapImage";
            public const string Map = "map";
            public const string PageBreak = "pageBreak";
            public const string PageNumber = "currPage";
            public const string Point = "point";
            public const string Queries = "queries";
            /// <summary>
            /// This is the one element value in this class written with leading capitals, and it
            /// names the root of the vocabulary.
            /// </summary>
            public const string Report = "HTMLextReport";
            public const string ReportName = "reportName";
            public const string ReportTitle = "reportTitle";
            public const string ReportTitle2 = "reportTitle2";
            /// <summary>
            /// ReportVariable holds "text", the same string as Attribute.Text, even though the
            /// member names differ.
            /// </summary>
            public const string ReportVariable = "text";
            public const string Script = "script";
            public const string Section = "section";
            public const string Series = "series";
            public const string Setter = "setter";
            public const string Sort = "sort";
            public const string Subtable = "subtable";
            public const string Swf = "swf";
            /// <summary>
            /// Table has the same value as Attribute.Table.
            /// </summary>
            public const string Table = "table";
            public const string Td = "td";
            public const string Title = "title";
            public const string Tr = "tr";
            public const string Trigger = "trigger";
            public const string Underline = "u";
            public const string XAxis = "xAxis";
            public const string YAxis = "yAxis";
        }

        /// <summary>
        /// Attribute values rather than names. True and False are plain lowercase strings, so any
        /// comparison against them is a string comparison.
        /// </summary>
        internal static class Value
        {
            public const string True = "true";
            public const string False = "false";
            public const string Landscape = "landscape";
            public const string Portrait = "portrait";
            public const string Currency = "currency";
            public const string Percent = "percent";
            /// <summary>
            /// This is the only value ending in a colon, which marks it as a leading part of a
            /// longer string rather than a whole value.
            /// </summary>
            public const string VariablePrefix = "reportVariable:";
        }
    }
}
