/*
 * Keeps every histogram category built from per-type ID dictionaries, plus a display collection
 * that shows the first DisplayCount of them to WPF bindings. SetUniverse clears everything and
 * asks the subclass to group type names into named categories. It then creates one category per
 * group, sorts the categories by group size and fills the display collection, which starts each
 * shown category's query. SetValue reuses the same grouping to attach selected or highlighted ID
 * sets without clearing first. Sort, ShowTotal and ViewMode changes are pushed to every category.
 * Two locks guard the list and the display collection, and where both are held, the list lock is
 * taken first.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using quaraRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{    
    public abstract class HistogramListBase : PropertyChangedBase, IHistogramCategory
    {
        /// <summary>
        /// Both the starting number of shown categories and the step the more and less commands add
        /// or remove; CanShowDisplayLess turns false once DisplayCount is back at this value.
        /// </summary>
        private const int MIN_DISPLAY_COUNT = 5;

        /// <summary>
        /// Holds the leading part of HistogramCategoryList, up to DisplayCount items, and is
        /// changed only under its own lock.
        /// </summary>
        public BulkObservableCollection<HistogramCategoryQueryBase> HistogramCategoryColl_Display { get; } = new BulkObservableCollection<HistogramCategoryQueryBase>();
        private object _HistogramCategoryColl_Display_LOCK = new object();
        /// <summary>
        /// The full set of categories in display order; SetUniverse replaces the whole list under
        /// the lock to sort it.
        /// </summary>
        internal List<HistogramCategoryQueryBase> HistogramCategoryList { get; set; } = new List<HistogramCategoryQueryBase>();
        private object _HistogramCategoryList_LOCK = new object();

        public HistogramListBase(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams)
        {
            // Makes WPF take the same lock when it reads the collection, so it can be changed off
            // the UI thread.
            BindingOperations.EnableCollectionSynchronization(HistogramCategoryColl_Display, _HistogramCategoryColl_Display_LOCK);
            DataConnection = dataConnection;
            FilterParams = filterParams;
            // Sets DisplayCount to MIN_DISPLAY_COUNT and empties both collections; with an empty
            // list there is nothing to cancel.
            Clear(false);
        }

        private CIMKnowledgeGraphDataConnection _dataConnection;
        public CIMKnowledgeGraphDataConnection DataConnection
        {
            get { return _dataConnection; }
            set
            {
                // Categories built for the old connection no longer apply, so they are cancelled
                // and dropped and DisplayCount is reset.
                if (SetProperty(ref _dataConnection, value))
                {
                    Clear(false);
                }
            }
        }

        private HistogramCategorySort _sort;
        public HistogramCategorySort Sort
        {
            get { return _sort; }
            set
            {
                if (SetProperty(ref _sort, value))
                {
                    // New categories copy Sort when created in AddNewOrSetValue, so only existing
                    // ones need the push here.
                    VisitAllHistogramCategories(hic => hic.Sort = value);
                }
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    NotifyPropertyChanged(nameof(DisplayName));
                    // Keeps the shared FilterParams name in step; FilterParams is assigned in the
                    // constructor and must be set before Name.
                    FilterParams.Name = _name;
                }
            }
        }
        public string DisplayName
        {
            // For example, Name "People" with 12 categories gives "People  (12)"; the count covers
            // all categories, not just the shown ones.
            get { return Name + "  (" + HistogramCategoryList.Count + ")"; }
        }

        private bool _showTotal = true;
        public bool ShowTotal
        {
            get { return _showTotal; }
            set
            {
                if (SetProperty(ref _showTotal, value))
                {
                    VisitAllHistogramCategories(hic => hic.ShowTotal = value);
                }
            }
        }

        private TableViewMode _viewMode;
        public TableViewMode ViewMode
        {
            get { return _viewMode; }
            set
            {
                if(SetProperty(ref _viewMode, value))
                {
                    VisitAllHistogramCategories(hic => hic.ViewMode = value);
                }
            }
        }

        /// <summary>
        /// A null action does nothing; the action runs once per category while the list lock is
        /// held.
        /// </summary>
        private void VisitAllHistogramCategories(Action<IHistogramCategory> action)
        {
            if (action == null) { return; }

            lock (_HistogramCategoryList_LOCK)
            {
                foreach (HistogramCategoryQueryBase hcqb in HistogramCategoryList)
                {
                    action((IHistogramCategory)hcqb);
                }
            }
        }

        /// <summary>
        /// Clear cancels and drops all categories, and it keeps DisplayCount only when
        /// preserveDisplayedItemsCount is true, so a refresh shows as many rows as before. The
        /// categories are then rebuilt with Value ID sets and the filter list, sorted by the number
        /// of types in each group, and the first DisplayCount of them are queried and shown.
        /// </summary>
        public void SetUniverse(Dictionary<string, List<object>> typeIDDict_entities,
                                Dictionary<string, List<object>> typeIDDict_relationships,
                                IReadOnlyList<Filter> filterList,
                                bool preserveDisplayedItemsCount)
        {
            Dictionary<string, List<HLB_Info>> catNameTypeListDict;
            Clear(preserveDisplayedItemsCount);
            SetValueInternal(typeIDDict_entities, typeIDDict_relationships, HistogramValueTypes.Value, filterList, out catNameTypeListDict);
            lock (_HistogramCategoryList_LOCK)
            {
                // For example, groups A with 1 type and B with 3 types give B then A; the stable
                // sort keeps ties in creation order. Each name is a key because, after Clear,
                // every category came from this dictionary.
                HistogramCategoryList = new List<HistogramCategoryQueryBase>(HistogramCategoryList.OrderByDescending(hcqb => catNameTypeListDict[hcqb.Name].Count));
            }
            UpdateHistoItemsColl_Display();
        }
        
        /// <summary>
        /// Does not clear first, so existing categories keep their other value types and re-run
        /// their queries. When selectedValue is Value, the filter list becomes null.
        /// </summary>
        public void SetValue(Dictionary<string, List<object>> typeIDDict_entities, 
                             Dictionary<string, List<object>> typeIDDict_relationships, 
                             HistogramValueTypes selectedValue)
        {
            SetValueInternal(typeIDDict_entities, typeIDDict_relationships, selectedValue, null, out _);
        }

        private void SetValueInternal(Dictionary<string, List<object>> typeIDDict_entities,
                                      Dictionary<string, List<object>> typeIDDict_relationships,
                                      HistogramValueTypes selectedValue,
                                      IReadOnlyList<Filter> filterList,
                                      out Dictionary<string, List<HLB_Info>> catNameTypeListDict)
        {
            // The subclass maps each category name to the types that belong to it.
            catNameTypeListDict = GetCategoryNameTypeListDict(typeIDDict_entities, typeIDDict_relationships);

            // Every category first loses this value type, so one missing from the new grouping
            // ends up with none of it; such categories stay in the list.
            lock (_HistogramCategoryList_LOCK)
            {
                foreach (HistogramCategoryQueryBase hcqb in HistogramCategoryList)
                {
                    hcqb.ClearAllValuesAndCancelQueryByValueType(selectedValue);
                }
            }

            foreach (KeyValuePair<string, List<HLB_Info>> kvp in catNameTypeListDict)
            {
                AddNewOrSetValue(kvp.Key, kvp.Value, typeIDDict_entities, typeIDDict_relationships, selectedValue, filterList);
            }
        }

        private void AddNewOrSetValue(string categoryName, 
                                      List<HLB_Info> hlbInfoList, 
                                      Dictionary<string, List<object>> typeIDDict_entities, 
                                      Dictionary<string, List<object>> typeIDDict_relationships, 
                                      HistogramValueTypes selectedValue,
                                      IReadOnlyList<Filter> filterList)
        {
            // Each category gets dictionaries holding only its own types, pointing at the caller's
            // ID lists. A type name missing from the caller's dictionary throws
            // KeyNotFoundException.
            Dictionary<string, List<object>> entityTypesAndIDs = new Dictionary<string, List<object>>();
            Dictionary<string, List<object>> relationshipTypesAndIDs = new Dictionary<string, List<object>>();
            foreach (HLB_Info info in hlbInfoList)
            {
                switch (info.typeKind)
                {
                    case ObjectTypeKind.Entity:
                        entityTypesAndIDs[info.typeName] = typeIDDict_entities[info.typeName];
                        break;
                    case ObjectTypeKind.Relationship:
                        relationshipTypesAndIDs[info.typeName] = typeIDDict_relationships[info.typeName];
                        break;
                    case ObjectTypeKind.Provenance:
                        // A provenance type makes the category use the whole entity and
                        // relationship dictionaries. Later entries in the loop then set entries
                        // those same caller-owned dictionaries already hold.
                        entityTypesAndIDs = typeIDDict_entities;
                        relationshipTypesAndIDs = typeIDDict_relationships;
                        break;
                }
            }

            HistogramCategoryQueryBase hcqb = null;
            bool isNew = false;
            lock (_HistogramCategoryList_LOCK)
            {
                // Finds an existing category by current-culture comparison of names.
                hcqb = HistogramCategoryList.FirstOrDefault(hcqb => string.Compare(hcqb.Name, categoryName, StringComparison.CurrentCulture) == 0);
                if (hcqb == null)
                {
                    isNew = true;

                    // A new category copies the current Sort, ShowTotal and ViewMode so it matches
                    // the others. It is not queried here; UpdateHistoItemsColl_Display starts its
                    // query once it falls inside DisplayCount.
                    hcqb = GetNewHistogramCategoryQueryBase(hlbInfoList);
                    hcqb.Name = categoryName;
                    hcqb.Sort = Sort;
                    hcqb.ShowTotal = ShowTotal;
                    hcqb.ViewMode = ViewMode;

                    HistogramCategoryList.Add(hcqb);                    
                }
                else
                {
                    hcqb.ClearAllValuesAndCancelQueryByValueType(selectedValue);
                }

                // Chooses which slot receives the ID sets; only the Value slot also takes the
                // filter list.
                switch (selectedValue)
                {
                    case HistogramValueTypes.Value:
                        hcqb.Value_EntityRelationship_TypesAndIDs = (entityTypesAndIDs, relationshipTypesAndIDs);
                        hcqb.FilterList = filterList;
                        break;
                    case HistogramValueTypes.SelectedValue:
                        hcqb.SelectedValue_EntityRelationship_TypesAndIDs = (entityTypesAndIDs, relationshipTypesAndIDs);
                        break;
                    case HistogramValueTypes.HighlightedValue:
                        hcqb.HighlightedValue_EntityRelationship_TypesAndIDs = (entityTypesAndIDs, relationshipTypesAndIDs);
                        break;
                }
            }
                        
            // Only categories that already existed re-run their query, and they do so after the
            // lock is released.
            if(!isNew)
            {
                hcqb.RunQuery();
            }
        }
                
        protected abstract Dictionary<string, List<HLB_Info>> GetCategoryNameTypeListDict(Dictionary<string, List<object>> typeIDDict_entities, 
                                                                               Dictionary<string, List<object>> typeIDDict_relationships);
        
        protected abstract HistogramCategoryQueryBase GetNewHistogramCategoryQueryBase(List<HLB_Info> hlbInfoList);

        /// <summary>
        /// Describes one type inside a category. propType is not set by the constructor and is not
        /// read in this class.
        /// </summary>
        protected class HLB_Info
        {
            public string typeName;
            public ObjectTypeKind typeKind;
            public esriFieldType propType;

            public HLB_Info(string typeName, ObjectTypeKind typeKind)
            {
                this.typeName = typeName;
                this.typeKind = typeKind;
            }
        }

        #region Expand collapse display only some
        /// <summary>
        /// May be larger than the number of categories; setting it does not refresh the display, so
        /// the commands call UpdateHistoItemsColl_Display afterwards.
        /// </summary>
        private int _displayCount = MIN_DISPLAY_COUNT;
        public int DisplayCount
        {
            get { return _displayCount; }
            set { SetProperty(ref _displayCount, value); }
        }

        private bool _isExpanded = true;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        /// <summary>
        /// Sets each category's IsExpanded; this object's own IsExpanded is left as it is.
        /// </summary>
        public void SetAllIsExpanded(bool expanded)
        {
            VisitAllHistogramCategories(hc => hc.IsExpanded = expanded);
        }

        private RelayCommand _displayMoreCmd;
        public ICommand DisplayMoreCmd
        {
            get
            {
                if (_displayMoreCmd == null)
                {
                    _displayMoreCmd = new RelayCommand(() =>
                    {
                        // For example, 5 shown out of 12 becomes 10, which queries and appends the
                        // categories at indices 5 to 9. CanExecute is always true, so
                        // CanShowDisplayMore is what signals when to offer it.
                        DisplayCount += MIN_DISPLAY_COUNT;
                        UpdateHistoItemsColl_Display();
                    }, () => { return true; }, true, true);
                }
                return _displayMoreCmd;
            }
        }

        private RelayCommand _displayLessCmd;
        public ICommand DisplayLessCmd
        {
            get
            {
                if (_displayLessCmd == null)
                {
                    _displayLessCmd = new RelayCommand(() =>
                    {
                        // For example, 10 becomes 5, which removes the shown items at indices 9
                        // down to 5.
                        DisplayCount -= MIN_DISPLAY_COUNT;
                        UpdateHistoItemsColl_Display();
                    }, () => { return true; }, true, true);
                }
                return _displayLessCmd;
            }
        }

        /// <summary>
        /// Takes the locks in the same order as UpdateHistoItemsColl_Display. The refresh
        /// afterwards refills the gap from the list: with 5 of 8 shown, removing a shown one adds
        /// the item now at list index 4. A null argument removes nothing and skips the cancel.
        /// </summary>
        protected void Remove(HistogramCategoryQueryBase hcqb)
        {
            lock (_HistogramCategoryList_LOCK)
            {
                lock (_HistogramCategoryColl_Display_LOCK)
                {
                    HistogramCategoryColl_Display.Remove(hcqb);
                    hcqb?.CancelQuery();
                    HistogramCategoryList.Remove(hcqb);
                }
            }
            UpdateHistoItemsColl_Display();
        }


        /// <summary>
        /// Grows or shrinks the display to the smaller of DisplayCount and the list size. Growing
        /// appends list items starting at the display's current count, which relies on the display
        /// being the leading part of the list. For example, with 5 shown, DisplayCount 10 and 7
        /// categories, indices 5 and 6 are released, queried and added, giving 7 shown.
        /// </summary>
        private void UpdateHistoItemsColl_Display()
        {
            lock(_HistogramCategoryList_LOCK)
            {
                lock(_HistogramCategoryColl_Display_LOCK)
                {
                    if(DisplayCount > HistogramCategoryColl_Display.Count)
                    {
                        for(int i=HistogramCategoryColl_Display.Count; i<DisplayCount && i<HistogramCategoryList.Count; i++)
                        {
                            HistogramCategoryQueryBase hcqb = HistogramCategoryList[i];
                            hcqb.QueryReleased = true;
                            hcqb.RunQuery();
                            HistogramCategoryColl_Display.Add(hcqb);
                        }
                    }
                    else if(DisplayCount < HistogramCategoryColl_Display.Count)
                    {
                        // Removes from the end so the remaining items stay the leading part of the
                        // list.
                        for(int i= HistogramCategoryColl_Display.Count - 1; DisplayCount <= i && 0 <= i; i--)
                        {
                            HistogramCategoryColl_Display.RemoveAt(i);
                        }
                    }
                }
            }
            // The notifications are raised after both locks are released.
            NotifyPropertyChanged(nameof(CanShowDisplayMore));
            NotifyPropertyChanged(nameof(CanShowDisplayLess));
            NotifyPropertyChanged(nameof(DisplayName));
        }
        public bool CanShowDisplayMore
        {
            // For example, DisplayCount 5 with 12 categories gives true, and 15 with 12 gives
            // false.
            get { return DisplayCount < HistogramCategoryList.Count; }
        }
        public bool CanShowDisplayLess
        {
            get { return MIN_DISPLAY_COUNT < DisplayCount; }
        }
        #endregion

        public void Clear(bool preserveDisplayedItemsCount = false)
        {
            // Cancels before the list is emptied, since CancelQuery only reaches categories still
            // in the list.
            CancelQuery();
            if (!preserveDisplayedItemsCount)
            {
                DisplayCount = MIN_DISPLAY_COUNT;
            }
            // The two locks are taken one after the other here, not nested.
            lock(_HistogramCategoryList_LOCK)
            {
                HistogramCategoryList.Clear();
            }            
            lock (_HistogramCategoryColl_Display_LOCK)
            {
                HistogramCategoryColl_Display.Clear();
            }
            // Both collections are now empty, so this only raises the change notifications.
            UpdateHistoItemsColl_Display();
        }

        public void CancelQuery()
        {
            VisitAllHistogramCategories(hc => hc.CancelQuery());
        }

        public bool QueryRunning
        {
            get
            {
                bool queryRunning = false;
                // True if any category reports a running query; once one is true, the || skips
                // reading the rest.
                VisitAllHistogramCategories(hc => queryRunning = queryRunning || hc.QueryRunning);
                return queryRunning;
            }
        }
        #region Selection
        /// <summary>
        /// Assigned once in the constructor; the Name setter writes into it.
        /// </summary>
        public FilterParams FilterParams { get; private set; }
        public List<FilterParams> GetAllSelectedFilterParams()
        {
            List<FilterParams> filterParams = new List<FilterParams>();
            // Collects every category's selected filter parameters in list order.
            VisitAllHistogramCategories(hc => filterParams.AddRange(hc.GetAllSelectedFilterParams()));
            return filterParams;
        }
        #endregion
    }
}
