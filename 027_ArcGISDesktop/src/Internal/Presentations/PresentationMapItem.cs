/*
 * Map gallery entry for the presentation dialog. It extends MapItem with a kind (project, map,
 * bookmark, or the non-content title, separator and placeholder rows) and with selection state.
 * Only content kinds can be selected. SelectionIndex defaults to -1 and is shown as text through
 * SelectionIndexLabel. The constructors that wrap a map or a bookmark also refresh the tooltip
 * through PresentationUtils.
 */
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PresentationMapItem : MapItem
	{
		#region Private Members

		protected int _selectionIndex = -1;
		protected bool _isSelected;
		protected PresentationMapItemType _mapItemType = PresentationMapItemType.Placeholder;

		#endregion Private Members

		#region Public Properties

		/// <summary>
		/// Setting the kind raises an AutomationId change, because the non-content kinds share a
		/// fixed automation id.
		/// </summary>
		public PresentationMapItemType MapItemType
		{
			get { return _mapItemType; }
			protected set
			{
				_mapItemType = value;
				NotifyPropertyChanged("AutomationId");
			}
		}

		/// <summary>
		/// Both the getter and the setter check IsContent, so non-content rows always read false;
		/// for example, setting true on a Separator stores false.
		/// </summary>
		public bool IsSelected
		{
			get { return IsContent && _isSelected; }
			set
			{
				value = IsContent && value;
				SetProperty(ref _isSelected, value, "IsSelected");
			}
		}

		/// <summary>
		/// SelectionIndexLabel is derived, so it is notified whenever the index actually changes;
		/// an index of 2 shows as "2".
		/// </summary>
		public int SelectionIndex
		{
			get { return _selectionIndex; }
			set
			{
				if (SetProperty(ref _selectionIndex, value, "SelectionIndex"))
					NotifyPropertyChanged("SelectionIndexLabel");
			}
		}

		public string SelectionIndexLabel
		{
			get { return SelectionIndex.ToString(); }
		}

		public string AutomationId
		{
			get
			{
				if (MapItemType == PresentationMapItemType.Placeholder ||
					MapItemType == PresentationMapItemType.Separator ||
					MapItemType == PresentationMapItemType.Title)
					return "LabelText";
				return Caption;
			}
		}

		public bool IsContent
		{
			get { return !IsTitle && !IsSeparator && !IsPlaceholder; }
		}

		public bool IsTitle
		{
			get { return MapItemType == PresentationMapItemType.Title; }
		}

		public bool IsSeparator
		{
			get { return MapItemType == PresentationMapItemType.Separator; }
		}

		public bool IsPlaceholder
		{
			get { return MapItemType == PresentationMapItemType.Placeholder; }
		}

		public Map Map { get; set; }

		#endregion Public Properties

		#region Construction

		public PresentationMapItem(MapProjectItem projItemInternal, PresentationMapItemType mapItemType)
			: base(projItemInternal)
		{
			this.MapItemType = mapItemType;
		}

		public PresentationMapItem(MapProjectItem projItemInternal, MapViewInternal mapView, string fullCaption = null)
			: base(projItemInternal, mapView, fullCaption)
		{
			// A null map view marks the item as a project entry rather than a map.
			MapItemType = mapView == null ? PresentationMapItemType.Project : PresentationMapItemType.Map;
			PresentationUtils.UpdateMapGalleryItemToolTip(this);
		}

		public PresentationMapItem(Bookmark bookmark)
			: base(bookmark)
		{
			MapItemType = PresentationMapItemType.Bookmark;
			PresentationUtils.UpdateMapGalleryItemToolTip(this);
		}

		/// <summary>
		/// Builds an item of the given kind without a project item or bookmark.
		/// </summary>
		public PresentationMapItem(PresentationMapItemType mapItemType)
			: base(true)
		{
			MapItemType = mapItemType;
		}

		#endregion Construction
	}
}
