/*
 * Fills a combo box with the current project's maps and tracks which map is selected. FillItems
 * rebuilds the item list from Project.Current and, when the constructor's filter flag is on,
 * limits it to maps compatible with the chosen map's viewing mode. It always appends a "None"
 * entry at the end. Both FillItems and the SelectedItem setter report the change to the owning
 * parent under the property name given to the constructor.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	public class MapComboVM : ControlVMBase
	{
		private bool _viewingModeFilter;
		private MapViewingMode? _viewingMode;
		private MapItem _selectedMapItem;

		/// <summary>
		/// Plain storage with no change notification; a value set here takes effect only at the
		/// next FillItems call.
		/// </summary>
		public MapViewingMode? ViewingMode
		{
			get
			{
				return _viewingMode;
			}
			set
			{
				_viewingMode = value;
			}
		}
		public MapComboVM(IControlParent parent, string propName, bool viewingModeFilter = false)
			: base(parent, propName)
		{
			_viewingModeFilter = viewingModeFilter;
		}

		/// <summary>
		/// A null current mode, or any mode other than these four, accepts every map. Otherwise 2D
		/// modes accept only 2D modes and scene modes accept only scene modes. For example,
		/// SceneLocal against SceneGlobal returns true, and Map against SceneLocal returns false.
		/// </summary>
		internal static bool ValidViewingMode(MapViewingMode? curViewingMode, MapViewingMode viewingMode)
		{
			if (curViewingMode != null)
			{
				switch (curViewingMode)
				{
					case MapViewingMode.Map:
					case MapViewingMode.MapStereo:
						return (viewingMode == MapViewingMode.Map || viewingMode == MapViewingMode.MapStereo);
					case MapViewingMode.SceneGlobal:
					case MapViewingMode.SceneLocal:
						return (viewingMode == MapViewingMode.SceneLocal || viewingMode == MapViewingMode.SceneGlobal);
					default:
						return true;
				}
			}
			return true;
		}

		public void FillItems(string selectedPath)
		{
			ObservableCollection<MapItem> items = new ObservableCollection<MapItem>();
			var container = Project.Current?.GetMaps();
			if (container != null)
			{
				var curViewingMode = this._viewingMode;
				// An empty path leaves the previous selection untouched; only a non-empty path
				// resets it before the search.
				if (!string.IsNullOrEmpty(selectedPath))
				{
					this._selectedMapItem = null;
				}
				if (!string.IsNullOrEmpty(selectedPath))
				{
					foreach (MapProjectItem projItemInternal in container)
					{
						var item = new MapItem(projItemInternal);
						if (projItemInternal.Path == selectedPath)
						{
							this._selectedMapItem = item;
							// An explicit ViewingMode takes priority; otherwise, with filtering
							// on, the selected map's own mode becomes the filter.
							if ((this._viewingModeFilter) && (!this._viewingMode.HasValue))
							{
								curViewingMode = projItemInternal.ViewingMode;
							}
						}
					}
				}
				foreach (MapProjectItem projItemInternal in container)
				{
					var item = new MapItem(projItemInternal);
					if (ValidViewingMode(curViewingMode, projItemInternal.ViewingMode))
					{
						items.Add(item);
					}
				}
			}
			// Added in every case, even with no project, so the list is never empty.
			var itemNone = new MapItem();
			items.Add(itemNone);
			if ((container == null) && !string.IsNullOrEmpty(selectedPath))
			{
				this._selectedMapItem = null;
			}
			ItemsSource = items;
			// A path that matched no map, or a missing project, falls back to the "None" entry.
			if (!string.IsNullOrEmpty(selectedPath) && (this._selectedMapItem == null))
			{
				this._selectedMapItem = itemNone;
			}
			NotifyPropertyChanged(() => this.SelectedItem);
			NotifyPropertyChanged(() => this.ItemsSource);

			_parent.NotifyChanged(_propName, false);
		}
		public MapItem SelectedItem
		{
			get
			{
				return _selectedMapItem;
			}
			set
			{
				SetProperty(ref _selectedMapItem, value, () => this.SelectedItem);
				// Initialized() is negated and passed to the parent, so the value sent depends on
				// whether the parent is still initializing.
				_parent.NotifyChanged(_propName, !_parent.Initialized());
			}
		}

		public ObservableCollection<MapItem> ItemsSource { get; set; }
	}
}
