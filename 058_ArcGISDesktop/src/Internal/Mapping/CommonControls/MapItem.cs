/*
 * Describes one entry in map pickers and galleries: a project map, a map view, a bookmark, or an
 * empty "None" placeholder. Each constructor fills the same display properties (caption, group,
 * tooltip, font style, thumbnail, viewing mode) from its source and keeps the source object in
 * Data. When a view is given, its thumbnail is captured in the background after construction.
 * Entries compare equal when their MapPath and Caption match.
 */
using System;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;


namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
	public partial class MapItem : PropertyChangedBase, IEquatable<MapItem>
	{
		private ImageSource _thumbnail;
		/// <summary>
		/// Placeholder entry: path, name and viewing mode are null and the font is italic. The
		/// isSimple flag changes only the tooltip text.
		/// </summary>
		internal MapItem(bool isSimple = true)
		{
			Data = null;
			MapPath = null;
			MapName = null;
			TooltipHeader = LocalResources.CommonControls.EmptyMapTipHeader;
			if (isSimple)
			{
				Tooltip = LocalResources.CommonControls.EmptyMapTip;
				Caption = LocalResources.CommonControls.None;
			}
			else
			{
				Tooltip = LocalResources.CommonControls.EmptyMapFrameTip;
				Caption = LocalResources.CommonControls.None;
			}
			Group = LocalResources.CommonControls.Other;
			FontStyle = "Italic";
			ViewingMode = null;
			Thumbnail = BitmapUtil.CreateBitmap(ThemeUtilities.MakeThemeAwareIconUri("ElementRectangle32.png"));
		}

		/// <summary>
		/// A call with just a project item resolves to this overload rather than the internal one,
		/// because C# prefers the candidate that needs no default arguments.
		/// </summary>
		public MapItem(MapProjectItem projItemInternal)
		{
			Data = projItemInternal;
			MapPath = projItemInternal.Path;
			Group = MapName = Caption = projItemInternal.Name;
			FontStyle = "Normal";
			Thumbnail = projItemInternal.Thumbnail;
			Tooltip = Caption;
			ViewingMode = projItemInternal.ViewingMode;
		}

		/// <summary>
		/// With no view, the caption is the "full extent" text. With a view, the caption becomes
		/// fullCaption, or the view's zoom readout if that is null, and a live thumbnail is
		/// requested.
		/// </summary>
		internal MapItem(MapProjectItem projItemInternal, MapViewInternal mapView = null, string fullCaption = null)
		{
			Data = projItemInternal;
			MapPath = projItemInternal.Path;
			Caption = MapName = mapView == null ? LocalResources.CommonControls.FullExtent : projItemInternal.Name;
			TooltipHeader = string.Format(LocalResources.CommonControls.MapGalleryMapTipHeader, projItemInternal.Name);
			Tooltip = (projItemInternal.MapType == MapType.Scene) ? LocalResources.CommonControls.MapGallerySceneTip : LocalResources.CommonControls.MapGalleryMapTip;
			Group = projItemInternal.Name;
			FontStyle = "Normal";
			Thumbnail = projItemInternal.Thumbnail;
			MapView = mapView;
			if (mapView != null)
			{
				Caption = fullCaption ?? mapView.ZoomReadout;
				TooltipHeader = string.Format(LocalResources.CommonControls.MapGalleryViewTipHeader, projItemInternal.Name, mapView.ZoomReadout);
				Tooltip = (projItemInternal.MapType == MapType.Scene) ? LocalResources.CommonControls.MapGallerySceneViewTip : LocalResources.CommonControls.MapGalleryMapViewTip;
				CreateThumbnail(mapView);
			}
			ViewingMode = projItemInternal.ViewingMode;
		}

		internal MapItem(Bookmark bookmark)
		{
			Data = bookmark;
			MapPath = bookmark.MapURI;
			// Looks up the bookmark's map by URI; if no project is open or no map matches, MapName
			// and Group stay null.
			var container = Project.Current?.GetMaps();
			var map = container?.FirstOrDefault(i => i.Path == bookmark.MapURI);
			if (map != null)
			{
				string name = map.Name;
				MapName = name;
				Group = name;
			}
			FontStyle = "Normal";
			Caption = bookmark.Name;
			TooltipHeader = string.Format(LocalResources.CommonControls.MapGalleryBookmarkTipHeader, bookmark.Name);
			Tooltip = LocalResources.CommonControls.MapGalleryBookmarkTip;
			Thumbnail = bookmark.Thumbnail;
			ViewingMode = null;
		}

		/// <summary>
		/// Two placeholders are equal, because both have a null path and the same "None" caption.
		/// </summary>
		public bool Equals(MapItem other)
		{
			return MapPath == other.MapPath && Caption == other.Caption;
		}

		/// <summary>
		/// The awaited capture runs on QueuedTask, so the captured 120×120 image replaces the
		/// thumbnail only after the constructor has returned. A null result keeps the project
		/// item's thumbnail.
		/// </summary>
		private async void CreateThumbnail(MapViewInternal mapView)
		{
			var result = await QueuedTask.Run<ImageSource>(() => { return mapView.CaptureThumbnail(120, 120); });

			if (result != null)
			{
				Thumbnail = result;
			}
		}

		/// <summary>
		/// Supplies the display text when the item is shown without a template.
		/// </summary>
		public override string ToString()
		{
			return Caption;
		}

		public object Data { get; private set; }
		public string MapPath { get; private set; }
		internal string MapName { get; private set; }
		public string Caption { get; set; }
		public string Group { get; set; }
		public string Tooltip { get; private set; }
		public string TooltipHeader { get; private set; }
		public ImageSource Thumbnail
		{
			get
			{
				return _thumbnail;
			}
			set
			{
				// Stores the image as returned by Util.GetConcurrentReadOnlyImage, not the value
				// passed in.
				SetProperty(ref _thumbnail, Util.GetConcurrentReadOnlyImage(value), () => Thumbnail);
			}
		}
		public string FontStyle { get; set; }
		public MapViewInternal MapView { get; set; }
		public MapViewingMode? ViewingMode { get; set; }
	}
}
