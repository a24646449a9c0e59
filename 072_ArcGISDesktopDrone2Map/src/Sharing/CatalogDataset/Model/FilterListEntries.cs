/*
 * Defines the checkable entries that decide which items a catalog list or a share list shows.
 * Product entries match items by a list of D2M output types, portal entries by a list of catalog
 * dataset item types, and map entries carry only a title and a checked state. Each kind comes in a
 * catalog variant and a share variant that hold the same data and differ only in the marker
 * interface they implement. Every constructor sets the title and checked state first and attaches
 * the caller's change handler last.
 */
using ServiceContracts;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// Adds a filter category to the shared base; the product and portal entries derive from it,
    /// while map entries skip it and derive straight from the base.
    /// </summary>
    internal class FilterEntry : SortFilterEntryBase
    {
        public CatalogDatasetFilterTypeEnum FilterType 
        { 
            get; 
            set; 
        }

        public FilterEntry() : base()
        {
            //Empty
        }
    }

    //Individual entries that control what catalog items are displayed for various filter types
    internal class CatalogItemProductFilterEntry : FilterEntry, ICatalogItemSortFilterEntry
    {
        /// <summary>
        /// The output types this entry stands for; the caller's list reference is stored as is, so
        /// later edits to that list show through here.
        /// </summary>
        public List<D2MOutputItemType> D2MItemTypes
        {
            get;
            set;
        }

        public CatalogItemProductFilterEntry(string title,
                                             CatalogDatasetFilterTypeEnum filterType,
                                             List<D2MOutputItemType> d2MItemTypes,
                                             bool isChecked,
                                             EventHandler<EventArgs> isCheckedChanged) : base()
        {
            Title = title;
            FilterType = filterType;
            D2MItemTypes = d2MItemTypes;
            // IsChecked is assigned before the handler is attached, so any change event raised by
            // this initial assignment cannot reach the caller's handler.
            IsChecked = isChecked;
            IsCheckedChanged += isCheckedChanged;
        }
    }

    //Individual entries that control what catalog items are displayed for various filter types
    internal class ShareItemProductFilterEntry : FilterEntry, IShareItemSortFilterEntry
    {
        /// <summary>
        /// Same shape as the catalog product entry; implementing IShareItemSortFilterEntry instead
        /// is what places it with the share item filters.
        /// </summary>
        public List<D2MOutputItemType> D2MItemTypes
        {
            get;
            set;
        }

        public ShareItemProductFilterEntry(string title,
                                           CatalogDatasetFilterTypeEnum filterType,
                                           List<D2MOutputItemType> d2MItemTypes,
                                           bool isChecked,
                                           EventHandler<EventArgs> isCheckedChanged) : base()
        {
            Title = title;
            FilterType = filterType;
            D2MItemTypes = d2MItemTypes;
            IsChecked = isChecked;
            IsCheckedChanged += isCheckedChanged;
        }
    }

    //Individual entries that control what catalog items are displayed for various filter types
    internal class CatalogItemPortalFilterEntry : FilterEntry, ICatalogItemSortFilterEntry
    {
        /// <summary>
        /// Catalog dataset item types this entry matches, kept by reference like the product type
        /// lists.
        /// </summary>
        public List<CatalogDatasetItemType> PortalItemTypes
        {
            get;
            set;
        }

        public CatalogItemPortalFilterEntry(string title,
                                            CatalogDatasetFilterTypeEnum filterType,
                                            List<CatalogDatasetItemType> portalItemTypes,
                                            bool isChecked,
                                            EventHandler<EventArgs> isCheckedChanged) : base()
        {
            Title = title;
            FilterType = filterType;
            PortalItemTypes = portalItemTypes;
            // Set before the subscription below for the same reason as in the product entry
            // constructors.
            IsChecked = isChecked;
            IsCheckedChanged += isCheckedChanged;
        }
    }

    //Individual entries that control what catalog items are displayed for various filter types
    internal class ShareItemPortalFilterEntry : FilterEntry, IShareItemSortFilterEntry
    {
        public List<CatalogDatasetItemType> PortalItemTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Mirrors the catalog portal entry; only the interface differs.
        /// </summary>
        public ShareItemPortalFilterEntry(string title,
                                          CatalogDatasetFilterTypeEnum filterType,
                                          List<CatalogDatasetItemType> portalItemTypes,
                                          bool isChecked,
                                          EventHandler<EventArgs> isCheckedChanged) : base()
        {
            Title = title;
            FilterType = filterType;
            PortalItemTypes = portalItemTypes;
            IsChecked = isChecked;
            IsCheckedChanged += isCheckedChanged;
        }
    }

    /// <summary>
    /// Adds nothing to MapFilterEntry except the catalog marker interface.
    /// </summary>
    internal class CatalogItemMapFilterEntry : MapFilterEntry, ICatalogItemSortFilterEntry
    {
        public CatalogItemMapFilterEntry(string title, 
                                         bool isChecked, 
                                         EventHandler<EventArgs> isCheckedChanged) : base(title, isChecked, isCheckedChanged)
        {
            //Empty
        }
    }

    /// <summary>
    /// Share counterpart of the catalog map entry; it also adds only its marker interface.
    /// </summary>
    internal class ShareItemMapFilterEntry : MapFilterEntry, IShareItemSortFilterEntry
    {

        public ShareItemMapFilterEntry(string title,
                                       bool isChecked,
                                       EventHandler<EventArgs> isCheckedChanged) : base(title, isChecked, isCheckedChanged)
        {
            //Empty
        }
    }

    //Individual entries that control what catalog items are displayed for the MapFilterType
    internal class MapFilterEntry : SortFilterEntryBase
    {
        /// <summary>
        /// Sets no FilterType, since this class does not derive from FilterEntry.
        /// </summary>
        public MapFilterEntry(string title,
                              bool isChecked,
                              EventHandler<EventArgs> isCheckedChanged) : base()
        {
            Title = title;
            IsChecked = isChecked;
            // Attached last, as in the other entry constructors, after the initial checked state
            // is set.
            IsCheckedChanged += isCheckedChanged;
        }
    }
}
