/*
 * Lets the user switch Data Reviewer visual review rules on or off for a geodatabase feature class
 * on a property page. InitializeAsync takes the first project item, resolves its CIM data
 * connection, and asks the "esri_mapping" module whether visual review rules already exist. It
 * seeds the checkbox from that answer and then works out from dataset properties whether enabling
 * is allowed. CommitAsync compares the user's choice with the load-time state and creates or
 * deletes rules through the same module. _projectItem and _cimDataConnection are set during
 * initialization and reused at commit, so commit relies on initialization having run first.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    internal class DataReviewerDefinitionFeatureClassViewModel : ProjectItemPropertyPage
    {

        private string[] _checkParameterKeys = new[] { "ReviewerRuleType" };
        private bool _isVisualReviewEnabled;
        private bool _canEnableVisualReview;
        private Item _projectItem;
        /// <summary>
        /// Set only in InitializeAsync, so it records whether rules existed when the page loaded;
        /// CommitAsync compares the current checkbox against this value.
        /// </summary>
        private bool _hasVisualReviewRules;
        private CIMDataConnection _cimDataConnection;
        public ObservableCollection<DatasetItemViewModel> FeatureClassList { get; } = new ObservableCollection<DatasetItemViewModel>();

        #region Constructors

        public DataReviewerDefinitionFeatureClassViewModel()
            : base()
        {
        }

        ~DataReviewerDefinitionFeatureClassViewModel()
        {
        }

        #endregion Constructors

        #region Public Properties

        public bool IsVisualReviewEnabled
        {
            get
            {
                return _isVisualReviewEnabled;
            }

            set
            {
                // SetProperty returns true only when the value actually changes, so only a real
                // change marks the page modified and makes CommitAsync act.
                if (SetProperty(ref _isVisualReviewEnabled, value, () => IsVisualReviewEnabled))
                {
                    IsModified = true;
                    NotifyPropertyChanged("IsModified");
                }
            }
        }

        public bool CanEnableVisualReview
        {
            get
            {
                return _canEnableVisualReview;
            }

            set
            {
                SetProperty(ref _canEnableVisualReview, value, () => CanEnableVisualReview);
            }
        }

        public bool HasVisualReviewRules
        {
            get
            {
                return _hasVisualReviewRules;
            }
        }

        /// <summary>
        /// Computed on each read from the checked entries of FeatureClassList.
        /// </summary>
        public bool IsFeatureClassSelected
        {
            get
            {
                return FeatureClassList.Any(x => x.IsChecked);
            }

            // The assigned value is ignored; setting only raises the change notification so
            // bindings read the getter again.
            set
            {
                NotifyPropertyChanged("IsFeatureClassSelected");
            }
        }

        public ICommand LearnMoreCmd
        {
            get
            {
                // A new command is built on every read, and it can always execute.
                return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120004650"), () => true, false, false);
            }
        }

        #endregion Public Properties

        #region Public Methods
        protected override async Task InitializeAsync()
        {
            // Any exception during initialization is swallowed, leaving the page with whatever
            // state it had reached.
            try
            {
                await base.InitializeAsync();

                // Only the first project item is used.
                _projectItem = ProjectItemManager.ProjectItems[0];

                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> EnableFeatureClassVisualReviewRuleViewModel : Initialize failed.");
                    return;
                }

                var name = _projectItem.Name;
                // If the item is not a GDBItem, the cast yields null and this line throws, which
                // the outer catch absorbs.
                var gdbItemInfoValue = (_projectItem as GDBItem).ItemInfoValue;

                _cimDataConnection = await GetCIMDataConnectionFromItemInfoValue(gdbItemInfoValue);

                // Without a connection, both flags stay false, so visual review can be neither
                // shown as enabled nor turned on.
                if (_cimDataConnection == null)
                    return;

                var module = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
                if (module != null)
                {
                    // The module expects the connection serialized to XML; if the module is
                    // missing, _hasVisualReviewRules stays false.
                    _hasVisualReviewRules = await module.HasDataReviewerVisualReviewRuleAsync(XmlUtil.ToXml(_cimDataConnection));
                }

                // Assigned through the property, so when rules exist the change from false to true
                // also sets IsModified.
                IsVisualReviewEnabled = _hasVisualReviewRules;

                var connectionString = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(gdbItemInfoValue);
                if (string.IsNullOrEmpty(connectionString))
                    return;

                // SDE workspaces are judged from managed dataset properties, and all other
                // workspaces from table properties. An SDE item that is not a feature class leaves
                // CanEnableVisualReview at its default of false.
                if (_projectItem.GetItemInfoValue().workspaceFactoryID.Equals("SDE", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (GDBItemGHelper.IsFeatureClass(_projectItem))
                    {
                        var propertySet = await ((IManageDependencyContainer)new ManageDependencyContainer()).GetManageDatasetProperties(_projectItem.ItemInfoValue);
                        // All four keys must be present and each must convert to 1. For example,
                        // IS_BRANCH=1, IS_REGISTERED=1, HAS_GLOBALID=0 and
                        // EDITOR_TRACKING_ENABLED=1 gives false.
                        if (propertySet.ContainsKey("IS_BRANCH") && propertySet.ContainsKey("IS_REGISTERED") && propertySet.ContainsKey("HAS_GLOBALID") && propertySet.ContainsKey("EDITOR_TRACKING_ENABLED"))
                        {
                            if (Convert.ToInt64(propertySet.GetValue("IS_BRANCH")) == 1 && 
                                Convert.ToInt64(propertySet.GetValue("IS_REGISTERED")) == 1 &&
                                Convert.ToInt64(propertySet.GetValue("HAS_GLOBALID")) == 1 && 
                                Convert.ToInt64(propertySet.GetValue("EDITOR_TRACKING_ENABLED")) == 1)
                            {
                                //Traditional branch version with GlobalIDs and editor tracking enabled that's already registered.
                                CanEnableVisualReview = true;
                            }
                            else
                            {
                                CanEnableVisualReview = false;
                            }
                        }
                        else
                        {
                            CanEnableVisualReview = false;
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Enabling needs both GlobalIDs and editor tracking; any failure in the
                        // lookup disables it.
                        var deTableProperties = await ItemInfoHelper.GetTableFromDataConnectionAsync(connectionString);
                        CanEnableVisualReview = deTableProperties.HasGlobalID && deTableProperties.EditorTrackingEnabled;
                    }
                    catch (Exception)
                    {
                        CanEnableVisualReview = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override async Task<bool> CommitAsync()
        {
            // With no change, defer to the base commit and report success.
            if (!IsModified)
            {
                await base.CommitAsync();
                return true;
            }

            var module = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
            // Rules cannot be created or deleted without the module, so the commit reports
            // failure.
            if (module == null)
                return false;

            // Rules are created only when they are wanted but absent, and deleted only when they
            // are present but unwanted. Both remaining combinations need no work and succeed.
            if (HasVisualReviewRules && IsVisualReviewEnabled) // do nothing
            {
                return true;
            }
            else if (!HasVisualReviewRules && IsVisualReviewEnabled) // need to add visual review rule
            {
                var gdbItemInfoValue = (_projectItem as GDBItem).ItemInfoValue;

                // Uses the connection captured during initialization, together with the item's
                // name and catalog path.
                await module.CreateVisualReviewRulesAsync(gdbItemInfoValue,
                                                          _projectItem.Name,
                                                          _cimDataConnection,
                                                          gdbItemInfoValue.catalogPath);
            }
            else if (HasVisualReviewRules && !IsVisualReviewEnabled) // need to remove visual review rule
            {
                var gdbItemInfoValue = (_projectItem as GDBItem).ItemInfoValue;
                // Identifies the rules to remove by the same item info, name and connection used
                // for creation.
                await module.DeleteVisualReviewRulesAsync(gdbItemInfoValue, _projectItem.Name, _cimDataConnection);
            }
            else
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Delegates directly to ItemInfoHelper and adds no handling of its own.
        /// </summary>
        private async Task<CIMDataConnection> GetCIMDataConnectionFromItemInfoValue(ItemInfoValue iiv)
        {
            return await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(iiv);
        }

        #endregion Public Methods
    }
}
