using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// Tree item for one grid or graticule on a map frame; the map frame is the Element and the
	/// grid is the Part.
	/// </summary>
	internal class TOCMapGridViewModel : TOCElementPartViewModelBase
	{
		#region Private members
		protected ContextMenu _contextMenu;
		#endregion

		#region Constructor
		public TOCMapGridViewModel(MapFrame mapFrame, CIMMapGrid mapGrid, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent)
		{
			AutomationId = @"layoutTOCItem_" + mapGrid.GetType().Name + @"_" + mapGrid.Name;

			Element = mapFrame;

			// Unhook before Part is replaced so a grid never keeps a handler from this item; in a
			// fresh constructor MapGrid is still null, so this only matters if the base already
			// set a Part.
			if (MapGrid != null)
				MapGrid.PropertyChanged -= MapGrid_PropertyChanged;

			Part = mapGrid;

			if (MapGrid != null)
				MapGrid.PropertyChanged += MapGrid_PropertyChanged;
		}

		private void MapGrid_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only visibility is relayed, so the tree binding refreshes when the grid is shown or
			// hidden elsewhere.
			if (e.PropertyName == @"IsVisible")
				this.NotifyPropertyChanged(@"IsVisible");
		}
		#endregion

		#region Dispose
		public override void Dispose()
		{
			// Unhooking and base disposal run together on the UI thread, the thread the bindings
			// use.
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				if (MapGrid != null)
					MapGrid.PropertyChanged -= MapGrid_PropertyChanged;

				base.Dispose();
			}, DispatcherPriority.Normal, true);
		}
		#endregion

		#region Properties
		internal virtual CIMMapGrid MapGrid { get { return Part as CIMMapGrid; } }

		internal virtual MapFrame MapFrame { get { return Element as MapFrame; } }

		protected override async void UpdateName(string name)
		{
			if (Layout == null)
				return;

			// Null, empty or whitespace-only names are ignored rather than clearing the grid's
			// name.
			if (string.IsNullOrEmpty(name?.Trim()))
				return;

			// The rename goes through a bulk update of the owning map frame, so it lands as one
			// named operation; the grid is matched by ElementPart.IsEqual and only the first match
			// is renamed.
			await Layout.DoBulkUpdateAsync(Layout, new[] { MapFrame.Name }, true, Resources.OperationRenameMapGrid,
				(cimElement, i) =>
				{
					var mapFrame = cimElement as CIMMapFrame;
					foreach (var gridCandidate in mapFrame.Grids)
					{
						if (ElementPart.IsEqual(gridCandidate, MapGrid))
						{
							gridCandidate.Name = name;
							break;
						}
					}
				});
		}

		///<summary>Path to the TOC image</summary>
		public ImageSource ImagePath
		{
			get { return Application.Current.Resources["GridsAndGraticulesTOC16"] as ImageSource; }
		}

		///<summary>Define the visibility of the tool/layer</summary>
		public override bool IsVisible
		{
			get
			{
				// A missing grid reads as hidden.
				return MapGrid?.IsVisible ?? false;
			}
		}

		public override bool IsCompatibleWithSelection
		{
			get
			{
				//Not in multiselect mode - always compatible
				if (Root.ItemSelection.SelectedItems.Count == 0)
					return true;

				//You shouldn't be able to select an element at the same time as a map frame or group layer
				//and you should be able to select multiple sub items from a single element
				//which means these options are mutually exclusive.
				var ancestors = new List<TreeViewItemViewModel>();
				// Starts at Parent, so this item itself is never in the list; the walk assumes
				// Parent is not null, since the first pass adds and dereferences it without a
				// check.
				var ancestor = Parent;
				do
				{
					ancestors.Add(ancestor);
					ancestor = ancestor.Parent;
				} while (ancestor != null);

				//If the element types are different, they aren't compatible
				var mapGridType = MapGrid?.GetType();

				// Any selected item that is not a grid, is an ancestor of this item, or holds a
				// grid of a different CIM type rules this item out.
				foreach (TreeViewItemViewModel item in Root.ItemSelection.SelectedItems)
				{
					//Incompatible with anything other than a map grid
					if (!(item is TOCMapGridViewModel))
						return false;

					//Is this item an ancestor of my siblings
					if (ancestors.Contains(item))
						return false;

					//Compatible if the element types are the same otherwise incompatible
					if ((item as TOCMapGridViewModel).MapGrid?.GetType() != mapGridType)
						return false;
				}

				//It's compatible!
				return true;
			}
		}
		#endregion

		#region Context Menus
		public ContextMenu ContextMenu
		{ get { return _contextMenu ?? (_contextMenu = FrameworkApplication.CreateContextMenu("esri_layouts_gridContextMenu")); } }

		public ContextMenu MapGridContextMenu
		{
			get { return ContextMenu; }
		}
		#endregion //Context Menus

		public override void ItemProperties()
		{
			LayoutsModule.ShowElementDockPane();
		}

		/// <summary>
		/// Returns the first grid item in the given collection whose grid matches by
		/// ElementPart.IsEqual, or null; only direct items are searched, not their children.
		/// </summary>
		internal static TOCMapGridViewModel FindItem(ObservableCollection<TreeViewItemViewModel> items, CIMMapGrid mapGrid)
		{
			//find the map grid
			foreach (TOCMapGridViewModel item in items.OfType<TOCMapGridViewModel>())
			{
				// does it match?
				if (ElementPart.IsEqual(item.MapGrid, mapGrid))
					return item;
			}

			//no match
			return null;
		}

		public Visibility ExpanderVisibility => Visibility.Collapsed;
	}
}
