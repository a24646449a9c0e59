/*
 * Fills a property page with the building phases of one selected catalog item. InitializeAsync
 * checks resources, data connection, single selection and item support in turn. It then fetches
 * the phases and wraps each one in a PhaseProperties for the bound Phases collection.
 * ReinitializeAsync clears the collection and the visibility flag before rerunning the load, so a
 * refresh replaces rows rather than appending them. Failures become pushed error messages and
 * trace output instead of thrown exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    internal class PhaseViewModel : ProjectItemPropertyPage
    {
        #region Members

        /// <summary>
        /// Readonly so the view stays bound to one instance; refreshes clear and refill it.
        /// </summary>
        private readonly ObservableCollection<PhaseProperties> _phases =
            new ObservableCollection<PhaseProperties>();

        /// <summary>
        /// The selected item captured during loading. Its ItemInfoValue feeds both the support
        /// check and the phase fetch.
        /// </summary>
        private ArcGIS.Desktop.Core.Item _projectItem;
        private bool _showPhaseProperties;

        #endregion Members

        #region constructors

        /// <summary>
        ///     Creates a new instance of the Phase View Model class
        /// </summary>
        public PhaseViewModel() { }

        ~PhaseViewModel() { }

        #endregion constructors

        #region Public Properties

        public ObservableCollection<PhaseProperties> Phases
        {
            get { return _phases; }
        }

        /// <summary>
        /// True only when at least one phase was found; it drives the list's visibility.
        /// </summary>
        public bool ShowPhaseProperties
        {
            get
            {
                return _showPhaseProperties;
            }
            set
            {
                SetProperty(ref _showPhaseProperties, value, () => ShowPhaseProperties);
            }
        }

        #endregion Public Properties

        #region Protected

        /// <summary>
        /// The resets are needed because the load only adds rows and only raises the flag. Without
        /// them, an item with no phases would keep the previous item's list.
        /// </summary>
        protected override async Task ReinitializeAsync()
        {
            await base.ReinitializeAsync();

            // wipe out existing properties
            Phases.Clear();
            ShowPhaseProperties = false;

            await InitializeAsync();
        }

        /// <summary>
        /// Each failed guard returns early and leaves ShowView and IsEnabled as they were. A thrown
        /// exception reaches the outer catch instead.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // only do this when resources have not been cleaned up
                if (!CanShowProperties)
                    return;

                // geodatabase connection is required for this to succeed.
                if (DataConnection == null)
                {
                    PushErrorMessage(Resources.Error_CannotConnectToDatabase, true);
                    return;
                }

                if (this.ProjectItemManager == null || !IsSingleProjectItem)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, ": Initialize failed, select one item only"));
                    return;
                }

                if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
                {
                    Trace.WriteLine(string.Concat("--------> ", this.GetType().Name, " : Initialize failed, nothing is selected"));
                    return;
                }

                // The single-selection guard has already passed, so index 0 is the only selected
                // item.
                _projectItem = ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, selected item is null"));
                    return;
                }

                // check if the item is supported.
                var result = await Utilities.IsItemSupportedAsync(_projectItem.ItemInfoValue);
                var supportError = result.Item1;
                var supported = result.Item2;

                // Any result other than true aborts the load. An empty or null reason falls back
                // to the generic unsupported-file message.
                if (supported != true)
                {
                    PushErrorMessage(String.IsNullOrEmpty(supportError) ? PropertyPagesRes.DataSourceFileUnsupported : supportError, true);
                    return;
                }

                BuildingPhase[] phases;
                // A failure while fetching phases is traced and pushes the same error message the
                // outer catch shows, then returns.
                try
                {
                    phases = await ItemInfoHelper.GetBuildingPhasesFromItemInfoAsync(_projectItem.ItemInfoValue);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, exception while retrieving building phase properties: \n", e));
                    PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                    return;
                }

                // An empty array is valid: the list stays hidden, but the page is still shown.
                if (phases.Length > 0)
                {
                    ShowPhaseProperties = true;

                    foreach (BuildingPhase phase in phases)
                    {
                        // Creates one PhaseProperties per phase, in the order the helper returned
                        // them.
                        PhaseProperties properties = new PhaseProperties(phase);
                        Phases.Add(properties);
                    }
                }

                // enable view since properties were succesfully retrieved and populated.
                ShowView = true;
            }
            catch (Exception ex)
            {
                // Hides the page and shows the generic retrieval message. Only the exception
                // message is traced between the begin and end markers.
                ShowView = false;
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, exception while retrieving building phase properties: \n"));
                Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : begin ---"));
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : end ---"));
            }
            // Reached after a completed load or after the outer catch, but not after the early
            // returns inside the try.
            IsEnabled = true;
        }

        #endregion

        #region Helpers

        #endregion
    }
}
