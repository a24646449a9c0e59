/*
 * A view model that lets the user pick a lower and upper compilation scale, plus a product type,
 * and turns them into named definition filters on the selected S-57 feature layers and standalone
 * tables. The constructor starts an asynchronous load that fills both scale lists from the
 * maritime service's scale bands. The two scale-string setters parse and normalize typed input,
 * insert custom values into both lists in sorted order, and push the other bound so that low stays
 * below high. The set command clears earlier scale-band filters, builds one SQL expression per
 * member and applies them on the queued task. The clear command removes only those filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Mapping.TOC.Categories;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Maritime.Resources;
using System.Globalization;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Maritime.ServiceContracts;

using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;


namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class S57SetScaleBandVM : CustomControl
    {
        /// <summary>
        /// Choices for the product filter; the set command maps each value except ANY to a
        /// NIS_PRODUCTS condition: NIS_ONLY to 999, ENC_ONLY to 2, CHART_ONLY to 3, ALL_ONLY to 1,
        /// and the two combined values to IN lists.
        /// </summary>
        public enum NISProductType
        {
            ANY,
            ALL_ONLY,
            CHART_ONLY,
            ENC_ONLY,
            NIS_ONLY,
            ALL_AND_ENC,
            ALL_AND_CHART,
        }

        /// <summary>
        /// Shown as the high scale text when there is no upper bound. The high setter also accepts
        /// it as input meaning "no upper bound".
        /// </summary>
        private const string NULL_STRING = "<null>";

        /// <summary>
        /// The -1 starting values never match a parsed scale of 0 or more, so the first assignment
        /// from InitializeAsync always takes effect. A null high scale means the filter has no
        /// upper bound.
        /// </summary>
        private int _lowCompScale = -1;
        private string _lowCompScaleString = "";
        private int? _highCompScale = -1;
        private string _highCompScaleString = "";

        /// <summary>
        /// Holds the startup load begun in the constructor. Until it completes, both lists are null
        /// and _internalMapping is unset.
        /// </summary>
        private Task _initialization;
        private RelayCommand _setScaleBandCmd;


        /// <summary>
        /// Candidate lower bounds: 0 followed by the service's scale bands and any custom values
        /// the user typed. The setters index it in step with the high list.
        /// </summary>
        private ObservableCollection<int> _lowCompilationScales;
        public ObservableCollection<int> LowCompScaleList
        {
            get { return _lowCompilationScales; }
            private set { SetProperty(ref _lowCompilationScales, value, () => LowCompScaleList); }
        }

        /// <summary>
        /// Candidate upper bounds: the scale bands followed by a trailing null for "no upper
        /// bound". Entry i here is the band just above entry i of the low list.
        /// </summary>
        private ObservableCollection<int?> _highCompilationScales;
        public ObservableCollection<int?> HighCompScaleList
        {
            get { return _highCompilationScales; }
            private set { SetProperty(ref _highCompilationScales, value, () => HighCompScaleList); }
        }

        public S57SetScaleBandVM()
        {
            // Not awaited, so the control can appear before the lists are filled.
            _initialization = InitializeAsync();
        }

        private IInternalMappingModule _internalMapping;

        private NISProductType _nisProductType;

        /// <summary>
        /// Fills the two lists so that they line up by index. For bands [22000, 90000], low becomes
        /// [0, 22000, 90000] and high becomes [22000, 90000, null].
        /// </summary>
        private async Task InitializeAsync()
        {//Initialize listbox values
            List<int?> listCompScales = null;
            await QueuedTask.Run(() =>
            {
                // Kept for GetSelectedFeatureLayersAndTables, which reads the active TOC's
                // selected maps and categories through it.
                _internalMapping = FrameworkApplication.FindModule("esri_mapping")
                                          as IInternalMappingModule;

                // The service returns the bands through an out array. They are cast to int? so
                // that the same list can later take the null entry.
                ServiceManager.Find<IMaritimeService>().GetScaleBands(out int[] scaleBands);

                listCompScales = scaleBands.ToList().Cast<int?>().ToList();
            });

            // A leading 0 lets the lower bound start at zero, which the band values alone do not
            // offer.
            LowCompScaleList = new ObservableCollection<int>() { 0 };

            foreach (var cs in listCompScales)
            {
                if (cs != null)
                    LowCompScaleList.Add((int)cs);
            }

            // Include 'null' in the high CS list
            listCompScales.Add(null);
            // The null added just before this line becomes the last high entry, so the high list
            // has the same length as the low list.
            HighCompScaleList = new ObservableCollection<int?>(listCompScales);

            // Setting low to "0" moves it off -1. Because 0 >= the high sentinel -1, the low
            // setter also sets high to HighCompScaleList[0], which makes the next line a no-op.
            LowCompScaleString = LowCompScaleList[0].ToString();
            HighCompScaleString = HighCompScaleList[0].ToString();

        }

        public NISProductType ProductTypeFilter
        {
            get { return _nisProductType; }
            set { SetProperty(ref _nisProductType, value, () => ProductTypeFilter); }
        }

        public IEnumerable<NISProductType> ProductTypeFilterValues
        {
            // Lists every enum value for a picker, in declaration order.
            get { return Enum.GetValues(typeof(NISProductType)).Cast<NISProductType>(); }
        }

        /// <summary>
        /// Input is accepted only if it parses to an int; anything else leaves the text and value
        /// unchanged. Parsing ignores all whitespace and allows invariant-culture thousands
        /// separators, so "1 000 000" and "1,000,000" both give 1000000.
        /// </summary>
        public string LowCompScaleString
        {
            
            get { return _lowCompScaleString; }
            set
            {
                
                if (value != null && value.Length > 0)
                {
                    string newStr = new string(value.Where(c => !Char.IsWhiteSpace(c)).ToArray());

                    int newIntVal;
                    if (int.TryParse(newStr, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out newIntVal))
                    {

                        // Re-entering the same number does nothing. This also stops the recursion
                        // when the setter writes HighCompScaleString and that setter writes back
                        // here.
                        if (_lowCompScale != newIntVal)
                        {
                            // Reformats with group separators in the current culture, for example
                            // 50000 → "50,000" under an English culture.
                            newStr = $"{newIntVal:n0}";

                            SetProperty(ref _lowCompScaleString, newStr, () => LowCompScaleString);
                            _lowCompScale = newIntVal;

                            // A custom value goes into both lists before their first larger entry,
                            // which keeps them ascending and still aligned by index. Null high
                            // entries never compare greater, so they stay at the end.
                            if (!_lowCompilationScales.Contains(newIntVal))
                            {
                                for (int i = 0; i < _lowCompilationScales.Count; i++)
                                {
                                    if (_lowCompilationScales[i] > newIntVal)
                                    {
                                        _lowCompilationScales.Insert(i, newIntVal);
                                        break;
                                    }
                                }


                                for (int i = 0; i < _highCompilationScales.Count; i++)
                                {
                                    if (_highCompilationScales[i] > newIntVal)
                                    {
                                        _highCompilationScales.Insert(i, newIntVal);
                                        NotifyPropertyChanged("HighCompScaleList");
                                        break;
                                    }
                                }
                            }

                            // If we just set the low scale >= the current high scale, then
                            // change the high scale to the next one up
                            if (newIntVal >= _highCompScale)
                            {
                                // Uses index alignment to take the band above the new low. With
                                // low [0, 22000, 90000] and high [22000, 90000, null], setting low
                                // to 90000 gives index 2 and high becomes null. The null's
                                // ToString is "", which the high setter treats as no upper bound.
                                int index = _lowCompilationScales.IndexOf(newIntVal);
                                HighCompScaleString = index >= 0 ? _highCompilationScales[index].ToString() : null;
                            }



                        }
                    }

                    
                }
                
            }
        }

        /// <summary>
        /// Null, empty or "&lt;null&gt;" input clears the upper bound. Other input is parsed,
        /// reformatted and merged into the lists the same way as in the low setter.
        /// </summary>
        public string HighCompScaleString
        {
            get { return _highCompScaleString; }
            set
            {
                
                if (value == null || value.Length == 0 || value == NULL_STRING)
                {

                    // Avoids repeating the notification when the bound is already open.
                    if (_highCompScale != null)
                    {
                        _highCompScale = null;
                        SetProperty(ref _highCompScaleString, NULL_STRING, () => HighCompScaleString);
                    }
                }
                else
                {
                    string newStr = new string(value.Where(c => !Char.IsWhiteSpace(c)).ToArray());


                    int newIntVal;
                    if (int.TryParse(newStr, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out newIntVal))
                    {

                        if (_highCompScale != newIntVal)
                        {
                            newStr = $"{newIntVal:n0}";

                            SetProperty(ref _highCompScaleString, newStr, () => HighCompScaleString);
                            _highCompScale = newIntVal;

                            if (!_highCompilationScales.Contains(newIntVal))
                            {
                                // Zero is not added to the low list, whose first entry is already
                                // 0.
                                if (newIntVal != 0)
                                {
                                    for (int i = 0; i < _lowCompilationScales.Count; i++)
                                    {
                                        if (_lowCompilationScales[i] > newIntVal)
                                        {
                                            _lowCompilationScales.Insert(i, newIntVal);
                                            break;
                                        }
                                    }
                                }
                                
                                for (int i = 0; i < _highCompilationScales.Count; i++)
                                {
                                    if (_highCompilationScales[i] > newIntVal)
                                    {
                                        _highCompilationScales.Insert(i, newIntVal);
                                        NotifyPropertyChanged("HighCompScaleList");
                                        break;
                                    }
                                }
                                

                            }

                            // If we just set the high scale equal to or less than the current low scale,
                            // then change the low scale to the next one down.
                            if (newIntVal <= _lowCompScale)
                            {
                                int index = _highCompilationScales.IndexOf(newIntVal);
                                LowCompScaleString = (index >= 0 ? _lowCompilationScales[index] : _lowCompilationScales[_lowCompilationScales.Count - 1]).ToString();
                            }
                        }
                    }

                    
                }
                
            }
        }

        public ICommand SetScaleBandCommand
        {
            get
            {
                // Created once on first access. Its can-execute delegate always returns true.
                return _setScaleBandCmd ?? (_setScaleBandCmd = new RelayCommand(async () =>
                {
                    // The map stops redrawing while filters change, and the finally block restores
                    // whatever state was there before.
                    bool bPrevPaused = MapView.Active.DrawingPaused;
                    try
                    {
                        MapView.Active.DrawingPaused = true;

                        var selectedList = GetSelectedFeatureLayersAndTables();

                        if (selectedList == null || selectedList.Count == 0)
                        {
                            MessageBox.Show(SetScaleBandRes.InvalidSelectionSetFilter, SetScaleBandRes.InvalidSelectionCaption,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                        //Clear any existing filters first
                        ClearFilters(selectedList);

                        // Lower bound inclusive, upper exclusive. With low 22000 and high 90000,
                        // each branch reads "PLTS_COMP_SCALE >= 22000 AND PLTS_COMP_SCALE <
                        // 90000", one for IS_CONFLATE=1 and one for 0 or NULL. With no upper
                        // bound, the "<" clause is left out of both.
                        string sBaseDefinsSql = "((IS_CONFLATE=1 AND PLTS_COMP_SCALE >= " + _lowCompScale.ToString();

                        if (_highCompScale != null)
                            sBaseDefinsSql += " AND PLTS_COMP_SCALE < " + _highCompScale.ToString();

                        sBaseDefinsSql += ") OR ((IS_CONFLATE=0 OR IS_CONFLATE IS NULL) AND PLTS_COMP_SCALE >= " + _lowCompScale.ToString();

                        if (_highCompScale != null)
                            sBaseDefinsSql += " AND PLTS_COMP_SCALE < " + _highCompScale.ToString();
                        sBaseDefinsSql += "))";

                        // Used for members with no conflated rows, so the IS_CONFLATE column is
                        // not referenced at all.
                        string sDefinsSqlNonConflated = "PLTS_COMP_SCALE >= " + _lowCompScale.ToString();
                        if (_highCompScale != null)
                            sDefinsSqlNonConflated += " AND PLTS_COMP_SCALE < " + _highCompScale.ToString();

                        string sAddOn = "";


                        // ANY matches no case, so sAddOn stays empty and there is no product
                        // restriction. The add-on is appended with a plain AND after a fully
                        // parenthesized or purely AND-joined expression, so precedence holds.
                        switch (ProductTypeFilter)
                        {
                            case NISProductType.NIS_ONLY:
                                sAddOn = " AND NIS_PRODUCTS = 999";
                                break;

                            case NISProductType.ENC_ONLY:
                                sAddOn = " AND NIS_PRODUCTS=2";
                                break;

                            case NISProductType.CHART_ONLY:
                                sAddOn = " AND NIS_PRODUCTS=3";
                                break;

                            case NISProductType.ALL_ONLY:
                                sAddOn = " AND NIS_PRODUCTS=1";
                                break;

                            case NISProductType.ALL_AND_ENC:
                                sAddOn = " AND NIS_PRODUCTS IN (1,2)";
                                break;

                            case NISProductType.ALL_AND_CHART:
                                sAddOn = " AND NIS_PRODUCTS IN (1,3)";
                                break;
                        }

                        List<Tuple<BasicFeatureLayer, string>> listFeatureLayerAndQuery = new List<Tuple<BasicFeatureLayer, string>>();
                        foreach (BasicFeatureLayer fl in selectedList.OfType<BasicFeatureLayer>())
                        {
                            // Members without PLTS_COMP_SCALE are skipped silently. Only when
                            // every member is skipped does the warning below appear.
                            if (!await DoesMapMemberHaveCompScaleAsync(fl))
                                continue;

                            // Each call runs a count query on the member's table, so this loop
                            // costs database round trips per selected member.
                            string sQuery = await IsMapMemberConflatedAsync(fl) ? sBaseDefinsSql : sDefinsSqlNonConflated;

                            sQuery += sAddOn;

                            // An active filter that this tool did not create is kept by ANDing it
                            // in front: "A = 5" becomes "(A = 5) AND PLTS_COMP_SCALE >= 0…". An
                            // active filter with this tool's name is dropped instead, so bands do
                            // not stack.
                            if (fl.DefinitionFilter?.DefinitionExpression?.Length > 0 && (string.Compare(SetScaleBandRes.SetScaleBand, fl.DefinitionFilter.Name, StringComparison.OrdinalIgnoreCase) != 0))
                                sQuery = "(" + fl.DefinitionFilter.DefinitionExpression + ") AND " + sQuery;

                            listFeatureLayerAndQuery.Add(Tuple.Create(fl, sQuery));
                        }

                        List<Tuple<StandaloneTable, string>> listStandaloneTableAndQuery = new List<Tuple<StandaloneTable, string>>();
                        foreach (StandaloneTable st in selectedList.OfType<StandaloneTable>())
                        {
                            if (!await DoesMapMemberHaveCompScaleAsync(st))
                                continue;



                            string sQuery = await IsMapMemberConflatedAsync(st) ? sBaseDefinsSql : sDefinsSqlNonConflated;

                            sQuery += sAddOn;

                            if (st.DefinitionFilter?.DefinitionExpression?.Length > 0 && (string.Compare(SetScaleBandRes.SetScaleBand, st.DefinitionFilter.Name, StringComparison.OrdinalIgnoreCase) != 0))
                                sQuery = "(" + st.DefinitionFilter.DefinitionExpression + ") AND " + sQuery;

                            listStandaloneTableAndQuery.Add(Tuple.Create(st, sQuery));
                        }

                        if (listFeatureLayerAndQuery.Count == 0 && listStandaloneTableAndQuery.Count == 0)
                        {
                            MessageBox.Show(SetScaleBandRes.NoS57LayersSelected, SetScaleBandRes.InvalidSelectionCaption,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }

                        // Layer and table changes run on the queued task. Every filter carries the
                        // resource name SetScaleBand, which ClearFilters and the name check above
                        // rely on.
                        await QueuedTask.Run(() =>
                        {

                            foreach (var t in listFeatureLayerAndQuery)
                            {
                                CIMDefinitionFilter cimDefFilter = new CIMDefinitionFilter();
                                cimDefFilter.Name = SetScaleBandRes.SetScaleBand;
                                cimDefFilter.DefinitionExpression = t.Item2;
                                t.Item1.SetDefinitionFilter(cimDefFilter);
                            }

                            foreach (var t in listStandaloneTableAndQuery)
                            {
                                CIMDefinitionFilter cimDefFilter = new CIMDefinitionFilter();
                                cimDefFilter.Name = SetScaleBandRes.SetScaleBand;
                                cimDefFilter.DefinitionExpression = t.Item2;
                                t.Item1.SetDefinitionFilter(cimDefFilter);
                            }

                        });
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the steps above shows its message. The finally block
                        // still runs.
                        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    finally
                    {
                        MapView.Active.DrawingPaused = bPrevPaused;
                    }
                }, () => true));
            }
        }


        /// <summary>
        /// Returns true only when the layer has a table and that table defines PLTS_COMP_SCALE. The
        /// result is captured from inside the queued task.
        /// </summary>
        private async Task<bool> DoesMapMemberHaveCompScaleAsync(BasicFeatureLayer featureLayer)
        {
            bool bResult = false;

            await QueuedTask.Run(() =>
            {
                using (var table = featureLayer.GetTable())
                using (var tableDef = table?.GetDefinition())
                {
                    if (table != null && tableDef.FindField("PLTS_COMP_SCALE") >= 0)
                        bResult = true;
                }
            });

            return bResult;
        }

        /// <summary>
        /// The standalone-table counterpart of the layer check above, with the same rule.
        /// </summary>
        private async Task<bool> DoesMapMemberHaveCompScaleAsync(StandaloneTable standaloneTable)
        {
            bool bResult = false;

            await QueuedTask.Run(() =>
            {
                using var table = standaloneTable.GetTable();
                if (table != null && table.GetDefinition().FindField("PLTS_COMP_SCALE") >= 0)
                    bResult = true;
            });

            return bResult;
        }


        /// <summary>
        /// True when the table has NIS_PRODUCTS and at least one row where it is not 1. Under SQL
        /// comparison rules, rows with a NULL value are not counted.
        /// </summary>
        private async Task<bool> DoesMapMemberUseProductFilterAsync(BasicFeatureLayer featureLayer)
        {
            bool bResult = false;

            await QueuedTask.Run(() =>
            {
                using var table = featureLayer.GetTable();
                if (table != null && table.GetDefinition().FindField("NIS_PRODUCTS") >= 0)
                {
                    var queryFilters = new QueryFilter();
                    queryFilters.SubFields = "NIS_PRODUCTS";
                    queryFilters.WhereClause = "NIS_PRODUCTS <> 1";

                    int nCount = table.GetCount(queryFilters);

                    if (nCount > 0)
                        bResult = true;
                }
            });

            return bResult;
        }

        /// <summary>
        /// The standalone-table counterpart of the product check above.
        /// </summary>
        private async Task<bool> DoesMapMemberUseProductFilterAsync(StandaloneTable standaloneTable)
        {
            bool bResult = false;

            await QueuedTask.Run(() =>
            {
                using var table = standaloneTable.GetTable();
                if (table != null && table.GetDefinition().FindField("NIS_PRODUCTS") >= 0)
                {
                    var queryFilters = new QueryFilter();
                    queryFilters.SubFields = "NIS_PRODUCTS";
                    queryFilters.WhereClause = "NIS_PRODUCTS <> 1";

                    int nCount = table.GetCount(queryFilters);

                    if (nCount > 0)
                        bResult = true;
                }
            });

            return bResult;
        }

        /// <summary>
        /// True only when IS_CONFLATE exists and at least one row equals 1. This is what selects
        /// the two-branch expression in the set command.
        /// </summary>
        private async Task<bool> IsMapMemberConflatedAsync(BasicFeatureLayer featureLayer)
        {
            bool bResult = false;

            await QueuedTask.Run(() =>
            {
                using (var table = featureLayer.GetTable())
                {
                    if (table != null && table.GetDefinition().FindField("IS_CONFLATE") >= 0)
                    {
                        var queryFilters = new QueryFilter();
                        queryFilters.SubFields = "IS_CONFLATE";
                        queryFilters.WhereClause = "IS_CONFLATE = 1";

                        int nCount = table.GetCount(queryFilters);

                        if (nCount > 0)
                            bResult = true;
                    }
                }
            });

            return bResult;
        }

        /// <summary>
        /// The standalone-table counterpart of the conflation check above.
        /// </summary>
        private async Task<bool> IsMapMemberConflatedAsync(StandaloneTable standaloneTable)
        {
            bool bResult = false;

            await QueuedTask.Run(() =>
            {
                using var table = standaloneTable.GetTable();
                if (table != null && table.GetDefinition().FindField("IS_CONFLATE") >= 0)
                {
                    var queryFilters = new QueryFilter();
                    queryFilters.SubFields = "IS_CONFLATE";
                    queryFilters.WhereClause = "IS_CONFLATE = 1";

                    int nCount = table.GetCount(queryFilters);

                    if (nCount > 0)
                        bResult = true;
                }
            });

            return bResult;
        }

        /// <summary>
        /// Created lazily by ClearScaleBandCommand on first access.
        /// </summary>
        private ICommand clearScaleBandCommandNew;
        public ICommand ClearScaleBandCommand
        {
            get
            {
                // Shows an error and does nothing when no feature layer or table is selected.
                // Otherwise it removes only this tool's named filters.
                return clearScaleBandCommandNew ?? (clearScaleBandCommandNew = new RelayCommand(() =>
                {
                    var selectedList = GetSelectedFeatureLayersAndTables();

                    if (selectedList == null || selectedList.Count == 0)
                    {
                        MessageBox.Show(SetScaleBandRes.InvalidSelectionClearFilter, SetScaleBandRes.InvalidSelectionCaption,
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    ClearFilters(selectedList);
                }, true));
            }
        }

        /// <summary>
        /// The queued task is not awaited, so callers return before the filters are actually
        /// removed. Members that are neither feature layers nor standalone tables are ignored.
        /// </summary>
        private void ClearFilters(IEnumerable<MapMember> mapMembers)
        {
            QueuedTask.Run(() =>
            {
                foreach (var mapMember in mapMembers)
                {
                    if (mapMember is BasicFeatureLayer)
                    {
                        BasicFeatureLayer featureLayer = mapMember as BasicFeatureLayer;

                        // Keeps every filter whose name differs from this tool's. The remaining
                        // list replaces the member's filters with no active one, then the last
                        // remaining filter is made active again. With no filters left, none is
                        // active.
                        var definFilters = featureLayer.GetDefinitionFilters().Where(f => f.Name != SetScaleBandRes.SetScaleBand);

                        featureLayer.SetDefinitionFilters(definFilters, null);
                        if (definFilters.Any())
                        {
                            featureLayer.SetDefinitionFilter(definFilters.Last());
                        }

                    }
                    else if (mapMember is StandaloneTable)
                    {
                        StandaloneTable st = mapMember as StandaloneTable;

                        // Same rule as for feature layers: drop this tool's filters and reactivate
                        // the last one that remains.
                        var oldFilters = st.GetDefinitionFilters();
                        var definFilters = oldFilters.Where(f => f.Name != SetScaleBandRes.SetScaleBand);

                        st.SetDefinitionFilters(oldFilters.Where(f => f.Name != SetScaleBandRes.SetScaleBand), null);
                        if (definFilters.Any())
                        {
                            st.SetDefinitionFilter(definFilters.Last());
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Gathers targets from several selection sources into a set, so a layer reached more than
        /// once (for example, selected directly and inside a selected group) appears only once. The
        /// result is never null but may be empty.
        /// </summary>
        private HashSet<MapMember> GetSelectedFeatureLayersAndTables()
        {
            HashSet<MapMember> hashLayers = new HashSet<MapMember>();

            var selectedLayers = MapView.Active?.GetSelectedLayers();
            if (selectedLayers != null)
            {
                hashLayers.UnionWith(selectedLayers.OfType<BasicFeatureLayer>());

                // A selected group layer contributes every feature layer nested under it, at any
                // depth.
                foreach (var gl in selectedLayers.OfType<GroupLayer>())
                    hashLayers.UnionWith(gl.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>());
            }

            var selectedSAT = MapView.Active?.GetSelectedStandaloneTables();
            if (selectedSAT != null)
                hashLayers.UnionWith(selectedSAT);


            // Now add in any selected TOC nodes
            foreach (var sm in this._internalMapping.ActiveTOC.SelectedMaps)
            {
                var maphLayers = sm.GetLayersAsFlattenedList();

                hashLayers.UnionWith(maphLayers.OfType<BasicFeatureLayer>());

                hashLayers.UnionWith(sm.StandaloneTables);

            }

            // Selected TOC categories count only if they act as an ITOCDataSource. All of their
            // members are then added as they are, without type filtering.
            foreach (var sc in _internalMapping.ActiveTOC.SelectedCategories)
            {
                ITOCDataSource ds = sc as ITOCDataSource;
                if (ds != null)
                {
                    hashLayers.UnionWith(ds.GetMembers());
                }
            }

            return hashLayers;
        }
    }



}
