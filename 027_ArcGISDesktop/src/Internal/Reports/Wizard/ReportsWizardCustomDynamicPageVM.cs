/*
 * Backs a report wizard page where, for each section of a custom report template, the user picks
 * which chart fills each chart element and which map fills each map element. OnInitialize connects
 * to the shared wizard data, and LoadData builds one DynamicElementItem per template section. Each
 * pick is written into the section's CustomChartElementsData or into the wizard-wide
 * CustomMapElementsData, first as a default and then again by the item PropertyChanged handlers.
 * When a section's source data changes, only that section is rebuilt through LoadDataItem, and
 * Dispose detaches every handler. The page is shown only for a custom template that has elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using R = ArcGIS.Desktop.Internal.Reports.LocalResources.ReportRes;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
    internal class ReportsWizardCustomDynamicPageVM : WizardPage
    {
        private ReportsWizardData _wizardData;
        private ExtendedDictionary<string, ReportsWizardSourceData> _customTemplateDataList;
        private ObservableCollection<DynamicElementItem> _sectionElementList = new ObservableCollection<DynamicElementItem>();
        public ObservableCollection<DynamicElementItem> SectionElementList => _sectionElementList;

        /// <summary>
        /// False for an empty list; otherwise true when at least one section reports elements.
        /// </summary>
        public bool HasElements => SectionElementList.Count > 0 ? SectionElementList.Any(e => e.SectionHasElements) : false;
        /// <summary>
        /// Removes every handler that OnInitialize and the load methods attached, so the wizard
        /// data and the element items no longer call back into a disposed page.
        /// </summary>
        protected override void Dispose()
        {
            if (_wizardData != null)
            {
                _wizardData.PropertyChanged -= WizardData_PropertyChanged;
            }
            _wizardData = null;
            if (_customTemplateDataList != null)
            {
                _customTemplateDataList.ValueChanged -= WizardSourceData_ValueChanged;
            }

            if(_sectionElementList != null)
            {
                foreach (DynamicElementItem item in _sectionElementList)
                {
                    if(item.ChartElementList != null)
                    {
                        foreach (ChartElementItem chartItem in item.ChartElementList)
                        {
                            chartItem.PropertyChanged -= ChartItem_PropertyChanged;
                        }
                    }
                    if(item.MapElementList != null)
                    {
                        foreach (MapElementItem mapItem in item.MapElementList)
                        {
                            mapItem.PropertyChanged -= MapItem_PropertyChanged;
                        }
                    }
                }
            }
            base.Dispose();
        }
        protected override async void OnInitialize()
        {
            base.OnInitialize();
            // The page stays hidden unless LoadData later finds elements for a custom template.
            IsVisible = false;

            // This page never blocks the wizard, so it is marked valid up front.
            this.IsValid = true;
            _wizardData = Data as ReportsWizardData;
            // In related-report mode, or without wizard data, the page stays hidden with no
            // handlers and no captions.
            if (_wizardData == null || _wizardData.WizardMode == ReportWizardMode.RelatedReport)
            {
                return;
            }

            Caption = R.WizardReportCustomDynamicPageTitle;
            Tooltip = R.WizardReportCustomDynamicPageDescription;
            InvalidTooltip = R.WizardReportInvalidPage + "\n" + R.WizardReportSourcePageInvalidTooltip;

            _customTemplateDataList = _wizardData.CustomTemplateDataList;
            _customTemplateDataList.ValueChanged += WizardSourceData_ValueChanged;

            // The load is awaited before the PropertyChanged subscription below, so a template
            // change cannot start a second load while this first one is running.
            await LoadData();

            NotifyPropertyChanged("Caption");
            NotifyPropertyChanged("Tooltip");
            NotifyPropertyChanged("InvalidTooltip");

            _wizardData.PropertyChanged += WizardData_PropertyChanged;
        }
        private async Task LoadData()
        {
            // A full rebuild starts empty, and each section's chart dictionary is recreated below.
            SectionElementList.Clear();
            if (_wizardData.CustomTemplateInfoList?.Count > 0)
            {
                List<MapProjectItem> mapItems = new List<MapProjectItem>();
                MapContainer maps = Project.Current?.GetMaps();
                if (maps != null)
                {
                    mapItems.AddRange(maps.ToList());
                }
                // Maps are offered sorted by name, with the remove entry inserted at index 0, so
                // real maps always start at index 1.
                mapItems.Sort((x, y) => { return x.Name.CompareTo(y.Name); });
                MapProjectItem removeItem = MapProjectItem.CreateMapProjectItem(R.WizardReportRemoveItem, string.Empty, string.Empty);
                mapItems.Insert(0, removeItem);
                foreach (ReportCustomTemplateDataSourceInfo templateInfo in _wizardData.CustomTemplateInfoList)
                {
                    DynamicElementItem item = new DynamicElementItem();
                    item.ReportSectionName = templateInfo.SourceSectionName;

                    item.ChartElementList = new ObservableCollection<ChartElementItem>();
                    List<ChartItem> chartList = new List<ChartItem>();
                    ReportsWizardSourceData sourceData;
                    // Source data is keyed by section name; without it the section gets no chart
                    // elements and keeps the default IsTableSource.
                    if (_customTemplateDataList.TryGetValue(templateInfo.SourceSectionName, out sourceData) && sourceData != null)
                    {
                        CIMChart[] charts;
                        if (sourceData.MapMember != null)
                        {
                            charts = null ;
                            // Charts are read only from a Layer or a StandaloneTable; any other
                            // map member leaves the chart list with just the remove entry.
                            if (sourceData.MapMember is Layer)
                            {
                                charts = await ChartFrame.GetCIMChartsAsync(sourceData.MapMember as Layer);
                            }
                            else if (sourceData.MapMember is StandaloneTable)
                            {
                                charts = await ChartFrame.GetCIMChartsAsync(sourceData.MapMember as StandaloneTable);
                            }
                            if (charts != null && charts.Length >= 1)
                            {
                                foreach (CIMChart chart in charts)
                                {
                                    chartList.Add(new ChartItem(chart.Name, ChartFrame.GetTitle(chart)));
                                }
                            }
                        }
                        item.IsTableSource = await sourceData.IsTableSource();
                    }
                    // Example: charts titled "B" and "A" give the list [Remove, A, B].
                    chartList.Sort((x, y) => { return x.Title.CompareTo(y.Title); });
                    chartList.Insert(0, new ChartItem(R.WizardReportRemoveItem, R.WizardReportRemoveItem));
                    // The chart dictionary is replaced here, so selections from an earlier load of
                    // this section are discarded.
                    if (templateInfo.ChartElements != null && sourceData != null)
                    {
                        sourceData.CustomChartElementsData = new Dictionary<string, string>();
                        foreach (string chartElem in templateInfo.ChartElements)
                        {
                            ChartElementItem chartItem = new ChartElementItem()
                            {
                                ChartElementName = chartElem,
                                SourceSectionName = templateInfo.SourceSectionName,
                                ChartList = new ObservableCollection<ChartItem>(chartList)
                            };
                            // The default is the first real chart (A in the example above); with
                            // no charts, SelectedChart stays unset and a null name is stored.
                            if (chartList.Count > 1)
                            {
                                chartItem.SelectedChart = chartList[1];
                            }
                            item.ChartElementList.Add(chartItem);
                            // The chart is stored by name under the element name, which the chart
                            // handler keeps in sync later.
                            sourceData.CustomChartElementsData[chartElem] = chartItem.SelectedChart?.Name;
                            chartItem.PropertyChanged += ChartItem_PropertyChanged;
                        }
                    }

                    if (templateInfo.MapElements != null)
                    {
                        // A single dictionary shared by all sections and keyed only by element
                        // name, so the same element name in two sections keeps the last section's
                        // map.
                        if (_wizardData.CustomMapElementsData == null)
                        {
                            _wizardData.CustomMapElementsData = new Dictionary<string, MapProjectItem>();
                        }

                        foreach (MapElementInfo mapElem in templateInfo.MapElements)
                        {
                            MapElementItem mapItem = new MapElementItem()
                            {
                                MapElementName = mapElem.ElementName,
                                IsInDynamicSection = mapElem.IsInDynamicSection,
                                IsTableSource = item.IsTableSource,
                                MapList = new ObservableCollection<MapProjectItem>(mapItems)
                            };
                            // Where the map list is shown, the default is the first real map after
                            // the remove entry; otherwise no map is assigned.
                            mapItem.SelectedMap = mapItem.ShowMapList ? mapItems[1] : null;
                            item.MapElementList.Add(mapItem);
                            _wizardData.CustomMapElementsData[mapElem.ElementName] = mapItem.SelectedMap;
                            mapItem.PropertyChanged += MapItem_PropertyChanged;

                        }
                        _wizardData.Notify("CustomMapElementsData");
                    }
                    _sectionElementList.Add(item);
                    // Cleared so that the chart check above never sees the previous section's
                    // source data.
                    sourceData = null;
                }
            }
            // The page is shown only for a custom template whose sections have at least one
            // element.
            IsVisible = _wizardData.IsCustomTemplate && HasElements;
            NotifyPropertyChanged("SectionElementList");
        }

        /// <summary>
        /// Refreshes a single section after its source data changes. Chart elements are rebuilt
        /// from scratch, while map element items are kept and only their flags and default map are
        /// reset. The method is async void, so callers do not wait for it to finish.
        /// </summary>
        private async void LoadDataItem(string sourceSectionName)
        {
            ReportCustomTemplateDataSourceInfo templateInfo = _wizardData.CustomTemplateInfoList.FirstOrDefault(t => t.SourceSectionName == sourceSectionName);
            if (string.IsNullOrEmpty(templateInfo.SourceSectionName))
            {
                return;
            }

            ReportsWizardSourceData sourceData;
            if(!_customTemplateDataList.TryGetValue(sourceSectionName, out sourceData) || sourceData == null)
            {
                return;
            }
            DynamicElementItem item = _sectionElementList.FirstOrDefault(t => t.ReportSectionName == sourceSectionName);
            if (item == null)
            {
                return;
            }
            item.IsTableSource = await sourceData.IsTableSource();
            // Sections without chart elements skip the rebuild; the new items subscribe to the
            // chart handler just as in LoadData.
            if (templateInfo.ChartElements != null && templateInfo.ChartElements.Count > 0)
            {
                if (item.ChartElementList == null)
                {
                    item.ChartElementList = new ObservableCollection<ChartElementItem>();
                }
                else
                {
                    item.ChartElementList.Clear();
                }
                
                List<ChartItem> chartList = new List<ChartItem>();

                if (sourceData.MapMember != null)
                {
                    CIMChart[] charts = null;
                    if (sourceData.MapMember is Layer)
                    {
                        charts = await ChartFrame.GetCIMChartsAsync(sourceData.MapMember as Layer);
                    }
                    else if (sourceData.MapMember is StandaloneTable)
                    {
                        charts = await ChartFrame.GetCIMChartsAsync(sourceData.MapMember as StandaloneTable);
                    }
                    if (charts != null && charts.Length >= 1)
                    {
                        foreach (CIMChart chart in charts)
                        {
                            chartList.Add(new ChartItem(chart.Name, ChartFrame.GetTitle(chart)));
                        }
                    }
                }
                chartList.Sort((x, y) => { return x.Title.CompareTo(y.Title); });
                chartList.Insert(0, new ChartItem(R.WizardReportRemoveItem, R.WizardReportRemoveItem));
                foreach (string chartElem in templateInfo.ChartElements)
                {
                    ChartElementItem chartItem = new ChartElementItem()
                    {
                        ChartElementName = chartElem,
                        SourceSectionName = sourceSectionName,
                        ChartList = new ObservableCollection<ChartItem>(chartList)
                    };
                    if (chartList.Count > 1)
                    {
                        chartItem.SelectedChart = chartList[1];
                    }
                    item.ChartElementList.Add(chartItem);
                    // Unlike LoadData, this writes into the section's existing chart dictionary
                    // instead of creating a new one.
                    sourceData.CustomChartElementsData[chartElem] = chartItem.SelectedChart?.Name;
                    chartItem.PropertyChanged += ChartItem_PropertyChanged;
                }
            }
            if (item.MapElementList != null && item.MapElementList.Count > 0)
            {
                foreach (MapElementItem mapElemItem in item.MapElementList)
                {
                    // Each map item is matched back to its template entry by element name to pick
                    // up IsInDynamicSection.
                    MapElementInfo mapElem = templateInfo.MapElements.FirstOrDefault(m => m.ElementName == mapElemItem.MapElementName);
                    mapElemItem.IsInDynamicSection = mapElem.IsInDynamicSection;
                    mapElemItem.IsTableSource = item.IsTableSource;
                    // Index 1 is the first real map because the remove entry sits at index 0 of
                    // every map list.
                    mapElemItem.SelectedMap = mapElemItem.ShowMapList ? mapElemItem.MapList[1] : null;
                    _wizardData.CustomMapElementsData[mapElem.ElementName] = mapElemItem.SelectedMap;
                }
            }
            NotifyPropertyChanged("SectionElementList");
        }

        /// <summary>
        /// A new template list triggers a full reload, while a change to IsCustomTemplate only
        /// updates visibility; other properties are ignored.
        /// </summary>
        private async void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReportsWizardData wizardData = sender as ReportsWizardData;
            if (wizardData == null || e == null || string.IsNullOrEmpty(e.PropertyName))
            {
                return;
            }
            if (e.PropertyName == "CustomTemplateInfoList")
            {
                await LoadData();
            }

            if (e.PropertyName == "IsCustomTemplate")
            {
                IsVisible = wizardData.IsCustomTemplate && HasElements;
            }
        }

        /// <summary>
        /// Only dictionary events that name a section trigger a refresh, and only that section is
        /// reloaded.
        /// </summary>
        private void WizardSourceData_ValueChanged(object sender, EventArgs e)
        {
            if (sender == null || e == null || !(e is ExtendedDictionaryEventArgs))
            {
                return;
            }
            ExtendedDictionaryEventArgs args = e as ExtendedDictionaryEventArgs;
            if (string.IsNullOrEmpty(args.SourceSectionName))
            {
                return;
            }
            LoadDataItem(args.SourceSectionName);
        }

        /// <summary>
        /// Writes a new chart pick into the source data of the item's own section, looked up by
        /// SourceSectionName; clearing the pick stores a null name.
        /// </summary>
        private void ChartItem_PropertyChanged(object sender,PropertyChangedEventArgs e)
        {
            ChartElementItem chartElemItem = sender as ChartElementItem;
            if (chartElemItem == null || e == null || string.IsNullOrEmpty(e.PropertyName))
            {
                return;
            }
            ReportsWizardSourceData sourceData;
            if (!_customTemplateDataList.TryGetValue(chartElemItem.SourceSectionName, out sourceData) || sourceData == null)
            {
                return;
            }
            if (e.PropertyName == "SelectedChart")
            {
                sourceData.CustomChartElementsData[chartElemItem.ChartElementName] = chartElemItem.SelectedChart?.Name;
            }
        }

        /// <summary>
        /// Stores the picked map object itself under its element name; choosing the remove entry
        /// stores that entry, not null.
        /// </summary>
        private void MapItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MapElementItem mapItem = sender as MapElementItem;
            if (mapItem == null || e == null || string.IsNullOrEmpty(e.PropertyName))
            {
                return;
            }

            if (e.PropertyName == "SelectedMap")
            {
                _wizardData.CustomMapElementsData[mapItem.MapElementName] = mapItem.SelectedMap;
            }
        }

        #region Commands
        /// <summary>
        /// Each read returns a new command that is always enabled and opens a fixed help topic.
        /// </summary>
        public System.Windows.Input.ICommand HelpCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    FrameworkApplication.ShowHelpTopic("120001515");
                }, true);
            }
        }
        #endregion

    }
}
