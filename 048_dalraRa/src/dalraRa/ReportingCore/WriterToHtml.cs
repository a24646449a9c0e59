/*
 * Renders report layout as an HTML document through an XmlWriter, in one of two modes chosen at
 * construction. Plain mode streams one document straight to the output. It stretches tables to
 * full width with percentage columns and drops images, charts and floating objects. Zip mode
 * writes main.html into a fresh temporary folder, places sections and tables in points, and copies
 * images and rendered charts beside it. On Close it packs that folder into a zip that becomes the
 * output. StartSubreport must run before any WriteSection, because it opens the writer and the
 * html, body and centered div elements that Close later ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore {
    class WriterToHtml : LayoutWriter {
        /// <summary>
        /// Page width minus left and right margins, recomputed for each subreport; it sets the
        /// width of each zip-mode section container.
        /// </summary>
        private int workingPageWidth;
        private bool zip;
        private XmlWriter output;
        private string tempDirectory;
        /// <summary>
        /// Folder that holds copied images and rendered charts in zip mode; img src values are
        /// names inside it, so they resolve next to main.html.
        /// </summary>
        private FileContainer itemDirectory;
        /// <summary>
        /// Maps an image source to the file name it was stored under, so repeated uses of one
        /// source can share one copy.
        /// </summary>
        private Cache<FileSource, string> imageCache;
        private Cache<FileSource, string> swfCache;
        /// <summary>
        /// Created only in zip mode, where charts can be stored as image files.
        /// </summary>
        private ChartRenderer chartRenderer;

        public

        WriterToHtml(bool zip) {
            this.zip = zip;
            // The two creation methods serve as factories for the caches, turning a FileSource
            // into a name inside the item folder.
            this.imageCache = new Cache<FileSource, string>(this.CreateImageSrc);
            this.swfCache = new Cache<FileSource, string>(this.CreateSwfSrc);
        }

        private

        string CreateImageSrc(FileSource source) {
            // A source already in the item folder keeps its own name; any other is copied in under
            // a name from GetFreeName, based on its file name or on image.bin when it has none.
            if (source.Directory != itemDirectory) {
                string fileName = itemDirectory.GetFreeName(source.FileName ?? "image.bin");
                itemDirectory.Copy(source.Directory, source.FileName, fileName);
                return fileName;
            } else {
                return source.FileName;
            }
        }

        private

        string CreateSwfSrc(FileSource source) {
            // Same rule as for images, with movie.swf as the fallback base name.
            if (source.Directory != itemDirectory) {
                string fileName = itemDirectory.GetFreeName(source.FileName ?? "movie.swf");
                itemDirectory.Copy(source.Directory, source.FileName, fileName);
                return fileName;
            } else {
                return source.FileName;
            }
        }

        public override

        void Close() {
            // ensure the main element was created before closing tags
            if (output != null) {
                // These three end tags close the centered div, body and html opened in Initialize;
                // head was already closed there.
                output.WriteEndElement();
                output.WriteEndElement();
                output.WriteEndElement();
                // CloseOutput is set, so this also closes main.html, which must be complete before
                // the folder is zipped.
                output.Close();
                if (zip) {
                    // The zip is built in the system temp folder, outside the item folder, so it
                    // is not packed into itself.
                    string tempZip = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), "zip"));
                    ZipFile.CreateFromDirectory(tempDirectory, tempZip);
                    using (Stream stream = OpenOutput()) {
                        // The whole zip is read into memory and written to the real output;
                        // afterwards the temporary folder and the zip are both deleted.
                        byte[] data = File.ReadAllBytes(tempZip);
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    Directory.Delete(this.tempDirectory, true);
                    File.Delete(tempZip);
                }
            }
        }

        public override

        void WriteSkip(int height) {
        }

        public override

        void StartSubreport(PageSetup pageSetup, int subreportIndex) {
            // Initialize does nothing after the first call, so later subreports append to the same
            // document and only the working width is refreshed. For example, width 12240 with
            // margins of 1440 and 1440 gives 9360.
            this.Initialize();
            this.workingPageWidth = pageSetup.Width - pageSetup.Margin.Left - pageSetup.Margin.Right;
        }

        public override

        void StartNewPage() {
            // ignore
        }

        public override

        void WriteSection(Section section, IBAReportingCancelTrackerManaged cancelTracker = null) {
            // In zip mode each section gets a relatively positioned container sized to the working
            // width and the section height, so floating objects can be placed by absolute offsets
            // inside it. Plain mode writes no container and no floating objects.
            if (this.zip) {
                this.output.WriteStartElement("div");
                this.output.WriteAttributeString("align", "left");
                this.WriteStyle(
                    "position:relative",
                    this.GetStyleSetter("width", this.workingPageWidth),
                    this.GetStyleSetter("height", section.Height)
                );
                foreach (FloatingElement @object in section.Objects) {
                    this.output.WriteStartElement("div");
                    this.WriteStyle(
                        "position:absolute",
                        this.GetStyleSetter("left", @object.Left),
                        this.GetStyleSetter("top", @object.Top),
                        this.GetStyleSetter("width", @object.Width),
                        this.GetStyleSetter("height", @object.Height)
                    );

                    // Only floating images are supported; any other floating content stops
                    // rendering with InvalidOperationException.
                    if (((Content)@object).ContentType == ContentType.FloatingImage) {
                        this.WriteImage((ImageObject)@object, true);
                    } else {
                        throw new InvalidOperationException();
                    }

                    this.output.WriteEndElement();
                }
            }

            // Top and bottom lines bracket the table as hr elements whose height is the line
            // thickness.
            if (section.TopLine) {
                this.WriteHr(section.TopLineColor, section.TopLineThickness);
            }
            WriteTable(section.Table, cancelTracker);

            if (section.BottomLine) {
                this.WriteHr(section.BottomLineColor, section.BottomLineThickness);
            }

            // Closes the section container, which only zip mode opened.
            if (this.zip) {
                this.output.WriteEndElement();
            }
        }

        private

        void WriteHr(Color color, int thickness) {
            output.WriteStartElement("hr");
            output.WriteAttributeString("color", ColorTranslator.ToHtml(color));
            WriteStyle(GetStyleSetter("height", thickness));
            output.WriteEndElement();
        }

        private

        void WriteTable(Table table, IBAReportingCancelTrackerManaged cancelTracker = null) {
            
            // A section or subtable without a table produces nothing.
            if (table == null) {
                return;
            }
            output.WriteStartElement("table");

            // Column widths are written as shares of this sum, so a zero sum is rejected before
            // any column is emitted.
            int totalWidth = table.Columns.Sum(column => column.Width);
            if (totalWidth == 0) {
                throw new Exception("total width of table columns cannot be zero");
            }
            // Zip mode fixes the table to its summed width in points and offsets it by the table's
            // own left and top. Plain mode stretches it to 100% and writes only its resolved
            // style.
            if (zip) {
                WriteStyle(table, false, GetStyleSetter("width", totalWidth), GetStyleSetter("margin-left", table.Left), GetStyleSetter("margin-top", table.Top));
            } else {
                output.WriteAttributeString("width", "100%");
                WriteStyle(table, false);
            }
            output.WriteAttributeString("cellpadding", "0");
            output.WriteAttributeString("cellspacing", "0");

            foreach (TableColumn column in table.Columns) {
                output.WriteStartElement("col");
                // With widths 1000 and 3000 the sum is 4000, giving 25% and 75%; the format keeps
                // at most two decimals, so a third of the width becomes 33.33%.
                float percent = ((float)column.Width / totalWidth) * 100;
                output.WriteAttributeString("width", percent.ToString("0.##", CultureInfo.InvariantCulture) + "%");
                output.WriteEndElement();
            }

            for (int row = 0; row < table.RowCount; row++) {
                // Cancellation is checked once per row. Nested subtables are written with a null
                // tracker and are not checked.
                if (cancelTracker != null) {
                    cancelTracker.CheckCancelAndThrow();
                }
                output.WriteStartElement("tr");
                if (zip) {
                    WriteStyle(GetStyleSetter("height", table.Rows[row].Height));
                } 

                for (int column = 0; column < table.ColumnCount; column++) {
                    // Cells covered by another cell's span are skipped; the spanning cell's
                    // colspan and rowspan account for them.
                    if (table.GetMergeState(column, row) != MergeState.Merged) {
                        TableCell cell = table[column, row];
                        output.WriteStartElement("td");
                        // Span 1 and Left alignment are omitted. Other values are written as their
                        // lowercased text, so a span of 3 becomes colspan="3".
                        this.WriteRawAttribute("colspan", cell.ColumnSpan, 1);
                        this.WriteRawAttribute("rowspan", cell.RowSpan, 1);
                        this.WriteRawAttribute("align", cell.Align, TextAlignment.Left);
                        // Only Top and Bottom produce a valign; any other vertical alignment
                        // writes none.
                        switch (cell.VAlign) {
                            case VerticalAlignment.Top:
                                output.WriteAttributeString("valign", "top");
                                break;
                            case VerticalAlignment.Bottom:
                                output.WriteAttributeString("valign", "bottom");
                                break;
                        }

                        // Cells use only their local style plus overrides; a non-zero indent adds
                        // left padding in points.
                        int indent = cell.Indent;
                        if (indent == 0) {
                            WriteStyle(cell, true);
                        } else {
                            WriteStyle(cell, true, GetStyleSetter("padding-left", indent));
                        }

                        WriteContent(cell.Content);
                        output.WriteEndElement();
                    }
                }
                output.WriteEndElement();
            }
            output.WriteEndElement();
        }

        private

        void WriteContent(Content content) {
            // Text and subtables are written in both modes. Images and charts appear only in zip
            // mode, the only mode that creates an item folder to hold their files.
            if (content == null) {
                return;
            }

            if (content is TextObject) {
                WriteInlines(((TextObject)content).Inlines);
            } else if (content is SubtableObject) {
                WriteTable(((SubtableObject)content).Subtable, null);
            } else if (zip) {
                if (content is ImageObject) {
                    WriteImage((ImageObject)content, true);
                } else if (content is ChartObject) {
                    // The renderer writes jpg files into the item folder, so CreateImageSrc keeps
                    // the returned name without copying.
                    ImageObject chart = chartRenderer.RenderChart((ChartObject)content);
                    WriteImage(chart, false);
                }
            }
        }

        private

        void WriteInlines(IEnumerable<TextInline> inlines) {
            // Each inline becomes a br or a run wrapped in b, i and u as flagged. The tags close
            // in reverse order of opening, so the nesting stays well formed.
            foreach (TextInline inline in inlines) {
                if (inline is Br) {
                    output.WriteElementString("br", null);
                } else {
                    bool isBold = inline.IsBold;
                    bool isItalic = inline.IsItalic;
                    bool isUnderlined = inline.IsUnderlined;
                    if (isBold) {
                        output.WriteStartElement("b");
                    }
                    if (isItalic) {
                        output.WriteStartElement("i");
                    }
                    if (isUnderlined) {
                        output.WriteStartElement("u");
                    }

                    if (inline is NumericRun) {
                        // Numbers are formatted with the report culture.
                        output.WriteString(DynamicContentResolver.FormatNumber((NumericRun)inline, Data.Culture));
                    } else if (inline is TextRun) {
                        output.WriteString(((TextRun)inline).Text);
                    } else if (inline is InlineContainer) {
                        // Embedded content goes back through WriteContent, so a text run can carry
                        // a table or, in zip mode, an image.
                        WriteContent(((InlineContainer)inline).Content);
                    } else if (inline is HyperlinkObject) {
                        HyperlinkObject hyperlink = (HyperlinkObject)inline;
                        output.WriteStartElement("a");
                        // The URL passes through FixURL before it is written, and the link text is
                        // rendered recursively inside the anchor.
                        string url = FixURL(hyperlink.Url);
                        output.WriteAttributeString("href", url);
                        WriteInlines(hyperlink.Inlines);
                        output.WriteEndElement();
                    }


                    if (isUnderlined) {
                        output.WriteEndElement();
                    }
                    if (isItalic) {
                        output.WriteEndElement();
                    }
                    if (isBold) {
                        output.WriteEndElement();
                    }
                }
            }
        }

        private

        void WriteImage(ImageObject imageObject, bool useCache) {
            output.WriteStartElement("img");
            string src = string.Empty;
            // A .json source is turned into a PNG by ConvertMapOrSvgToPng, which returns the
            // file's path. An empty result fails the report, with the source name in the message.
            if (string.Equals(Path.GetExtension(imageObject.Source.FileName), ".json", StringComparison.InvariantCultureIgnoreCase)) {
                string json = this.ConvertMapOrSvgToPng(imageObject);
                if (string.IsNullOrEmpty(json)) {
                    throw new Exception(string.Format("Cannot create PNG from web map {0}", imageObject.Source.FileName));
                }
                // The converted file is read from the parent of the temporary folder, copied in
                // under a free name, then deleted from there.
                FileBasedFileContainer fileContainer = new FileBasedFileContainer(Path.GetDirectoryName(this.tempDirectory));
                src = this.itemDirectory.GetFreeName("image.bin");
                this.itemDirectory.Copy(fileContainer, Path.GetFileName(json), src);
                File.Delete(json);
                TableCell cell = imageObject.Parent as TableCell;
                // A converted image without a positive width or height takes the size of its
                // containing cell, when it sits in one.
                if (imageObject.Width <= 0 && cell != null) {
                    imageObject.Width = cell.Size.Width;
                }

                if (imageObject.Height <= 0 && cell != null) {
                    imageObject.Height = cell.Size.Height;
                }
            } else {
                // Cached images reuse the name stored for the same source; uncached ones go
                // straight through CreateImageSrc.
                if (useCache) {
                    src = this.imageCache[imageObject.Source];
                } else {
                    src = this.CreateImageSrc(imageObject.Source);
                }
            }
            output.WriteAttributeString("src", src);
            this.WriteStyle(this.GetStyleSetter("width", imageObject.Width), this.GetStyleSetter("height", imageObject.Height));
            output.WriteEndElement();
        }

        private

        void WriteStyle(ReportElement element, bool localValuesOnly, params string[] additionalSetters) {
            Style style = null;
            if (element != null) {
                if (localValuesOnly) {
                    style = StyledElement.GetStyle(element);
                    Style overrideStyle = StyledElement.GetOverrideStyle(element);
                    if (overrideStyle != null) {
                        foreach (Setter setter in overrideStyle.Setters) {
                            style.SetValue(setter.Property, setter.Value);
                        }
                    }
                } else {
                    style = new Style();
                    foreach (ReportProperty property in Style.Properties) {
                        style.SetValue(property, element.GetValue(property));
                    }
                }
            }
            StringBuilder builder = new StringBuilder();
            if (style != null && !style.IsEmpty) {
                if (style.FontSize != null) {
                    builder.Append("font-size:" + style.FontSize.Value.ToString(NumberFormatInfo.InvariantInfo) + "pt; ");
                }
                if (style.ForeColor != null) {
                    builder.Append("color:" + ColorTranslator.ToHtml(style.ForeColor.Value) + "; ");
                }
                if (style.BackColor != null) {
                    builder.Append("background-color:" + ColorTranslator.ToHtml(style.BackColor.Value) + "; ");
                }
                if (style.FontFamilyName != null) {
                    builder.Append("font-family:" + style.FontFamilyName + "; ");
                }
                if (style.Bold != null) {
                    builder.Append("font-weight:" + (style.Bold.Value ? "bold; " : "normal; "));
                }
                if (style.Italic != null) {
                    builder.Append("font-style:" + (style.Italic.Value ? "italic; " : "normal; "));
                }
                if (style.Underline != null) {
                    builder.Append("text-decoration:" + (style.Underline.Value ? "underline; " : "none; "));
                }
                if (style.Border != null) {
                    Thick border = style.Border.Value;
                    // Equal non-zero sides collapse into one border shorthand. Otherwise each
                    // non-zero side is written alone, and all-zero sides write nothing. Every
                    // border is solid black.
                    if (border.Left != 0 && border.Left == border.Top && border.Top == border.Right && border.Right == border.Bottom) {
                        builder.Append("border: " + Twips.ToPtString(border.Left) + "pt solid black; ");
                    } else {
                        if (border.Left != 0) {
                            builder.Append("border-left: " + Twips.ToPtString(border.Left) + "pt solid black; ");
                        }
                        if (border.Top != 0) {
                            builder.Append("border-top: " + Twips.ToPtString(border.Top) + "pt solid black; ");
                        }
                        if (border.Right != 0) {
                            builder.Append("border-right: " + Twips.ToPtString(border.Right) + "pt solid black; ");
                        }
                        if (border.Bottom != 0) {
                            builder.Append("border-bottom: " + Twips.ToPtString(border.Bottom) + "pt solid black; ");
                        }
                    }
                }
            }
            foreach (string setter in additionalSetters) {
                builder.Append(setter + "; ");
            }
            // Each declaration ends in "; ". Trimming spaces leaves a final semicolon, and an
            // empty builder writes no style attribute.
            if (builder.Length != 0) {
                output.WriteAttributeString("style", builder.ToString().TrimEnd(' '));
            }
        }

        private

        void WriteStyle(params string[] setters) {
            // A null element skips the style lookup, so only the given setters are written.
            this.WriteStyle(null, false, setters);
        }

        private

        void WriteRawAttribute<T>(string name, T value, T defaultValue) {
            // Object.Equals compares boxed values, which works for both the int spans and the
            // alignment enum.
            if (Equals(value, defaultValue)) {
                return;
            }
            output.WriteAttributeString(name, value.ToString().ToLowerInvariant());
        }

        private

        void Initialize() {
            // Output being non-null marks the document as started, so this runs once per writer.
            if (output != null) {
                return;
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            // With CloseOutput, closing the writer also closes the file or output stream below it.
            settings.CloseOutput = true;
            if (zip) {
                // A random folder name keeps concurrent exports apart in the system temp folder.
                this.tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(this.tempDirectory);
                this.itemDirectory = new FileBasedFileContainer(this.tempDirectory);
                this.chartRenderer = new ChartRenderer();
                chartRenderer.Format = "jpg";
                chartRenderer.Directory = itemDirectory;
                output = XmlWriter.Create(File.Create(Path.Combine(this.tempDirectory, "main.html")), settings);             
            } else {
                output = XmlWriter.Create(OpenOutput(), settings);
            }
            output.WriteStartElement("html");
            output.WriteStartElement("head");
            output.WriteStartElement("meta");
            output.WriteAttributeString("http-equiv", "Content-Type");
            output.WriteAttributeString("content", "text/html; charset=UTF-8");
            output.WriteEndElement();
            output.WriteEndElement();
            output.WriteStartElement("body");
            // This centered div, together with body and html, stays open until Close.
            output.WriteStartElement("div");
            output.WriteAttributeString("align", "center");
        }

        private

        string GetStyleSetter(string name, int twips) {
            // All lengths in the output go through Twips.ToPtString and carry a pt unit.
            return name + ":" + Twips.ToPtString(twips) + "pt";
        }
    }
}
