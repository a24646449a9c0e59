/*
 * Backs the start page's project list. The pinned and recent collections from CoreModule are each
 * wrapped in their own CollectionViewSource and merged into one CompositeCollection, so a single
 * list shows the pinned items first and the recent ones after. Sort and filter are applied to the
 * two views separately, so pinned items never mix with recent ones. The view type and sort are
 * read from user settings at construction and saved again when the user changes them through the
 * commands. Choosing a project either opens it at once or, with IsAutoOpen off, only publishes its
 * path through SelectedProject.
 */
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System.ComponentModel;
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
    internal class RecentProjectsListViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The field initializer below reads this when each instance is created, so it must be set
        /// before construction; the values from settings normally override it.
        /// </summary>
        internal static ViewType DefaultViewType;
        private ViewType _currentRecentProjectsView = DefaultViewType;
        private ProjectSortEnum _recentProjectsSort = ProjectSortEnum.LastAccessedDateDescending;

        /// <summary>
        /// Each source wraps one project collection, so its view can be sorted and filtered without
        /// changing the underlying collection.
        /// </summary>
        private CollectionViewSource _pinnedProjectsCollectionViewSource = new CollectionViewSource();
        private CollectionViewSource _recentProjectsCollectionViewSource = new CollectionViewSource();

        /// <summary>
        /// Holds two CollectionContainers, pinned first and then recent; the sort, filter and
        /// refresh loops walk its entries by index and cast each one to CollectionContainer.
        /// </summary>
        private CompositeCollection _pinnedAndRecentProjects;
        private string _recentProjectsFilterText = null;

        private RelayCommand _recentProjectsViewChangeCommand = null;
        private RelayCommand _recentProjectsSortCommand = null;
        private RelayCommand _openExistingProjectBackstage = null;

        private bool _isTitleVisible;
        private bool _isFilterVisible;
        private bool _isSortVisible;
        private bool _isBrowseProjectsVisible;
        private bool _isViewTypesVisible;
        private bool _isAutoOpen;

        /// <summary>
        /// Order matters. Settings are read first, while the composite is still null, so the sort
        /// inside that call returns early. The sort runs again at the end, once both containers
        /// exist and have their filters.
        /// </summary>
        internal RecentProjectsListViewModel()
        {
            // update sort/view
            UpdateRecentProjectsListViewFromSettings();

            // collection views
            _pinnedProjectsCollectionViewSource.Source = PinnedProjects;
            _recentProjectsCollectionViewSource.Source = RecentProjects;

            // combine pinned with recent projects
            _pinnedAndRecentProjects = new CompositeCollection();

            // add pinned
            Binding bindingPinnedProjects = new Binding();
            bindingPinnedProjects.Source = _pinnedProjectsCollectionViewSource;
            CollectionContainer pinnedContainer = new CollectionContainer();
            // Binding a container to a CollectionViewSource makes its Collection the source's view
            // rather than the raw collection, so the sort and filter set on that view show in the
            // combined list.
            BindingOperations.SetBinding(pinnedContainer, CollectionContainer.CollectionProperty, bindingPinnedProjects);
            _pinnedAndRecentProjects.Add(pinnedContainer);

            // add recent
            Binding bindingRecentProjects = new Binding();
            bindingRecentProjects.Source = _recentProjectsCollectionViewSource;
            CollectionContainer recentContainer = new CollectionContainer();
            BindingOperations.SetBinding(recentContainer, CollectionContainer.CollectionProperty, bindingRecentProjects);
            _pinnedAndRecentProjects.Add(recentContainer);

            // filter collection
            InitializeRecentProjectsFilters();
            SortRecentProjects();

            // default visibility to show by default when control is instantiated but not activated
            this.IsTitleVisible = true;
            this.IsFilterVisible = true;
            this.IsSortVisible = true;
            this.IsBrowseProjectsVisible = true;
            this.IsViewTypesVisible = true;

            // default open = true
            this.IsAutoOpen = true;
        }

        /// <summary>
        /// Both are evaluated on each access, but the sources are assigned only once, in the
        /// constructor.
        /// </summary>
        public ICollection<BackstageProject> PinnedProjects => CoreModule.Current.PinnedBackstageProjects;
        public ICollection<BackstageProject> RecentProjects => CoreModule.Current.RecentBackstageProjects;
        public CompositeCollection PinnedAndRecentProjects => _pinnedAndRecentProjects;
        public ViewType CurrentRecentProjectsView
        {
            get
            {
                return _currentRecentProjectsView;
            }
            set
            {
                SetProperty(ref _currentRecentProjectsView, value, () => CurrentRecentProjectsView);
            }
        }
        public System.Windows.Input.ICommand RecentProjectsViewChangeCommand
        {
            get
            {
                if (_recentProjectsViewChangeCommand == null)
                {
                    // The command is created on first access and then cached; CanExecute is always
                    // true, and the parameter is expected to be a ViewType name as a string.
                    _recentProjectsViewChangeCommand = new RelayCommand((param) =>
                    {
                        OnRecentProjectsViewChange(param);
                    }, (param) =>
                    {
                        return true;
                    });
                }
                return _recentProjectsViewChangeCommand;
            }
        }
        public ProjectSortEnum RecentProjectsSort
        {
            get
            {
                return _recentProjectsSort;
            }
            set
            {
                SetProperty(ref _recentProjectsSort, value, () => RecentProjectsSort);
            }
        }
        public System.Windows.Input.ICommand RecentProjectsSortCommand
        {
            get
            {
                if (_recentProjectsSortCommand == null)
                {
                    _recentProjectsSortCommand = new RelayCommand(RecentProjectsSortCommandExecute, () =>
                    {
                        return true;
                    });
                }
                return _recentProjectsSortCommand;
            }
        }
        public string RecentProjectsFilterText
        {
            get
            {
                return _recentProjectsFilterText;
            }
            set
            {
                // The views are refreshed on every assignment, even when the text has not changed,
                // because the filter reads this property each time it runs.
                SetProperty(ref _recentProjectsFilterText, value, () => RecentProjectsFilterText);
                RefreshRecentProjectsViews();
            }
        }
        public ICommand OpenExistingProjectBackstage
        {
            get
            {
                if (_openExistingProjectBackstage == null)
                {
                    // Starts the browse for an existing project without waiting for it to finish.
                    _openExistingProjectBackstage = new RelayCommand(() =>
                    {
                        InvokeOpenExistingProjectBackstage();
                    }, true);
                }
                return _openExistingProjectBackstage;
            }
        }

        /// <summary>
        /// True only for the default theme; any other theme gives false.
        /// </summary>
        public bool IsLightTheme => FrameworkApplication.ApplicationTheme == ApplicationTheme.Default;
        public bool IsTitleVisible
        {
            get { return this._isTitleVisible; }
            set
            {
                SetProperty(ref this._isTitleVisible, value, () => IsTitleVisible);
            }
        }
        public bool IsFilterVisible
        {
            get { return this._isFilterVisible; }
            set
            {
                SetProperty(ref this._isFilterVisible, value, () => IsFilterVisible);
            }
        }
        public bool IsSortVisible
        {
            get { return this._isSortVisible; }
            set
            {
                SetProperty(ref this._isSortVisible, value, () => IsSortVisible);
            }
        }
        public bool IsBrowseProjectsVisible
        {
            get { return this._isBrowseProjectsVisible; }
            set
            {
                SetProperty(ref this._isBrowseProjectsVisible, value, () => IsBrowseProjectsVisible);
            }
        }
        public bool IsViewTypesVisible
        {
            get { return this._isViewTypesVisible; }
            set
            {
                SetProperty(ref this._isViewTypesVisible, value, () => IsViewTypesVisible);
            }
        }
        // Identify if we should close the startpage and open the project identified by the SelectedProject
        public bool IsAutoOpen
        {
            get { return this._isAutoOpen; }
            set
            {
                SetProperty(ref this._isAutoOpen, value, () => IsAutoOpen);
            }
        }
        // To be used when IsAutoOpen is false
        internal string SelectedProject { get; set; }

        #region Recent Projects Events

        private void OnRecentProjectsViewChange(object param)
        {
            String viewType = param as string;

            object type;
            // Strings that are not a ViewType name are ignored; a numeric string also parses, even
            // one that matches no defined member.
            if (Enum.TryParse(typeof(ViewType), viewType, out type))
            {
                ChangeRecentProjectsView((ViewType)type);
            }
        }
        internal void ChangeRecentProjectsView(ViewType viewType)
        {
            // Settings are saved only when the view really changes, so repeated clicks on the
            // current view cause no writes.
            if (CurrentRecentProjectsView != viewType)
            {
                CurrentRecentProjectsView = viewType;

                Internal.Core.Properties.Settings.Default.RecentProjectsListView = ((int)viewType);
                Internal.Core.Properties.Settings.Default.Save();
            }
        }
        public void UpdateRecentProjectsListViewFromSettings()
        {
            // Without settings the built-in defaults are used; otherwise the stored integers are
            // cast directly to the two enums.
            if (Internal.Core.Properties.Settings.Default != null)
            {
                CurrentRecentProjectsView = (ViewType)Internal.Core.Properties.Settings.Default.RecentProjectsListView;
                RecentProjectsSort = (ProjectSortEnum)Internal.Core.Properties.Settings.Default.RecentProjectsListSort;
            }
            else
            {
                CurrentRecentProjectsView = DefaultViewType;
                RecentProjectsSort = ProjectSortEnum.LastAccessedDateDescending;
            }

            // During construction this call finds the composite still null and does nothing.
            SortRecentProjects();
        }
        private void RecentProjectsSortCommandExecute(object obj)
        {
            // The parameter must be a boxed ProjectSortEnum; anything else, including a plain int,
            // is ignored. Unlike a view change, the sort is saved and logged even when it equals
            // the current one.
            if (obj is ProjectSortEnum)
            {
                var sort = (ProjectSortEnum)obj;
                RecentProjectsSort = sort;
                SortRecentProjects();

                Internal.Core.Properties.Settings.Default.RecentProjectsListSort = ((int)RecentProjectsSort);
                Internal.Core.Properties.Settings.Default.Save();

                UserExperienceImprovementLog.Log(UserExperienceEventType.StartPage_ChooseCommand, String.Format("RecentProjectsListControl_SearchTextBox_Sort_{0}", sort));
            }
        }

        private void SortRecentProjects()
        {
            // This guard covers the call made during construction, before the composite exists.
            if (PinnedAndRecentProjects == null || PinnedAndRecentProjects.Count == 0)
                return;

            try
            {

                for (int i = 0; i < this.PinnedAndRecentProjects.Count; i++)
                {
                    var view = CollectionViewSource.GetDefaultView((this.PinnedAndRecentProjects[i] as CollectionContainer).Collection) as ListCollectionView;

                    // DeferRefresh batches the clearing and the new sort into a single re-sort
                    // when the block ends.
                    using (view.DeferRefresh())
                    {
                        // Both the sort descriptions and the custom comparer are cleared, so an
                        // earlier choice never stays active. For LastAccessedDateDescending
                        // nothing is added, and the views keep the order of the underlying
                        // collections.
                        view.SortDescriptions.Clear();
                        view.CustomSort = null;

                        if (RecentProjectsSort != ProjectSortEnum.LastAccessedDateDescending)
                        {
                            if (RecentProjectsSort == ProjectSortEnum.ModifiedDateAscending || RecentProjectsSort == ProjectSortEnum.ModifiedDateDescending)
                            {
                                // The modified-date sorts use comparers instead of a property sort
                                // description; setting CustomSort on a ListCollectionView also
                                // clears its SortDescriptions.
                                view.CustomSort = RecentProjectsSort == ProjectSortEnum.ModifiedDateAscending
                                    ? (IComparer)new ProjectModifiedAscendingDateTimeComparer()
                                    : new ProjectModifiedDescendingDateTimeComparer();
                            }
                            else
                            {
                                var SortDesc = this.GetSortDescription(RecentProjectsSort);
                                view.SortDescriptions.Add(SortDesc);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Only the two name sorts map to a sort on the Name property; every other value gets a
        /// default SortDescription.
        /// </summary>
        private SortDescription GetSortDescription(ProjectSortEnum sortEnum)
        {
            switch (sortEnum)
            {
                case ProjectSortEnum.NameAscending:
                    return new SortDescription("Name", ListSortDirection.Ascending);
                case ProjectSortEnum.NameDescending:
                    return new SortDescription("Name", ListSortDirection.Descending);
                default:
                    return new SortDescription();
            }
        }
        #endregion
        #region Filter Recent Projects View
        private void InitializeRecentProjectsFilters()
        {
            for (int i = 0; i < PinnedAndRecentProjects.Count; i++)
            {
                var view = CollectionViewSource.GetDefaultView((PinnedAndRecentProjects[i] as CollectionContainer).Collection);
                // The same filter delegate is set on both views, so typed text filters pinned and
                // recent projects alike.
                using (view.DeferRefresh())
                {
                    view.Filter = FilterRecentProjects;
                }
            }
        }
        private bool FilterRecentProjects(object obj)
        {
            // An empty or null filter shows every item. Only RecentProject items are tested, by a
            // case-insensitive substring match on Name under the current culture: with the text
            // "gis", a project named "MyGIS" stays visible. Items of any other type always pass.
            if (string.IsNullOrEmpty(RecentProjectsFilterText))
                return true;

            var recentProject = obj as RecentProject;
            if (recentProject != null)
                return recentProject.Name.Contains(RecentProjectsFilterText, StringComparison.CurrentCultureIgnoreCase);

            return true;
        }
        private void RefreshRecentProjectsViews()
        {
            for (int i = 0; i < PinnedAndRecentProjects.Count; i++)
            {
                var view = CollectionViewSource.GetDefaultView((PinnedAndRecentProjects[i] as CollectionContainer).Collection);
                // Refresh re-runs the filter and sort on each view; the search event is logged
                // once for each assignment of the text.
                view.Refresh();
            }

            UserExperienceImprovementLog.Log(UserExperienceEventType.StartPage_FilterType, "RecentProjectsListControl_SearchTextBox");
        }
        #endregion

        private void InvokeOpenExistingProjectBackstage()
        {
            BrowseTarget browseTarget = BrowseTarget.All;

            //Call asynchronously
            Util.NonAwaitCall(() => CoreModule.Current.OpenProjectAsyncVM(browseTarget));
        }

        #region Recent Projects Commands
        /// <summary>
        /// Created on first use; the command parameter is expected to be the ListBox itself, so its
        /// selection can be read and then cleared.
        /// </summary>
        public ICommand ProjectChosenCmd => _projectChosenCmd ?? (_projectChosenCmd = new RelayCommand(param => OnProjectChosenCmd(param), param => true));
        private RelayCommand _projectChosenCmd;
        void OnProjectChosenCmd(object param)
        {
            ListBox list = param as ListBox;
            if (list == null)
                return;
            BackstageProject project = list.SelectedItem as BackstageProject;
            if (project == null)
                return;
            // SelectedProject is an auto property that raises nothing itself, so when auto-open is
            // off, listeners learn the new path only through the explicit notification below.
            SelectedProject = project.Path;
            if (IsAutoOpen)
                project.Open();
            else
                NotifyPropertyChanged("SelectedProject");
            list.SelectedItem = null; // Reset this! or when we return to the startpage, we'll never be able to open this item again!
        }
        #endregion
    }
}
