/*
 * Property page for a standalone table in the map that shows LRS centerline sequence details when
 * the table's name matches an LRS layer info. The details live in a single
 * LRSCenterlineSequencePropertyPageViewModelCommon instance created in the constructor.
 * InitializeAsync checks that exactly one map member is selected and matches it by name against
 * the active map's LRS layer infos. It then hands the first match to
 * LoadLrsCenterlineSequenceProperties. Any failure inside that sequence disables the page, sets
 * the common model's error flag and fixed error text, and writes the exception message to trace
 * output instead of propagating. The internal overload lets a caller supply the properties manager
 * before initialization runs.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.LocationReferencing.Events;
using ArcGIS.Desktop.LocationReferencing.Models;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
    public class LRSCenterlineSequenceMapPropertyPageViewModel : StandaloneTablePropertyPage
    {
        #region Vars

        /// <summary>
        /// Set from the first map member during InitializeAsync; only its Name is used, to match
        /// against LRS layer infos.
        /// </summary>
        StandaloneTable _selectedTable;
        LRSCenterlineSequencePropertyPageViewModelCommon _lrsPropertyPageCommon;

        #endregion Vars

        #region Constructor and Destructor

        public LRSCenterlineSequenceMapPropertyPageViewModel()
        {
            // Created here so the view binds to one instance for the page's lifetime;
            // InitializeAsync either fills it or marks its error state.
            LrsPropertyPageCommon = new LRSCenterlineSequencePropertyPageViewModelCommon();
        }

        ~LRSCenterlineSequenceMapPropertyPageViewModel()
        {
        }

        #endregion Constructor and Destructor

        #region Observable Properties

        public LRSCenterlineSequencePropertyPageViewModelCommon LrsPropertyPageCommon
        {
            get { return _lrsPropertyPageCommon; }
            private set
            {
                SetProperty(ref _lrsPropertyPageCommon, value, () => LrsPropertyPageCommon);
            }
        }

        #endregion Observable Properties

        #region Protected and Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        protected override async Task InitializeAsync()
        {
            // Runs outside the try block, so an exception from the base initialization propagates
            // instead of becoming the error notice.
            await base.InitializeAsync();

            try
            {
                // Reset first so the check after the lookup fails whenever no matching layer info
                // was loaded.
                IsInitialized = false;

                // verify one item is selected and we have all the data we need to proceed
                if (MapMemberPropertiesManager == null || !IsSingleMapMember)
                {
                    throw new Exception("LRSCenterlineSequenceMapPorpertyPageViewModel - Initialize failed - select one item only");
                }

                // Guards the indexer below; a null or empty list becomes the error notice rather
                // than an index exception.
                if (MapMemberPropertiesManager.MapMembers == null || MapMemberPropertiesManager.MapMembers.Count < 1)
                {
                    throw new Exception("LRSCenterlineSequenceMapPropertyPageViewModel - Initialize failed - nothing is selected");
                }

                _selectedTable = MapMemberPropertiesManager.MapMembers[0];
                if (_selectedTable == null)
                {
                    throw new Exception("LRSCenterlineSequenceMapPropertyPageViewModel - Initialize failed - selected item is null");
                }

                var lrsLayerInfos = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos;

                // Keeps infos that have an LRS and whose FeatureClassName equals the table's name
                // under ordinal, case-sensitive string equality; several matches can remain and
                // only the first is used.
                var lrsLayerInfosFinal = lrsLayerInfos.Safe().ToList().FindAll(lli => lli.Lrs != null && lli.FeatureClassName == _selectedTable.Name);

                if (!lrsLayerInfosFinal.IsEmpty())
                {
                    // An exception thrown by the load is caught below like the other failures,
                    // leaving IsInitialized false.
                    LrsPropertyPageCommon.LoadLrsCenterlineSequenceProperties(lrsLayerInfosFinal[0]);
                    IsEnabled = true;
                    IsInitialized = true;
                }

                // Reached with IsInitialized false only when no info matched, because a load
                // failure jumps straight to the catch.
                if (!IsInitialized)
                {
                    throw new Exception("LRSCenterlineSequenceMapPorpertyPageViewModel - Initialize failed - unable to load LRS Calibration Point information for the selected item");
                }
            }
            catch (Exception e)
            {
                // The user sees only the resource error notice; the exception message goes to
                // Trace between begin and end marker lines.
                IsEnabled = false;
                LrsPropertyPageCommon.FatalError = true;
                LrsPropertyPageCommon.ErrorText = LRSNetworkPropertyPageViewRes.ErrorNotification;
                Trace.WriteLine("--- LRSCenterlineSequenceMapPorpertyPageViewModel : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- LRSCenterlineSequenceMapPorpertyPageViewModel : end ---");
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        internal async Task InitializeAsync(MapMemberPropertiesManager<StandaloneTable> standaloneTablePropertiesManager)
        {
            // The manager must be assigned before the call, since InitializeAsync reads it first;
            // the overridden method runs, so the base initialization and all checks apply.
            MapMemberPropertiesManager = standaloneTablePropertiesManager;
            await InitializeAsync();
        }

        #endregion Protected and Private Methods
    }
}
