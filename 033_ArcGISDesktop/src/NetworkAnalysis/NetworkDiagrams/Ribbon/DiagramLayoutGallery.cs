/*
 * Backs a ribbon gallery of diagram layouts. Each time the drop-down opens, the items are rebuilt
 * from the module's layout dictionary, and the context's active layout, or else the first item, is
 * marked selected. Clicking an item marks it selected, copies its icon and tooltip onto the
 * gallery, and applies its layout. The gallery's own SelectedIndex/SelectedItem are kept at
 * -1/null, and the current choice lives only in _selectedItem and the items' IsSelected flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon {
	internal class DiagramLayoutGalleryItem : GalleryItem {
		public bool IsSelected { get; set; }
		public DiagramLayout DiagramLayout { get; set; }
		public string AutomationId { get; set; }

		/// <summary>
		/// The gallery passes a 1-based index, so the first item's AutomationId is
		/// "diagram_layout_1".
		/// </summary>
		public DiagramLayoutGalleryItem(DiagramLayout diagramLayout, long index) : base(diagramLayout.Name, diagramLayout.ImagePath, diagramLayout.Tooltip, diagramLayout.Group) {
			AutomationId = string.Format("diagram_layout_{0}", index);
			IsSelected = false;
			DiagramLayout = diagramLayout;
		}

		~DiagramLayoutGalleryItem() {
			IsSelected = false;
		}
	}

	internal class DiagramLayoutGalleryViewModel : Gallery {
		/// <summary>
		/// Becomes true after the drop-down has loaded once. OnClick ignores items until then.
		/// </summary>
		private bool _initialized;
		private DiagramLayoutGalleryItem _selectedItem;

		public DiagramLayoutGalleryViewModel() : base() { }

		/// <summary>
		/// Drops the selection and items and marks the gallery uninitialized, so later clicks are
		/// ignored until the drop-down is reloaded.
		/// </summary>
		protected override void Uninitialize() {
			base.Uninitialize();
			if (_selectedItem != null) {
				_selectedItem = null;
			}
			if (ItemCollection != null) {
				Clear();
			}
			IsInitialized = false;
		}

		public bool IsInitialized { get { return _initialized; } private set { SetProperty(ref _initialized, value, () => IsInitialized); } }


		protected override void OnDropDownOpened() {
			base.OnDropDownOpened();

			InitializeDropDown();
		}
		protected override void OnClick(GalleryItem item) {
			if (IsInitialized) {
				InternalOnClick(item);
			}
		}

		#region Private Methods

		private void SyncIcon() {
			// The icon follows the current layout item. An index outside the collection clears
			// both the icon and the tooltip.
			int index = (_selectedItem == null) ? -1 : ItemCollection.IndexOf(_selectedItem);
			if ((index < 0) || ItemCollection.Count <= index) {
				LargeImage = SmallImage = null;
				Tooltip = "";
			} else {
				SmallImage = LargeImage = (ItemCollection[index] as GalleryItem).Icon;
				Tooltip = (ItemCollection[index] as GalleryItem).Tooltip;
			}
		}

		private void ResetGalleryItems() {
			if (_selectedItem != null) {
				_selectedItem.IsSelected = false;
				_selectedItem = null;
			}
			SelectedIndex = -1;
			SelectedItem = null;
			if (ItemCollection != null) {
				Clear();
			}
		}

		/// <summary>
		/// The items are rebuilt on every open. If this fails, HasFailedToLoadItems and the loading
		/// message are set, and the error is traced.
		/// </summary>
		private void InitializeDropDown() {
			try {
				ResetGalleryItems();

				NetworkDiagramContext context = NetworkDiagramsModule.NetworkDiagramContext;
				if (context == null) {
					// A missing context is raised as an exception, so it ends up in the failure
					// path below.
					throw new ModuleFailedToInitializeException(ExceptionAndWarningRes.NullContext);
				}

				_selectedItem = null;
				DiagramLayout diagramLayout = context.ActiveDiagramLayout;
				Dictionary<string, DiagramLayout> diagramLayouts = NetworkDiagramsModule.Current.DiagramLayouts;
				long index = 0;
				foreach (KeyValuePair<string, DiagramLayout> kvp in diagramLayouts) {
					DiagramLayoutGalleryItem galleryItem = new DiagramLayoutGalleryItem(kvp.Value, ++index);
					Add(galleryItem);
					// Matching is by reference against the context's ActiveDiagramLayout instance.
					if ((diagramLayout != null) && (diagramLayout == kvp.Value)) {
						_selectedItem = galleryItem;
					}
				}

				if ((_selectedItem == null) && !NetworkDiagramsUtil.IsEmpty(ItemCollection)) {
					_selectedItem = ItemCollection[0] as DiagramLayoutGalleryItem;
				}

				if (_selectedItem != null) {
					_selectedItem.IsSelected = true;
				}
				SyncIcon();
				// The gallery's built-in selection is cleared, so selection is shown only through
				// IsSelected and the synced icon.
				SelectedIndex = -1;
				SelectedItem = null;
				IsInitialized = true;
				HasFailedToLoadItems = false;
			} catch (Exception e) {
				HasFailedToLoadItems = true;
				LoadingMessage = RibbonRes.DiagramLayoutGalleryLoadingFailed;
				Trace.WriteLine("--- DiagramLayoutGalleryViewModel : Initialize ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine("--- DiagramLayoutGalleryViewModel : Initialize ---");
			}
		}

		/// <summary>
		/// Items that are not DiagramLayoutGalleryItem are ignored.
		/// </summary>
		private void InternalOnClick(GalleryItem item) {
			if (item == null || item is not DiagramLayoutGalleryItem) {
				return;
			}
			DiagramLayoutGalleryItem diagramLayoutItem = item as DiagramLayoutGalleryItem;
			if (diagramLayoutItem == null) {
				return;
			}

			// The previous item is deselected only when its text differs. Clicking the current
			// item keeps it selected and applies its layout again.
			if (_selectedItem != null && _selectedItem.Text != diagramLayoutItem.Text) {
				_selectedItem.IsSelected = false;
			}


			_selectedItem = diagramLayoutItem;
			_selectedItem.IsSelected = true;

			SyncIcon();
			SelectedIndex = -1;
			SelectedItem = null;
			diagramLayoutItem.DiagramLayout.Apply();
		}
		#endregion
	}
}
