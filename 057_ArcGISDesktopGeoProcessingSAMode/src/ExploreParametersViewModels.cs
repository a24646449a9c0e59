using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Base of the explore parameters tabs: Tag picks the header tooltip and Title gives the header text.</summary>
    internal abstract class ExploreParametersBaseViewModel : ViewModelBase
    {
        public abstract string Tag { get; }

        public abstract string Title { get; }
    }

    /// <summary>The explore parameters overview tab: the model layer (first parameter) and the background layer (second)
    /// whose statistics the comparison shows; the names are the keys of the comparison's ParameterChoices.</summary>
    internal class ExploreParametersOverviewViewModel : ExploreParametersBaseViewModel
    {
        private string _exploreOverviewParam1SelectedItem;
        private string _exploreOverviewParam2SelectedItem;

        public override string Tag => "EPO";

        public override string Title => SaModelsResources.ExploreParametersOverviewTitle;

        public string ExploreOverviewParam1SelectedItem
        {
            get => _exploreOverviewParam1SelectedItem;
            set => SelectExploreOverviewParam1Value(value);
        }

        public string ExploreOverviewParam2SelectedItem
        {
            get => _exploreOverviewParam2SelectedItem;
            set => SelectExploreOverviewParam2Value(value);
        }

        internal void SelectExploreOverviewParam1Value(string value)
        {
            _exploreOverviewParam1SelectedItem = value;
            NotifyPropertyChanged(nameof(ExploreOverviewParam1SelectedItem));
        }

        internal void SelectExploreOverviewParam2Value(string value)
        {
            _exploreOverviewParam2SelectedItem = value;
            NotifyPropertyChanged(nameof(ExploreOverviewParam2SelectedItem));
        }

        /// <summary>The chosen model layer's name and type (of its parameter choice).</summary>
        internal string SelectedModelLayerName => _exploreOverviewParam1SelectedItem;

        internal eCompareLayerType SelectedModelLayerType => GetSelectedParameterInfo()?.ComparisonType ?? eCompareLayerType.SuitabilityMap;

        /// <summary>The output of the chosen model layer's parameter choice; null without one.</summary>
        internal ParametersInModelsItem GetSelectedParameterInfo()
        {
            var gcp = new SACompareUtil().GetPanelParameters("Grouped") as GroupedComparisonParameters;
            if (gcp == null || string.IsNullOrEmpty(_exploreOverviewParam1SelectedItem))
                return null;
            return gcp.ParameterChoices.TryGetValue(_exploreOverviewParam1SelectedItem, out var item) ? item : null;
        }

        /// <summary>Keeps the chart series drawn for the chosen parameter (a null series keeps the one it has).</summary>
        internal void SetSelectedParameterInfo(object series, object seriesData, DiscreteChartSeries discreteSeries)
        {
            var item = GetSelectedParameterInfo();
            if (item == null)
                return;
            if (series != null)
                item.Series = series;
            if (seriesData != null)
                item.SeriesData = seriesData;
            if (discreteSeries != null)
                item.DiscreteSeries = discreteSeries;
        }

        /// <summary>Shows the overview statistic of the parameters chosen (they are selected again).</summary>
        internal Task ShowExploreOverviewStatistic()
        {
            SelectExploreOverviewParam1Value(_exploreOverviewParam1SelectedItem);
            SelectExploreOverviewParam2Value(_exploreOverviewParam2SelectedItem);
            return Task.CompletedTask;
        }
    }

    /// <summary>The explore parameters transform tab: the transform whose statistics the comparison shows.</summary>
    internal class ExploreParametersTransformViewModel : ExploreParametersBaseViewModel
    {
        private string _exploreTransformParam1SelectedItem;

        public override string Tag => "EPX";

        public override string Title => SaModelsResources.ExploreParametersTransformTitle;

        public string ExploreTransformParam1SelectedItem
        {
            get => _exploreTransformParam1SelectedItem;
            set => SetProperty(ref _exploreTransformParam1SelectedItem, value, () => ExploreTransformParam1SelectedItem);
        }

        /// <summary>Shows the transform statistic of the transform chosen (it is selected again).</summary>
        internal Task ShowExploreTransformStatistic()
        {
            NotifyPropertyChanged(nameof(ExploreTransformParam1SelectedItem));
            return Task.CompletedTask;
        }
    }
}
