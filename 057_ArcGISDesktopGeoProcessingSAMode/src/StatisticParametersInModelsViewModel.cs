/*
 * Backs a two-tab panel of parameter statistics. The constructor creates an overview child and a
 * transform child and wraps each in a header, which takes its caption from the child's title and
 * its tooltip from a resource chosen by the child's tag. The selected index, set from outside,
 * decides which child's statistic display ActivateExploreParameters runs: 0 runs the overview, 1
 * runs the transform, and any other value does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.Generic;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class StatisticParametersInModelsViewModel : ViewModelBase
    {
        private ExploreParametersHeader[] _exploreParametersTabs;
        private ExploreParametersHeader _activeExploreParametersTab;

        public IEnumerable<ExploreParametersHeader> ExploreParametersTabs => _exploreParametersTabs;

        /// <summary>
        /// The setter stores any value that is not an ExploreParametersHeader as null, because it
        /// casts with "as".
        /// </summary>
        public object ActiveExploreParametersTab
        {
            get => _activeExploreParametersTab;
            set {
                SetProperty(ref _activeExploreParametersTab, value as ExploreParametersHeader, nameof(ActiveExploreParametersTab));
                _activeExploreParametersTab = value as ExploreParametersHeader;
            }
        }

        /// <summary>
        /// -1 means no tab is chosen, so ActivateExploreParameters does nothing until the index
        /// becomes 0 or 1.
        /// </summary>
        private int _selectedExploreParameterIndex = -1;
        public int SelectedExploreParameterIndex
        {
            get => _selectedExploreParameterIndex;
            set { 
                  SetProperty(ref _selectedExploreParameterIndex, value, () => SelectedExploreParameterIndex);
            }
        }
        internal StatisticParametersInModelsViewModel()
        {
            if (_exploreParametersTabs == null)
            {
                ExploreParamsOVM = new ExploreParametersOverviewViewModel();
                ExploreParamsXVM = new ExploreParametersTransformViewModel();
          
                // The array order fixes the tab positions: index 0 is the overview and index 1 is
                // the transform, which matches the checks in ActivateExploreParameters.
                _exploreParametersTabs = new ExploreParametersHeader[]
                {
                    new ExploreParametersHeader(ExploreParamsOVM),
                    new ExploreParametersHeader(ExploreParamsXVM)
                };

                NotifyPropertyChanged(nameof(ExploreParametersTabs));
            }
        }

        /// <summary>
        /// The caller gets no task back, so it cannot await the display.
        /// </summary>
        internal async void ActivateExploreParameters()
        {
            if(_selectedExploreParameterIndex == 0)
                await ExploreParamsOVM.ShowExploreOverviewStatistic();

            else if(_selectedExploreParameterIndex == 1)
                await ExploreParamsXVM.ShowExploreTransformStatistic();
        }

        internal ExploreParametersOverviewViewModel ExploreParamsOVM { get; set; }
        internal ExploreParametersTransformViewModel ExploreParamsXVM { get; set; }

        public class ExploreParametersHeader : PanelHeader
        {
            public ExploreParametersHeader(ExploreParametersBaseViewModel it)
            {
                Item = it;
            }

            public ExploreParametersBaseViewModel Item { get; private set; }

            public override string Text
            {
                get { return Item.Title; }
                // Assignments to Text are discarded, so the caption always follows Item.Title.
                set { }
            }

            public override string Tooltip
            {
                get
                {
                    // Any tag other than these two gives an empty tooltip.
                    if (Item.Tag == "EPO") 
                        return SaModelsResources.ExploreParametersOverviewTip;
                    else if (Item.Tag == "EPX") 
                        return SaModelsResources.ExploreParametersTransformTip;
                    return string.Empty;
                }
            }
        }
    }
}
