using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Base of the comparison's panel parameters (as SuitabilityBase is the suitability modeler's).</summary>
    internal abstract class ComparisonBase : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
    }

    /// <summary>A change-in-suitability zone result as the comparison file stores it: each zone class's used flag and
    /// color (as CIM XML).</summary>
    internal class ChangeZoneItem
    {
        public int ZoneCount { get; set; }
        public string ZoneChoice { get; set; }
        public List<string> ModelClasses { get; set; }
        public Dictionary<string, Tuple<bool, string>> ZoneClasses { get; set; }
    }

    /// <summary>One explored parameter's output (ParameterChoices' values): its layer's data and chart series.</summary>
    internal class ParametersInModelsItem
    {
        public string ComparisonItem { get; set; }
        public eCompareLayerType ComparisonType { get; set; }
        public string Connect { get; set; }
        public string ColorizerXML { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Mean { get; set; }
        public double Stdv { get; set; }
        public object Series { get; set; }
        public object SeriesData { get; set; }
        public DiscreteChartSeries DiscreteSeries { get; set; }
    }

    /// <summary>The comparison's own state: its models, its statistics (grouped as the panel shows them, and the rows
    /// that hold their runs), its saved outputs and the run/explore button's label.</summary>
    internal partial class GroupedComparisonParameters
    {
        private List<ComparisonModelRow> _comparisonModelRows = new List<ComparisonModelRow>();
        private bool _allSelected = true;
        private bool _updateComparisonInfo;
        private string _runOrExploreLabel;
        private string _runOrExploreTip;
        private ObservableCollection<RunStatisticGroup> _runStatistics = new ObservableCollection<RunStatisticGroup>();
        private Brush _usedItemBrush;
        private Brush _unusedItemBrush;
        private Brush _collapsedBrush;

        public string CompareModelName { get; set; }

        public List<ComparisonModelRow> ComparisonModelRows
        {
            get => _comparisonModelRows;
            set => _comparisonModelRows = value;
        }

        public ComparisonModelsInfo ComparisonInfo { get; set; } = new ComparisonModelsInfo();

        public bool HasSavedNormalize { get; set; }
        public bool HasSavedMean { get; set; }
        public bool HasSavedNormalizedMean { get; set; }
        public bool HasSavedPD { get; set; }
        public bool HasSavedNormalizedPD { get; set; }

        public CheckBox NormalizeCheckBox { get; set; }

        /// <summary>The statistic groups as the panel shows them; ItemGroups finds an item's group by its StatisticIndex.</summary>
        public ObservableCollection<ObservableCollection<CompareStatisticGroup>> CompareStatisticGroups { get; } = new ObservableCollection<ObservableCollection<CompareStatisticGroup>>();
        internal Dictionary<int, ObservableCollection<CompareStatisticGroup>> ItemGroups { get; } = new Dictionary<int, ObservableCollection<CompareStatisticGroup>>();

        /// <summary>The statistics' run rows, by group statistic name.</summary>
        public Dictionary<string, List<RunStatisticRow>> RunStatisticRows { get; } = new Dictionary<string, List<RunStatisticRow>>();

        /// <summary>The explored parameters' outputs, by parameter choice.</summary>
        public Dictionary<string, ParametersInModelsItem> ParameterChoices { get; } = new Dictionary<string, ParametersInModelsItem>();

        /// <summary>The models' transforms as the explore transform statistic draws them, one row a model.</summary>
        public List<RunTransformRow> RunTransformRows { get; set; }

        public CompareStatisticGroup SelectedGroup { get; set; }
        public CompareStatisticItem SelectedStatistic { get; set; }

        public ObservableCollection<RunStatisticGroup> RunStatistics => _runStatistics;
        public string RunOrExploreLabel => _runOrExploreLabel;
        public string RunOrExploreTip => _runOrExploreTip;

        /// <summary>Runs the selected statistics: the run list is made again from the selected groups and items.</summary>
        internal Task RunSelectedStatistics()
        {
            InitializeRunStatisticsList();
            return Task.CompletedTask;
        }

        /// <summary>Clears each run row's change zones (they are made again by the next run).</summary>
        internal void InitializeZoneCategories()
        {
            foreach (var runRow in RunStatisticRows.Values.SelectMany(x => x))
            {
                if (runRow.StatsData?.ZoneCategories != null)
                    runRow.StatsData.ZoneCategories = runRow.StatsData.ZoneCategories.Select(x => (ZoneItem)null).ToList();
            }
        }

        public void Dispose()
        {
            _comparisonModelRows = null;
        }

        /// <summary>A statistic group of the panel (its check box, border and items).</summary>
        internal class CompareStatisticGroup
        {
            public int GroupIndex { get; set; }
            public string GroupStatistic { get; set; }
            public CheckBox GroupCheckBox { get; set; }
            public System.Windows.Controls.Border GroupBorder { get; set; }
            public bool PartiallyUsed { get; set; }
            public ObservableCollection<CompareStatisticItem> StatisticItems { get; set; } = new ObservableCollection<CompareStatisticItem>();
        }

        /// <summary>A statistic of a group of the panel.</summary>
        internal class CompareStatisticItem
        {
            public int StatisticIndex { get; set; }
            public string StatisticName { get; set; }
            public string StatisticKey { get; set; }
            public object StatisticButton { get; set; }
            public string TemplateType { get; set; }
            public CheckBox StatisticCheckBox { get; set; }
        }

        /// <summary>A group of the statistics to run.</summary>
        internal class RunStatisticGroup
        {
            public ImageSource GroupImage { get; set; }
            public string GroupStatistic { get; set; }
            public ObservableCollection<RunStatisticItem> StatisticItems { get; set; }
        }

        /// <summary>A statistic to run.</summary>
        internal class RunStatisticItem
        {
            public int StatisticIndex { get; set; }
            public string StatisticName { get; set; }
            public string StatisticKey { get; set; }
            public object StatisticButton { get; set; }
            public string TemplateType { get; set; }
        }

        /// <summary>A statistic's runs: which output (ActiveIndex) is shown and each output's data.</summary>
        internal class RunStatisticRow
        {
            public string GroupStatistic { get; set; }
            public string StatisticName { get; set; }
            public string StatisticKey { get; set; }
            public bool IsSelected { get; set; }
            public bool IsInitialized { get; set; }
            public int ActiveIndex { get; set; }
            public string RegionConnect { get; set; }
            public string RegionColorXML { get; set; }
            public RunStatisticData StatsData { get; set; }
        }

        /// <summary>A statistic's outputs, one entry each in every list.</summary>
        internal class RunStatisticData
        {
            public List<bool> IsRun { get; set; }
            public List<bool> IsSaved { get; set; }
            public List<bool> RunFailed { get; set; }
            public List<string> StatisticSubKey { get; set; }
            public List<string> StatisticConnect { get; set; }
            public List<string> StatisticColorXML { get; set; }
            public List<string> StatisticLayerURI { get; set; }
            public List<string> SavedOutputPath { get; set; }
            public List<double> Min { get; set; }
            public List<double> Max { get; set; }
            public List<double> Mean { get; set; }
            public List<double> Stdv { get; set; }
            public List<object> Series { get; set; }
            public List<object> SeriesData { get; set; }
            public List<DiscreteChartSeries> DiscreteSeriesData { get; set; }
            public List<Dictionary<string, StatisticCategoryItem>> UniqueCategories { get; set; }
            public List<ZoneItem> ZoneCategories { get; set; }
        }

        /// <summary>A model's transforms: each criterion's transform and its chart series, one entry a criterion in every list.</summary>
        internal class RunTransformRow
        {
            public string ModelName { get; set; }
            public RunTransformData XFMData { get; set; }
        }

        internal class RunTransformData
        {
            public List<string> CriterionName { get; set; }
            public List<int> TransformType { get; set; }
            public List<string> StatisticConnect { get; set; }
            public List<CompareTransformInfo> CriteriaXFormInfo { get; set; }
            public List<object> Series { get; set; }
            public List<object> SeriesData { get; set; }
            public List<DiscreteChartSeries> DiscreteSeriesData { get; set; }
            public List<ContinuousChartSeries> ContinuousSeriesData { get; set; }
        }

        /// <summary>A change-in-suitability result's zones: the model classes and each zone class.</summary>
        internal class ZoneItem
        {
            public int ZoneCount { get; set; }
            public string ZoneChoice { get; set; }
            public List<string> ModelClasses { get; set; }
            public Dictionary<string, ZoneClassItem> ZoneClasses { get; set; }
        }

        internal class ZoneClassItem
        {
            public bool CategoryUsed { get; set; }
            public CIMColor CategoryColor { get; set; }
        }
    }
}
