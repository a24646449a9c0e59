/*
 * Chooses and orders the data rows under /Report/ReportData/ReportData for a report layout node
 * and returns them as groups of navigators. FormSource builds a one-shot instance. Form picks
 * FormNew when the layout has sort or group child elements, and otherwise FormOld, which reads
 * attributes on the layout node. Both fill the shared sort fields, grouping and sourceNavigators,
 * via FindKnownSource (rows matching the source path) or FormAllSources (each element after the
 * first, except images), and Execute then sorts column values and maps the index groups back to
 * navigators. Several cases short-circuit to one group holding the whole ReportData node, an empty
 * group, or all rows unsorted.
 */
using System.Xml.XPath;
using HTMLext.Base;
using HTMLext.Base.Order;

namespace HTMLext.Converters;

public class SortGroup
{
	private string resort_field = "";
	private const string FIELD = "field";
	private int maxItems;
	private int cutItems;
	private XPathNavigator main;
	private readonly string DefaultPath = "/Report/ReportData/ReportData";
	private readonly string DefaultPathTo = "/Report/ReportData/ReportData/";
	private XPathNavigator report;
	private string grouping;
	private string source;
	private string sort_field = "";
	private string sort_field2 = "";
	private string sort_order = "";
	private string sort_order2 = "";
	private string data_type = "";
	private string data_type2 = "";
	private static readonly string[] dataVariants = ["data", "locator", "Data", "trade", "table1", "analysis"];

	private XPathNavigator[] sourceNavigators;
	private XPathNavigator sort;
	private XPathNavigator group;

	private bool existSort;
	private bool existGroup;

	private SortGroup(XPathNavigator main, XPathNavigator report)
	{
		this.main = main.Clone();
		this.report = report.Clone();
	}

	public static XPathNavigator[][] FormSource(XPathNavigator main, XPathNavigator report)
	{
		var sg = new SortGroup(main, report);
		return sg.Form();
	}

	private XPathNavigator[][] Form()
	{
		sort = report.Clone();
		existSort = sort.MoveToChild("sort", "");
		group = report.Clone();
		existGroup = group.MoveToChild("group", "");
		return existSort || existGroup ? FormNew() : FormOld();
	}

	private struct Sort
	{
		public string field;
		public string order;
		public string type;
	};

	private XPathNavigator[][] FormNew()
	{
		source = "";
		grouping = "";
		// Holds up to two keys: a group field, when present, takes slot 0, and sort fields fill
		// the remaining slots, stopping at two.
		Sort[] sortes = new Sort[2];
		var s = 0;
		if (existGroup)
		{
			var ftemp = group.Clone();
			var c = ftemp.SelectChildren(FIELD, "");
			if (c.MoveNext())
			{
				grouping = "group";
				sortes[s++] = ReadField(c.Current);
			}
		}

		if (existSort)
		{
			var temp = report.SelectDescendants("table", "", false);
			while (temp.MoveNext())
			{
				var t = temp.Current;
				// Only the first table with dynamicColumns > 0 counts. For example, widths
				// "10;10;20;20;20;20", fixedColumns 2 and dynamicColumns 2 give maxItems (6-2)/2 =
				// 2, which Execute uses to restrict grouped results.
				var dc = Navigator.GetAttrInt(t, @"dynamicColumns");
				if (dc > 0)
				{
					var fc = Navigator.GetAttrInt(t, @"fixedColumns");
					var widths = Navigator.GetAttr(t, @"widths").Split(';').Length;
					maxItems = (widths - fc) / dc;
					break;
				}
			}

			var stemp = sort.Clone();
			var f = stemp.SelectChildren(FIELD, "");
			while (f.MoveNext())
			{
				if (grouping.Length == 0)
				{
					grouping = "sort";
				}

				sortes[s++] = ReadField(f.Current);
				if (s == 2)
				{
					break;
				}
			}
		}

		// With a single key, the second slot copies it, so the secondary order repeats the
		// primary.
		if (s == 1)
		{
			sortes[s] = sortes[0];
		}

		// The source is empty here, so this either returns the whole ReportData node or fills
		// sourceNavigators through FormAllSources, which the checks below rely on.
		var g = GetDefaultGrouping();
		if (g != null)
		{
			return g;
		}

		// No group or sort field element was found, so all rows form one unsorted group.
		if (sortes[0].field == null)
		{
			return FormSourceAsOneGroup(sourceNavigators);
		}

		if (sourceNavigators.Length == 0)
		{
			return FormDefaultSource(main, DefaultPath);
		}

		if (sourceNavigators[0].Name == "benchmark_report")
		{
			return FormSourceAsOneGroup(sourceNavigators);
		}

		sort_field = sortes[0].field;
		sort_order = sortes[0].order;
		data_type = sortes[0].type;
		sort_field2 = sortes[1].field;
		sort_order2 = sortes[1].order;
		data_type2 = sortes[1].type;

		if (sort_field2.Length == 0 && grouping == @"STORE_ID")
		{
			sort_field2 = @"RING";
		}

		// Without a secondary field, the primary field is reused.
		if (sort_field2.Length == 0)
		{
			sort_field2 = sort_field;
		}

		return Execute(sourceNavigators);
	}

	private static Sort ReadField(XPathNavigator field)
	{
		// sort-order takes precedence over order, and missing attributes read as empty strings.
		Sort s;
		s.field = field.GetAttribute("name", "");
		s.order = field.GetAttribute("sort-order", "");
		if (s.order.Length == 0)
		{
			s.order = field.GetAttribute("order", "");
		}

		s.type = field.GetAttribute("data-type", "");
		return s;
	}

	private XPathNavigator[][] FormOld()
	{
		source = report.GetAttribute("source", "");
		grouping = "";
		sort_field = report.GetAttribute("sort", "");
		if (sort_field.Length > 0)
		{
			grouping = "sort";
		}

		// A group attribute overrides sort: it becomes the sort field and switches grouping to
		// "group".
		var groupString = report.GetAttribute("group", "");
		if (groupString.Length > 0)
		{
			grouping = "group";
			sort_field = groupString;
		}

		// With neither a source nor sort/group attributes, the whole ReportData node is returned
		// as one group.
		if (source.Length == 0 && grouping.Length == 0)
		{
			return FormDefaultSource(main, DefaultPath);
		}

		var g = GetDefaultGrouping();
		if (g != null)
		{
			return g;
		}

		sort_order = report.GetAttribute("sort-order", "");
		sort_order2 = report.GetAttribute("sort-order2", "");
		data_type = report.GetAttribute("data-type", "");
		data_type2 = report.GetAttribute("data-type2", "");

		sort_field2 = report.GetAttribute("sort-field2", "");
		if ((sort_field2.Length == 0) && (grouping == "STORE_ID"))
		{
			sort_field2 = "RING";
		}

		if (sort_field2.Length == 0)
		{
			sort_field2 = sort_field;
		}

		// cut-item2 and resort-field are read only here, so on the FormNew path they keep their
		// defaults of 0 and "" and are not applied.
		cutItems = Navigator.GetAttrInt(report, "cut-item2");
		resort_field = Navigator.GetAttr(report, "resort-field");

		return Execute(sourceNavigators);
	}

	private XPathNavigator[][] GetDefaultGrouping()
	{
		var knownSource = FindKnownSource();
		if (knownSource != null)
		{
			return knownSource;
		}

		return FindUnknownSource() ? null : FormDefaultSource(main, DefaultPath);
	}

	/// <summary>
	/// The source is an XPath relative to DefaultPathTo. No match gives one empty group, and
	/// matches without grouping are returned unsorted as one group. A null result after a match
	/// means sourceNavigators is ready for sorting.
	/// </summary>
	private XPathNavigator[][] FindKnownSource()
	{
		if (source.Length > 0)
		{
			var b = main.Select(DefaultPathTo + source);
			if (b.Count == 0)
			{
				return FormNullSource();
			}

			sourceNavigators = new XPathNavigator[b.Count];
			var bi = 0;
			while (b.MoveNext())
			{
				sourceNavigators[bi++] = b.Current.Clone();
			}

			if (grouping.Length == 0)
			{
				return FormSourceAsOneGroup(sourceNavigators);
			}
		}

		return null;
	}

	private bool FindUnknownSource()
	{
		if (source.Length == 0)
		{
			// Requires at least two element children; otherwise the caller falls back to the whole
			// ReportData node.
			var child = main.SelectSingleNode(DefaultPath)!.Clone();
			if (!child.MoveToChild(XPathNodeType.Element))
			{
				return false;
			}

			if (!child.MoveToNext(XPathNodeType.Element))
			{
				return false;
			}
			if (!FormAllSources())
			{
				return false;
			}
		}

		return true;
	}

	private bool FormAllSources()
	{
		var list = new List<XPathNavigator>();
		var child = main.SelectSingleNode(DefaultPath)!.Clone();
		if (!child.MoveToChild(XPathNodeType.Element))
		{
			return false;
		}

		while (child.MoveToNext(XPathNodeType.Element))
		{
			if (child.LocalName != "images")
			{
				list.Add(child.Clone());
			}
		}

		sourceNavigators = new XPathNavigator[list.Count];
		list.CopyTo(sourceNavigators);
		return true;
	}

	private XPathNavigator[][] Execute(XPathNavigator[] sourceNavigators)
	{
		var col = GetColumnByName(sourceNavigators, sort_field);
		int[][] res;
		// "sort" uses a plain sort on one column. Any other grouping uses SortByGroups with both
		// columns and then applies maxItems, cutItems and resort_field, each only when it is set.
		if (grouping == "sort")
		{
			res = SortIntegers.Sort(col, sort_order, data_type);
		}
		else
		{
			var col2 = GetColumnByName(sourceNavigators, sort_field2);
			res = SortIntegers.SortByGroups(col, sort_order, data_type, col2, sort_order2, data_type2);
			if (maxItems > 0)
			{
				res = Integer.Restrict(res, maxItems);
			}

			if (cutItems > 0)
			{
				res = Integer.Cut(res, cutItems);
			}

			if (resort_field.Length > 0)
			{
				var col3 = GetColumnByName(sourceNavigators, resort_field);
				SortIntegers.Sort(res, col3, "", "");
			}
		}

		return Navigator.Get(sourceNavigators, res);
	}

	/// <summary>
	/// Row i gets the text of the first node that field selects relative to that row, or empty when
	/// nothing matches, so the result stays parallel to rows.
	/// </summary>
	private static string[] GetColumnByName(XPathNavigator[] rows, string field)
	{
		var n = rows.Length;
		var col2 = new string[n];
		for (var i = 0; i < n; i++)
		{
			var nav = rows[i].SelectSingleNode(field);
			col2[i] = nav != null ? nav.Value : "";
		}

		return col2;
	}

	private static XPathNavigator[][] FormDefaultSource(XPathNavigator main, string defaultPath)
	{
		return
		[
			[
				main.SelectSingleNode(defaultPath)!.Clone()
			]
		];
	}

	private static XPathNavigator[][] FormNullSource()
	{
		return
		[
			[] // Without any navigators
		];
	}

	private static XPathNavigator[][] FormSourceAsOneGroup(XPathNavigator[] sourceNavigators)
	{
		return [sourceNavigators];
	}
}
