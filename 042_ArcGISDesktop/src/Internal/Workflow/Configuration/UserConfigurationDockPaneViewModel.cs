/*
 * Backs the Workflow user configuration dock pane, which shows one list item per registered
 * configuration view and one shared pair of Save and Revert commands. Views come from the
 * "esri_workflow_userConfigurationViews" category on first load, and each view's IsDirty change
 * updates a shared counter that drives IsDirty and enables Save and Revert. On each load, when
 * Workflow is online, the current user is fetched; only an administrator clears HasWarning and
 * gets the views refreshed. Saving asks every view to save, clears the dirty count only if all
 * succeed, and reloads the user when any view asks for it.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.Configuration
{
    internal class UserConfigurationDockPaneViewModel : DockPane
    {
        /// <summary>
        /// Set before views are built and reset to false if building fails, so a later load retries
        /// instead of keeping a partial list.
        /// </summary>
        private bool initializedViews;

        private UserDetails currentUser;

        /// <summary>
        /// Number of views that last reported themselves dirty; it rises and falls with each view's
        /// IsDirty notifications and is zeroed after a full save, a revert and each load.
        /// </summary>
        private uint dirtyCount;

        public bool IsDirty
        {
            get
            {
                return dirtyCount != 0;
            }
        }

        private bool hasWarning;
        public bool HasWarning
        {
            get { return hasWarning; }
            internal set { SetProperty(ref hasWarning, value, () => HasWarning); }
        }

        public RelayCommand SaveCommand { get; set; }

        public RelayCommand RevertCommand { get; set; }

        private ObservableCollection<UserConfigurationViewListBoxItem> viewItems = new ObservableCollection<UserConfigurationViewListBoxItem>();

        public ICommand SelectViewCmd { get; private set; }

        private UserConfigurationViewListBoxItem selectedViewItem;

        public UserConfigurationViewListBoxItem SelectedViewItem
        {
            get { return selectedViewItem; }
        }

        internal void SelectView(string viewName)
        {
            // Lookup is by ViewName; an unknown name leaves the selection unchanged.
            UserConfigurationViewListBoxItem item = viewItems.FirstOrDefault(i => i.ViewName == viewName);
            if (item == null)
                return;

            SelectView((object)item);
        }

        internal void SelectView(object parameter)
        {
            if (parameter == null)
                return;

            // The shown view only changes when SetProperty reports that the selected item actually
            // changed, so picking the same item again does nothing.
            if (SetProperty(ref selectedViewItem, (parameter as UserConfigurationViewListBoxItem), () => SelectedViewItem))
                CurrentViewModel = selectedViewItem.ConfigurationView;
        }

        public ObservableCollection<UserConfigurationViewListBoxItem> ViewItems
        {
            get { return viewItems; }
        }

        IUserConfigurationViewModel currentViewModel;
        public IUserConfigurationViewModel CurrentViewModel
        {
            get { return currentViewModel; }
            internal set { SetProperty(ref currentViewModel, value, () => CurrentViewModel); }
        }

        /// <summary>
        /// Resolved from the module on every access rather than kept in a field.
        /// </summary>
        private ConfigurationManager ConfigurationManager
        {
            get { return WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path); }
        }

        public UserConfigurationDockPaneViewModel()
        {
            // This command is used to turn the various config buttons on and off
            SelectViewCmd = new RelayCommand(new Action<object>(SelectView), () => { return true; }, true, true);

            SaveCommand = new RelayCommand(async () =>
            {
                bool success = true;
                bool refreshCurrentUser = false;

                foreach (UserConfigurationViewListBoxItem item in ViewItems)
                {
                    // Item1 reports whether that view saved and Item2 whether the user must be
                    // reloaded; for example results (true,false), (false,false), (true,true) give
                    // success false and refreshCurrentUser true.
                    Tuple<bool, bool> result = await item.ConfigurationView.SaveAsync();
                    success &= result.Item1;
                    refreshCurrentUser |= result.Item2;
                }

                // success is set to false if we need to force a save to happen to one or more views on close. If all saves
                // worked, turn the buttons off.
                if (success)
                {
                    // Cleared only on full success; if any view failed, IsDirty stays true so Save
                    // and Revert remain enabled.
                    dirtyCount = 0;
                    NotifyPropertyChanged(() => IsDirty);
                }

                if (refreshCurrentUser)
                {
                    // A failed lookup is treated like having no user, which raises the warning
                    // below.
                    try { currentUser = await ConfigurationManager.GetUserAsync(null); }
                    catch (Exception) { currentUser = null; }

                    if (currentUser == null || !currentUser.IsAdministrator)
                        HasWarning = true;
                    else
                    {
                        // The reloaded user is passed to the views only when it is an
                        // administrator.
                        foreach (UserConfigurationViewListBoxItem item in ViewItems)
                            item.ConfigurationView.SetUser(currentUser);
                    }
                }
            },
            () => { return IsDirty; }, true, true);

            RevertCommand = new RelayCommand(() =>
            {
                Revert(false);
            },
            () => { return IsDirty; }, true, true);
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            await InitializeInternalAsync();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Every view reverts, and then the counter is zeroed directly instead of waiting for each
        /// view's IsDirty notification.
        /// </summary>
        private void Revert(bool onHidden = false)
        {
            foreach (UserConfigurationViewListBoxItem item in ViewItems)
                item.ConfigurationView.Revert(onHidden);

            dirtyCount = 0;

            NotifyPropertyChanged(() => IsDirty);
        }

        internal async Task InitializeInternalAsync()
        {
            // Views are built once per pane; later loads only refresh their data.
            if (!initializedViews)
                InitializeViews();

            // Refresh data for any read only configuration model each time this pane is loaded but only if Workflow is available
            if (IsWorkflowOnline())
            {
                // The store counts as read only only when the USER_STORE property equals "PORTAL"
                // in any letter case; a missing property falls back to "TRADITIONAL", which is not
                // read only.
                bool isReadOnlyUserStore = "PORTAL".Equals(await ConfigurationManager.GetConfigurationPropertyAsync("USER_STORE", "TRADITIONAL"), StringComparison.InvariantCultureIgnoreCase);

                try { currentUser = await ConfigurationManager.GetUserAsync(null); }
                catch (Exception) { currentUser = null; }

                // Refresh runs only for an administrator; any other user, no user, or being
                // offline leaves HasWarning true.
                if (currentUser != null && currentUser.IsAdministrator)
                {
                    HasWarning = false;

                    foreach (UserConfigurationViewListBoxItem item in viewItems)
                        item.ConfigurationView.Refresh(isReadOnlyUserStore);
                }
                else
                    HasWarning = true;
            }
            else
                HasWarning = true;

            // Loading starts from a clean state, so changes raised during refresh are not counted
            // as edits.
            dirtyCount = 0;
        }

        private void InitializeViews()
        {
            initializedViews = true;

            try
            {
                foreach (ComponentElement componentElement in Categories.GetComponentElements("esri_workflow_userConfigurationViews"))
                {
                    UserConfigurationViewListBoxItem item = new UserConfigurationViewListBoxItem(componentElement);
                    IUserConfigurationViewModel mdl = item.ConfigurationView;

                    // Each view gets its own handler, so the counter tracks how many views are
                    // dirty; for example two dirty views give 2, one becoming clean gives 1, and
                    // IsDirty stays true.
                    mdl.PropertyChanged += (object s, PropertyChangedEventArgs e) =>
                    {
                        if (e.PropertyName == "IsDirty")
                        {
                            _ = IsDirty;

                            if (mdl.IsDirty)
                                dirtyCount++;
                            else if (dirtyCount > 0u)
                                dirtyCount--;

                            NotifyPropertyChanged(() => IsDirty);
                        }
                    };

                    // The user profile view becomes the first selection; the field is assigned
                    // directly, so no SelectedViewItem change is raised here.
                    if (componentElement.ID == "esri_workflow_userProfileView")
                    {
                        selectedViewItem = item;
                        CurrentViewModel = item.ConfigurationView;
                    }

                    viewItems.Add(item);
                }
            }
            catch (Exception e)
            {
                initializedViews = false;
                Logger.Log(() => "Failed to initialize UserConfigurationDockPane: " + e.ToString(), KindCode.Error, "InitializeViews");

                // Views added before the failure are dropped so the pane shows none rather than a
                // partial set.
                viewItems.Clear();
            }
        }

        internal bool IsWorkflowOnline()
        {
            try
            {
                // Online means a current module exists, it is connected, and IsOffline is not
                // true.
                if (WorkflowModule.Current != null && WorkflowModule.IsConnected && WorkflowModule.IsOffline != true)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // Everything else says it should not be possible for an exception to be thrown in this area,
                // but in an abundance of caution we will wrap this in a try-catch anyway.
            }
            return false;
        }

        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();

            UninitializeInternal();
        }

        /// <summary>
        /// Marks the pane as warned until the next load checks Workflow and the user again.
        /// </summary>
        internal void UninitializeInternal()
        {
            HasWarning = true;
        }
    }
}
