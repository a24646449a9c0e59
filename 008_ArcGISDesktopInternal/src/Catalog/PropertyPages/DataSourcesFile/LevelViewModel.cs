/*
 * Fills a property page with the building levels of one selected catalog item. InitializeAsync
 * runs a chain of guard checks in order: resources still available, data connection present,
 * exactly one item selected, and item supported. It then works out whether the item belongs to an
 * IFC file, which picks the header wording, and fetches the levels, wrapping each one for the
 * bound Levels collection. ReinitializeAsync clears the collection and the visibility flag before
 * calling InitializeAsync again, so a refresh never appends to stale rows. Failures become pushed
 * error messages and trace output instead of thrown exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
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
    /// <summary>
    /// The page's own state is the Levels collection and two flags. The selection, connection,
    /// visibility and enabled members used during loading come from the base class.
    /// </summary>
    internal class LevelViewModel : ProjectItemPropertyPage
    {
        #region Members

        /// <summary>
        /// Readonly so the view stays bound to one collection instance for the page's lifetime.
        /// Refreshes clear and refill it rather than replace it.
        /// </summary>
        private readonly ObservableCollection<LevelProperties> _levels =
            new ObservableCollection<LevelProperties>();

        /// <summary>
        /// The single selected item captured during loading. Its TypeID, Path and ItemInfoValue are
        /// read again further down.
        /// </summary>
        private ArcGIS.Desktop.Core.Item _projectItem;
        private bool _showLevelProperties;
        /// <summary>
        /// True when the item lies inside a file with the .ifc extension, which switches
        /// LevelPropertiesHeader to storey wording. It starts false.
        /// </summary>
        private bool _isIfcFile;

        #endregion Members

        #region constructors

        /// <summary>
        ///     Creates a new instance of the Level View Model class
        /// </summary>
        public LevelViewModel() { }

        ~LevelViewModel() { }

        #endregion constructors

        #region Public Properties

        public ObservableCollection<LevelProperties> Levels
        {
            get { return _levels; }
        }

        /// <summary>
        /// Drives the level list's visibility. InitializeAsync sets it to true only when at least
        /// one level comes back.
        /// </summary>
        public bool ShowLevelProperties
        {
            get
            {
                return _showLevelProperties;
            }
            set
            {
                SetProperty(ref _showLevelProperties, value, () => ShowLevelProperties);
            }
        }

        /// <summary>
        /// Computed from _isIfcFile, so it raises no change notification by itself. InitializeAsync
        /// raises one once the flag has been decided.
        /// </summary>
        public string LevelPropertiesHeader
        {
            get
            {
                if (!_isIfcFile)
                    return PropertyPagesRes.DataSourcesLevelProperties;

                return PropertyPagesRes.DataSourcesStoreyProperties;
            }
        }

        #endregion Public Properties

        #region Protected

        /// <summary>
        /// Refresh path: base reinitialization runs first, then this page's state is reset, then
        /// the full load runs again.
        /// </summary>
        protected override async Task ReinitializeAsync()
        {
            await base.ReinitializeAsync();

            // wipe out existing properties
            Levels.Clear();
            // Reset here because InitializeAsync only ever sets this flag to true. Without the
            // reset, an item with no levels would keep the previous item's list visible.
            ShowLevelProperties = false;

            await InitializeAsync();
        }

        /// <summary>
        /// Each failed guard returns early and leaves ShowView as it was. An exception thrown
        /// anywhere in the body reaches the outer catch instead.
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

                // Any result other than true stops the load. A null or empty reason from the check
                // is replaced by the generic unsupported-file message.
                if (supported != true)
                {
                    PushErrorMessage(String.IsNullOrEmpty(supportError) ? PropertyPagesRes.DataSourceFileUnsupported : supportError, true);
                    return;
                }

                // The .ifc extension is checked at the depth that matches the item type: the path
                // itself for a workspace, its parent for a dataset, its grandparent for a feature
                // class. Example: a feature class at C:\b\site.ifc\Arch\Walls climbs two
                // directories to C:\b\site.ifc, whose extension is .ifc, so the flag becomes true.
                // CompareOrdinal is case-sensitive, so .IFC yields false.
                if (_projectItem.TypeID.StartsWith("bimfile_workspace"))
                    _isIfcFile = string.CompareOrdinal(System.IO.Path.GetExtension(_projectItem.Path), ".ifc") == 0;
                else if (_projectItem.TypeID.StartsWith("bimfile_dataset"))
                    _isIfcFile = string.CompareOrdinal(System.IO.Path.GetExtension(System.IO.Path.GetDirectoryName(_projectItem.Path)), ".ifc") == 0;
                else if (_projectItem.TypeID.StartsWith("bimfile_featureclass"))
                    _isIfcFile = string.CompareOrdinal(System.IO.Path.GetExtension(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(_projectItem.Path))), ".ifc") == 0;

                // Raised after the flag is settled so the bound header re-reads the level or
                // storey wording for this item.
                NotifyPropertyChanged("LevelPropertiesHeader");

                BuildingLevel[] levels;
                // A failure while fetching the levels is traced and pushes the same error message
                // the outer catch shows, then returns.
                try
                {
                    levels = await ItemInfoHelper.GetBuildingLevelsFromItemInfoAsync(_projectItem.ItemInfoValue);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, exception while retrieving cad layers properties: \n", e));
                    PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                    return;
                }

                // An empty array is not an error. The list stays hidden, but ShowView is still
                // set, so the page shows with no levels.
                if (levels.Length > 0)
                {
                    ShowLevelProperties = true;

                    foreach (BuildingLevel level in levels)
                    {
                        // Each level is wrapped one-to-one, in the order the helper returned them.
                        LevelProperties properties = new LevelProperties(level);
                        Levels.Add(properties);
                    }
                }

                // enable view since properties were succesfully retrieved and populated.
                ShowView = true;
            }
            catch (Exception ex)
            {
                // Hides the page and shows the generic retrieval message. Only the exception
                // message is traced between the begin and end markers, not the stack trace.
                ShowView = false;
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, exception while retrieving cad layers properties: \n"));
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
