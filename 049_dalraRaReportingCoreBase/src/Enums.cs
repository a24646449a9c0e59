using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// The kind of a content element.
    /// </summary>
    public enum ContentType
    {
        Text,
        Field,
        SpecialField,
        Variable,
        ReportVariable = Variable,
        CurrentDate,
        Now = CurrentDate,
        PageNumber,
        GroupCount,
        RowCount = GroupCount,
        Title,
        Subtitle,
        Subtitle2,
        Image,
        FloatingImage,
        MapImage,
        Chart,
        Subtable,
        Swf,
    }

    public enum DataType
    {
        String,
        Text = String,
        Integer,
        Double,
        Image,
        File = Image,
    }

    /// <summary>
    /// The merge state of a table cell. The names after Dependent come from other versions of the
    /// writers and mean the same: the cell is covered by a merged cell to its left or above.
    /// </summary>
    public enum MergeState
    {
        None,
        Primary,
        Dependent,
        Continued = Dependent,
        Inside = Dependent,
        Merged = Dependent,
        MergedTo = Dependent,
        MergedUnder = Dependent,
    }

    public enum TableType
    {
        General,
        Regular = General,
        MultiRing,
        Matrix = MultiRing,
        TablixRows = MultiRing,
    }

    public enum SectionType
    {
        /// <summary>
        /// Repeated for each row of its query; the renderer calls it Tabular.
        /// </summary>
        Details,
        Tabular = Details,
        /// <summary>
        /// Written once for a group of rows at its Level (0 for the whole report); the renderer
        /// calls it Natural.
        /// </summary>
        Group,
        Natural = Group,
        PageHeader,
        PageFooter,
        DetailsHeader,
    }

    public enum SortOrder
    {
        Ascending,
        Asc = Ascending,
        Descending,
    }

    public enum TriggerType
    {
        OneField,
        TwoFields,
        Script,
    }

    public enum IntervalBorderType
    {
        Equal,
        NotEqual,
        LeftOpened,
        LeftClosed,
        RightOpened,
        RightClosed,
    }

    public enum HyperlinkUrlSource
    {
        Local,
        Field,
        ReportData = Field,
        Variable,
        ReportVariable = Variable,
    }

    [Flags]
    public enum CompatibilityFlags
    {
        None = 0,
        CountTrimmedBorders = 1,
        NoPageHeaderFooter = 2,
    }

    /// <summary>
    /// The horizontal alignment of text. The names with a vertical part are the codes of the page
    /// exporter; the first three stand for Left, Center and Right.
    /// </summary>
    public enum TextAlignment
    {
        Left,
        Right,
        Center,
        Justify,
        Left_Top = Left,
        Center_Center = Center,
        Right_Bottom = Right,
        Left_Bottom = 4,
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Middle = Center,
        Bottom,
        Baseline,
    }

    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Which row value a field shows when a cell spans several data rows.
    /// </summary>
    public enum SummaryType
    {
        Last,
        StartValue,
        Sum,
    }

    public enum ChartType
    {
        Bar,
        Column,
        Line,
        Pie,
        Area,
    }

    /// <summary>
    /// Parts of a data label or legend label.
    /// </summary>
    [Flags]
    public enum LabelParts
    {
        None = 0,
        Name = 1,
        Value = 2,
        Percent = 4,
    }

    public enum LegendPlacement
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
    }

    public enum AxisPlacement
    {
        Auto,
        Low,
        High,
        None,
    }
}
