/*
 * View models for the chart and map element choices in report sections. DynamicElementItem groups
 * the ChartElementItem and MapElementItem entries of one section, and each entry holds a list of
 * candidates and the selected one. ChartItem is a plain name-and-title value used as a chart
 * candidate. The computed properties (HasCharts, HasMaps, ShowMapList and the map message) are
 * raised by the setters of the values they read. Adding to or removing from a list does not
 * re-raise them.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
    internal struct ChartItem
    {
        public ChartItem(string name, string title)
        {
            Name = name;
            Title = title;
        }

        public string Name { get; set; }

        public string Title { get; set; }
    }
    
    internal class ChartElementItem : ViewModelBase
    {
        private string _chartElementName = string.Empty;

        private string _sourceSectionName = string.Empty;

        private ObservableCollection<ChartItem> _chartList = new ObservableCollection<ChartItem>();

        /// <summary>
        /// Nullable because ChartItem is a struct; null means no chart is selected.
        /// </summary>
        private ChartItem? _selectedChart;

        public ChartElementItem()
        {

        }

        public string ChartElementName
        {
            get => _chartElementName;
            set => SetProperty(ref _chartElementName, value, @"ChartElementName");
        }

        public string SourceSectionName
        {
            get => _sourceSectionName;
            set => SetProperty(ref _sourceSectionName, value, @"SourceSectionName");
        }

        public ObservableCollection<ChartItem> ChartList
        {
            get => _chartList;
            set
            {
                SetProperty(ref _chartList, value, @"ChartList");

                // Raised after the list is replaced because HasCharts reads its count.
                NotifyPropertyChanged(@"HasCharts");
            }
        }

        public ChartItem? SelectedChart
        {
            get => _selectedChart;
            set => SetProperty(ref _selectedChart, value, @"SelectedChart");
        }

        /// <summary>
        /// True only with more than one chart; a list holding one chart gives false.
        /// </summary>
        public bool HasCharts => _chartList.Count > 1;
    }

    internal class MapElementItem : ViewModelBase
    {
        private string _mapElementName = string.Empty;

        private ObservableCollection<MapProjectItem> _mapList = new ObservableCollection<MapProjectItem>();

        private MapProjectItem? _selectedMap;

        private bool _isInDynamicSection;

        private bool _isTableSource;

        public MapElementItem()
        {

        }

        public string MapElementName
        {
            get => _mapElementName;
            set => SetProperty(ref _mapElementName, value, @"MapElementName");
        }

        public ObservableCollection<MapProjectItem> MapList
        {
            get => _mapList;
            set
            {
                SetProperty(ref _mapList, value, @"MapList");

                // HasMaps, ShowMapList and the message read the new list, so they are raised after
                // the list is set.
                NotifyPropertyChanged(@"HasMaps");

                NotifyPropertyChanged(@"ShowMapList");

                NotifyPropertyChanged(@"WizardReportMapElementMessage");
            }
        }

        public MapProjectItem? SelectedMap
        {
            get => _selectedMap;
            set => SetProperty(ref _selectedMap, value, @"SelectedMap");
        }

        /// <summary>
        /// As with charts, a single map is not enough: a count of 1 gives false.
        /// </summary>
        public bool HasMaps => _mapList.Count > 1;

        /// <summary>
        /// Equivalent to HasMaps and not (dynamic section with table source). For example, two maps
        /// in a dynamic section over a table hide the list, while the same two maps outside a
        /// dynamic section show it.
        /// </summary>
        public bool ShowMapList => HasMaps && (IsInDynamicSection && !IsTableSource || !IsInDynamicSection);

        public bool IsInDynamicSection
        {
            get => _isInDynamicSection;
            set
            {
                // The dependent properties are raised even when SetProperty finds the value
                // unchanged.
                SetProperty(ref _isInDynamicSection, value, @"IsInDynamicSection");

                NotifyPropertyChanged(@"ShowMapList");

                NotifyPropertyChanged(@"WizardReportMapElementMessage");
            }
        }

        public bool IsTableSource
        {
            get => _isTableSource;
            set
            {
                SetProperty(ref _isTableSource, value, @"IsTableSource");

                NotifyPropertyChanged(@"ShowMapList");

                NotifyPropertyChanged(@"WizardReportMapElementMessage");
            }
        }

        /// <summary>
        /// Gives the table-source message only when maps exist and the element sits in a dynamic
        /// section over a table; every other case gives the no-maps message.
        /// </summary>
        public string WizardReportMapElementMessage
        {
            get
            {
                if (!HasMaps)
                    return ReportRes.WizardReportNoMapsMsg;

                return IsInDynamicSection && IsTableSource
                    ? ReportRes.WizardReportTableSourceMsg
                    : ReportRes.WizardReportNoMapsMsg;
            }
        }
    }

    internal class DynamicElementItem : ViewModelBase
    {
        private string _reportSectionName = string.Empty;

        private ObservableCollection<ChartElementItem> _chartElementList = new ObservableCollection<ChartElementItem>();

        private ObservableCollection<MapElementItem> _mapElementList = new ObservableCollection<MapElementItem>();
        
        private bool _isTableSource;

        public DynamicElementItem()
        {
        }

        public string ReportSectionName
        {
            get => _reportSectionName;
            set => SetProperty(ref _reportSectionName, value, @"ReportSectionName");
        }

        public ObservableCollection<ChartElementItem> ChartElementList
        {
            get => _chartElementList;
            set => SetProperty(ref _chartElementList, value, @"ChartElementList");
        }

        public ObservableCollection<MapElementItem> MapElementList
        {
            get => _mapElementList;
            set => SetProperty(ref _mapElementList, value, @"MapElementList");
        }

        /// <summary>
        /// Computed on read; replacing either list raises only that list's property, not this one.
        /// </summary>
        public bool SectionHasElements => ChartElementList.Count > 0 || MapElementList.Count > 0;

        public bool IsTableSource
        {
            get => _isTableSource;
            set => SetProperty(ref _isTableSource, value, @"IsTableSource");
        }
    }
}
