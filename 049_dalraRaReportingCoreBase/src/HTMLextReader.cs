/*
 * Builds a ReportTemplate from the "report.xml" entry of a FileContainer by walking the XML with
 * one forward-only XmlReader held in a field. Load opens the reader, and Read handles the root
 * attributes and then sends each top-level child to a method for queries, sorting, grouping,
 * defaults or sections. Sections go on to tables, rows and cells. Cell content is gathered through
 * the shared CellContentBuilder, and nested sections, subtables, charts, images and triggers
 * recurse back into the same readers. Every reader method expects the XmlReader to sit on its
 * element and leaves it somewhere inside that element. The two helpers ReadToDescendant and
 * ReadToSibling do the stepping between child nodes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using dalraRa.ReportingCoreBase.Svg;

namespace dalraRa.ReportingCoreBase
{
	public class HTMLextReader:HtmlExt
	{
		/// <summary>
		/// Keeps the container so that "report.xml", relative image and object sources, and
		/// FileSource trigger values can all be resolved against it.
		/// </summary>
		public HTMLextReader(FileContainer sourceDirectory)
		{
			this.sourceDirectory = sourceDirectory;
		}

		/// <summary>
		/// Fills the given template in place. Its section list is cleared first, so calling this
		/// again on the same template replaces the sections rather than appending. The queries list
		/// is not cleared, so it is appended to. The stream and the reader are always released in
		/// the finally block, even when parsing throws.
		/// </summary>
		public void Load(ReportTemplate reportTemplate)
		{
			this.reportTemplate = reportTemplate;
			reportTemplate.Sections.Clear();
			try
			{
				// Comments and insignificant whitespace are skipped so that the child loops only
				// meet elements and real text. Whitespace marked as significant still arrives, and
				// ReadCellContent turns it into text runs.
				var settings = new XmlReaderSettings()
				{
					CloseInput = true,
					IgnoreComments = true,
					IgnoreWhitespace = true,
				};
				// The stream is kept in a field so that the finally block can close it even when
				// XmlReader.Create throws.
				reader_stm = sourceDirectory.OpenRead("report.xml");
				reader = XmlReader.Create(reader_stm, settings);
				Read();
			}
			finally
			{
				reader_stm?.Close();
				reader?.Dispose();
				reader?.Close();
				reader?.Dispose();
				reader = null;
			}
		}

		/// <summary>
		/// Prefix of an inline JSON source in a "src" attribute. ReadExternalObject compares
		/// against it case-insensitively and base64-decodes whatever follows it.
		/// </summary>
		private static string s_jsonDataFormatTemplate = "data:application/json;base64,";

		/// <summary>
		/// A single builder shared by every cell. ReadTableCell calls Start on it before reading
		/// each cell's content.
		/// </summary>
		private CellContentBuilder cellBuilder = new CellContentBuilder();
		private ReportTemplate reportTemplate;
		private FileContainer sourceDirectory;
		/// <summary>
		/// Name of the root data table. It is read from the root "mainTable" attribute and set to
		/// "" when that attribute is absent. It is then used as the default table for sort fields
		/// and condition fields.
		/// </summary>
		private string mainTable;
		/// <summary>
		/// The current read position shared by every reader method. Each method depends on where
		/// the previous one left it.
		/// </summary>
		private XmlReader reader;
		private System.IO.Stream reader_stm;

		private string[]  standardSection;
		/// <summary>
		/// Lazily built order of the block elements allowed within one section. ReadSections uses
		/// it to decide when a run of elements has to start a new section.
		/// </summary>
		private string[] StandardSection
		{
			get
			{
				if (standardSection == null)
				{
					standardSection = new string[]
					{
						"pageBreak",
						"hr",
						"table",
						"hr",
						"pageBreak",
					};
				}
				return standardSection;
			}
		}

		/// <summary>
		/// Root-level pass. It reads the root attributes first, then dispatches each direct child
		/// by name, and last calls EndInit on every collected section, which closes the BeginInit
		/// made in ReadSections.
		/// </summary>
		private void Read()
		{
			reader.MoveToContent();
			IEnumerable<Sorting> sortings = null;
			IEnumerable<string> groupFields = null;
			Style rootStyle = null;
			// The sort and group values from root attributes are passed by ref. A later "sort" or
			// "group" child element overwrites them.
			ReadRootAttributes(ref sortings, ref groupFields, ref rootStyle);
			// A root element that is empty or has no children leaves the template with only its
			// page setup and root attributes.
			if(!ReadToDescendant())
				return;
			do
			{
				switch(reader.Name)
				{
					case "queries":
						ReadQuery();
						break;
					case "sort":
						sortings = ReadSort();
						break;
					case "group":
						groupFields = ReadGroup();
						break;
					case "def":
						ReadDefaults(rootStyle);
						break;
					case "section":
						ReadSections(groupFields);
						break;
					case "table":
						var table = new Table();
						int totalHeight;
						bool suppress;
						ReadTable(table, out totalHeight, out suppress);
						break;
				}
			}
			while(ReadToSibling());

			// Section setup began with BeginInit in ReadSections and is finished here only after
			// the whole document has been read.
			foreach (Section section in reportTemplate.Sections)
			{
				section.EndInit();
			}

			//在9.1之前，外部传报表到ba时没有写query部分，直接用fieldName的规则指定的Group，此处需要与以前兼容
			if (reportTemplate.Version < new Version(10, 1))
			{
				// Templates whose version is below 10.1 get a synthesized query named "default" on
				// the main table. It groups by the collected group fields and sorts by the
				// collected sortings, with null treated as empty. It also joins the "images"
				// table. When there is no "queries" element, this is the only query.
				var query = new ReportDataQuery();
				query.Name = "default";
				query.Table = mainTable;
				query.GroupBy.AddRange((groupFields ?? Enumerable.Empty<string>()).Select(f => new FieldReference(mainTable, f)));
				query.Sortings.AddRange(sortings ?? Enumerable.Empty<Sorting>());
				query.Joins.Add(new DataJoin { Table = "images" });
				reportTemplate.Queries.Add(query);
			}
		}

		/// <summary>
		/// Reads the root element's attributes into the page setup, the margins, the main table, a
		/// single sort field, a single group field, the root style and the compatibility flags. It
		/// then stores the page setup and the main table on the template.
		/// </summary>
		private void ReadRootAttributes(ref IEnumerable<Sorting> sortings, ref IEnumerable<string> groupFields, ref Style style)
		{
			int value;
			var pageSetup = new PageSetup();
			// Each margin starts from the value passed to Thick, and a side changes only when its
			// attribute parses through Twips.FromPtString.
			var margin = new Thick(566);
			string sortField = null;
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "version":
						reportTemplate.Version = new Version(reader.Value);
						break;
					// The page size is "a4", "letter", or a width and height joined by 'x', such
					// as "595x842". Each half goes through Twips.FromPtString, and a half that
					// fails to parse is skipped. Any other text without exactly one 'x' falls back
					// to Letter.
					case "pagesize":
						switch(reader.Value)
						{
							case "a4":
								pageSetup.Size = PaperKind.A4;
								break;
							case "letter":
								pageSetup.Size = PaperKind.Letter;
								break;
							default:
								var pair = reader.Value.Split('x');
								if(pair.Length == 2)
								{
									if(Twips.FromPtString(pair[0], out value))
										pageSetup.Width = value;
									if(Twips.FromPtString(pair[1], out value))
										pageSetup.Height = value;
								}
								else
								{
									pageSetup.Size = PaperKind.Letter;
								}
								break;
						}
						break;
					case "orientation":
						pageSetup.Landscape = reader.Value == "landscape";
						break;
					case "left":
						if(TryParseNumeric(reader.Value, out value))
							margin.Left = value;
						break;
					case "top":
						if(TryParseNumeric(reader.Value, out value))
							margin.Top = value;
						break;
					case "right":
						if(TryParseNumeric(reader.Value, out value))
							margin.Right = value;
						break;
					case "bottom":
						if(TryParseNumeric(reader.Value, out value))
							margin.Bottom = value;
						break;
					case "mainTable":
						mainTable = reader.Value;
						break;
					case "sort":
						sortField = reader.Value;
						break;
					case "group":
						groupFields = new[] { reader.Value };
						break;
					case "style":
						style = new Style(reader.Value);
						break;
					case "compatibility":
						// The first two characters are skipped and the rest is parsed as
						// hexadecimal, so "0x1A" gives flags 26. A value shorter than two
						// characters makes Substring throw ArgumentOutOfRangeException.
						if(int.TryParse(reader.Value.Substring(2), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out value))
							reportTemplate.Compatibility = (CompatibilityFlags)value;
						break;
				}
			}
			// mainTable is never left null after this point, so FieldReference values built from
			// it always carry a table name.
			if (mainTable == null)
			{
				mainTable = "";
			}
			reportTemplate.MainTable = mainTable;
			// A root "sort" attribute becomes one sorting on that field of the main table. The
			// sort order is left at whatever Sorting defaults to.
			if (sortField != null)
				sortings = new[] { new Sorting { Field = new FieldReference(mainTable, sortField) } };
			pageSetup.Margin = margin;
			reportTemplate.PageSetup = pageSetup;
		}

		/// <summary>
		/// Reads each "query" child of "queries" into a ReportDataQuery. The attributes come first,
		/// then the "sort" and "join" children, and each finished query is added to the template in
		/// document order.
		/// </summary>
		private void ReadQuery()
		{
			// The built-in ReadToDescendant is used here because only "query" elements count. A
			// "queries" element without one adds nothing.
			if (!reader.ReadToDescendant("query"))
				return;
			do
			{
				var query = new ReportDataQuery();
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "name":
							query.Name = reader.Value;
							// An empty name attribute is replaced with "default", the same name
							// the synthesized query in Read uses.
							if (string.IsNullOrEmpty(query.Name))
							{
								query.Name = "default";
							}
							break;
						case "table":
							query.Table = reader.Value;
							break;
						// groupBy is a comma-separated list, and empty entries are dropped, so
						// "orders.region,,orders.city" yields two fields.
						case "groupBy":
							foreach (var item in SplitArrayAttribute(reader.Value))
							{
								query.GroupBy.Add(FieldReference.Parse(item));
							}
							break;
						case "max":
							// int.Parse throws FormatException on a non-numeric "max", which
							// aborts the whole Load.
							query.MaxRowCount = int.Parse(reader.Value);
							break;
					}
				}

				// After the attribute loop the reader is on an attribute, and ReadToDescendant
				// first moves back to the element before it looks for children.
				if (ReadToDescendant())
				{
					do
					{ 
						switch (reader.Name)
						{
							case "sort":
								foreach (var item in ReadSort())
								{
									query.Sortings.Add(item);
								}
								break;
							case "join":
								var join = new DataJoin();
								#region 读join属性
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "table":
											join.Table = reader.Value;
											break;
										case "key":
											join.Key.AddRange(SplitArrayAttribute(reader.Value));
											break;
										case "to":
											join.To.AddRange(SplitArrayAttribute(reader.Value));
											break;
									}
								}
								#endregion
								query.Joins.Add(join);
								break;
						}
					} while (ReadToSibling());
				}
				// The query is added even when it has no children or no name attribute.
				reportTemplate.Queries.Add(query);
			}
			while (reader.ReadToNextSibling("query"));
		}

		//将reader的当前节点移动到第一个子节点
		private bool ReadToDescendant()
		{
			// Called after attribute loops, so the reader may still be on an attribute. Attribute
			// depth is one more than the element's, so it has to move back first.
			if(reader.NodeType == XmlNodeType.Attribute)
				reader.MoveToElement();

			// An empty element has no end tag. Reading past it would leave the element and land on
			// a following sibling.
			if(reader.NodeType != XmlNodeType.Element || reader.IsEmptyElement)
				return false;

			// Only element and text nodes count as children. Reading stops when the depth returns
			// to the start, meaning the element's end tag has been reached.
			var depth = reader.Depth;
			while(reader.Read() && reader.Depth > depth)
			{
				switch(reader.NodeType)
				{
					case XmlNodeType.Element:
					case XmlNodeType.Text:
						return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Advances to the next element or text node at the current depth. It returns false once an
		/// end tag shallower than that depth is met, which is the parent closing. Nested content of
		/// the current node is skipped because its depth is greater.
		/// </summary>
		private bool ReadToSibling()
		{
			var depth = reader.Depth;
			// An attribute reports its element's depth plus one, so the depth is corrected to
			// compare against siblings of the element.
			if(reader.NodeType == XmlNodeType.Attribute)
				depth--;
			while(reader.Read())
			{
				switch(reader.NodeType)
				{
					case XmlNodeType.Element:
					case XmlNodeType.Text:
						if(reader.Depth == depth)
							return true;
						break;
					case XmlNodeType.EndElement:
						if(reader.Depth < depth)
							return false;
						break;
				}
			}
			return false;
		}

		private static bool TryParseNumeric(string s, out int twips)
		{
			return Twips.FromPtString(s, out twips);
		}

		/// <summary>
		/// Points to twips at 20 per point, rounded, using the invariant culture: "10.26" gives
		/// 205. float.Parse throws on text that is not a number.
		/// </summary>
		private int ParseToTwips(string pt)
		{
			return (int)Math.Round(float.Parse(pt, NumberStyles.Float, NumberFormatInfo.InvariantInfo) * 20d);
		}

		/// <summary>
		/// Splits a comma list and drops empty entries, so "a,,b," gives two items.
		/// </summary>
		private string[] SplitArrayAttribute(string value)
		{
			return value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Each "field" child gives one Sorting, in document order. A "sort" element without
		/// "field" children returns an empty list.
		/// </summary>
		private List<Sorting> ReadSort()
		{
			var sortings = new List<Sorting>();
			if(reader.ReadToDescendant("field"))
			{
				do
				{
					Sorting sorting = new Sorting();
					while(reader.MoveToNextAttribute())
					{
						switch(reader.Name)
						{
							case "name":
								var field = FieldReference.Parse(reader.Value);
								// A field name without a table prefix is bound to the main table.
								if (field.Table == null) 
								{
									field.Table = mainTable;
								}
								sorting.Field = field;
								break;
							// Any order text other than a case-insensitive "descending" counts as
							// ascending. When the attribute is absent, Order keeps its default.
							case "order":
								sorting.Order = SortOrder.Ascending;
								if (string.Equals(reader.Value, "descending", StringComparison.OrdinalIgnoreCase))
									sorting.Order = SortOrder.Descending;
								break;
							case "data-type":
								sorting.DataType = reader.Value;
								break;
						}
					}
					sortings.Add(sorting);
				}
				while(reader.ReadToNextSibling("field"));
			}

			return sortings;
		}

		/// <summary>
		/// Each "field" child contributes the value of every non-empty attribute it has, not only a
		/// specific one, in attribute order.
		/// </summary>
		private List<string> ReadGroup()
		{
			var groupFields = new List<string>();
			if(reader.ReadToDescendant("field"))
			{
				do
				{
					while(reader.MoveToNextAttribute())
					{
						var groupName = reader.Value;
						if (!string.IsNullOrEmpty(groupName))
							groupFields.Add(groupName);
					}
				}
				while(reader.ReadToNextSibling("field"));
			}

			return groupFields;
		}

		/// <summary>
		/// Applies template-wide defaults from "def": cell alignment, line spacing, and a style.
		/// The style is used only when the root had none.
		/// </summary>
		private void ReadDefaults(Style rootStyle)
		{
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "align":
						TextAlignment align;
						if(Enum.TryParse(reader.Value, true, out align))
							reportTemplate.SetValue(TableCell.AlignProperty, align);
						break;
					case "lineSpacing":
						float ls;
						if(TryParse(reader.Value, out ls))
							reportTemplate.LineSpacing = ls;
						break;
					case "style":
						if(rootStyle == null)
							rootStyle = new Style(reader.Value);
						break;
				}
			}
			if(rootStyle != null)
				StyledElement.SetStyle(reportTemplate, rootStyle);
		}

		private static bool TryParse(string s, out float result)
		{
			return float.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result);
		}

		/// <summary>
		/// Reads one "section" element and splits its children into one or more Section objects.
		/// Every Section it creates shares the element's type, level, query and skipHeader. A
		/// non-null outerCell marks the sections as nested inside that table cell.
		/// </summary>
		private void ReadSections(IEnumerable<string> groupFields, TableCell outerCell = null)
		{
			var type = SectionType.Details;
			var level = 0;
			string query = null;
			var skipHeader = false;
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					// Every header, footer and group variant maps to Group. Unknown type names
					// leave the default of Details.
					case "type":
						switch(reader.Value)
						{
							case "ReportHeader":
							case "ReportFooter":
							case "GroupHeader":
							case "GroupFooter":
							case "Header":
							case "Footer":
							case "Group":
							case "Grouping":
								type = SectionType.Group;
								break;
							case "PageHeader":
								type = SectionType.PageHeader;
								break;
							case "PageFooter":
								type = SectionType.PageFooter;
								break;
							case "Details":
							case "Detailing":
								type = SectionType.Details;
								break;
							case "DetailsHeader":
								type = SectionType.DetailsHeader;
								break;
						}
						break;
					// The level is the group field's position plus one: with group fields [region,
					// city], fieldName "city" gives level 2. It only applies when "type" came
					// earlier in the attribute order, because type is checked at the moment
					// fieldName is read.
					case "fieldName":
						if(type == SectionType.Group && groupFields != null)
							level = groupFields.IndexOf(reader.Value) + 1;
						break;
					case "level":
						level = int.Parse(reader.Value);
						break;
					case "query":
						query = reader.Value;
						break;
					case "skipHeader":
						skipHeader = bool.Parse(reader.Value);
						break;
				}
			}
			// The block elements have to follow the order in StandardSection. For example, hr,
			// table, hr, table puts the first three into one section, and the second table starts
			// a new one.
			var standardSection = this.StandardSection;
			// Index in StandardSection of the last block matched, with -1 before any match.
			// Searching onward from here enforces the order.
			int sectionState = -1;
			Section section = null;
			bool afterTable = false;
			var sections = reportTemplate.Sections;
			if(!ReadToDescendant())
				return;
			int tableHeight = 0;
			do
			{
				switch(reader.Name)
				{
					case "pageBreak":
					case "hr":
					case "table":
						// Searching from sectionState + 1 means a repeated or backward element
						// fails the match. Other element names, such as images, leave the state
						// unchanged.
						sectionState = Array.IndexOf(standardSection, reader.Name, sectionState + 1);
						// Out of order: the running height goes to the current section, and the
						// element restarts the pattern at its own position in a new section.
						if(sectionState < 0)
						{
							if(section == null)
								throw new Exception("Bad report.xml format.");
							section.Height += tableHeight;
							tableHeight = 0;
							section = null;
							sectionState = Array.IndexOf(standardSection, reader.Name);
						}
						break;
				}
				// A section is created lazily on the first child and again after each split. Every
				// one of them is appended to the template, where Read later calls EndInit on it.
				if(section == null)
				{
					afterTable = false;
					section = new Section();
					if (outerCell != null)
					{
						section.ParentTableCell = outerCell;
					}
					section.BeginInit();
					section.Height = 0;
					if(type != SectionType.Details)
						section.Type = type;
					if(level != 0)
						section.Level = level;
					if(!string.IsNullOrEmpty(query))
						section.Query = query;
					section.SkipHeader = skipHeader;
					sections.Add(section);
				}
				switch(reader.Name)
				{
					// A page break before the table marks a break before the section, and one
					// after the table marks a break after it.
					case "pageBreak":
						if(afterTable)
							section.PageBreakAfter = true;
						else
							section.PageBreakBefore = true;
						continue;
					// Horizontal rule thickness is added to the section height directly. Tables
					// and objects instead count through the maximum in tableHeight.
					case "hr":
						int sectionHeight;
						ReadHr(section, afterTable, out sectionHeight);
						section.Height += sectionHeight;
						continue;
					case "table":
						var table = new Table();
						section.Table = table;
						bool suppress;
						ReadTable(table, out sectionHeight, out suppress);
						// The table and the objects overlap vertically, so only the tallest
						// contributes. Example: a 1200 twip table and an image with Top 200 and
						// Height 1500 give 1700.
						tableHeight = Math.Max(tableHeight, sectionHeight);
						// A table read with no columns, as with no "widths" attribute, is not
						// attached to the section.
						if (table.ColumnCount == 0)
						{
							section.Table = null;
						}
						if(suppress)
							section.Suppress = suppress;
						afterTable = true;
						continue;
					// Objects in a section keep their own Top, so the height they need is Top plus
					// Height.
					case "map":
					case "img":
						var image = new ImageObject();
						section.Objects.Add(image);
						ReadExternalObject(image);
						sectionHeight = image.Height + image.Top;
						tableHeight = Math.Max(tableHeight, sectionHeight);
						continue;
					case "svg":
						var svg = new ImageObject();
						section.Objects.Add(svg);
						ReadExternalObject(svg);
						sectionHeight = svg.Height + svg.Top;
						tableHeight = Math.Max(tableHeight, sectionHeight);
						continue;
					case "swf":
						var swfObject = new SwfObject();
						section.Objects.Add(swfObject);
						ReadExternalObject(swfObject, ReadSwfContent);
						sectionHeight = swfObject.Height + swfObject.Top;
						tableHeight = Math.Max(tableHeight, sectionHeight);
						continue;
				}
			}
			while(ReadToSibling());
			// Closes the last section. This point is reached only after at least one child created
			// a section, because a section with no children returned earlier.
			section.Height += tableHeight;
		}

		/// <summary>
		/// A rule before the table sets the section's top line, and one after it sets the bottom
		/// line. The thickness output starts from the line's current thickness and is replaced by a
		/// "height" attribute.
		/// </summary>
		private void ReadHr(Section section, bool afterTable, out int thickness)
		{
			if(afterTable)
			{
				section.BottomLine = true;
				thickness = section.BottomLineThickness;
			}
			else
			{
				section.TopLine = true;
				thickness = section.TopLineThickness;
			}
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "style":
						// Only the style's background colour is used, and it becomes the line
						// colour. A style without one leaves the colour unchanged.
						var color = new Style(reader.Value).BackColor;
						if(color != null)
							if(afterTable)
								section.BottomLineColor = color.Value;
							else
								section.TopLineColor = color.Value;
						break;
					case "height":
						thickness = ParseToTwips(reader.Value);
						if(afterTable)
							section.BottomLineThickness = thickness;
						else
							section.TopLineThickness = thickness;
						break;
				}
			}
		}

		/// <summary>
		/// Reads the source, position and size attributes shared by external objects, then any
		/// trigger, bindings or inline SVG child. The optional callback then reads type-specific
		/// children, starting from the node where the shared part stopped.
		/// </summary>
		private void ReadExternalObject<T>(T obj, Action<T> readContentCallback = null) where T:ExternalObject
		{
			while(reader.MoveToNextAttribute())
			{
				string str;
				switch(reader.Name)
				{
					case "src":
						str = reader.Value;
						// Inline JSON data is decoded from base64 into a new in-memory source with
						// a random ".json" name. Invalid base64 throws FormatException.
						if(str.StartsWith(s_jsonDataFormatTemplate, StringComparison.InvariantCultureIgnoreCase))
						{
							obj.Source = FileSource.Create(Guid.NewGuid().ToString() + ".json", Convert.FromBase64String(str.Substring(s_jsonDataFormatTemplate.Length)));
							continue;
						}
						// An empty src leaves Source null. An image can then take its content from
						// an inline "svg" child.
						if(string.IsNullOrEmpty(str))
						{
							continue;
						}
						// Any other value is a path resolved against the report's container.
						obj.Source = FileSource.Create(sourceDirectory, str);
						continue;
					case "top":
						obj.Top = ParseToTwips(reader.Value);
						continue;
					case "left":
						obj.Left = ParseToTwips(reader.Value);
						continue;
					case "width":
						obj.Width = ParseToTwips(reader.Value);
						continue;
					case "height":
						obj.Height = ParseToTwips(reader.Value);
						continue;
					case "source":
						obj.SetValue(MapImageObject.DataTableProperty, reader.Value);
						continue;
					default:
						continue;
				}
			}
			if(ReadToDescendant())
			{
				ReadTriggerBindingsAndSvg(obj);
				if(readContentCallback != null)
					readContentCallback(obj);
			}
		}

		/// <summary>
		/// Children are expected in this order: at most one "trigger", then any "binding" elements,
		/// then an optional "svg". Each step moves the reader to the next sibling, so the order
		/// matters. Nodes in any other position stop the sequence.
		/// </summary>
		private void ReadTriggerBindingsAndSvg(ReportElement reportElement)
		{
			if(reader.NodeType != XmlNodeType.Element)
				return;
			Type elementType = null;
			if(reader.Name == "trigger")
			{
				elementType = reportElement.GetType();
				var triggerType = reader.GetAttribute("type");
				// Trigger.Create builds the trigger for the parsed type, and Enum.Parse throws on
				// an unknown or missing type. The trigger then reads its own attributes from the
				// reader.
				var trigger = Trigger.Create((TriggerType)Enum.Parse(typeof(TriggerType), triggerType));
				trigger.ReadXml(reader);
				if(ReadToDescendant())
					do
					{
						switch(reader.Name)
						{
							case "case":
							case "default":
								bool isDefault = reader.Name == "default";
								var key = reader.GetAttribute("key");
								trigger.ReadInterval(key);
								if(ReadToDescendant())
									do
									{
										ReportProperty property = null;
										string value = null;
										while(reader.MoveToNextAttribute())
										{
											switch(reader.Name)
											{
												case "property":
													// Property names are looked up against the element's
													// runtime type, so the same name can resolve
													// differently for cells, images and fields.
													property = ReportProperty.FromName(reader.Value, elementType);
													break;
												case "value":
													value = reader.Value;
													break;
											}
										}
										// Every setter child must name its property. A missing one
										// aborts the load with an exception.
										if(property == null)
											throw new Exception("attribute 'property' cannot be empty");
										// The value text is converted to the property's type by
										// ParseValue. "default" setters go into the fallback set,
										// and the others are filed under the case key.
										var v = ParseValue(value, property.Type);
										if(isDefault)
											trigger.AddDefaultSetter(property, new Setter(property, v));
										else
											trigger.AddSetter(key, new Setter(property, v));
									} while(ReadToSibling());
								break;
						}
					} while(ReadToSibling());
				reportElement.Trigger = trigger;
				// Moves past the trigger element to its next sibling, where bindings or svg may
				// follow.
				ReadToSibling();
			}
			if(elementType == null)
				elementType = reportElement.GetType();
			// Each consecutive "binding" sibling links a property to a report variable by name.
			while(reader.Name == "binding")
			{
				var binding = new VariableBinding();
				binding.Property = ReportProperty.FromName(reader.GetAttribute("property"), elementType);
				binding.Variable = reader.GetAttribute("variable");
				reportElement.Bindings.Add(binding);
				ReadToSibling();
			}
			// Inline SVG is used only by images that have no source from src. It is read as
			// markup, its fonts are updated, and it is stored as a new UTF-8 ".svg" source.
			if(reader.Name.Equals("svg", StringComparison.OrdinalIgnoreCase))
			{
				if (reportElement is ImageObject imageObject)
				{
					if (imageObject.Source == null)
					{
						SvgParser parser = new SvgParser(reader.ReadOuterXml());
						parser.UpdateFonts();
						FileSource source = FileSource.Create(Guid.NewGuid().ToString() + ".svg", Encoding.UTF8.GetBytes(parser.ToString()));
						imageObject.Source = source;
					}
				}
			}
		}

		/// <summary>
		/// Reads one "table" element into table. It collects the attributes, builds the columns
		/// from the scaled widths, then reads the "tr" children. totalHeight is the sum of the
		/// explicit row heights plus spaceBefore and spaceAfter. With "subtable", the table becomes
		/// a one-cell wrapper, and the columns and rows go into a new inner table.
		/// </summary>
		private void ReadTable(Table table, out int totalHeight, out bool suppress)
		{
			table.BeginInit();
			var width = 0;
			int[] widths = null;
			var fixedColumns = 0;
			var dynamicColumns = 1;
			var type = TableType.General;
			var subtable = false;
			totalHeight = 0;
			suppress = false;
			//为了支持将旧报表转换为.NET报表，此处加入autoSizeRows
			bool autoSizeRows = false;
			string alternatingStyle = null;
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "style":
						StyledElement.SetStyle(table, new Style(reader.Value));
						break;
					case "width":
						width = ParseToTwips(reader.Value);
						break;
					case "widths":
						// The widths are relative and are scaled to the "width" read so far, so
						// width has to come before widths in the attribute order. Example: widths
						// "1;3" with width "200" gives 20 and 60, summing to 80, which become
						// 20*4000/80=1000 and 60*4000/80=3000 twips.
						var strs = reader.Value.Split(';');
						widths = new int[strs.Length];
						var widthSum = 0;
						for(int i = 0; i < strs.Length; i++)
						{
							int f = ParseToTwips(strs[i]);
							widths[i] = f;
							widthSum += f;
						}
						// An all-zero list is left unscaled, which avoids dividing by zero.
						if(widthSum == 0)
							break;
						// Multiplying before dividing keeps precision in integer arithmetic. Each
						// result is truncated, so the columns can sum to slightly less than width.
						for(int i = 0; i < widths.Length; i++)
						{
							widths[i] = widths[i] * width / widthSum;
						}
						break;
					// A fixedColumns attribute switches the table to the MultiRing type, and the
					// remaining columns are then repeated in rings.
					case "fixedColumns":
						fixedColumns = int.Parse(reader.Value);
						type = TableType.MultiRing;
						break;
					case "dynamicColumns":
						dynamicColumns = int.Parse(reader.Value);
						break;
					case "autoSizeRows":
						autoSizeRows = true;
						break;
					case "alternatingStyle":
						alternatingStyle = reader.Value;
						break;
					case "subtable":
						subtable = true;
						break;
					case "left":
						table.Left = Math.Max(0, ParseToTwips(reader.Value));
						break;
					// The space before moves the table down inside its section and also counts
					// toward the height reported for the section.
					case "spaceBefore":
						{
							int spaceBefore = Math.Max(0, ParseToTwips(reader.Value));
							table.Top += spaceBefore;
							totalHeight += spaceBefore;
							break;
						}
					case "spaceAfter":
						totalHeight += Math.Max(0, ParseToTwips(reader.Value));
						break;
					case "suppress":
						suppress = true;
						break;
					case "orientation":
						Orientation orientation;
						if (Enum.TryParse(reader.Value, true, out orientation))
						{
							table.Orientation = orientation;
						}
						break;
				}
			}
			// Without widths no columns are built and the children are not read, so ReadSections
			// will detach this table from its section.
			if(widths == null)
				return;
			TableCell subtableCell = null;
			// The wrapper gets one cell holding a SubtableObject. From this point the local table
			// refers to the new inner table.
			if(subtable)
			{
				table.ColumnCount = 1;
				table.RowCount = 1;
				var sobj = new SubtableObject();
				subtableCell = table[0, 0];
				subtableCell.Content = sobj;
				// The attribute loop left the reader on the last attribute. Moving back to the
				// element lets ReadSubtableAttributes scan from the first attribute.
				reader.MoveToElement();
				ReadSubtableAttributes(sobj);
				table.EndInit();
				table = new Table();
				table.BeginInit();
				sobj.Subtable = table;
			}
			if (autoSizeRows)
			{
				table.AutoSizeRows = true;
			}
			if (!string.IsNullOrEmpty(alternatingStyle))
			{
				table.AlternatingStyle = alternatingStyle;
			}
			// Example: 7 widths, 1 fixed column and 2 dynamic columns give (7-1)/2 = 3 rings. The
			// integer division drops any leftover columns.
			if (type == TableType.MultiRing)
			{
				table.Type = TableType.MultiRing;
				table.FixedColumnCount = fixedColumns;
				table.DynamicColumnCount = dynamicColumns;
				table.RingCount = (widths.Length - fixedColumns) / dynamicColumns;
			}
			else
			{
				table.ColumnCount = widths.Length;
			}
			// Applies the scaled widths in order. In the MultiRing case this depends on Columns
			// already holding at least widths.Length entries after the counts set above.
			for(var i = 0; i < widths.Length; i++)
			{
				var column = table.Columns[i];
				column.BeginInit();
				column.Width = widths[i];
				column.EndInit();
			}
			var rowIndex = 0;
			if(!ReadToDescendant())
			{
				table.EndInit();
				return;
			}
			do
			{
				// Non-"tr" children are skipped. With a do-while, continue still goes on to
				// ReadToSibling.
				if(reader.Name != "tr")
					continue;
				ReadTableRow(table, rowIndex, ref totalHeight);
				rowIndex++;
			}
			while(ReadToSibling());
			table.EndInit();
		}

		private void ReadSubtableAttributes(SubtableObject subtable)
		{
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "source":
						subtable.DataTable = reader.Value;
						return;
				}
			}
		}

		/// <summary>
		/// Reads one "tr" into the given row index and grows RowCount on demand. Its height is
		/// added to the running table total. The cells are then placed left to right, skipping
		/// positions covered by earlier merges.
		/// </summary>
		private void ReadTableRow(Table table, int rowIndex, ref int totalTableHeight)
		{
			// Rows are created lazily, so a "tr" past the current count extends the table.
			if(table.RowCount <= rowIndex)
				table.RowCount = rowIndex + 1;
			var row = table.Rows[rowIndex];
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "height":
						var rowHeight = ParseToTwips(reader.Value);
						row.Height = rowHeight;
						totalTableHeight += rowHeight;
						break;
					case "suppress":
						row.IsSuppressed = true;
						break;
				}
			}
			if(!ReadToDescendant())
				return;
			int colIndex = 0;
			do
			{
				// Positions covered by a colspan or rowspan from earlier cells report Dependent.
				// Example: if row 0 column 0 has rowspan 2, the first "td" of row 1 goes into
				// column 1.
				while(table.GetMergeState(colIndex, rowIndex) == MergeState.Dependent)
				{
					colIndex += 1;
				}
				// Other children are skipped after the column position has been adjusted, and they
				// do not advance colIndex.
				if(reader.Name != "td")
					continue;
				int c, r;
				ReadTableCell(table[colIndex, rowIndex], out c, out r);
				// A rowspan reaching past the existing rows adds rows first, so that MergeCells
				// has them to cover.
				if(c > 1 || r > 1)
				{
					if(table.RowCount < rowIndex + r)
						table.RowCount = rowIndex + r;
					table.MergeCells(colIndex, rowIndex, c, r);
				}
				colIndex += c;
			}
			while(ReadToSibling());
		}

		private void ReadTableCell(TableCell cell)
		{
			int c, r;
			ReadTableCell(cell, out c, out r);
		}

		/// <summary>
		/// Reads a "td" element's attributes into the cell and reports its span, which defaults to
		/// 1 by 1. It builds a condition trigger from the conditionField and style attributes, then
		/// reads trigger, bindings and mixed content from the children.
		/// </summary>
		private void ReadTableCell(TableCell cell, out int colSpan, out int rowSpan)
		{
			colSpan = 1;
			rowSpan = 1;
			FieldReference field = FieldReference.Empty;
			//trigger only
			FieldReference field2 = FieldReference.Empty;
			Style styleEE = null;
			Style styleEG = null;
			Style styleEL = null;
			Style styleGE = null;
			Style styleGG = null;
			Style styleGL = null;
			Style styleLE = null;
			Style styleLG = null;
			Style styleLL = null;
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "style":
						cell.LocalStyle = new Style(reader.Value);
						break;
					case "colspan":
						colSpan = int.Parse(reader.Value);
						break;
					case "rowspan":
						rowSpan = int.Parse(reader.Value);
						break;
					case "align":
						TextAlignment align;
						if(!Enum.TryParse(reader.Value, true, out align))
							break;
						cell.Align = align;
						break;
					case "valign":
						VerticalAlignment vAlign;
						if(!Enum.TryParse(reader.Value, true, out vAlign))
							break;
						cell.VAlign = vAlign;
						break;
					case "pad":
						cell.Indent = ParseToTwips(reader.Value);
						break;
					case "name":
						cell.Name = reader.Value;
						break;
					case "rowHeader":
						cell.RowHeader = reader.Value;
						break;
					case "columnHeader":
						cell.ColumnHeader = reader.Value;
						break;
					case "overrideStyle":
						cell.OverrideStyle = reader.Value;
						break;
					case "conditionField":
						field = FieldReference.Parse(reader.Value);
						break;
					case "conditionField2":
						field2 = FieldReference.Parse(reader.Value);
						break;
					case "styleEE":
						styleEE = new Style(reader.Value);
						break;
					case "styleEG":
						styleEG = new Style(reader.Value);
						break;
					case "styleEL":
						styleEL = new Style(reader.Value);
						break;
					case "styleGE":
						styleGE = new Style(reader.Value);
						break;
					case "styleGG":
						styleGG = new Style(reader.Value);
						break;
					case "styleGL":
						styleGL = new Style(reader.Value);
						break;
					case "styleLE":
						styleLE = new Style(reader.Value);
						break;
					case "styleLG":
						styleLG = new Style(reader.Value);
						break;
					case "styleLL":
						styleLL = new Style(reader.Value);
						break;
					case "suppress":
						cell.AutoSuppress = true;
						break;
				}
			}//end of reader.MoveToNextAttribute()
			// A single condition field keys its styles by the field's sign compared with zero.
			// Only EE, GE and LE are used, as "=0", ">0" and "<0". The other six styles take
			// effect only with a second field.
			if(!field.IsEmpty)
			{
				// Condition fields are always bound to the main table, replacing any table prefix
				// in the attribute.
				field.Table = mainTable;

				if(field2.IsEmpty)
				{
					var items = new List<KeyValuePair<string, IEnumerable<Setter>>>();
					if(styleEE != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("=0", styleEE.Setters));
					if(styleGE != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>(">0", styleGE.Setters));
					if(styleLE != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("<0", styleLE.Setters));
					cell.Trigger = new OneFieldTrigger(items) { Field = field };
				}
				else
				{
					field2.Table = mainTable;

					// With two fields, each two-letter key pairs the result for field 1 with the
					// result for field 2, and only styles that are present are added. Example:
					// only styleGL given yields one "GL" entry.
					var items = new List<KeyValuePair<string, IEnumerable<Setter>>>();
					if(styleEE != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("EE", styleEE.Setters));
					if(styleEG != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("EG", styleEG.Setters));
					if(styleEL != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("EL", styleEL.Setters));
					if(styleGE != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("GE", styleGE.Setters));
					if(styleGG != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("GG", styleGG.Setters));
					if(styleGL != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("GL", styleGL.Setters));
					if(styleLE != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("LE", styleLE.Setters));
					if(styleLG != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("LG", styleLG.Setters));
					if(styleLL != null)
						items.Add(new KeyValuePair<string, IEnumerable<Setter>>("LL", styleLL.Setters));
					cell.Trigger = new TwoFieldsTrigger(items) { Field1 = field, Field2 = field2 };
				}
			}

			// Start resets the builder to this cell before content is read. The trigger, bindings
			// and SVG preamble is consumed first.
			if(ReadToDescendant())
			{
				ReadTriggerBindingsAndSvg(cell);
				cellBuilder.Start(cell);
				ReadCellContent(cell);
			}
		}

		/// <summary>
		/// Collects a cell's mixed content. The first content object is placed directly in the
		/// cell. Any inline, or a second content object, turns the cell into a TextObject, and the
		/// earlier content is wrapped as its first inline. The bold, italic and underline flags are
		/// copied onto each inline when it is added.
		/// </summary>
		private class CellContentBuilder{
			TableCell cell;
			/// <summary>
			/// The top of the stack is the inline list that receives new inlines: the text object's
			/// list, or the list of the hyperlink currently open.
			/// </summary>
			Stack<IList<TextInline>> inlines = new Stack<IList<TextInline>>(2);

			public void Start(TableCell cell)
			{
				this.cell = cell;
				inlines.Clear();
				ClearFormatting();
			}

			public Table Table()
			{
				return cell.Table;
			}
			
			/// <summary>
			/// A lone image or field keeps the cell content as that object. Only a second item
			/// makes a text object.
			/// </summary>
			public void AddContent(Content content)
			{
				if(cell.Content == null)
				{
					cell.Content = content;
					return;
				}
				AddInline(new InlineContainer { Content = content });
			}

			public void AddInline(TextInline inline)
			{
				EnsureTextObject();
				if(Bold)
					inline.IsBold = true;
				if(Italic)
					inline.IsItalic = true;
				if(Underline)
					inline.IsUnderlined = true;
				inlines.Peek().Add(inline);
			}

			/// <summary>
			/// The hyperlink is added to the enclosing list with the current formatting. Its own
			/// inlines then start from no formatting and do not get the outer state back when it
			/// ends.
			/// </summary>
			public void StartHyperlink(HyperlinkObject hyperlink)
			{
				AddInline(hyperlink);
				inlines.Push(hyperlink.Inlines);
				ClearFormatting();
			}

			/// <summary>
			/// Runs once per cell, when the stack is still empty. Content that was set earlier is
			/// kept by wrapping it as the first inline.
			/// </summary>
			private void EnsureTextObject()
			{
				if(inlines.Count == 0)
				{
					var obj = new TextObject();
					var content = cell.Content;
					cell.Content = obj;
					if(content != null)
						obj.Inlines.Add(new InlineContainer { Content = content });
					inlines.Push(obj.Inlines);
				}
			}

			private void ClearFormatting()
			{
				Bold = false;
				Italic = false;
				Underline = false;
			}

			/// <summary>
			/// Leaves the hyperlink so that later inlines go back to the enclosing list.
			/// </summary>
			public void EndHyperlink()
			{
				inlines.Pop();
			}

			public bool Bold { get; set; }

			public bool Italic { get; set; }

			public bool Underline { get; set; }
		}

		/// <summary>
		/// Walks a cell's content from the first child through every following node until the depth
		/// drops below the start, which means the cell's end tag. Elements open formatting or add
		/// content, end tags close formatting, and text becomes runs. Nested readers move the
		/// reader forward, and the walk continues from wherever they stop.
		/// </summary>
		private void ReadCellContent(TableCell outerCell = null)
		{
			var depth = reader.Depth;
			do
			{
				switch(reader.NodeType)
				{
					case XmlNodeType.Element:
						switch(reader.Name)
						{
							// A section inside a cell is read with the cell as its parent and is
							// added to the template's section list like any top-level section.
							case "section":
								ReadSections(null, outerCell);
								break;
							case "img":
								var image = new ImageObject();
								cellBuilder.AddContent(image);
								ReadExternalObject(image);
								break;
							case "svg":
								var svg = new ImageObject();
								cellBuilder.AddContent(svg);
								ReadExternalObject(svg);
								break;
							case "mapImage":
								var mapImageObject = new MapImageObject();
								cellBuilder.AddContent(mapImageObject);
								ReadExternalObject(mapImageObject);
								break;
							case "chart":
								var chart = new ChartObject();
								cellBuilder.AddContent(chart);
								ReadChart(chart);
								break;
							case "currDate":
								var dateObj = new CurrentDateObject();
								cellBuilder.AddContent(dateObj);
								while(reader.MoveToNextAttribute())
								{
									if(reader.Name == "m")
									{
										// Only formats written as "d-" plus a pattern are applied,
										// so "d-yyyy-MM-dd" gives "yyyy-MM-dd". Other values keep
										// the object's default.
										var fmt = reader.Value;
										if(fmt.StartsWith("d-"))
											dateObj.Format = fmt.Substring(2);
									}
								}
								break;
							case "currPage":
								cellBuilder.AddContent(new PageNumber());
								break;
							case "d":
								cellBuilder.AddContent(ReadFieldObject());
								break;
							case "reportTitle":
								cellBuilder.AddContent(new ReportSubtitle());
								break;
							case "reportTitle2":
								cellBuilder.AddContent(new ReportSubtitle2());
								break;
							case "reportName":
								cellBuilder.AddContent(new ReportTitle());
								break;
							case "text":
								var obj = new ReportVariableReference();
								cellBuilder.AddContent(obj);
								while(reader.MoveToNextAttribute())
								{
									if(reader.Name == "name")
									{
										obj.VariableName = reader.Value;
									}
								}
								break;
							case "groupCount":
								cellBuilder.AddContent(new GroupCount());
								break;
							// The source attribute is read first. Moving back to the element then
							// lets ReadTable scan all of the attributes, including widths, from
							// the start.
							case "subtable":
								var sobj = new SubtableObject();
								cellBuilder.AddContent(sobj);
								ReadSubtableAttributes(sobj);
								reader.MoveToElement();
								var table = new Table();
								sobj.Subtable = table;
								ReadTable(table, out int totalHeight, out bool suppress);
								break;
							// An empty <b/> has no end tag to turn bold off again, so it is
							// ignored. The same applies to i and u.
							case "b":
								if(reader.IsEmptyElement)
									break;
								cellBuilder.Bold = true;
								break;
							case "i":
								if(reader.IsEmptyElement)
									break;
								cellBuilder.Italic = true;
								break;
							case "u":
								if(reader.IsEmptyElement)
									break;
								cellBuilder.Underline = true;
								break;
							case "br":
								cellBuilder.AddInline(new Br());
								break;
							case "a":
								var hyperlink = new HyperlinkObject();
								cellBuilder.StartHyperlink(hyperlink);
								while(reader.MoveToNextAttribute())
								{
									switch(reader.Name)
									{
										case "hreff":
											hyperlink.UrlSource = HyperlinkUrlSource.Field;
											hyperlink.UrlField = FieldReference.Parse(reader.Value);
											break;
										case "href":
											// A "reportVariable:" prefix makes the link take its
											// URL from that report variable. Any other text is a
											// literal URL.
											string value = reader.Value;
											if(value.StartsWith("reportVariable:"))
											{
												hyperlink.UrlSource = HyperlinkUrlSource.Variable;
												hyperlink.UrlVariable = value.Substring("reportVariable:".Length);
											}
											else
											{
												hyperlink.Url = value;
											}
											break;
									}
								}
								break;
							case "swf":
								var swfObj = new SwfObject();
								cellBuilder.AddContent(swfObj);
								ReadExternalObject(swfObj, ReadSwfContent);
								break;
						}
						break;//end of XmlNodeType.Element
					// Closing tags undo the formatting. A closing "a" returns inlines to the list
					// outside the hyperlink.
					case XmlNodeType.EndElement:
						switch(reader.Name)
						{
							case "b":
								cellBuilder.Bold = false;
								break;
							case "i":
								cellBuilder.Italic = false;
								break;
							case "u":
								cellBuilder.Underline = false;
								break;
							case "a":
								cellBuilder.EndHyperlink();
								break;
						}
						break;
					case XmlNodeType.Text:
						cellBuilder.AddInline(new TextRun { Text = reader.Value });
						break;
					// Whitespace marked as significant survives IgnoreWhitespace and is kept as
					// text.
					case XmlNodeType.SignificantWhitespace:
						cellBuilder.AddInline(new TextRun { Text = reader.Value });
						break;
				}
			}
			while(reader.Read() && reader.Depth >= depth);
		}

		/// <summary>
		/// Starts on the first child of an swf element. Each "text" adds a variable name and each
		/// "d" adds a field, both in document order.
		/// </summary>
		private void ReadSwfContent(SwfObject swf)
		{
			do
			{
				switch(reader.Name)
				{
					case "text":
						swf.Variables.Add(reader.GetAttribute("name"));
						break;
					case "d":
						swf.Fields.Add(FieldReference.Parse(reader.GetAttribute("f")));
						break;
				}
			} while(ReadToSibling());
		}

		/// <summary>
		/// Reads a "d" element into a field object with its format, summary, zero and negative
		/// replacements, and its offsets and scales in twips. It then reads any trigger, bindings
		/// and "script" child.
		/// </summary>
		private Content ReadFieldObject()
		{
			var obj = new FieldObject();
			string format = null;
			int decimals = -1;
			bool currencySymbol = false;
			bool percentSymbol = false;
			bool thousands = true;
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "f":
						obj.Field = FieldReference.Parse(reader.Value);
						break;
					case "m":
						format = reader.Value;
						break;
					case "decimals":
						decimals = int.Parse(reader.Value);
						break;
					case "thousands":
						thousands = reader.Value != "false";
						break;
					case "symbol":
						switch(reader.Value)
						{
							case "currency":
								currencySymbol = true;
								break;
							case "percent":
								percentSymbol = true;
								break;
						}
						break;
					case "summary":
						switch(reader.Value)
						{
							case "sum":
								obj.SummaryType = SummaryType.Sum;
								break;
							case "last":
								obj.SummaryType = SummaryType.Last;
								break;
						}
						break;
					case "lessThanZero":
						obj.LessThanZeroString = reader.Value;
						break;
					case "equalToZero":
						obj.EqualToZeroString = reader.Value;
						break;
					case "offsetX":
						obj.OffsetX = ParseToTwips(reader.Value);
						break;
					case "offsetY":
						obj.OffsetY = ParseToTwips(reader.Value);
						break;
					case "scaleX":
						obj.ScaleX = ParseToTwips(reader.Value);
						break;
					case "scaleY":
						obj.ScaleY = ParseToTwips(reader.Value);
						break;
				}
			}
			var field = obj.Field;
			// Field names listed in SpecialFieldObject.StandardNames return a plain special
			// object. Formatting and child elements are then not read.
			if(SpecialFieldObject.StandardNames.Contains(field.Name))
				return new SpecialFieldObject { Field = field };

			// An explicit "m" format wins. Otherwise "decimals" with the symbol and thousands
			// options builds one, and a decimals value of -1 (not given) leaves the format unset.
			if(format == null && decimals >= 0)
				format = FormatHelper.Create(decimals, currencySymbol, percentSymbol, thousands);

			if(format != null)
				obj.Format = format;
			// A "script" child, if any, has to follow the trigger and bindings, and its text is
			// kept as the field's script.
			if(ReadToDescendant())
			{
				ReadTriggerBindingsAndSvg(obj);
				if(reader.Name == "script")
					obj.Script = reader.ReadElementContentAsString();
			}
			return obj;
		}

		/// <summary>
		/// Converts a trigger setter's value text to the property type. Colours go through the
		/// style colour parser, and file sources resolve against the container. Anything else uses
		/// Convert.ChangeType with the invariant culture, which throws on text that cannot be
		/// converted.
		/// </summary>
		private object ParseValue(string value, Type type)
		{
			if(type == typeof(Color))
			{
				Style.ColorFromString(value, out Color color);
				return color;
			}
			if(type == typeof(FileSource))
			{
				// An empty value clears the file source instead of resolving an empty path.
				if(value == "")
					return null;
				return FileSource.Create(sourceDirectory, value);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a chart's attributes, then its children: background image, title, series, legend
		/// and axes. The labels field is applied last, because the series only exist once the
		/// children have been read.
		/// </summary>
		private void ReadChart(ChartObject chart)
		{
			var labelsSourceField = FieldReference.Empty;
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "backColor":
						chart.BackColor = ChartObject.ColorFromString(reader.Value);
						break;
					case "barBorders":
						chart.BarBorders = bool.Parse(reader.Value);
						break;
					case "isStacked":
						chart.IsStacked = bool.Parse(reader.Value);
						break;
					case "CustomPercentFormat":
						chart.CustomPercentFormat = reader.Value;
						break;
					case "CustomValueFormat":
						chart.CustomValueFormat = reader.Value;
						break;
					case "dataLabels":
						LabelParts labelParts;
						if(!Enum.TryParse(reader.Value, out labelParts))
							break;
						chart.DataLabels = labelParts;
						break;
					case "dataLabelsStyle":
						chart.DataLabelsStyle.LocalStyle = new Style(reader.Value);
						break;
					case "height":
						float f;
						if(!Utilities.TryParse(reader.Value, out f))
							break;
						chart.Height = f;
						break;
					case "labelsSourceField":
						labelsSourceField = FieldReference.Parse(reader.Value);
						break;
					case "name":
						chart.Name = reader.Value;
						break;
					case "origin":
						double d;
						if(!Utilities.TryParse(reader.Value, out d))
							break;
						chart.Origin = d;
						break;
					case "ReverseOrder":
						chart.ReverseOrder = true;
						break;
					case "seriesIn":
						if(!string.Equals(reader.Value, "fields", StringComparison.OrdinalIgnoreCase))
							break;
						chart.Transpose = true;
						break;
					case "type":
						ChartType chartType;
						if(!Enum.TryParse(reader.Value, out chartType))
							break;
						chart.Type = chartType;
						break;
					case "view3D":
						chart.View3D = true;
						break;
					case "width":
						float w;
						if(Utilities.TryParse(reader.Value, out w))
							chart.Width = w;
						break;
				}
			}
			if(ReadToDescendant())
			{
				do
				{
					switch(reader.Name)
					{
						// The background image is base64 text inside the element and is decoded to
						// bytes.
						case "BackImage":
							reader.ReadStartElement();
							chart.BackImage = Convert.FromBase64String(reader.ReadContentAsString());
							break;
						case "chartTitle":
							ReadChartTitle(chart.ChartTitle);
							break;
						case "fields":
							var series = new ChartSeries();
							chart.Series.Add(series);
							ReadChartPoints(series.Points);
							break;
						case "legend":
							ReadChartLegend(chart.Legend);
							break;
						case "series":
							ReadChartSeries(chart);
							break;
						case "xAxis":
							ReadChartAxis(chart.XAxis);
							break;
						case "yAxis":
							ReadChartAxis(chart.YAxis);
							break;
					}
				}
				while(ReadToSibling());
			}
			// The labels field goes to the first series only, and only when at least one series
			// was read.
			if(!labelsSourceField.IsEmpty && chart.Series.Count > 0)
				chart.Series[0].CaptionField = labelsSourceField;
		}

		private void ReadChartTitle(Title chartTitle)
		{
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "style":
						chartTitle.LocalStyle = new Style(reader.Value);
						break;
					case "text":
						chartTitle.Text = reader.Value;
						break;
					case "captionVariable":
						chartTitle.CaptionVariable = new ReportVariableReference(reader.Value);
						break;
					case "align":
						HorizontalAlignment align;
						if(Enum.TryParse(reader.Value, out align))
							chartTitle.Align = align;
						break;
				}
			}
		}

		/// <summary>
		/// Each child of a "fields" or "series" element becomes a point. Its value field comes from
		/// the f attribute of its first "d" descendant.
		/// </summary>
		private void ReadChartPoints(IList<ChartPoint> points)
		{
			if(!ReadToDescendant())
				return;
			do
			{
				var point = new ChartPoint();
				points.Add(point);
				ReadChartPointAttributes(point);
				// Skip moves past the "d" element, so the following ReadToSibling continues from
				// the point's level.
				if(reader.ReadToDescendant("d") && reader.MoveToAttribute("f"))
				{
					point.Field = FieldReference.Parse(reader.Value);
					reader.Skip();
				}
			}
			while(ReadToSibling());
		}

		/// <summary>
		/// Shared by points and whole series. It reads the text, colour, caption, caption variable
		/// and thickness attributes.
		/// </summary>
		private void ReadChartPointAttributes(ChartPointBase point)
		{
			if(reader.MoveToFirstAttribute())
			{
				do
				{
					switch(reader.Name)
					{
						case "Text":
							point.Text = reader.Value;
							break;
						case "color":
							point.Color = ChartObject.ColorFromString(reader.Value);
							break;
						case "colorSourceField":
							point.ColorSourceField = FieldReference.Parse(reader.Value);
							break;
						case "CaptionField":
							point.CaptionField = FieldReference.Parse(reader.Value);
							break;
						case "captionVariable":
							point.CaptionVariable = new ReportVariableReference(reader.Value);
							break;
						case "thickness":
							double d;
							if(Utilities.TryParse(reader.Value, out d))
								point.Thickness = d;
							break;
					}
				}
				while(reader.MoveToNextAttribute());
				// Returns to the element so that the descendant reads that follow start from it
				// and not from an attribute.
				reader.MoveToElement();
			}
		}

		private void ReadChartLegend(ChartLegend legend)
		{
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "style":
						legend.LocalStyle = new Style(reader.Value);
						break;
					case "hasBorder":
						legend.HasBorder = bool.Parse(reader.Value);
						break;
					case "labelParts":
						LabelParts labelParts;
						if(!Enum.TryParse(reader.Value, out labelParts))
							break;
						legend.LabelParts = labelParts;
						break;
					case "placement":
						LegendPlacement placement;
						if(!Enum.TryParse(reader.Value, out placement))
							break;
						legend.LegendPlacement = placement;
						break;
					case "placementOffset":
						legend.PlacementOffset = int.Parse(reader.Value);
						break;
				}
			}
		}

		private void ReadChartSeries(ChartObject chart)
		{
			if(!ReadToDescendant())
				return;
			do
			{
				var series = new ChartSeries();
				chart.Series.Add(series);
				ReadChartPointAttributes(series);
				ReadChartPoints(series.Points);
			}
			while(ReadToSibling());
		}

		/// <summary>
		/// Reads an axis's style, label angle, placement, tick and gridline attributes, then a
		/// "title" child if there is one.
		/// </summary>
		private void ReadChartAxis(ChartAxis axis)
		{
			while(reader.MoveToNextAttribute())
			{
				switch(reader.Name)
				{
					case "style":
						axis.LocalStyle = new Style(reader.Value);
						break;
					case "labelsAngle":
						axis.LabelsAngle = int.Parse(reader.Value);
						break;
					case "placement":
						AxisPlacement axisPlacement;
						if(!Enum.TryParse(reader.Value, out axisPlacement))
							break;
						axis.Placement = axisPlacement;
						break;
					// The mere presence of "ticks" turns ticks off, whatever its value.
					case "ticks":
						axis.Ticks = false;
						break;
					case "gridlines":
						bool gridlines;
						if(!bool.TryParse(reader.Value, out gridlines))
							break;
						axis.Gridlines = gridlines;
						break;
					case "gridlinescolor":
						axis.GridlinesColor = ChartObject.ColorFromString(reader.Value);
						break;
					case "linecolor":
						axis.LineColor = ChartObject.ColorFromString(reader.Value);
						break;
					case "gridlinesCentered":
						bool centered;
						if(bool.TryParse(reader.Value, out centered))
							axis.GridlinesCentered = centered;
						break;
				}
			}
			if(ReadToDescendant())
			{
				do
				{
					if(reader.Name == "title")
						ReadChartTitle(axis.Title);
				}
				while(ReadToSibling());
			}
		}
	}
}
