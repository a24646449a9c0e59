/*
 * Fills a property page that lists the design options of one selected data source item, grouped by
 * option set. InitializeAsync checks the selection, the data connection and item support. It then
 * reads the options through ItemInfoHelper and builds one OptionSetProperties for each distinct
 * OptionSet, holding a DesignOptionProperties for each of its options. IsInitialized turns true
 * once that read and grouping finish, even when no options were found. ReinitializeAsync clears
 * the sets and both flags before running InitializeAsync again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.APIConnections;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    internal class DesignOptionViewModel : ProjectItemPropertyPage
    {
        #region Private Members

        private ArcGIS.Desktop.Core.Item _projectItem;
        private readonly ObservableCollection<OptionSetProperties> _optionSets = new ObservableCollection<OptionSetProperties>();
        private bool _showDesignOptionProperties;
        /// <summary>
        /// Stays false on every path that returns or throws before the load finishes.
        /// ReinitializeAsync sets it back to false before each new run.
        /// </summary>
        private bool _isInitialized;

        #endregion Private Members

        #region Constructors

        public DesignOptionViewModel()
        {
        }

        ~DesignOptionViewModel()
        {
        }

        #endregion Constructors

        #region Bindable Commands and Properties

        public ObservableCollection<OptionSetProperties> OptionSets
        {
            get { return _optionSets; }
        }

        public bool ShowDesignOptionProperties
        {
            get { return _showDesignOptionProperties; }
            set { SetProperty(ref _showDesignOptionProperties, value); }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { SetProperty(ref _isInitialized, value); }
        }

        #endregion Bindable Commands and Properties

        #region Protected

        /// <summary>
        /// The reset is needed because InitializeAsync only appends option sets, so a rerun without
        /// it would show every set twice.
        /// </summary>
        protected override async Task ReinitializeAsync()
        {
            await base.ReinitializeAsync();

            OptionSets.Clear();
            IsInitialized = false;
            ShowDesignOptionProperties = false;
            await InitializeAsync();
        }

        /// <summary>
        /// Early returns inside the try skip the IsEnabled assignment at the end. Only a finished
        /// load or a caught exception reaches it.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // abort if not valid for the current selection
                if (!CanShowProperties)
                    return;

                // Without a data connection a connection error is pushed and no options are read.
                if (DataConnection == null)
                {
                    PushErrorMessage(Catalog.Properties.Resources.Error_CannotConnectToDatabase, true);
                    return;
                }

                if (this.ProjectItemManager == null || !this.IsSingleProjectItem)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + ": Initialize failed, select one item only");
                    return;
                }

                if (this.ProjectItemManager.ProjectItems == null || !this.IsProjectItemSelected)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, nothing is selected");
                    return;
                }

                _projectItem = this.ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, selected item is null");
                    return;
                }

                // An empty message from the support check falls back to the generic
                // unsupported-file text.
                var (message, supported) = await Utilities.IsItemSupportedAsync(_projectItem.ItemInfoValue);
                if (!supported)
                {
                    // not supported
                    PushErrorMessage(string.IsNullOrEmpty(message) ? LocalResources.PropertyPagesRes.DataSourceFileUnsupported : message, true);
                    return;
                }


                BuildingDesignOption[] designOptions;

                // A failure here is pushed to the user and traced. IsInitialized stays false, and
                // ShowView and IsEnabled are not set.
                try
                {
                    designOptions = await ItemInfoHelper.GetBuildingDesignOptionsFromItemInfoAsync(_projectItem.ItemInfoValue);
                }
                catch (Exception ex)
                {
                    PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, exception while retrieving building design option properties: \n" + ex.ToString());
                    return;
                }

                // Zero options still reaches IsInitialized and ShowView, with this flag false and
                // OptionSets empty.
                ShowDesignOptionProperties = designOptions.Length > 0;

                if(ShowDesignOptionProperties)
                {
                    // GroupBy keeps the order in which each OptionSet first appears, and options
                    // inside a group keep their input order. Options in sets A, B, A give two
                    // groups: A with two options, then B with one.
                    var groupings = designOptions.GroupBy(option => option.OptionSet);
                    foreach (var grouping in groupings)
                    {
                        var optionSetViewModel = new OptionSetProperties(grouping.Key);
                        foreach (var designOption in grouping)
                        {
                            var propertiesViewModel = new DesignOptionProperties(designOption);
                            optionSetViewModel.DesignOptions.Add(propertiesViewModel);
                        }

                        // Each set is added to the bound collection only after its options are
                        // filled.
                        OptionSets.Add(optionSetViewModel);
                    }
                }


                IsInitialized = true;
                ShowView = true;
            }
            catch (Exception ex)
            {
                // Initialize may have failed asynchronously, so we need to handle within the task and not let the exception bubble up to the MCT
                // hide the userControl
                ShowView = false;

                // Clear out any existing error messages and add the error message to the error manager
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);

                Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, exception while retrieving building design option  properties: \n");
                Trace.WriteLine("--------> " + this.GetType().Name + " : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--------> " + this.GetType().Name + " : end ---");
            }

            IsEnabled = true;
        }
        #endregion Protected
    }
}
