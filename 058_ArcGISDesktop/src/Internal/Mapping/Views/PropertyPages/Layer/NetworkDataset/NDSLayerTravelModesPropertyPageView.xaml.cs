using QuaneniaSoftware.Windows.Controls.Docking;
using QuaneniaSoftware.Windows.Controls.Docking.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections;
using System.Collections.Generic;using System.Collections.ObjectModel;using System.ComponentModel;
using System.Linq;using System.Text;using System.Text.RegularExpressions;using System.Windows;using System.Windows.Controls;using System.Windows.Controls.Primitives;using System.Windows.Data;using System.Windows.Documents;using System.Windows.Input;using System.Windows.Interop;using System.Windows.Media;using System.Windows.Media.Animation;using System.Windows.Navigation;using System.Windows.Shapes;using System.Xml;using System.IO;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NetworkDataset
{
    /// <summary>
    /// Very crude implmentation that attempts to preserve focus.
    /// </summary>
    internal sealed partial class NDSLayerTravelModesPropertyPageView : UserControl
    {

        #region Constructors

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public NDSLayerTravelModesPropertyPageView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region CollectionSource change filter methods

        /// <summary>
        /// Accepts only cost attributes; the time, distance and with-parameters filters call this
        /// first and then narrow further, so a change here changes all of them.
        /// </summary>
        private void TravelModeCostsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm != null && tmnatvm.UsageType == esriNetworkAttributeUsageType.esriNAUTCost);
        }

        private void TravelModeDescriptorsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm != null && tmnatvm.UsageType == esriNetworkAttributeUsageType.esriNAUTDescriptor);
        }

        /// <summary>
        /// Keeps only cost attributes whose units descriptor has a time domain; a missing
        /// descriptor yields false through the null-conditional chain.
        /// </summary>
        private void TravelModeTimeCostsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            TravelModeCostsCollectionViewSource_Filter(sender, e);
            if (!e.Accepted) return;
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm?.NetworkAttributeUnitsDescriptor?.DomainEnumValue == UnitsDomain.Time);
        }

        private void TravelModeDistanceCostsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            TravelModeCostsCollectionViewSource_Filter(sender, e);
            if (!e.Accepted) return;
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm?.NetworkAttributeUnitsDescriptor?.DomainEnumValue == UnitsDomain.Distance);
        }

        /// <summary>
        /// Cost attributes that have at least one override parameter; these are the rows shown in
        /// the costs-with-parameters grid.
        /// </summary>
        private void TravelModeCostsWithParametersCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            TravelModeCostsCollectionViewSource_Filter(sender, e);
            if (!e.Accepted) return;
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm != null && tmnatvm.OverrideParameters.Any());
        }

        private void TravelModeDescriptorsWithParametersCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            TravelModeDescriptorsCollectionViewSource_Filter(sender, e);
            if (!e.Accepted) return;
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm != null && tmnatvm.OverrideParameters.Any());
        }

        /// <summary>
        /// Narrows the costs-with-parameters set further to attributes that are active.
        /// </summary>
        private void TravelModeActiveCostsWithParametersCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            TravelModeCostsWithParametersCollectionViewSource_Filter(sender, e);
            if (!e.Accepted) return;
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm != null && tmnatvm.IsActive);
        }

        private void TravelModeRestrictionsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            var tmnatvm = e.Item as TravelModeNetworkAttributeViewModel;
            e.Accepted = (tmnatvm != null && tmnatvm.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction);
        }

        #endregion CollectionSource change filter methods

        #region Private methods

        /// <summary>
        /// On first load the grid starts from the default order, discarding any column sort the
        /// user set earlier, and focus is left alone.
        /// </summary>
        private void TravelModeAttributesAndOverrideParametersGrid_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_Refresh_Internal(sender as DataGrid, NetworkAttributeViewModelBase.DefaultSortComparer, clearUserSortDirections: true, setFocus: false);
        }

        /// <summary>
        /// A new data context keeps the user's column sort; the default comparer is then dropped
        /// inside the refresh when such a sort is present.
        /// </summary>
        private void TravelModeAttributesAndOverrideParametersGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DataGrid_Refresh_Internal(sender as DataGrid, NetworkAttributeViewModelBase.DefaultSortComparer, clearUserSortDirections: false, setFocus: false);
        }

        private void TravelModeAttributesAndOverrideParametersGrid_Refresh(object sender, ExecutedRoutedEventArgs e)
        {
            DataGrid_Refresh_Internal(sender as DataGrid, NetworkAttributeViewModelBase.DefaultSortComparer, clearUserSortDirections: true, setFocus: true);
        }

        /// <summary>
        /// Handles the Refresh command; the grid's current comparer is reused, so a refresh
        /// re-sorts but does not restore the default order.
        /// </summary>
        private void DataGrid_Refresh(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(sender is DataGrid datagrid)) return;
            // The direct cast throws if ItemsSource is anything other than a ListCollectionView; a
            // null source returns early.
            var collectionView = (ListCollectionView)datagrid.ItemsSource;
            if (collectionView == null) return;

            DataGrid_Refresh_Internal(datagrid, collectionView.CustomSort, clearUserSortDirections: true, setFocus: true);
        }

        /// <summary>
        /// Re-sorts and refreshes a grid's view. When clearUserSortDirections is true, column sorts
        /// are wiped and the comparer is always applied; otherwise the comparer is applied only
        /// when no column is sorted.
        /// </summary>
        private static void DataGrid_Refresh_Internal(DataGrid datagrid, IComparer customSortComparer, bool clearUserSortDirections, bool setFocus)
        {
            //no datagrid ~ nothing to do
            if (datagrid == null)
                return;

            //check the collection view for any user sort directions ~ if present the datagrid will sort the items
            //using the user sort directions - so we want to disregard the custom comparer to avoid a situation
            //where the custom comparer is used to sort the items which are not relevant to the sorted items
            //and displaying them in a funny order
            bool clearCustomSorter = false;
            bool dataGridUserSortPresent = false;
            foreach (var column in datagrid.Columns)
            {
                var columnSortDirection = column.SortDirection;
                if (columnSortDirection.HasValue)
                {
                    dataGridUserSortPresent = true;
                    //if we are resetting focus and refreshing the list, we don't want ot have
                    //any user sort directions set ~ effectively a call to clear the datagrid user
                    //sort directions
                    if (clearUserSortDirections)
                    {
                        column.SortDirection = null;
                    }
                }
            }

            // Example: clearUserSortDirections false and one column sorted gives true, so
            // CustomSort becomes null and the column sort stays in effect.
            clearCustomSorter = (!clearUserSortDirections && dataGridUserSortPresent);

            //if we have the datagrid then we definately have the datagrid focus
            //we must do this since it is the datagrid that could have lost its focus
            //if the grid didn't have the focus the setFocus method should have been called with false
            if (setFocus)
            {
                try
                {
                    // Focus runs before the refresh so that the refreshed view belongs to the
                    // focused grid.
                    datagrid.Focus();
                }
                catch { }//ignore errors setting focus
            }

            var collectionView = (ListCollectionView)datagrid.ItemsSource;
            if (collectionView == null) return;

            //setting current selection to null removes errors that might occur when refreshing as the
            //result of a sort within keyboard events
            collectionView.MoveCurrentTo(null);

            // Assigning CustomSort on a ListCollectionView takes precedence over SortDescriptions,
            // so the comparer is set to null whenever a user column sort has to stay in effect.
            collectionView.CustomSort = (clearCustomSorter) ? null : customSortComparer;
            // Refresh re-runs both the filter and the sort, so rows whose override parameters or
            // activity changed appear or disappear here.
            collectionView.Refresh();
        }
        #endregion Private methods
    }
}
