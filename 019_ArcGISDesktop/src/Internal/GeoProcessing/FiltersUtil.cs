/*
 * Builds the filters used by geoprocessing browse dialogs. composeFilters merges several filters
 * into one composite: its first child is an "all supported types" union, followed by one child per
 * distinct filter. createBrowserDialog wraps that composite in a BrowseEnvironment and can also
 * let layer files be picked. FromDataType maps a data type name to a filter, read once on first
 * use from the "gpDataTypeFilters" category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	public static class FiltersUtil
	{
		/// <summary>
		/// Returns null when there is nothing to filter by, a lone input unchanged, or a new
		/// composite otherwise. Example: input A (no children) and input B with children B1 and B2
		/// flatten to A, B1, B2. The result has the children All, A, B1, B2, where All is a copy of
		/// A merged with B1 and B2.
		/// </summary>
		public static ArcGIS.Desktop.Core.BrowseProjectFilter composeFilters(IEnumerable<ArcGIS.Desktop.Core.BrowseProjectFilter>? f)

        {
			// no filters, no filter - default behavior
			if (f == null)
				return null;
			// A single input is returned as it is, skipping the null check and flattening below,
			// so a lone null entry also yields null.
			switch (f.Count())	
			{
				//FilterUtilsTests.Test_ComposeFilter_Empty
				case 0:
					return null;
				//FilterUtilsTests.Test_ComposeFilter_One
				case 1:
					return f.First();
			}

			// cheap-o way to remove dups..
			var filters = f.Where(it => it != null)
					.SelectMany(it => (it.Filters.Count == 0) ? (IList< ArcGIS.Desktop.Core.BrowseProjectFilter>) new List< ArcGIS.Desktop.Core.BrowseProjectFilter> { it } : it.Filters)
					.Distinct(new BrowseProjectFilterComparer());
			// filters is a lazy query, so this count and each later use run the flattening and
			// Distinct again.
			var num_filters = filters.Count();
			// only null entries, no filter
			if (num_filters == 0)
				return null;
			// one filter, only one filter
			if (num_filters == 1)
				return filters.First();
            //FilterUtilsTests.Test_ComposeFilter_Dups
			var ret = new ArcGIS.Desktop.Core.BrowseProjectFilter();
			foreach (var includes_l in filters.SelectMany(it => it.Includes).Distinct())
				ret.Includes.Add(includes_l);

            //start Test: FilterUtilsTests.Test_ComposeFilter_Two
            // remove unusual excludes
            if (!filters.Select(it => it.Excludes).Where(it=>it.Count==0).Any())
			{
				// This runs only when every filter has some excludes. It keeps the first filter's
				// excludes that all the others also exclude, which is their intersection.
				foreach (string? ex in filters.Select(it => it.Excludes).FirstOrDefault())
				{
					if (filters.Skip(1).All(l => l.Excludes.Contains(ex)))
						ret.Excludes.Add(ex);
				}
			}
			// phew..
			var allfilter = filters.First().Clone();
			allfilter.Name = GpResources.FilterName_All_Supported_Types;
			// The union is added as the first child, so createBrowserDialog's additions to
			// Filters[0] land on it.
			ret.Filters.Add(allfilter);
			// add nested filters
			ret.Filters.Add(filters.First());
			foreach (var nested in filters.Skip(1))
			{
				// add includes into all-supported filter
				((IInternalBrowseFilter)allfilter).Merge(nested);
				// now add nested filter
				ret.Filters.Add(nested);
			}
            //stop Test: FilterUtilsTests.Test_ComposeFilter_Two

            return ret;

        } // composeFilters

        public static BrowseEnvironment createBrowserDialog(IEnumerable<BrowseProjectFilter> filters, bool bShowLayerFiles = false)
		{
			var filter = composeFilters(filters);
			if (bShowLayerFiles && filter != null)
			{
				// A nested filter gets the layer types on its first child, which is the union when
				// composeFilters built it. A flat filter gets them only when its allow set is
				// non-empty.
				if (filter.Filters.Count > 0)
				{
					filter.Filters[0].AddCanBeTypeId("file_lyrx");
					filter.Filters[0].AddCanBeTypeId("layer_general");
				}
				else if (((IInternalBrowseFilter)filter).AllowSet.Count > 0)
				{
					filter.AddCanBeTypeId("file_lyrx");
					filter.AddCanBeTypeId("layer_general");
				}
			}
			// With no filter, the environment is built from an empty string.
			if (filter != null)
				return new BrowseEnvironment(filter);
            else 
				return new BrowseEnvironment("");
        }

		private sealed class BrowseProjectFilterComparer : IEqualityComparer< ArcGIS.Desktop.Core.BrowseProjectFilter>
		{
			public bool Equals(ArcGIS.Desktop.Core.BrowseProjectFilter f1, ArcGIS.Desktop.Core.BrowseProjectFilter f2)
			{ return flt2str(f1).Equals(flt2str(f2)); }

			public int GetHashCode(ArcGIS.Desktop.Core.BrowseProjectFilter f)
			{ return flt2str(f).GetHashCode(); }

			/// <summary>
			/// The equality key is the name plus the child names, e.g. "Rasters;" for a flat filter
			/// named Rasters. Includes and excludes are not compared, so filters with the same
			/// names but different contents count as duplicates.
			/// </summary>
			private static readonly Func<ArcGIS.Desktop.Core.BrowseProjectFilter, string> flt2str = f => string.Format("{0};{1}", f.Name, string.Join(";", f.Filters.Select(it => it.Name)));
		} // BrowseProjectFilterComparer

		/// <summary>
		/// The map is built once, thread-safely, on the first FromDataType call. The result,
		/// including the empty fallback, stays cached in this static field.
		/// </summary>
		private static readonly Lazy<IReadOnlyDictionary<string, ArcGIS.Desktop.Core.BrowseProjectFilter>> _dataType2Filter
			= new Lazy<IReadOnlyDictionary<string, ArcGIS.Desktop.Core.BrowseProjectFilter>>(() => {
				try
				{
					return Categories.GetComponentElements(category: "gpDataTypeFilters")
						.Select(it => {
							var x = it.GetContent();
							// An element with child nodes lists sub-filters by id; an element
							// without them names a single filter in its "filter" attribute.
							if (x.HasElements)
							{
								var filter = new ArcGIS.Desktop.Core.BrowseProjectFilter();
								foreach (var ff in x.Elements())
								{
									var childFilter = ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter(ff.Attribute(name: "id").Value);
									if (ff.HasElements)
									{
										var nameAttr = ff.Attribute("Name");
										if (nameAttr != null)
											childFilter.Name = nameAttr.Value;
										foreach (var f1 in ff.Elements())
										{
											// Any action other than "allow" marks the type as one
											// not to browse into.
											if (f1.Attribute(name:"action").Value == "allow")
												childFilter.AddCanBeTypeId(f1.Attribute(name:"id").Value);
											else
												childFilter.AddDontBrowseIntoTypeId(f1.Attribute(name: "id").Value);
										}
									}
									filter.Filters.Add(childFilter);
								}
								// A single sub-filter is used directly instead of being wrapped.
								return new { id = it.ID, flt = filter.Filters.Count == 1 ? filter.Filters[0] : filter };
							}
							return new { id = it.ID, flt = BrowseProjectFilter.GetFilter(it.ReadAttribute("filter")) };
						})
						.ToDictionary(it => it.id, it => it.flt);
				}
				catch
				{
					// Any failure, such as a missing attribute or a duplicate element ID in
					// ToDictionary, leaves the map empty, so every lookup returns null.
					return new Dictionary<string, ArcGIS.Desktop.Core.BrowseProjectFilter>();
				}
			}, true);

        public static ArcGIS.Desktop.Core.BrowseProjectFilter? FromDataType(string datatypeName)
		{
			// Unknown names give null, which composeFilters skips when there are several inputs.
			return _dataType2Filter.Value.TryGetValue(key: datatypeName, out var res) ? res : null;
		}

    } // class FiltersUtil
} // namespace ArcGIS.Desktop.Internal.GeoProcessing
