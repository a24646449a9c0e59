using dalraRa.ReportingCoreBase.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents a report template.
    /// </summary>
    public class ReportTemplate : ReportElement, IEnumerable<TableCell>
    {
        public const string FileName = "report.xml";
        public const string DataFileName = "data.xml";

        private static readonly ReportProperty CompatibilityProperty;
        public static readonly ReportProperty LineSpacingProperty;
        public static readonly ReportProperty PageSetupProperty;
        private static readonly ReportProperty SectionsProperty;
        private static readonly ReportProperty WidthProperty;
        public static readonly ReportProperty VersionProperty;
        public static readonly ReportProperty ViewStyleProperty;

        static ReportTemplate()
        {
            var t = typeof(ReportTemplate);
            CompatibilityProperty = ReportProperty.Register("Compatibility", typeof(CompatibilityFlags), t, CompatibilityFlags.None);
            // Inherits lets child elements take the line spacing from the template unless they set
            // their own.
            LineSpacingProperty = ReportProperty.Register("LineSpacing", typeof(float), t, 1f, PropertyOptions.Inherits);
            // Any change to PageSetup recomputes the printable Width through setWidth.
            PageSetupProperty = ReportProperty.Register("PageSetup", typeof(PageSetup), t, PageSetup.Default, new PropertyChangedCallback(setWidth));
            // NeverCopy keeps Clone from sharing the collection. Initialize gives the copy its own
            // collection instead.
            SectionsProperty = ReportProperty.Register("Sections", typeof(ChildCollection<Section>), t, null, PropertyOptions.IsPermanent | PropertyOptions.NeverCopy);
            VersionProperty = ReportProperty.Register("Version", typeof(Version), t, new Version(9, 3, 1));
            ViewStyleProperty = ReportProperty.Register("ViewStyle", typeof(string), t, null, PropertyOptions.NeverCopy);
            WidthProperty = ReportProperty.Register("Width", typeof(int), t, 0);
        }

        public ReportTemplate()
        {
            Initialize();
        }

        void Initialize()
        {
            // The template registers itself as its own owning report before any sections are
            // created.
            SetValue(ReportTemplateProperty, this);
            SetValue(SectionsProperty, new ChildCollection<Section>(this));
            // Width is not recomputed when the default PageSetup is in place, because the changed
            // callback does not fire for it. This call sets Width up front.
            setWidth(this);

            Queries = new ObservableCollection<ReportDataQuery>();
        }

        static void setWidth(ReportElement sender)
        {
            ReportTemplate report = (ReportTemplate)sender;
            var setup = report.PageSetup;
            var margin = setup.Margin;

            // Width is the page width minus the left and right margins. For A4 portrait with the
            // default margins: 11905 - 566 - 566 = 10773.
            report.SetValue(WidthProperty, setup.Width - margin.Left - margin.Right);
        }


        /// <summary>
        /// Gets or sets the compatibility flags for the report.
        /// </summary>
        public CompatibilityFlags Compatibility
        {
            get { return (CompatibilityFlags)GetValue(CompatibilityProperty); }
            set { SetValue(CompatibilityProperty, value); }
        }

        /// <summary>
        /// Gets a collection of queries that are used in the report.
        /// </summary>
        public Collection<ReportDataQuery> Queries { get; private set; }

        /// <summary>
        /// Gets or sets the default line spacing of the report.
        /// </summary>
        public float LineSpacing
        {
            get { return (float)GetValue(LineSpacingProperty); }
            set { SetValue(LineSpacingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the main table.
        /// </summary>        
        public string MainTable
        {
            // The main table is stored in the data table property shared with field objects, so
            // child elements can read the same property.
            get { return (string)GetValue(FieldObject.DataTableProperty); }
            set { SetValue(FieldObject.DataTableProperty, value); }
        }

        /// <summary>
        /// Gets the sections of the report.
        /// </summary>
        public ChildCollection<Section> Sections
        {
            get { return (ChildCollection<Section>)GetValue(SectionsProperty); }
        }

        /// <summary>
        /// Gets the version of BA reporting core where the template
        /// comes from.
        /// </summary>
        /// <remarks>
        ///	For template version 1.0, the value is null.
        /// For template version 2.0, the value is 3.2.0.
        /// For template version 3.0, the value is 3.3.0.
        /// For template version 3.1, the value is 3.7.0.
        /// For template version 3.2, the value is 9.3.1.
        /// </remarks>
        public Version Version
        {
            get { return (Version)GetValue(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        /// <summary>
        /// Gets the width of the report.
        /// </summary>
        public int Width
        {
            get { return (int)GetValue(WidthProperty); }
        }

        /// <summary>
        /// Gets or sets the page setup of the report.
        /// </summary>
        public PageSetup PageSetup
        {
            get { return (PageSetup)GetValue(PageSetupProperty); }
            set { SetValue(PageSetupProperty, value); }
        }

        /// <summary>
        /// Makes a deep copy of the report template.
        /// </summary>
        /// <returns>A copy of the report template.</returns>
        public override ReportElement Clone()
        {
            var r = (ReportTemplate)base.Clone();
            // Initialize gives the copy fresh Sections and Queries collections, so the copy does
            // not alias the source's collections. It also points the copy's report property at the
            // copy.
            r.Initialize();
            // ViewStyle is NeverCopy, so base.Clone leaves it out and it is copied here by hand.
            r.ViewStyle = ViewStyle;

            r.Sections.CopyFrom(Sections);

            r.Queries.CopyFrom(Queries);
            return r;
        }

        /// <summary>
        /// Finds the table cell with the given name.
        /// </summary>
        /// <param name="name">The cell's name.</param>
        /// <returns>A table cell or null.</returns>
        public TableCell FindCell(string name)
        {
            // Null or empty names never match, even when a cell has an empty name.
            if (string.IsNullOrEmpty(name))
                return null;

            // Searches the top-level table cells of each section in order and returns the first
            // match.
            foreach (TableCell cell in this)
                if (cell.Name == name)
                    return cell;
            return null;
        }

        /// <summary>
        /// Loads the report from a specified directory.
        /// </summary>
        /// <param name="sourceDirectory">The directory where the report is stored.</param>
        /// <exception cref="IOException"/>
        public void Load(string sourceDirectory)
        {
            Load(new FileBasedFileContainer(sourceDirectory));
        }

        /// <summary>
        /// Loads the report from a specified directory.
        /// </summary>
        /// <param name="sourceDirectory">The directory where the report is stored.</param>
        /// <exception cref="IOException"/>
        public virtual void Load(FileContainer sourceDirectory)
        {
            HTMLextReader r = new HTMLextReader(sourceDirectory);
            r.Load(this);
        }


        /// <summary>
        /// Saves the report to a specified directory.
        /// </summary>
        /// <param name="targetDirectory">The directory where to store the report.</param>
        /// <exception cref="IOException"/>
        public void Save(string targetDirectory)
        {
            Save(new FileBasedFileContainer(targetDirectory));
        }

        /// <summary>
        /// Saves the report to a specified directory.
        /// </summary>
        /// <param name="targetDirectory">The directory where to store the report.</param>
        /// <exception cref="IOException"/>
        public virtual void Save(FileContainer targetDirectory)
        {
            HTMLextWriter w = new HTMLextWriter(targetDirectory);
            w.Write(this);
        }

        /// <summary>
        /// Gets the name of the style collection of
        /// the report.
        /// </summary>
        public string ViewStyle
        {
            get { return (string)GetValue(ViewStyleProperty); }
            set { SetValue(ViewStyleProperty, value); }
        }

        public Style GetStyle(string overrideStyle)
        {
            var v = ViewStyle;
            // A template without a view style has no styles at all.
            if (string.IsNullOrEmpty(v))
                return null;
            return ReportStyles.GlobalStyles[v, overrideStyle];
        }

        public IEnumerator<TableCell> GetEnumerator()
        {
            foreach (Section section in Sections)
            {
                // Sections without a table contribute no cells.
                if (section.Table != null)
                {
                    foreach (TableCell cell in section.Table)
                    {
                        yield return cell;
                    }
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
