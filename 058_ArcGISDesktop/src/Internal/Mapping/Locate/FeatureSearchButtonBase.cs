/*
 * Toggle buttons that pick the layer search mode and the layer search filter for the active
 * feature locate pane. Each concrete button passes one fixed enum value to a base class, which
 * compares it with the value stored for the pane's GUID to decide whether the button shows as
 * checked. A click writes the button's value for that pane. The update pass then re-reads the
 * stored value, so within a group only the button whose value matches stays checked.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	internal class FeatureSearchModeButtonBase : Button
	{
		/// <summary>
		/// The one mode this button stands for. It is set once by the subclass constructor and
		/// compared with the pane's stored mode.
		/// </summary>
		private readonly LayerSearchMode _searchMode;

		public FeatureSearchModeButtonBase(LayerSearchMode searchMode)
		{
			_searchMode = searchMode;
			var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
			IsChecked = _searchMode == LocateDockPaneViewModel.GetLayerSearchMode(guid);
		}

		protected override void OnClick()
		{
			LocateDockPaneViewModel.SetLayerSearchMode(
				LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature), _searchMode);
			// Checks the button at once instead of waiting for the next OnUpdate, which recomputes
			// the state from the stored mode anyway.
			this.IsChecked = true;
		}

		/// <summary>
		/// Runs on every framework refresh and looks up the active pane GUID again each time, so a
		/// mode changed elsewhere or a change of pane shows here without a click.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();
			var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
			IsChecked = _searchMode == LocateDockPaneViewModel.GetLayerSearchMode(guid);
		}
	}

	internal class FeatureSearchFilterButtonBase : Button
	{
		/// <summary>
		/// The filter counterpart of _searchMode, handled the same way through GetLayerSearchFilter
		/// and SetLayerSearchFilter.
		/// </summary>
		private readonly LayerSearchFilter _filter;

		public FeatureSearchFilterButtonBase(LayerSearchFilter filter)
		{
			_filter = filter;
			var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
			IsChecked = _filter == LocateDockPaneViewModel.GetLayerSearchFilter(guid);
		}

		protected override void OnClick()
		{
			LocateDockPaneViewModel.SetLayerSearchFilter(
				LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature), _filter);
			IsChecked = true;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
			IsChecked = _filter == LocateDockPaneViewModel.GetLayerSearchFilter(guid);
		}
	}

	/// <summary>
	/// Each subclass only fixes the enum value. All behaviour lives in the two base classes.
	/// </summary>
	internal class FeatureSearchModeExactButton : FeatureSearchModeButtonBase
	{
		public FeatureSearchModeExactButton() : base(LayerSearchMode.Exact)
		{
		}
	}

	internal class FeatureSearchModeContainsButton : FeatureSearchModeButtonBase
	{
		public FeatureSearchModeContainsButton() : base(LayerSearchMode.Contains)
		{
		}
	}

	internal class FeatureSearchModeEnhancedButton : FeatureSearchModeButtonBase
	{
		public FeatureSearchModeEnhancedButton() : base(LayerSearchMode.Enhanced)
		{
		}
	}

	internal class FeatureSearchFilterAllButton : FeatureSearchFilterButtonBase
	{
		public FeatureSearchFilterAllButton() : base(LayerSearchFilter.All)
		{
		}
	}

	internal class FeatureSearchFilterCurrentExtentButton : FeatureSearchFilterButtonBase
	{
		public FeatureSearchFilterCurrentExtentButton() : base(LayerSearchFilter.CurrentExtent)
		{
		}
	}

	internal class FeatureSearchFilterVisibleButton : FeatureSearchFilterButtonBase
	{
		public FeatureSearchFilterVisibleButton() : base(LayerSearchFilter.Visible)
		{
		}
	}

	internal class FeatureSearchFilterVisibleCurrentExtentButton : FeatureSearchFilterButtonBase
	{
		public FeatureSearchFilterVisibleCurrentExtentButton() : base(LayerSearchFilter.VisibleCurrentExtent)
		{
		}
	}
}
