/*
 * Turns report templates and their data into output files, and stitches several templates into one
 * continuous document. CreateReport picks a layout writer for each output, builds one Renderer per
 * template, and runs every renderer twice: a measure pass that only counts pages, then a render
 * pass that writes them. The page counts from the measure pass supply the table-of-contents page
 * numbers and the total page count. Within each pass, UnwindTree flattens the section tree and the
 * data tree into chunks, RenderAndWrite spreads each chunk over pages, and the pageHeader stack
 * holds whatever is repeated at the top of each new page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    public class Renderer
    {
        ReportDataSource data;
        DynamicContentResolver resolver;
        SectionTree rootSectionTree;
        /// <summary>
        /// Works as a stack of header arrays. Index 0 holds the template's page header sections;
        /// UnwindGroup pushes group labels above it and pops them again, so a label repeats on
        /// pages started while its section list is being written.
        /// </summary>
        List<Section[]> pageHeader;
        Section[] pageFooter;
        DataTree rootDataTree;
        /// <summary>
        /// One array shared by every renderer of a single CreateReport call, so all templates write
        /// into the same outputs.
        /// </summary>
        LayoutWriter[] writers;
        /// <summary>
        /// Height left on the current page. RenderAndWrite resets it when a page starts, and Write
        /// lowers it by each written section's counted height.
        /// </summary>
        int freeSpaceOnPage;
        CompatibilityFlags compatibility;

        /// <summary>
        /// Format names are matched against output.Format after lowercasing. "xml", "s.xml" and
        /// "s.xlsx" go to CreateNonLayoutReport rather than to a layout writer.
        /// </summary>
        public const string PdfFormat = "pdf";
        public const string ExcelFormat = "xlsx";
        public const string ExcelFormat2 = "excel";
        public const string HtmlFormat = "html";
        public const string ZipFormat = "zip";
        public const string CsvFormat = "csv";
        public const string XmlFormat = "xml";
        public const string SimplifiedXmlFormat = "s.xml";
        public const string StrippedExcelFormat = "s.xlsx";
        public const string ConsoleFormat = "console";
        public const string PagxFormat = "pagx";

        /// <summary>
        /// Static, so one value is shared by every renderer in the process.
        /// CommonFuncs.SetCurrentDate sets it.
        /// </summary>
        public static DateTime? CurrentDate { get; set; }

        /// <summary>
        /// Only the template and its compatibility flags are stored here. CreateReport and
        /// BuildSectionTree must fill in data, resolver, writers and both trees before any pass
        /// runs.
        /// </summary>
        public Renderer(ReportTemplate reportTemplate)
        {
            ReportTemplate = reportTemplate;
            this.compatibility = reportTemplate.Compatibility;
        }

        public static void Init()
        {
            BeagleExporter.InitLib();

        }

        public static void Terminate()
        {
            BeagleExporter.TerminateLib();
        }


        /// <summary>
        /// Writes every template, in order, into every layout output as a single document. A
        /// non-layout output is allowed only when exactly one template is given.
        /// </summary>
        public static void CreateReport(ReportTemplateInfo[] templates, IReportOutput[] outputs, IBAReportingCancelTrackerManaged cancelTracker = null)
        {

            if (templates == null || templates.Length == 0)
                throw new ArgumentOutOfRangeException("templates");
            if (outputs == null || outputs.Length == 0)
                throw new ArgumentOutOfRangeException("ouputs");

            List<LayoutWriter> layoutWriters = new List<LayoutWriter>(outputs.Length);
            try
            {
            foreach (IReportOutput output in outputs)
            {
                LayoutWriter writer;

                // The lowercase conversion uses the invariant culture, so matching does not depend
                // on the machine's regional settings.
                switch (output.Format.ToLower(CultureInfo.InvariantCulture))
                {
                    case Renderer.PdfFormat:
                        writer = new WriterToPdf2();
                        break;
                    case Renderer.ExcelFormat:
                    case Renderer.ExcelFormat2:
                        writer = new WriterToExcel2007();
                        break;
                    case Renderer.HtmlFormat:
                        writer = new WriterToHtml(false);
                        break;
                    case Renderer.ZipFormat:
                        writer = new WriterToHtml(true);
                        break;
                    case Renderer.CsvFormat:
                        writer = new WriterToCsv();
                        break;
                    case Renderer.ConsoleFormat:
                        writer = new WriterToConsole();
                        break;
                    case Renderer.PagxFormat:
                        writer = new WriterToPagx();
                        break;
                    // An unrecognised layout format is handed to CreateNonLayoutReport, which
                    // throws NotSupportedException when it also rejects the format. The continue
                    // skips Init, so no layout writer is added for this output.
                    default:
                        if (templates.Length > 1)
                            throw new NotSupportedException(String.Format("Cannot stitch multiple '{0}' reports", output.Format));
                        CreateNonLayoutReport(templates[0], output);
                        continue;
                }

                writer.Init(output);
                layoutWriters.Add(writer);
            }
            }
            catch
            {
                // If creating or initialising any writer throws, the writers already opened are
                // closed. Their own close errors are discarded so the original exception is
                // rethrown unchanged.
                foreach (LayoutWriter layoutWriter in layoutWriters)
                {
                    try
                    {
                        layoutWriter.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
                throw;
            }

            // Every output was a non-layout one and has already been written, so no render pass is
            // needed.
            if (layoutWriters.Count == 0)
                return;

            var writers = layoutWriters.ToArray();

            List<Exception> errors = null;

            try
            {
                Renderer[] renderers = new Renderer[templates.Length];

                Renderer tocRenderer = null;
                int tocRendererIndex = -1;
                int totalPageCount = 0;
                int pageNumber = 0;

                // The first loop builds a section tree for every template and measures each
                // non-TOC template to get its page count. The TOC template is only set aside here,
                // because its page numbers depend on the counts of all the others.
                for (int i = 0; i < renderers.Length; ++i)
                {
                    ReportTemplateInfo template = templates[i];

                    Renderer renderer = new Renderer(template.GetTemplate());
                    renderers[i] = renderer;

                    renderer.BuildSectionTree();

                    if (template.IsToc)
                    {
                        tocRenderer = renderer;
                        tocRendererIndex = i;
                    }
                    else
                    {
                        renderer.writers = writers;
                        renderer.data = template.GetData();
                        renderer.resolver = new DynamicContentResolver(renderer.data, renderer);

                        renderer.rootDataTree = DataTree.Build(renderer.ReportTemplate, renderer.data);
                        renderer.Measure(i);

                        totalPageCount += renderer.PageCount;
                    }

                }

                // The TOC gets one row per template marked IncludeIntoToc, in template order.
                // TITLE is filled first, and the TOC is measured before any PAGE value is set, so
                // the PAGE values cannot change its own page count.
                if (tocRenderer != null)
                {
                    //
                    // This block handles TOC
                    //
                    TocDataSource tocData = new TocDataSource();
                    foreach (ReportTemplateInfo template in templates)
                    {
                        if (template.IncludeIntoToc)
                        {
                            var tocEntry = tocData.Table.NewRow();
                            tocEntry.SetValue("TITLE", template.TocTitle);
                            tocEntry.Store();
                        }
                    }

                    tocRenderer.writers = writers;
                    tocRenderer.data = tocData;
                    tocRenderer.resolver = new DynamicContentResolver(tocData, tocRenderer);

                    tocRenderer.rootDataTree = DataTree.Build(tocRenderer.ReportTemplate, tocData);
                    tocRenderer.Measure(tocRendererIndex);
                    totalPageCount += tocRenderer.PageCount;


                    // Row k belongs to the k-th included template. Each gets the 1-based first
                    // page of that template, counting every template's pages including the TOC's.
                    // Example: TOC 3 pages, A 5, B 2, all included: TOC gets 1, A gets 4, B gets
                    // 9.
                    for (int i = 0, k = 0; i < renderers.Length; ++i)
                    {
                        if (templates[i].IncludeIntoToc)
                        {
                            tocData.Table.Rows[k].SetValue("PAGE", pageNumber + 1);
                            ++k;
                        }
                        pageNumber += renderers[i].PageCount;
                    }
                }

                // In the render pass each renderer starts at the number of pages written before
                // it, and PageCount is replaced by the total across all templates. This keeps
                // numbering continuous, and RenderAndWrite's final PageNumber becomes the next
                // renderer's start.
                pageNumber = 0;
                int subreportIndex = 0;
                foreach (Renderer renderer in renderers)
                {
                    renderer.PageNumber = pageNumber;
                    renderer.PageCount = totalPageCount;

                    renderer.RenderAndWrite(false, subreportIndex, cancelTracker);
                    pageNumber = renderer.PageNumber;
                    subreportIndex++;
                }
            }
            finally
            {
                // Every writer is closed even if rendering threw. If the try block threw, that
                // exception propagates and the collected close errors are not thrown.
                foreach (LayoutWriter writer in writers)
                {
                    try
                    {
                        writer.Close();
                    }
                    catch (Exception ex)
                    {
                        if (errors == null)
                            errors = new List<Exception>();
                        errors.Add(ex);
                    }
                }
            }

            // Close errors are raised only after rendering succeeded: a single error is thrown
            // directly, and several are wrapped in one AggregateException.
            if (errors != null)
            {
                if (errors.Count == 1)
                    throw errors[0]; // keep the stack trace of the inner exception
                else
                    throw new AggregateException(errors);
            }
        }

        /// <summary>
        /// Writes the template's raw data without any page layout. Simplified XML switches to the
        /// pretty-XML writer when the template's DataDirectory contains "pretty.xml".
        /// </summary>
        static void CreateNonLayoutReport(ReportTemplateInfo template, IReportOutput output)
        {
            RawDataWriter writer = null;
            string format = output.Format.ToLower();
            switch (format)
            {
                case Renderer.SimplifiedXmlFormat:
                    if (template.DataDirectory.Contains("pretty.xml"))
                    {
                        writer = new WriterToPrettyXml(FileSource.Create(template.DataDirectory, "pretty.xml"));
                    }
                    else
                    {
                        writer = new WriterToSimplifiedXml();
                    }
                    break;
                case Renderer.XmlFormat:
                    writer = new WriterToXml(template);
                    break;
                case Renderer.StrippedExcelFormat:
                    writer = new WriterToStrippedExcel2007();
                    break;
                default:
                    throw new NotSupportedException("The output of type \"" + format + "\" is not supported");
            }

            // Data and Template must be assigned before Init and Write are called.
            if (writer != null)
            {
                writer.Data = template.GetData();
                writer.Template = template.GetTemplate();
                writer.Init(output);
                writer.Write();
            }
        }

        /// <summary>
        /// After Measure this holds only this template's pages. CreateReport then overwrites it
        /// with the all-template total before the render pass, so page footers can show "page N of
        /// total".
        /// </summary>
        internal int PageCount { get; private set; }
        internal int PageNumber { get; private set; }
        internal ReportTemplate ReportTemplate { get; private set; }

        /// <summary>
        /// Starting from 0 means the measure pass counts only this template's pages, because each
        /// new page increments PageNumber.
        /// </summary>
        void Measure(int subreportIndex)
        {
            PageNumber = 0;
            RenderAndWrite(true /* measure-only */, subreportIndex);
            PageCount = PageNumber;
        }

        /// <summary>
        /// Measures page header, page footer or group label sections, each as a single piece via
        /// First. The data each one sees is chosen by GeneratePageHeaderOutput.
        /// </summary>
        Section[] Measure(IEnumerable<Section> sections, OutputChunk currentChunk)
        {
            return GeneratePageHeaderOutput(sections, currentChunk)
                .Select(chunk => resolver.Measure(chunk).First())
                .ToArray();
        }

        /// <summary>
        /// Shared by both passes so the measure pass counts exactly the pages the render pass will
        /// write. Chunks are placed one after another; a chunk that does not fit is split by its
        /// PageEnumerator, and each new page writes the previous page's footer and then the new
        /// page's header.
        /// </summary>
        void RenderAndWrite(bool measurePass, int subreportIndex, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            PageSetup setup = ReportTemplate.PageSetup;
            Thick margin = setup.Margin;
            // Usable height excludes the margins; for example, a height of 1100 with top and
            // bottom margins of 50 gives 1000.
            int pageHeight = setup.Height - margin.Top - margin.Bottom;

            // The page header skip applies only while the NoPageHeaderFooter flag is absent. Once
            // a page header has been written it is switched off for the rest of this pass.
            bool static_page_header = (compatibility & CompatibilityFlags.NoPageHeaderFooter) == 0;

            foreach (LayoutWriter writer in writers)
            {
                writer.Data = data;
                if (measurePass)
                    writer.StartMeasureSubreport(setup, subreportIndex);
                else
                    writer.StartSubreport(setup, subreportIndex);
            }

            // Space starts at 0, and the first iteration never breaks out of its page loop, so the
            // first page, with its number, footer and header, is always opened while the first
            // chunk is being placed.
            freeSpaceOnPage = 0;
            Section[] renderedFooter = null;
            Section[] renderedGroupLabel = null;
            bool pageBreakBeforePending = false;
            bool firstChunk = true;
            // UnwindTree always yields at least one chunk, so every template produces at least one
            // page.
            foreach (OutputChunk chunk in UnwindTree(rootSectionTree, rootDataTree))
            {
                int headerHeight;
                // A group label is prepared once per chunk, and its height is held back from the
                // space given to the chunk so the label and the content's first piece can share a
                // page.
                if (chunk.Header != null)
                {
                    if (measurePass)
                        renderedGroupLabel = Measure(chunk.Header, chunk);
                    else
                        renderedGroupLabel = Render(chunk.Header, chunk);

                    headerHeight = renderedGroupLabel.Sum(s => GetCompatibleSectionHeight(s));
                }
                else
                {
                    headerHeight = 0;
                }

                if (chunk.Section.PageBreakBefore)
                    pageBreakBeforePending = true;

                PageEnumerator i = measurePass ? resolver.Measure(chunk) : resolver.Render(chunk);
                while (true)
                {
                    // Passing 0 while a page break is pending leaves no room on the current page,
                    // which pushes the content onto a new page.
                    i.Next(pageBreakBeforePending ? 0 : freeSpaceOnPage - headerHeight);

                    if (i.Current != null)
                    {
                        // The label is written only once, immediately before the first piece of
                        // the chunk that actually lands on a page, and is then cleared.
                        if (renderedGroupLabel != null)
                        {
                            Write(renderedGroupLabel, measurePass, cancelTracker);
                            renderedGroupLabel = null;
                        }
                        Write(i.Current, measurePass, cancelTracker);
                    }

                    // Only the very first chunk skips the exit check, so that it opens page 1.
                    // After that, the loop ends when the chunk has no more pages, and otherwise it
                    // starts a page.
                    if (firstChunk)
                        firstChunk = false;
                    else if (!i.MorePages)
                        break;

                    pageBreakBeforePending = false;

                    PageNumber++;

                    // just write the footer and the page header
                    int footerHeight = 0;
                    // The footer prepared for the page that is ending is written first. A new
                    // footer is then prepared from the current chunk's data for the new page; it
                    // is written when that page ends, or after the last chunk.
                    if (pageFooter.Length > 0)
                    {
                        if (renderedFooter != null)
                            WritePageFooter(renderedFooter, measurePass);

                        if (measurePass)
                            renderedFooter = Measure(pageFooter, chunk);
                        else
                            renderedFooter = Render(pageFooter, chunk);

                        footerHeight = renderedFooter.Sum(s => GetCompatibleSectionHeight(s));
                    }
                    // The footer height is reserved up front, so content stops short of the footer
                    // area.
                    freeSpaceOnPage = pageHeight - footerHeight;

                    // Writers are told about a new page only when rendering; the measure pass only
                    // counts the page.
                    if (!measurePass)
                        StartNewPage();
                    // While the skip applies, a page whose current chunk is a level-0 Natural
                    // section gets no page header. Because the continue jumps past the reset
                    // below, the skip remains in force until a header is first written.
                    if (GetPageHeader().Any())
                    {
                        // Compatibility: if a report starts with a group label and the "no page header/footer" hack is on
                        // then skip emitting page header. Fixes FB20434.
                        // Also reset the NoPageHeaderFooter flag so that the history of BA reports, that pretend
                        // to typeset page header at their initial form, retain the hack
                        if (static_page_header
                            && chunk.Section.Type == SectionType.Natural
                            && chunk.Section.Level == 0)
                        {
                            continue;
                        }
                        static_page_header = false;

                        // A section marked SkipHeader drops DetailsHeader sections, that is,
                        // repeated group labels, from the header written at the top of the new
                        // page.
                        IEnumerable<Section> sections = chunk.Section.SkipHeader ?
                            GetPageHeader().Where(s => s.Type != SectionType.DetailsHeader) :
                            GetPageHeader();

                        Section[] renderedPageHeader;
                        if (measurePass)
                            renderedPageHeader = Measure(sections, chunk);
                        else
                            renderedPageHeader = Render(sections, chunk);

                        Write(renderedPageHeader, measurePass, cancelTracker);
                    }
                }

                // The pending break is applied to the next chunk through the 0 passed to Next.
                if (chunk.Section.PageBreakAfter)
                    pageBreakBeforePending = true;
            }

            // The footer of the last page is written here, since no later page break will write
            // it.
            if (renderedFooter != null)
                WritePageFooter(renderedFooter, measurePass);
        }

        /// <summary>
        /// Flattens the header stack from the bottom up, so the page header comes first, followed
        /// by any group labels pushed after it, from outer to inner.
        /// </summary>
        IEnumerable<Section> GetPageHeader()
        {
            return pageHeader.SelectMany(s => s);
        }

        Section[] Render(IEnumerable<Section> sections, OutputChunk currentChunk)
        {
            return GeneratePageHeaderOutput(sections, currentChunk)
                .Select(chunk => resolver.Render(chunk).First())
                .ToArray();
        }

        /// <summary>
        /// Gives each header or footer section its records. A section with the same query as the
        /// current chunk gets that chunk's records; any other query gets all of its rows from the
        /// chunk's data tree, looked up through a Cache keyed by data source name.
        /// </summary>
        IEnumerable<OutputChunk> GeneratePageHeaderOutput(IEnumerable<Section> sections, OutputChunk chunk)
        {
            string currentDataSource = chunk.Section.Query;
            var dataByDataSource = new Cache<string, DataRecord[]>((string dataSource) =>
                        dataSource == currentDataSource ?
                            chunk.Data :
                            chunk.DataTree.GetAllRows(dataSource).ToArray());
            return sections.Select(s => new OutputChunk(s, dataByDataSource[s.Query], chunk.DataTree));
        }

        /// <summary>
        /// The writers first skip whatever space is left on the page, which puts the footer at the
        /// bottom of the page.
        /// </summary>
        void WritePageFooter(IEnumerable<Section> sections, bool measurePass)
        {
            foreach (LayoutWriter writer in writers)
            {
                if (measurePass)
                    writer.MeasureSkip(freeSpaceOnPage);
                else
                    writer.WriteSkip(freeSpaceOnPage);
            }

            Write(sections, measurePass);
        }

        void Write(IEnumerable<Section> sections, bool measurePass, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            foreach (Section section in sections)
                Write(section, measurePass, cancelTracker);
        }

        /// <summary>
        /// Null and zero-height sections are skipped entirely. This includes the empty placeholder
        /// section that UnwindTree yields, so it opens a page without writing anything.
        /// </summary>
        void Write(Section section, bool measurePass, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            if (section == null || section.Height == 0)
                return;

            foreach (LayoutWriter writer in writers)
            {
                if (measurePass)
                    writer.MeasureSection(section);
                else
                    writer.WriteSection(section, cancelTracker);
            }

            freeSpaceOnPage -= GetCompatibleSectionHeight(section);
        }

        /// <summary>
        /// Unless CountTrimmedBorders is set, the thickness of the top and bottom lines is not
        /// counted against page space. Example: height 100 with a top line of 2 and a bottom line
        /// of 3 counts as 95.
        /// </summary>
        int GetCompatibleSectionHeight(Section section)
        {
            int height = section.Height;
            if ((compatibility & CompatibilityFlags.CountTrimmedBorders) == 0)
            {
                if (section.TopLine)
                    height -= section.TopLineThickness;
                if (section.BottomLine)
                    height -= section.BottomLineThickness;
            }

            return height;
        }

        void StartNewPage()
        {
            foreach (LayoutWriter writer in writers)
                writer.StartNewPage();
        }

        /// <summary>
        /// Page header and page footer sections are taken out of the flow. Every other section goes
        /// to the tree builder in template order, which fixes the order of output chunks.
        /// </summary>
        void BuildSectionTree()
        {
            var template = ReportTemplate;

            List<Section> pageHeaderSections = new List<Section>();
            List<Section> pageFooterSections = new List<Section>();
            SectionTree.Builder builder = new SectionTree.Builder(template);
            foreach (Section section in template.Sections)
            {
                switch (section.Type)
                {
                    case SectionType.PageHeader:
                        pageHeaderSections.Add(section);
                        break;
                    case SectionType.PageFooter:
                        pageFooterSections.Add(section);
                        break;
                    default:
                        builder.Add(section);
                        break;
                }
            }

            pageHeader = new List<Section[]>();
            // The page header array is the permanent bottom entry of the stack; PopHeader only
            // removes entries that PushHeader added.
            pageHeader.Add(pageHeaderSections.ToArray());
            pageFooter = pageFooterSections.ToArray();

            rootSectionTree = builder.Root;
        }

        /// <summary>
        /// If the template yields no chunks, one empty zero-height Natural section at level 0 is
        /// produced with a single EmptyRecord. The page loop therefore still runs once and writes a
        /// page with its header and footer.
        /// </summary>
        IEnumerable<OutputChunk> UnwindTree(SectionTree sectionTree, DataTree dataTree)
        {
            bool wroteChunks = false;
            foreach (var chunk in UnwindGroup(sectionTree, dataTree))
            {
                yield return chunk;
                wroteChunks = true;
            }

            if (!wroteChunks)
            {
                var emptySection = new Section() { Height = 0, Type = SectionType.Natural, Level = 0 };
                var chunk = new EmptyRecord();
                yield return new OutputChunk(emptySection, new DataRecord[] { chunk }, dataTree);
            }
        }

        /// <summary>
        /// Walks a section tree level against the matching data-tree node. Section lists become
        /// chunks; a child tree is repeated once for each data group at its level.
        /// </summary>
        IEnumerable<OutputChunk> UnwindGroup(SectionTree sectionTree, DataTree dataTree)
        {
            bool pageHeaderPushed = false;
            foreach (var child in sectionTree.Children)
            {
                if (child is SectionList)
                {
                    // Any group label pushed by the previous child is removed before the next list
                    // begins, so a label repeats only over its own list.
                    PopHeader(ref pageHeaderPushed);
                    var sectionList = (SectionList)child;
                    string query = sectionList[0].Query;
                    Section[] groupLabel = sectionList.Header;
                    foreach (OutputChunk output in GenerateOutput(sectionList, dataTree, query))
                    {
                        if (groupLabel != null)
                        {
                            var updatedOutput = output;
                            updatedOutput.Header = groupLabel;
                            yield return updatedOutput;
                        }
                        else
                        {
                            yield return output;
                        }
                        // The iterator is lazy, so this runs only when the next chunk is
                        // requested, after RenderAndWrite has finished the chunk that carried the
                        // label. Pages started while that chunk was being written therefore do not
                        // repeat the label. PushHeader also clears groupLabel, so only the first
                        // chunk of the list carries it.
                        PushHeader(ref groupLabel, ref pageHeaderPushed);
                    }
                }
                else
                {
                    var childTree = (SectionTree)child;
                    // The level difference is the number of group levels to descend in the data
                    // tree. For example, a level-2 section tree under a level-0 data node is run
                    // once for each grandchild group.
                    foreach (var dataChild in EnumerateGroups(dataTree, childTree.Level - dataTree.Level))
                    {
                        foreach (var chunk in UnwindGroup(childTree, dataChild))
                            yield return chunk;
                    }
                    PopHeader(ref pageHeaderPushed);
                }
            }
            PopHeader(ref pageHeaderPushed);
        }

        /// <summary>
        /// Copies the label onto the header stack and records that this call pushed it, so the
        /// caller pops exactly one entry. A null header does nothing.
        /// </summary>
        void PushHeader(ref Section[] header, ref bool pushed)
        {
            if (header != null)
            {
                pageHeader.Add(header.ToArray());
                pushed = true;
                header = null;
            }
        }

        void PopHeader(ref bool pushed)
        {
            if (!pushed)
                return;
            pageHeader.RemoveAt(pageHeader.Count - 1);
            pushed = false;
        }

        /// <summary>
        /// Returns the data groups exactly depth levels below dataTree, in order; depth 0 returns
        /// dataTree itself.
        /// </summary>
        IEnumerable<DataTree> EnumerateGroups(DataTree dataTree, int depth)
        {
            if (depth == 0)
            {
                yield return dataTree;
                yield break;
            }
            --depth;
            foreach (DataTree childDataTree in dataTree.Groups)
            {
                foreach (DataTree grandchildDataTree in EnumerateGroups(childDataTree, depth))
                    yield return grandchildDataTree;
            }
        }

        /// <summary>
        /// Tabular sections are emitted row by row: each row yields one chunk per section in the
        /// list. Other sections are emitted per group of records, with the whole group shown by
        /// every section in the list.
        /// </summary>
        IEnumerable<OutputChunk> GenerateOutput(List<Section> sections, DataTree dataTree, string dataSource)
        {
            if (sections.Count == 0)
                yield break;

            if (sections[0].Type == SectionType.Tabular)
            {
                int alternationIndex = 0;
                foreach (DataRecord row in dataTree.GetAllRows(dataSource))
                {
                    foreach (Section section in sections)
                        yield return new OutputChunk(section, new DataRecord[] { row }, dataTree, alternationIndex);
                    // Alternates 0, 1, 0, ... per data row, not per section, so all sections of
                    // one row share the same index.
                    alternationIndex = (alternationIndex + 1) % 2;
                }
            }
            else
            {
                foreach (DataRecord[] capacityGroup in GroupByMultiRingCapacity(sections, dataTree.GetAllRows(dataSource)))
                {
                    // An empty group stops output, so a non-tabular list with no rows yields no
                    // chunks.
                    if (capacityGroup.Length == 0)
                        break;

                    foreach (Section section in sections)
                        yield return new OutputChunk(section, capacityGroup, dataTree);
                }
            }
        }

        /// <summary>
        /// The capacity is the smallest RingCount among the non-Regular tables in the list. For
        /// example, ring counts of 4 and 3 give a capacity of 3. With no such tables, all rows are
        /// returned as one array, which may be empty.
        /// </summary>
        IEnumerable<DataRecord[]> GroupByMultiRingCapacity(List<Section> sections, System.Collections.Generic.IEnumerable<DataRecord> data)
        {
            int capacity = int.MaxValue;
            foreach (Section section in sections)
            {
                Table table = section.Table;
                if (table == null || table.Type == TableType.Regular)
                    continue;

                capacity = Math.Min(capacity, table.RingCount);
            }

            if (capacity == int.MaxValue)
            {
                yield return data.ToArray();
            }
            else
            {
                foreach (DataRecord[] chunk in data.Split(capacity))
                    yield return chunk;
            }
        }
    }

}
