/*
 * Holds editable copies of a link chart's minimum-links filter settings, taken from the chart or
 * left at false and 0 by the parameterless constructor; FilterByLinks mirrors FilterByMinLinks.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal sealed class LinkChartFilterByLinksViewModel : ViewModelBase
    {
        private bool _filterByMinLinks;
        private int _minLinks;

        internal LinkChartFilterByLinksViewModel(LinkChart linkChart)
        {
            _filterByMinLinks = linkChart.FilterByMinLinks;
            _minLinks = linkChart.MinLinks;
        }

        internal LinkChartFilterByLinksViewModel()
        {
        }

        public bool FilterByLinks => FilterByMinLinks;
        public bool FilterByMinLinks
        {
            get => _filterByMinLinks;
            set
            {
                // SetProperty returns true only on an actual change, so FilterByLinks notifies
                // only when its value really changes.
                if (SetProperty(ref _filterByMinLinks, value))
                {
                    NotifyPropertyChanged(nameof(FilterByLinks));
                }
            }
        }

        public int MinLinks
        {
            get => _minLinks;
            set => SetProperty(ref _minLinks, value);
        }
    }
}
