using System;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Charts.Ribbon;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Windows.Data;

namespace ArcGIS.Desktop.Charts.ViewModels
{
    class ThemeElementTemplateViewModel : ChartViewModelBase
    {
        #region Members

        public GalleryDelegateViewModel<ChartThemeGalleryItem, ChartTheme> CombinedGalleryVM { get; set; }

        public System.Windows.Input.ICommand SaveThemeCmd { get; private set; }

        /// <summary>
        /// Returns the series type of the chart.
        /// </summary>
        public SeriesType ChartType { get; set; }

        #endregion  // Members

        #region Constructors

        /// <summary>
        /// This pane is only ever accessed from within the context of an active layer and chart.
        /// These must be provided in the constructor.
        /// </summary>
        /// <param name="ActiveLayer">The active chart layer (can be null).</param>
        /// <param name="ActiveChart">The active chart (can be null).</param>
        public ThemeElementTemplateViewModel(MapMember ActiveLayer, Chart ActiveChart)
            : base(false)
        {
            // With either argument null the selection stays unset, and InitializeAsync will then
            // fail when it reads the chart's series types.
            if (ActiveLayer == null || ActiveChart == null)
            {
                return;
            }

            SelectedMapMember = ActiveLayer;
            SelectedChart = ActiveChart;
        }

        #endregion  // Constructors

        #region Public Methods

        public override async Task InitializeAsync()
        {
            try
            {
                // Initializing multiple times leads to duplicate items in the combined gallery VM and other issues. 
                if (ViewModelInitialized)
                { return; }

                string[] types = await SelectedChart.getSeriesTypesAsync();
                if ((types != null) && (types.Length > 0))
                {
                    // Only the first series type decides ChartType; with no types ChartType keeps
                    // its previous value.
                    string typeName = types[0];
                    ChartType = ChartUtils.GetSeriesTypeFromName(typeName);
                }

                SaveThemeCmd = new RelayCommand(async (sender) => await OnSaveThemeCmdAsync(sender), () => true, true, true);

                // Combined Gallery VM;
                CombinedGalleryVM = new GalleryDelegateViewModel<ChartThemeGalleryItem, ChartTheme>(FormatStyleType.enumStyleType_All, false);
                CombinedGalleryVM.ItemCollection = await ChartUtils.GetThemeItemCollectionAsync();

                // The default view is shared per collection instance, so the grouping is added
                // only when none exists, which keeps a repeated call from stacking duplicate
                // "Group" descriptions.
                ICollectionView view = CollectionViewSource.GetDefaultView(CombinedGalleryVM.ItemCollection) as ICollectionView;
                if ((view != null) && view.GroupDescriptions.Count == 0)
                {
                    // DeferRefresh batches the change so the view regroups once when the block
                    // ends, not once per edit.
                    using (view.DeferRefresh())
                    {
                        view.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
                    }
                }

                // Set last, so a throw anywhere above leaves the view model uninitialized and a
                // later call runs the whole setup again.
                ViewModelInitialized = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion Public Methods

        #region Command Implementation

        private async Task OnSaveThemeCmdAsync(object sender)
        {
            // Saving is ignored until initialization has finished.
            if (!ViewModelInitialized)
            { return; }

            await ChartUtils.SaveThemeAsync();
        }
        #endregion  // Command Implementation

        #region Overrides

        /// <summary>
        /// Method to dispose of all resources used by this pane.
        /// </summary>
        public override void Dispose(bool garbageCollector)
        {
            // An uninitialized instance never created SaveThemeCmd, so disposal stops here and the
            // cast below never sees a null command.
            if (Disposed || !ViewModelInitialized)
            { return; }

            // The command is disconnected only on explicit disposal; during finalization it may
            // already be collected.
            if (!garbageCollector)
            {
                (SaveThemeCmd as RelayCommand).Disconnect();
            }

            base.Dispose(garbageCollector);
        }
        #endregion  // Overrides
    }
}
