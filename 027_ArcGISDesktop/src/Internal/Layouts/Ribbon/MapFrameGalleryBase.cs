/*
 * Base for ribbon galleries that list the map frames of the active layout view and let the user
 * pick one. RefreshAsync rebuilds the list with Fill, asks the subclass through QueryAsync which
 * item matches the current state, then selects it in InitMapFrameItem with _ignoreApply set, so
 * that selection does not run ApplyAsync. User clicks go through OnClick to ApplyAsync. The first
 * OnUpdate calls Initialize, and element added or removed events refresh the list again.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using Json = System.Text.Json;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal abstract class MapFrameGalleryBase : Gallery
	{
		protected bool _ignoreClick;

		// Data
		private bool _showEmpty;
		private bool _updateThumbnail;
		private string _toolTipFormat;
		/// <summary>
		/// Set by Initialize before it awaits, so OnUpdate calls during the first refresh do not
		/// start a second one.
		/// </summary>
		private bool _initialized;

		// Flags
		protected bool _ignoreApply;

		public abstract Task<MapFrameItem> QueryAsync();
		public abstract Task ApplyAsync(MapFrameItem MapFrameItem);

		protected bool ExcludeDefault { get; set; }

		#region Constructor
		public MapFrameGalleryBase(bool showEmpty = true, bool excludeDefault = false, bool updateThumbnail = true, string toolTipFormat = null)
		{
			this._showEmpty = showEmpty; // Define whether to allow selecting nothing
			this.ExcludeDefault = excludeDefault; // Exclude the default map frame
			this._updateThumbnail = updateThumbnail;
			this._toolTipFormat = toolTipFormat;

			// Events
			ElementEvent.Subscribe(OnElementEvent);
		}
		#endregion

		#region Initialization
		protected override void Uninitialize()
		{
			base.Uninitialize();
			// Matches the subscription made in the constructor; without it the event keeps calling
			// OnElementEvent on this gallery.
			ElementEvent.Unsubscribe(OnElementEvent);
		}

		public bool Only2D { get; set; }

		public virtual async Task Initialize()
		{
			this._initialized = true;

			await RefreshAsync();
		}

		public virtual bool IsEnabled()
		{
			return true;
		}
		#endregion

		#region Buttons
		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			// Rebuilds the list each time the drop-down opens, using the ExcludeDefault and Only2D
			// values current at that moment.
			this.Fill();
		}

		protected override async void OnClick(object obj)
		{
			// Set only inside InitMapFrameItem, so clicks raised while the selection is set in
			// code apply nothing.
			if (this._ignoreApply)
				return;

			var item = obj as MapFrameItem;
			if (this._updateThumbnail && item != null)
			{
				this.Caption = item.Caption;
				this.SmallImage = this.LargeImage = item.Thumbnail;
			}

			// Receives null when obj is not a MapFrameItem, and the caption update above is
			// skipped then too.
			await ApplyAsync(obj as MapFrameItem);
		}

		protected override async void OnUpdate()
		{
			if (!this._initialized)
				await Initialize();

			this.Enabled = IsEnabled();
		}
		#endregion

		#region Update Selection

		/// <summary>Find a specific MapFrameItem for the given name</summary>
		/// <param name="mapFrameName">MapFrame name</param>
		/// <returns>MapFrameItem</returns>
		protected MapFrameItem FindMapFrameItem(string mapFrameName)
		{
			foreach (var item in this.GetItemCollectionClone())
			{
				var mapFrameItem = item as MapFrameItem;
				if (mapFrameItem == null)
					continue;

				// An item without a MapFrame, which is the None entry Fill adds when _showEmpty is
				// true, matches a null or empty name; otherwise the first frame whose Name equals
				// mapFrameName wins.
				if (mapFrameItem.MapFrame != null)
				{
					if (mapFrameItem.MapFrame.Name == mapFrameName)
						return mapFrameItem;
				}
				else if (String.IsNullOrEmpty(mapFrameName))
				{
					return mapFrameItem;
				}
			}

			return null;
		}

		protected MapFrameItem FindMapFrameItem(MapFrameItem targetItem)
		{
			foreach (var item in this.GetItemCollectionClone())
			{
				var mapFrameItem = item as MapFrameItem;
				if (mapFrameItem == null)
					continue;

				// Compared with ==, so targetItem should be one of the current items, as
				// FindMapFrameItem(string) returns; a null target gives null because null entries
				// are skipped.
				if (mapFrameItem == targetItem)
				{
					return mapFrameItem;
				}
			}

			return null;
		}

		protected void InitMapFrameItem(MapFrameItem targetItem)
		{
			this._ignoreApply = true;
			var item = this.FindMapFrameItem(targetItem);
			if (item == null)
			{
				// No match, including a null item from QueryAsync, clears the selection and, when
				// thumbnails are tracked, blanks the caption and images.
				this.SelectedIndex = -1;

				if (this._updateThumbnail)
				{
					this.Caption = " ";
					this.SmallImage = this.LargeImage = null;
				}
			}
			else
			{
				this.SelectedItem = item;

				if (this._updateThumbnail)
				{
					this.Caption = item.Caption;
					this.SmallImage = this.LargeImage = item.Thumbnail;
				}		
			}
			this._ignoreApply = false;
		}

		// Other
		public async Task RefreshAsync()
		{
			// Fill must come first, because QueryAsync implementations search the newly built
			// collection and InitMapFrameItem selects that same instance.
			this.Fill();

			var item = await this.QueryAsync();
			this.InitMapFrameItem(item);
		}
		#endregion


		#region Design Time
		protected virtual void Fill()
		{
			var items = new ObservableCollection<object>();
			if (LayoutsModule.ActiveLayoutView != null)
			{
				var mapFrames = LayoutsModule.ActiveLayoutView.Layout?.GetFlattenedElements()?.OfType<MapFrame>();
				if (mapFrames != null && mapFrames.Any())
				{
					foreach (MapFrame mapFrame in mapFrames)
					{
						if (this.ExcludeDefault && mapFrame == LayoutsModule.ActiveLayoutView.DefaultMapFrame)
							continue;

						var mapView = LayoutsModule.ActiveLayoutView.GetMapView(mapFrame);

						// Frames with no map view are kept even when Only2D is set; only an
						// existing view that is not 2D is skipped.
						if (this.Only2D && mapView != null && !mapView.Is2D)
							continue;

						var newItem = new MapFrameItem();
						newItem.MapFrame = mapFrame;
						// The tooltip format can be replaced by the caller, otherwise the default one is used
						newItem.Tooltip = string.Format(String.IsNullOrEmpty(this._toolTipFormat) ? Properties.Resources.NewMapFrameSource : this._toolTipFormat, mapFrame.Name);
						newItem.Caption = mapFrame.Name;
						newItem.FontStyle = "Normal";
						if (mapView != null)
							newItem.Thumbnail = mapView.SmallImageSource;
						items.Add(newItem);
					}
				}
			}

			// Appended after all frames with a null MapFrame; ApplyAsync receives this item when
			// the user picks None.
			if (this._showEmpty)
			{
				var emptyItem = new MapFrameItem();
				emptyItem.MapFrame = null;
				emptyItem.Thumbnail = null;
				emptyItem.Tooltip = Properties.Resources.NewMapFrameSourceEmptyTip;
				emptyItem.Caption = Properties.Resources.None;
				emptyItem.FontStyle = "Italic";
				items.Add(emptyItem);
			}

			// The list is built in a local collection and the gallery's items change only here.
			this.Clear();
			this.CopyFrom(items);
		}

		private async void OnElementEvent(ElementEventArgs args)
		{
			switch (args?.Hint)
			{
				case ElementEventHint.ElementAdded:
				case ElementEventHint.ElementRemoved:
					await this.RefreshAsync();
					break;
			}
		}

		private ObservableCollection<object> GetItemCollectionClone()
		{
			var items = this.ItemCollection;
			var itemsClone = new ObservableCollection<object>();

			// Copies under the collection's SyncRoot so the snapshot is taken under the same lock
			// other SyncRoot users hold.
			lock (((System.Collections.ICollection)items).SyncRoot)
			{
				foreach (var item in this.ItemCollection)
				{
					itemsClone.Add(item);
				}
			}

			return itemsClone;
		}
		#endregion
	}
}
