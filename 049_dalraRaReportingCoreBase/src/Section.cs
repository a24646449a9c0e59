using System.Collections.ObjectModel;
using System.Drawing;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents a section of a report.
    /// </summary>
    public class Section : ReportElement
    {
        public static readonly ReportProperty BottomLineProperty;
        public static readonly ReportProperty BottomLineColorProperty;
        public static readonly ReportProperty BottomLineThicknessProperty;
        public static readonly ReportProperty LevelProperty;
        public static readonly ReportProperty HeightProperty;
        public static readonly ReportProperty TypeProperty;
        public static readonly ReportProperty PageBreakAfterProperty;
        public static readonly ReportProperty PageBreakBeforeProperty;
        public static readonly ReportProperty PrintAtBottomOfPageProperty;
        public static readonly ReportProperty QueryProperty;
        public static readonly ReportProperty SuppressProperty;
        public static readonly ReportProperty TableProperty;
        public static readonly ReportProperty TopLineProperty;
        public static readonly ReportProperty TopLineColorProperty;
        public static readonly ReportProperty TopLineThicknessProperty;
        public static readonly ReportProperty SkipHeaderProperty;

        public const string DefaultQuery = "default";
        TableCell parentTableCell;

        static Section()
        {
            var t = typeof(Section);
            // Toggling the bottom line re-coerces Height, so the section grows to fit the line.
            BottomLineProperty = ReportProperty.Register("BottomLine", typeof(bool), t, Boxes.False, CoerceHeight);
            BottomLineColorProperty = ReportProperty.Register("BottomLineColor", typeof(Color), t, Color.Black);
            BottomLineThicknessProperty = ReportProperty.Register("BottomLineThickness", typeof(int), t, 30, CoerceHeight, null, null, PropertyOptions.None);
            LevelProperty = ReportProperty.Register("Level", typeof(int), t, 0);
            // Height is coerced to at least the space the lines and the table rows need.
            HeightProperty = ReportProperty.Register("Height", typeof(int), t, 300, null, CoerceHeight);
            TypeProperty = ReportProperty.Register("Type", typeof(SectionType), t, SectionType.Details);
            PageBreakAfterProperty = ReportProperty.Register("PageBreakAfter", typeof(bool), t, Boxes.False);
            PageBreakBeforeProperty = ReportProperty.Register("PageBreakBefore", typeof(bool), t, Boxes.False);
            PrintAtBottomOfPageProperty = ReportProperty.Register("PrintAtBottomOfPage", typeof(bool), t, Boxes.False);
            // Inherits lets a section without its own query use the one from its parent, falling
            // back to "default".
            QueryProperty = ReportProperty.Register("Query", typeof(string), t, DefaultQuery, PropertyOptions.Inherits);
            SuppressProperty = ReportProperty.Register("Suppress", typeof(bool), t, Boxes.False);
            // The table is a child element. Replacing it re-coerces Height to fit its rows.
            TableProperty = ReportProperty.Register("Table", typeof(Table), t, null, CoerceHeight, null, null, PropertyOptions.Child);
            TopLineProperty = ReportProperty.Register("TopLine", typeof(bool), t, Boxes.False, CoerceHeight);
            TopLineColorProperty = ReportProperty.Register("TopLineColor", typeof(Color), t, Color.Black);
            TopLineThicknessProperty = ReportProperty.Register("TopLineThickness", typeof(int), t, 30, CoerceHeight, null, null, PropertyOptions.None);
            SkipHeaderProperty = ReportProperty.Register("SkipHeader", typeof(bool), t, Boxes.False);
        }

        public Section()
        {
            Objects = new PartChildCollection<FloatingElement>(this);
        }

        /// <summary>
        /// Gets or sets whether to have a line at the bottom of the section.
        /// </summary>
        public bool BottomLine
        {
            get { return (bool)GetValue(BottomLineProperty); }
            set { SetValue(BottomLineProperty, Boxes.Box(value)); }
        }

        /// <summary>
        /// Gets or sets the color of the line at the bottom of the
        /// section.
        /// </summary>
        public Color BottomLineColor
        {
            get { return (Color)GetValue(BottomLineColorProperty); }
            set { SetValue(BottomLineColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the line at the bottom of the
        /// section.
        /// </summary>
        public int BottomLineThickness
        {
            get { return (int)GetValue(BottomLineThicknessProperty); }
            set { SetValue(BottomLineThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the level for a group.
        /// </summary>
        public int Level
        {
            get { return (int)GetValue(LevelProperty); }
            set { SetValue(LevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum height of the section.
        /// </summary>
        public int Height
        {
            get { return (int)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Gets a collection of objects that are placed on top
        /// of the section contents.
        /// </summary>
        public Collection<FloatingElement> Objects { get; private set; }

        /// <summary>
        /// Gets or sets the section type.
        /// </summary>
        public SectionType Type
        {
            get { return (SectionType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to have a page break after the section or not.
        /// </summary>
        public bool PageBreakAfter
        {
            get { return (bool)GetValue(PageBreakAfterProperty); }
            set { SetValue(PageBreakAfterProperty, Boxes.Box(value)); }
        }

        /// <summary>
        /// Gets or sets whether to have a page break before the section or not.
        /// </summary>
        public bool PageBreakBefore
        {
            get { return (bool)GetValue(PageBreakBeforeProperty); }
            set { SetValue(PageBreakBeforeProperty, Boxes.Box(value)); }
        }

        /// <summary>
        /// Gets or sets whether the section will be printed at the bottom of
        /// the page or not.
        /// </summary>
        public bool PrintAtBottomOfPage
        {
            get { return (bool)GetValue(PrintAtBottomOfPageProperty); }
            set { SetValue(PrintAtBottomOfPageProperty, Boxes.Box(value)); }
        }

        /// <summary>
        /// Gets or sets the name of the query that produced the
        /// group.
        /// </summary>
        public string Query
        {
            get { return (string)GetValue(QueryProperty); }
            set { SetValue(QueryProperty, value); }
        }

        public bool SkipHeader
        {
            get { return (bool)GetValue(SkipHeaderProperty); }
            set { SetValue(SkipHeaderProperty, value); }
        }

        /// <summary>
        /// Reads the inherited query of any element, not only of a section.
        /// </summary>
        public static string GetQuery(ReportElement element)
        {
            return (string)element.GetValue(QueryProperty);
        }

        /// <summary>
        /// Gets or sets whether the section is suppressed.
        /// </summary>
        public bool Suppress
        {
            get { return (bool)GetValue(SuppressProperty); }
            set { SetValue(SuppressProperty, Boxes.Box(value)); }
        }

        /// <summary>
        /// Gets or sets whether to have a line at the top of the section.
        /// </summary>
        public bool TopLine
        {
            get { return (bool)GetValue(TopLineProperty); }
            set { SetValue(TopLineProperty, Boxes.Box(value)); }
        }

        /// <summary>
        /// Gets or sets the table of the section.
        /// </summary>
        public Table Table
        {
            get { return (Table)GetValue(TableProperty); }
            set { SetValue(TableProperty, value); }
        }

        /// <summary>
        /// Gets or sets the table cell containing the section.
        /// </summary>
        /// <remarks>
        /// This is used only for child sections of table cells.
        /// </remarks>
        public TableCell ParentTableCell
        {
            get
            {
                return parentTableCell;
            }
            set
            {
                parentTableCell = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the line at the top of the
        /// section.
        /// </summary>
        public Color TopLineColor
        {
            get { return (Color)GetValue(TopLineColorProperty); }
            set { SetValue(TopLineColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the line at the top of the
        /// section.
        /// </summary>
        public int TopLineThickness
        {
            get { return (int)GetValue(TopLineThicknessProperty); }
            set { SetValue(TopLineThicknessProperty, value); }
        }

        public override ReportElement Clone()
        {
            var s = (Section)base.Clone();
            // The copy needs its own collection owned by the copy. Otherwise it would share
            // Objects with the source section.
            s.Objects = new PartChildCollection<FloatingElement>(s);
            s.Objects.CopyFrom(Objects);
            return s;
        }

        /// <summary>
        /// Change callback for the properties that affect height. Non-section senders are ignored.
        /// </summary>
        internal static void CoerceHeight(ReportElement sender)
        {
            var s = sender as Section;
            if (s != null)
                s.CoerceValue(HeightProperty);
        }

        /// <summary>
        /// Minimum height is the top line, plus the table top, plus all row heights, plus the
        /// bottom line. For example, 30 + 0 + 2 × 250 + 30 = 560, so a requested 300 becomes 560.
        /// The stored base value is kept.
        /// </summary>
        static object CoerceHeight(ReportElement d, object baseValue)
        {
            int height = (int)baseValue;

            Section s = (Section)d;

            int minimumHeight = 0;
            if (s.TopLine)
                minimumHeight += s.TopLineThickness;

            Table t = s.Table;
            if (t != null)
            {
                minimumHeight += t.Top;
                for (int i = 0; i < t.Rows.Count; i++)
                {
                    minimumHeight += t.Rows[i].Height;
                }
            }

            if (s.BottomLine)
                minimumHeight += s.BottomLineThickness;

            if (minimumHeight > height)
            {
                return minimumHeight;
            }

            return height;
        }

        public override string ToString()
        {
            var type = Type;

            if (type == SectionType.Group)
            {
                return string.Format("Level {0} Group ({1})", Level, Query);
            }
            else
            {
                return string.Format("{0} ({1})", Type, Query);
            }
        }
    }
}
