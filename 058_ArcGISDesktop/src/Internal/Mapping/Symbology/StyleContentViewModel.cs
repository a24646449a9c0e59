/*
 * Runs a search of one style file's items into a collection the caller supplies, and tracks
 * whether that search is still loading. The constructor fixes the type filter, search text and
 * sort order. Initialize must follow, because it sets the path, preview size, page size and target
 * collection and starts SearchStyles at once. Loading is read and written under a lock, and each
 * change goes on to StyleProjectItem.SetContentLoading for the style path.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class StyleContentViewModel
	{
		/// <summary>
		/// These are static, so each Initialize call resets the page count and preview size for
		/// every instance.
		/// </summary>
		private static int _SearchPageCount = 50;
		private static int _PreviewSize = 64;

		private string _StylePath;
		private bool _Loading;
		private ICollection<StyleItemInternal> _StyleItems;

		private IStyleSearchListener _ActiveSearchListner;

		private StyleItemType _ItemTypeFilter;
		private string _SearchFilter = "";
		private bool _SortByName;

		private object _LoadingLock = new object();

		#region Constructor

		public StyleContentViewModel(StyleItemType itemTypeFilter, string searchFilter, bool sortByName)
		{
			_Loading = false;
			_ItemTypeFilter = itemTypeFilter;
			_SearchFilter = searchFilter;
			_SortByName = sortByName;
		}

		public void Initialize(string stylePath, int previewSize, int searchPageCount, ICollection<StyleItemInternal> styleItems)
		{
			_StylePath = stylePath;
			_PreviewSize = previewSize;
			_SearchPageCount = searchPageCount;
			_StyleItems = styleItems;
			SearchStyles();
		}

		#endregion

		#region Properties

		public bool Loading
		{
			get
			{
				lock (_LoadingLock)
				{
					return _Loading;
				}
			}
			private set
			{
				lock (_LoadingLock)
				{
					// Only real changes reach SetContentLoading; setting the same value again is
					// not forwarded.
					if (_Loading == value)
						return; //No change;

					_Loading = value;
					StyleProjectItem.SetContentLoading(_StylePath, value);
				}
			}
		}

		#endregion

		#region Search logic

		private void SearchStyles()
		{
			// A search that is still loading is cancelled first, so each instance holds at most
			// one active listener.
			if (Loading)
			{
				CancelSearch(); // This sets Loading = false;
			}

			Loading = true;

			var searchListner = new StyleItemSearchListener(_StyleItems);
			searchListner.FitSizeForPointSymbol = false; // respect preview size

			_ActiveSearchListner = searchListner;

			// get a specific ColorModel + color profile that must be used for this task
			ColorModel colorModel = string.Compare(StyleUtil.GetStyleMetadata(_StylePath, StyleUtil.StyleMetadata.ColorModel), "CMYK", StringComparison.InvariantCulture) == 0 ? ColorModel.CMYK : ColorModel.RGB;
			string RGBColorProfile = StyleUtil.GetStyleMetadata(_StylePath, StyleUtil.StyleMetadata.RGBColorProfile);
			string CMYKColorProfile = StyleUtil.GetStyleMetadata(_StylePath, StyleUtil.StyleMetadata.CMYKColorProfile);
			var settings = new ColorManagementSettings(colorModel, RGBColorProfile, CMYKColorProfile);

			StyleSearchManager.SearchStyleItems(
				searchListner,
				_StylePath,
				itemTypeFilter: _ItemTypeFilter,
				searchFilter: _SearchFilter,
				exactSearch: false,
				groupOption: StyleGroupOption.NoGrouping,
				sortResultsByName: _SortByName,
				previewSize: _PreviewSize,
				ignoreCache: false,
				pageCount: _SearchPageCount,
				maximumCount: 32767, // search all
				Progressor.None,
				defaultSymbolsOnly: false,
				colorManagementSettings: settings);

			// Loading is cleared here only if the listener already reports completion; otherwise
			// it stays true until CancelSearch or a new search.
			OnSymbolSearchCompleted(searchListner);
		}

		public bool IsCancelled()
		{
			// Reports cancelled whenever no listener is held, which is the case before Initialize
			// and after CancelSearch.
			if (_ActiveSearchListner == null)
				return true;
			return _ActiveSearchListner.IsCancelled;
		}

		internal void CancelSearch(bool noWait = false)
		{
			if (!Loading || _ActiveSearchListner == null)
				return;

			// The cancel flag is set on the listener object the search was given, before this
			// instance drops its own reference to it.
			Loading = false;
			_ActiveSearchListner.IsCancelled = true;
			_ActiveSearchListner = null;
		}

		private void OnSymbolSearchCompleted(IStyleSearchListener searchListner)
		{
			if (searchListner == null) return;

			// A cancelled listener leaves Loading alone, since CancelSearch has already cleared
			// it.
			if (searchListner.IsCancelled)
			{
				return;
			}

			if (searchListner.IsComplete)
			{
				Loading = false;
			}
		}


		#endregion
	}
}
