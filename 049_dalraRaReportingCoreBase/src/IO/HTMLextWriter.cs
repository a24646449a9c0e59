/*
 * Writes a report template as one XML document named report.xml in a target file container, and
 * copies the files that images and setters refer to into that same container. Write opens the
 * stream and the XmlWriter, then walks the template top down: root attributes, queries, defaults,
 * and each section in order, with every section writing its rules, table, cells, contents,
 * triggers and charts through the private methods below. Those methods share the writer field,
 * which is set only while Write runs, so they can only be called from inside it. Each method
 * writes all of its attributes before it starts any child element, because XmlWriter attaches an
 * attribute to whichever element is open at that moment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace dalraRa.ReportingCoreBase.IO
{
    /// <summary>
    /// Writes a report template as report.xml, the format that <see cref="HTMLextReader"/> reads;
    /// files of images are copied beside it.
    /// </summary>
    public class HTMLextWriter : HtmlExt
    {
        /// <summary>
        /// Receives report.xml and every file copied by CopyFile, so file references in the XML are
        /// bare names inside this container.
        /// </summary>
        private readonly FileContainer targetDirectory;
        /// <summary>
        /// Shared by every private method below; it is non-null only inside Write and is reset to
        /// null when Write ends.
        /// </summary>
        private XmlWriter writer;

        /// <summary>
        /// Nothing is written until Write is called.
        /// </summary>
        public HTMLextWriter(FileContainer targetDirectory)
        {
            this.targetDirectory = targetDirectory;
        }

        public void Write(ReportTemplate reportTemplate)
        {
            // UTF8Encoding(false) leaves out the byte order mark, and Indent puts each element on
            // a line of its own.
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            // The writer's using block sits inside the stream's, so the writer is disposed first
            // and flushes its buffered XML into the stream before the stream closes.
            using (Stream stream = targetDirectory.Create("report.xml"))
            using (writer = XmlWriter.Create(stream, settings))
            {
                // The document has a single "report" root element, and every element written below
                // is nested inside it.
                writer.WriteStartElement("report");
                // The root attributes must come before WriteQueries opens the first child element,
                // or they would be attached to that child.
                WriteRootAttributes(reportTemplate);
                WriteQueries(reportTemplate);
                WriteDefaults(reportTemplate);
                foreach (Section section in reportTemplate.Sections)
                {
                    WriteSection(section);
                }
                writer.WriteEndElement();
            }
            // Clearing the field keeps a later call from writing into a writer that has already
            // been disposed.
            writer = null;
        }

        private void WriteRootAttributes(ReportTemplate template)
        {
            writer.WriteAttributeString("version", template.Version.ToString());
            PageSetup pageSetup = template.PageSetup;
            // A4 and Letter are written by name; any other paper kind is written as width "x"
            // height, each passed through Twips.ToPtString.
            switch (pageSetup.Size)
            {
                case PaperKind.A4:
                    writer.WriteAttributeString("pagesize", "a4");
                    break;
                case PaperKind.Letter:
                    writer.WriteAttributeString("pagesize", "letter");
                    break;
                default:
                    writer.WriteAttributeString("pagesize", Twips.ToPtString(pageSetup.Width) + "x" + Twips.ToPtString(pageSetup.Height));
                    break;
            }
            if (pageSetup.Landscape)
                writer.WriteAttributeString("orientation", "landscape");
            // The four margins are always written, even when they are zero.
            writer.WriteAttributeString("left", Twips.ToPtString(pageSetup.Margin.Left));
            writer.WriteAttributeString("top", Twips.ToPtString(pageSetup.Margin.Top));
            writer.WriteAttributeString("right", Twips.ToPtString(pageSetup.Margin.Right));
            writer.WriteAttributeString("bottom", Twips.ToPtString(pageSetup.Margin.Bottom));
            if (!string.IsNullOrEmpty(template.MainTable))
                writer.WriteAttributeString("mainTable", template.MainTable);
            if (template.Compatibility != CompatibilityFlags.None)
                writer.WriteAttributeString("compatibility", "0x" + ((int)template.Compatibility).ToString("X", CultureInfo.InvariantCulture));
        }

        private void WriteQueries(ReportTemplate template)
        {
            // A template without queries writes no empty "queries" element.
            if (template.Queries.Count == 0)
                return;
            writer.WriteStartElement("queries");
            foreach (ReportDataQuery query in template.Queries)
            {
                writer.WriteStartElement("query");
                writer.WriteAttributeString("name", query.Name);
                if (query.Table != null)
                    writer.WriteAttributeString("table", query.Table);
                if (query.GroupBy.Count > 0)
                    writer.WriteAttributeString("groupBy", string.Join(",", query.GroupBy));
                // A MaxRowCount of zero or less writes no attribute.
                if (query.MaxRowCount > 0)
                    writer.WriteAttributeString("max", query.MaxRowCount.ToString(CultureInfo.InvariantCulture));
                if (query.Sortings.Count > 0)
                {
                    writer.WriteStartElement("sort");
                    foreach (Sorting sorting in query.Sortings)
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("name", sorting.Field.ToString());
                        // Any order other than Descending is written as "ascending".
                        writer.WriteAttributeString("order", sorting.Order == SortOrder.Descending ? "descending" : "ascending");
                        if (sorting.DataType != null)
                            writer.WriteAttributeString("data-type", sorting.DataType);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                // Each join becomes its own "join" element after the "sort" element; empty key and
                // to lists are left out.
                foreach (DataJoin join in query.Joins)
                {
                    writer.WriteStartElement("join");
                    writer.WriteAttributeString("table", join.Table);
                    if (join.Key.Count > 0)
                        writer.WriteAttributeString("key", string.Join(",", join.Key));
                    if (join.To.Count > 0)
                        writer.WriteAttributeString("to", string.Join(",", join.To));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void WriteDefaults(ReportTemplate template)
        {
            writer.WriteStartElement("def");
            // The template's alignment value is written as its string form in lower case, and this
            // attribute is always written.
            writer.WriteAttributeString("align", template.GetValue(TableCell.AlignProperty).ToString().ToLowerInvariant());
            // The invariant culture keeps the decimal point as "." whatever the culture of the
            // current thread.
            writer.WriteAttributeString("lineSpacing", template.LineSpacing.ToString(CultureInfo.InvariantCulture));
            // Only a style that has at least one setter is written (see WriteStyle).
            WriteStyle(StyledElement.GetStyle(template));
            writer.WriteEndElement();
        }

        private void WriteStyle(Style style)
        {
            // Both a null style and a style with no setters write nothing.
            if (style != null && style.Setters.Any())
                writer.WriteAttributeString("style", style.ToString());
        }

        private void WriteSection(Section section)
        {
            writer.WriteStartElement("section");
            // Details and Group have second names, so they are written by the names the reader knows.
            writer.WriteAttributeString("type", section.Type == SectionType.Details ? "Details"
                : section.Type == SectionType.Group ? "Group" : section.Type.ToString());
            // Level 0 is the default and is left out.
            if (section.Level != 0)
                writer.WriteAttributeString("level", section.Level.ToString(CultureInfo.InvariantCulture));
            // The query is written only when the section sets it itself; a query that comes from
            // elsewhere is not written.
            if (section.GetLocalValue(Section.QueryProperty) != ReportProperty.UnsetValue)
                writer.WriteAttributeString("query", section.Query);
            if (section.SkipHeader)
                writer.WriteAttributeString("skipHeader", "true");

            // Children are written in page order: break before, top rule, table, floating objects,
            // bottom rule, break after.
            if (section.PageBreakBefore)
                writer.WriteElementString("pageBreak", "");
            if (section.TopLine)
                WriteHr(section.TopLineColor, section.TopLineThickness);
            if (section.Table != null)
                WriteTable(section.Table, section.Suppress);
            foreach (FloatingElement element in section.Objects)
            {
                WriteContent(element);
            }
            if (section.BottomLine)
                WriteHr(section.BottomLineColor, section.BottomLineThickness);
            if (section.PageBreakAfter)
                writer.WriteElementString("pageBreak", "");
            writer.WriteEndElement();
        }

        private void WriteHr(Color color, int thickness)
        {
            writer.WriteStartElement("hr");
            // The rule's color goes out as a CSS background-color, and its thickness as the height
            // attribute.
            writer.WriteAttributeString("style", "background-color:" + Style.ColorToString(color));
            writer.WriteAttributeString("height", Twips.ToPtString(thickness));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Section tables and subtables both come through here; subtable is passed only from
        /// WriteContent and adds the "source" attribute.
        /// </summary>
        private void WriteTable(Table table, bool suppress, SubtableObject subtable = null)
        {
            writer.WriteStartElement("table");
            WriteStyle(StyledElement.GetStyle(table));
            // The total width is the sum of the column widths: columns of 1440 and 2880 give 4320,
            // which is then passed through Twips.ToPtString.
            int width = table.Columns.Sum(c => c.Width);
            writer.WriteAttributeString("width", Twips.ToPtString(width));
            // The column widths are separated by semicolons in column order, e.g. "a;b" for two
            // columns.
            writer.WriteAttributeString("widths", string.Join(";", table.Columns.Select(c => Twips.ToPtString(c.Width))));
            // Only MultiRing tables carry the fixed and dynamic column counts.
            if (table.Type == TableType.MultiRing)
            {
                writer.WriteAttributeString("fixedColumns", table.FixedColumnCount.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("dynamicColumns", table.DynamicColumnCount.ToString(CultureInfo.InvariantCulture));
            }
            if (table.AutoSizeRows)
                writer.WriteAttributeString("autoSizeRows", "true");
            if (!string.IsNullOrEmpty(table.AlternatingStyle))
                writer.WriteAttributeString("alternatingStyle", table.AlternatingStyle);
            // Left and Top are written only when positive, and Top goes out under the name
            // spaceBefore.
            if (table.Left > 0)
                writer.WriteAttributeString("left", Twips.ToPtString(table.Left));
            if (table.Top > 0)
                writer.WriteAttributeString("spaceBefore", Twips.ToPtString(table.Top));
            if (table.Orientation != Orientation.Horizontal)
                writer.WriteAttributeString("orientation", table.Orientation.ToString());
            // For section tables this flag comes from the section's Suppress setting; subtables
            // always pass false.
            if (suppress)
                writer.WriteAttributeString("suppress", "true");
            if (subtable != null && subtable.DataTable != null)
                writer.WriteAttributeString("source", subtable.DataTable);

            for (int rowIndex = 0; rowIndex < table.RowCount; rowIndex++)
            {
                TableRow row = table.Rows[rowIndex];
                writer.WriteStartElement("tr");
                writer.WriteAttributeString("height", Twips.ToPtString(row.Height));
                if (row.IsSuppressed)
                    writer.WriteAttributeString("suppress", "true");
                for (int columnIndex = 0; columnIndex < table.ColumnCount; columnIndex++)
                {
                    // Cells covered by a merged cell are skipped, because the primary cell's
                    // colspan and rowspan already cover them: a primary cell at (0,0) with
                    // ColumnSpan 2 gives one td with colspan="2", and cell (1,0) writes nothing.
                    if (table.GetMergeState(columnIndex, rowIndex) == MergeState.Dependent)
                        continue;
                    WriteCell(table[columnIndex, rowIndex]);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void WriteCell(TableCell cell)
        {
            writer.WriteStartElement("td");
            // Only the cell's own style is written, never a style it would inherit.
            WriteStyle(cell.LocalStyle);
            // Spans of 1 are the default and are left out.
            if (cell.ColumnSpan > 1)
                writer.WriteAttributeString("colspan", cell.ColumnSpan.ToString(CultureInfo.InvariantCulture));
            if (cell.RowSpan > 1)
                writer.WriteAttributeString("rowspan", cell.RowSpan.ToString(CultureInfo.InvariantCulture));
            // Align and VAlign are written only when the cell sets them itself, so inherited
            // alignment stays implicit.
            if (cell.GetLocalValue(TableCell.AlignProperty) != ReportProperty.UnsetValue)
                writer.WriteAttributeString("align", cell.Align.ToString().ToLowerInvariant());
            if (cell.GetLocalValue(TableCell.VAlignProperty) != ReportProperty.UnsetValue)
                writer.WriteAttributeString("valign", cell.VAlign.ToString().ToLowerInvariant());
            if (cell.Indent != 0)
                writer.WriteAttributeString("pad", Twips.ToPtString(cell.Indent));
            WriteOptional("name", cell.Name);
            WriteOptional("rowHeader", cell.RowHeader);
            WriteOptional("columnHeader", cell.ColumnHeader);
            // The override style is read from the cell's own value only.
            WriteOptional("overrideStyle", cell.GetLocalValue(StyledElement.OverrideStyleProperty) as string);
            if (cell.AutoSuppress)
                writer.WriteAttributeString("suppress", "true");
            // The trigger and bindings are child elements, so every td attribute has to be written
            // before this call.
            WriteTriggerAndBindings(cell);
            // Content is written after the trigger, as the last child of the td.
            if (cell.Content != null)
                WriteContent(cell.Content);
            writer.WriteEndElement();
        }

        private void WriteOptional(string name, string value)
        {
            // Both null and empty values write no attribute.
            if (!string.IsNullOrEmpty(value))
                writer.WriteAttributeString(name, value);
        }

        private void WriteTriggerAndBindings(ReportElement element)
        {
            Trigger trigger = element.Trigger;
            if (trigger != null)
            {
                writer.WriteStartElement("trigger");
                // Script is chosen only when the trigger's exact type is ScriptTrigger; any
                // trigger that is a TwoFieldsTrigger is TwoFields, and every other trigger is
                // OneField.
                writer.WriteAttributeString("type", trigger.GetType() == typeof(ScriptTrigger) ? TriggerType.Script.ToString()
                    : trigger is TwoFieldsTrigger ? TriggerType.TwoFields.ToString() : TriggerType.OneField.ToString());
                // The trigger writes its own part into the open "trigger" element, after the type
                // attribute and before the cases.
                trigger.WriteXml(writer);
                // Each case becomes a "case" element that holds its key and its setters.
                foreach (TriggerCase triggerCase in trigger.Switch)
                {
                    writer.WriteStartElement("case");
                    writer.WriteAttributeString("key", triggerCase.Key);
                    WriteSetters(triggerCase.Setters);
                    writer.WriteEndElement();
                }
                // The default branch is written only when it has at least one setter.
                if (trigger.Switch.Default.Setters.Count > 0)
                {
                    writer.WriteStartElement("default");
                    WriteSetters(trigger.Switch.Default.Setters);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            // Only VariableBinding entries are written; bindings of any other kind are left out of
            // the XML.
            foreach (VariableBinding binding in element.Bindings.OfType<VariableBinding>())
            {
                writer.WriteStartElement("binding");
                writer.WriteAttributeString("property", binding.Property.Name);
                writer.WriteAttributeString("variable", binding.Variable);
                writer.WriteEndElement();
            }
        }

        private void WriteSetters(SetterCollection setters)
        {
            foreach (Setter setter in setters)
            {
                writer.WriteStartElement("set");
                writer.WriteAttributeString("property", setter.Property.Name);
                // The value is turned into text by FormatValue, which can also copy a file into
                // the target container.
                writer.WriteAttributeString("value", FormatValue(setter.Value));
                writer.WriteEndElement();
            }
        }

        private string FormatValue(object value)
        {
            // Colors go through Style.ColorToString, the same form used for rules and chart
            // colors.
            if (value is Color color)
                return Style.ColorToString(color);
            // A file value is copied into the target container, and only its name is stored in the
            // XML.
            if (value is FileSource source)
                return CopyFile(source);
            // The invariant culture keeps numbers culture-neutral, and a null result gives an
            // empty string.
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>
        /// Copies a file into the target directory, unless it is there already, and gives its name.
        /// </summary>
        private string CopyFile(FileSource source)
        {
            // The copy is skipped when the file already lives in the target container, whether it
            // is the same instance or an equal one.
            if (!ReferenceEquals(source.Directory, targetDirectory) && !targetDirectory.Equals(source.Directory))
                targetDirectory.WriteAllBytes(source.FileName, source.ReadAllBytes());
            return source.FileName;
        }

        private void WriteContent(Content content)
        {
            // A pattern switch takes the first case that matches, so a type that derives from one
            // listed later must stay ahead of it.
            switch (content)
            {
                case TextObject text:
                    WriteInlines(text.Inlines);
                    break;
                case SpecialFieldObject special:
                    writer.WriteStartElement("d");
                    // A special field is written as the same "d" element a field uses, with its
                    // Field in the f attribute.
                    writer.WriteAttributeString("f", special.Field.ToString());
                    writer.WriteEndElement();
                    break;
                case FieldObject field:
                    WriteField(field);
                    break;
                case CurrentDateObject date:
                    writer.WriteStartElement("currDate");
                    if (!string.IsNullOrEmpty(date.Format))
                        writer.WriteAttributeString("m", "d-" + date.Format);
                    writer.WriteEndElement();
                    break;
                case PageNumber _:
                    writer.WriteElementString("currPage", "");
                    break;
                case ReportSubtitle2 _:
                    writer.WriteElementString("reportTitle2", "");
                    break;
                case ReportSubtitle _:
                    writer.WriteElementString("reportTitle", "");
                    break;
                case ReportTitle _:
                    writer.WriteElementString("reportName", "");
                    break;
                case ReportVariableReference variable:
                    // A variable reference is written as a "text" element that carries the
                    // variable name.
                    writer.WriteStartElement("text");
                    writer.WriteAttributeString("name", variable.VariableName);
                    writer.WriteEndElement();
                    break;
                case GroupCount _:
                    writer.WriteElementString("groupCount", "");
                    break;
                case SubtableObject subtable:
                    // A subtable with no table writes nothing; otherwise its table is nested here,
                    // inside the enclosing element.
                    if (subtable.Subtable != null)
                        WriteTable(subtable.Subtable, false, subtable);
                    break;
                case ChartObject chart:
                    WriteChart(chart);
                    break;
                case SwfObject swf:
                    // WriteExternalObject leaves the "swf" element open, so the variables and
                    // fields are written as its children and the element is closed afterwards.
                    WriteExternalObject("swf", swf);
                    foreach (string variable in swf.Variables)
                    {
                        writer.WriteStartElement("text");
                        writer.WriteAttributeString("name", variable);
                        writer.WriteEndElement();
                    }
                    foreach (FieldReference field in swf.Fields)
                    {
                        writer.WriteStartElement("d");
                        writer.WriteAttributeString("f", field.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    break;
                case MapImageObject map:
                    // Map and image elements have no children of their own, so they are closed
                    // right after their attributes.
                    WriteExternalObject("mapImage", map);
                    writer.WriteEndElement();
                    break;
                case ImageObject image:
                    WriteExternalObject("img", image);
                    writer.WriteEndElement();
                    break;
            }
        }

        /// <summary>
        /// Starts the element of an external object and writes its attributes, trigger and
        /// bindings; the caller ends it.
        /// </summary>
        private void WriteExternalObject(string name, ExternalObject obj)
        {
            writer.WriteStartElement(name);
            // The src attribute holds the file name inside the target container, after the file
            // has been copied there.
            if (obj.Source != null)
                writer.WriteAttributeString("src", CopyFile(obj.Source));
            // The position and size are always written, even when they are zero.
            writer.WriteAttributeString("top", Twips.ToPtString(obj.Top));
            writer.WriteAttributeString("left", Twips.ToPtString(obj.Left));
            writer.WriteAttributeString("width", Twips.ToPtString(obj.Width));
            writer.WriteAttributeString("height", Twips.ToPtString(obj.Height));
            if (obj is MapImageObject map && map.DataTable != null)
                writer.WriteAttributeString("source", map.DataTable);
            // The trigger and bindings open child elements, so this call must stay after the last
            // attribute.
            WriteTriggerAndBindings(obj);
        }

        private void WriteField(FieldObject field)
        {
            writer.WriteStartElement("d");
            writer.WriteAttributeString("f", field.Field.ToString());
            WriteOptional("m", field.Format);
            // Only a summary type the field sets itself is written: Sum gives "sum", Last gives
            // "last", and StartValue or an unset value writes nothing.
            switch (field.GetLocalValue(FieldObject.SummaryTypeProperty))
            {
                case SummaryType.Sum:
                    writer.WriteAttributeString("summary", "sum");
                    break;
                case SummaryType.Last:
                    writer.WriteAttributeString("summary", "last");
                    break;
            }
            WriteOptional("lessThanZero", field.LessThanZeroString);
            WriteOptional("equalToZero", field.EqualToZeroString);
            // Offsets and scales of zero are left out.
            if (field.OffsetX != 0)
                writer.WriteAttributeString("offsetX", Twips.ToPtString(field.OffsetX));
            if (field.OffsetY != 0)
                writer.WriteAttributeString("offsetY", Twips.ToPtString(field.OffsetY));
            if (field.ScaleX != 0)
                writer.WriteAttributeString("scaleX", Twips.ToPtString(field.ScaleX));
            if (field.ScaleY != 0)
                writer.WriteAttributeString("scaleY", Twips.ToPtString(field.ScaleY));
            WriteTriggerAndBindings(field);
            // The script is the last child, written after the trigger and the bindings.
            if (field.Script != null)
                writer.WriteElementString("script", field.Script);
            writer.WriteEndElement();
        }

        private void WriteInlines(IEnumerable<TextInline> inlines)
        {
            foreach (TextInline inline in inlines)
            {
                // open counts the b, i and u wrappers started for this inline, so exactly that
                // many are closed afterwards: a bold italic run gives open = 2 and the XML
                // <b><i>text</i></b>.
                int open = 0;
                if (inline.IsBold) { writer.WriteStartElement("b"); open++; }
                if (inline.IsItalic) { writer.WriteStartElement("i"); open++; }
                if (inline.IsUnderlined) { writer.WriteStartElement("u"); open++; }
                switch (inline)
                {
                    case TextRun run:
                        writer.WriteString(run.Text);
                        break;
                    case NumericRun number:
                        // The invariant culture keeps the decimal point as "." whatever the
                        // current culture.
                        writer.WriteString(Convert.ToString(number.Value, CultureInfo.InvariantCulture));
                        break;
                    case Br _:
                        writer.WriteElementString("br", "");
                        break;
                    case InlineContainer container:
                        // An inline container hands its content to WriteContent, so fields, images
                        // and even tables can sit inside text.
                        if (container.Content != null)
                            WriteContent(container.Content);
                        break;
                    case HyperlinkObject hyperlink:
                        writer.WriteStartElement("a");
                        // At most one URL attribute is written, chosen in the order field,
                        // variable, literal URL; a variable named Total gives
                        // "reportVariable:Total".
                        if (hyperlink.UrlSource == HyperlinkUrlSource.Field)
                            writer.WriteAttributeString("hreff", hyperlink.UrlField.ToString());
                        else if (hyperlink.UrlSource == HyperlinkUrlSource.Variable)
                            writer.WriteAttributeString("href", "reportVariable:" + hyperlink.UrlVariable);
                        else if (hyperlink.Url != null)
                            writer.WriteAttributeString("href", hyperlink.Url);
                        // The link's own inlines are written recursively inside the "a" element,
                        // with their own formatting wrappers.
                        WriteInlines(hyperlink.Inlines);
                        writer.WriteEndElement();
                        break;
                }
                // The formatting wrappers are closed in reverse order of opening, after the
                // inline's content.
                for (; open > 0; open--)
                    writer.WriteEndElement();
            }
        }

        private void WriteChart(ChartObject chart)
        {
            writer.WriteStartElement("chart");
            writer.WriteAttributeString("type", chart.Type.ToString());
            WriteOptional("name", chart.Name);
            // Chart width and height are written as plain invariant numbers, without
            // Twips.ToPtString.
            writer.WriteAttributeString("width", chart.Width.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("height", chart.Height.ToString(CultureInfo.InvariantCulture));
            if (chart.BackColor != null)
                writer.WriteAttributeString("backColor", Style.ColorToString(chart.BackColor.Value));
            // These flags are always written, as true or false.
            writer.WriteAttributeString("barBorders", chart.BarBorders ? "true" : "false");
            writer.WriteAttributeString("isStacked", chart.IsStacked ? "true" : "false");
            WriteOptional("CustomPercentFormat", chart.CustomPercentFormat);
            WriteOptional("CustomValueFormat", chart.CustomValueFormat);
            // The label parts go out by their flags name: Name together with Value gives "Name,
            // Value".
            writer.WriteAttributeString("dataLabels", chart.DataLabels.ToString());
            WriteStyleAttribute("dataLabelsStyle", chart.DataLabelsStyle.LocalStyle);
            if (chart.Origin != 0)
                writer.WriteAttributeString("origin", chart.Origin.ToString(CultureInfo.InvariantCulture));
            if (chart.ReverseOrder)
                writer.WriteAttributeString("ReverseOrder", "true");
            // A transposed chart is written as seriesIn="fields"; an untransposed chart writes no
            // attribute.
            if (chart.Transpose)
                writer.WriteAttributeString("seriesIn", "fields");
            if (chart.View3D)
                writer.WriteAttributeString("view3D", "true");
            // The back image is written as base64 text in a child element, so it has to follow
            // every chart attribute.
            if (chart.BackImage != null)
                writer.WriteElementString("BackImage", Convert.ToBase64String(chart.BackImage));
            // The title, legend, axes and series follow as child elements, in that order.
            WriteChartTitle("chartTitle", chart.ChartTitle);
            writer.WriteStartElement("legend");
            WriteStyle(chart.Legend.LocalStyle);
            writer.WriteAttributeString("hasBorder", chart.Legend.HasBorder ? "true" : "false");
            writer.WriteAttributeString("labelParts", chart.Legend.LabelParts.ToString());
            writer.WriteAttributeString("placement", chart.Legend.LegendPlacement.ToString());
            writer.WriteAttributeString("placementOffset", chart.Legend.PlacementOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            WriteChartAxis("xAxis", chart.XAxis);
            WriteChartAxis("yAxis", chart.YAxis);
            // Each series holds its points; a point's field becomes a "d" child only when the
            // field is not empty.
            writer.WriteStartElement("series");
            foreach (ChartSeries series in chart.Series)
            {
                writer.WriteStartElement("s");
                WriteChartPointAttributes(series);
                foreach (ChartPoint point in series.Points)
                {
                    writer.WriteStartElement("p");
                    WriteChartPointAttributes(point);
                    if (!point.Field.IsEmpty)
                    {
                        writer.WriteStartElement("d");
                        writer.WriteAttributeString("f", point.Field.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            // The first call closes "series" and the second closes "chart".
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Works like WriteStyle but takes the attribute name from the caller, so the chart can
        /// write more than one style.
        /// </summary>
        private void WriteStyleAttribute(string name, Style style)
        {
            if (style != null && style.Setters.Any())
                writer.WriteAttributeString(name, style.ToString());
        }

        private void WriteChartTitle(string name, Title title)
        {
            writer.WriteStartElement(name);
            WriteStyle(title.LocalStyle);
            WriteOptional("text", title.Text);
            // A caption variable is written by its variable name only.
            if (title.CaptionVariable != null)
                writer.WriteAttributeString("captionVariable", title.CaptionVariable.VariableName);
            writer.WriteAttributeString("align", title.Align.ToString());
            writer.WriteEndElement();
        }

        private void WriteChartAxis(string name, ChartAxis axis)
        {
            writer.WriteStartElement(name);
            WriteStyle(axis.LocalStyle);
            writer.WriteAttributeString("labelsAngle", axis.LabelsAngle.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("placement", axis.Placement.ToString());
            // Ticks are written only when they are off; gridlines and gridlinesCentered are always
            // written.
            if (!axis.Ticks)
                writer.WriteAttributeString("ticks", "false");
            writer.WriteAttributeString("gridlines", axis.Gridlines ? "true" : "false");
            if (axis.GridlinesColor != null)
                writer.WriteAttributeString("gridlinescolor", Style.ColorToString(axis.GridlinesColor.Value));
            if (axis.LineColor != null)
                writer.WriteAttributeString("linecolor", Style.ColorToString(axis.LineColor.Value));
            writer.WriteAttributeString("gridlinesCentered", axis.GridlinesCentered ? "true" : "false");
            WriteChartTitle("title", axis.Title);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Used for series and points alike, so both write the same attribute set; thickness is
        /// always written, even when it is zero.
        /// </summary>
        private void WriteChartPointAttributes(ChartPointBase point)
        {
            WriteOptional("Text", point.Text);
            if (point.Color != null)
                writer.WriteAttributeString("color", Style.ColorToString(point.Color.Value));
            if (!point.ColorSourceField.IsEmpty)
                writer.WriteAttributeString("colorSourceField", point.ColorSourceField.ToString());
            if (!point.CaptionField.IsEmpty)
                writer.WriteAttributeString("CaptionField", point.CaptionField.ToString());
            if (point.CaptionVariable != null)
                writer.WriteAttributeString("captionVariable", point.CaptionVariable.VariableName);
            writer.WriteAttributeString("thickness", point.Thickness.ToString(CultureInfo.InvariantCulture));
        }
    }
}
