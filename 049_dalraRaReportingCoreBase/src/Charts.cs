using System;
using System.Collections.Generic;
using System.Drawing;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// A chart of data fields, drawn into an image by <see cref="ChartRenderer"/>. Sizes are in
    /// points.
    /// </summary>
    public class ChartObject : Content
    {
        public ChartObject()
        {
            ChartTitle = new Title();
            DataLabelsStyle = new StyledElement();
            Legend = new ChartLegend();
            XAxis = new ChartAxis();
            YAxis = new ChartAxis();
            Series = new List<ChartSeries>();
            Width = 300;
            Height = 200;
        }

        public override ContentType ContentType => ContentType.Chart;

        public string Name { get; set; }

        public ChartType Type { get; set; }

        public Color? BackColor { get; set; }

        /// <summary>
        /// A PNG or other image drawn behind the chart.
        /// </summary>
        public byte[] BackImage { get; set; }

        public bool BarBorders { get; set; }

        public bool IsStacked { get; set; }

        public bool ReverseOrder { get; set; }

        /// <summary>
        /// True when the series are the fields and the points are the rows.
        /// </summary>
        public bool Transpose { get; set; }

        public bool View3D { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        /// <summary>
        /// The value the bars start from.
        /// </summary>
        public double Origin { get; set; }

        public string CustomPercentFormat { get; set; }

        public string CustomValueFormat { get; set; }

        public LabelParts DataLabels { get; set; }

        public StyledElement DataLabelsStyle { get; private set; }

        public Title ChartTitle { get; private set; }

        public ChartLegend Legend { get; private set; }

        public ChartAxis XAxis { get; private set; }

        public ChartAxis YAxis { get; private set; }

        public List<ChartSeries> Series { get; private set; }

        public override ReportElement Clone()
        {
            var other = (ChartObject)base.Clone();
            other.Series = new List<ChartSeries>(Series);
            return other;
        }

        /// <summary>
        /// Parses a color as the template styles write it; null for text that is no color.
        /// </summary>
        public static Color? ColorFromString(string s)
        {
            Color color;
            return Style.ColorFromString(s, out color) ? color : (Color?)null;
        }
    }

    /// <summary>
    /// A caption of a chart or of an axis.
    /// </summary>
    public class Title : StyledElement
    {
        public string Text { get; set; }

        /// <summary>
        /// A report variable whose value is the caption.
        /// </summary>
        public ReportVariableReference CaptionVariable { get; set; }

        public HorizontalAlignment Align { get; set; } = HorizontalAlignment.Center;
    }

    public class ChartLegend : StyledElement
    {
        public bool HasBorder { get; set; }

        public LabelParts LabelParts { get; set; } = LabelParts.Name;

        public LegendPlacement LegendPlacement { get; set; } = LegendPlacement.Right;

        public int PlacementOffset { get; set; }
    }

    public class ChartAxis : StyledElement
    {
        public ChartAxis()
        {
            Title = new Title();
        }

        public Title Title { get; private set; }

        public int LabelsAngle { get; set; }

        public AxisPlacement Placement { get; set; }

        public bool Ticks { get; set; } = true;

        public bool Gridlines { get; set; }

        public bool GridlinesCentered { get; set; }

        public Color? GridlinesColor { get; set; }

        public Color? LineColor { get; set; }
    }

    /// <summary>
    /// What series and points have in common: a caption, taken from text, a field or a report
    /// variable, and a color, fixed or from a field.
    /// </summary>
    public abstract class ChartPointBase
    {
        public string Text { get; set; }

        public Color? Color { get; set; }

        public FieldReference ColorSourceField { get; set; }

        public FieldReference CaptionField { get; set; }

        public ReportVariableReference CaptionVariable { get; set; }

        /// <summary>
        /// The line thickness of a series, in points.
        /// </summary>
        public double Thickness { get; set; } = 1;
    }

    public class ChartSeries : ChartPointBase
    {
        public ChartSeries()
        {
            Points = new List<ChartPoint>();
        }

        public IList<ChartPoint> Points { get; private set; }
    }

    /// <summary>
    /// A value of a series: the value of a field.
    /// </summary>
    public class ChartPoint : ChartPointBase
    {
        public FieldReference Field { get; set; }
    }
}
