using ArcGIS.Desktop.Indoors;
namespace ArcGIS.Desktop.Internal.Indoors
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using ArcGIS.Core.CIM;
    using ArcGIS.Core.Data;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Mapping;

    /// <summary>
    /// View model class used for the Category Selector authoring page where you type in a name for a new category.
    /// </summary>
    internal class CreateCategoryDefineNameViewModel : CreateCategoryWizardPageViewModelBase
    {
        #region Backing Variables...
        private CategoryLayer _selectedLayer;
        private bool _isCategoryNameFocused;
        private string _validationErrorMessage = string.Empty;
        private ObservableCollection<CategoryLayer> _layers = new ObservableCollection<CategoryLayer>();
        private List<GroupId> _groupNames = new List<GroupId>();
        private int _selectedGroupIndex = -1;
        private int _validationVersion;
        #endregion

        #region Constructor...
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCategoryDefineNameViewModel" /> class.
        /// </summary>
        public CreateCategoryDefineNameViewModel()
        {
            // This controlls whether the wizard's finish button can be clicked.
            IsValid = false;

            // These subscriptions keep Layers in step with layer changes. The finalizer removes
            // them.
            AddedCategoryLayerEvent.Subscribe(OnLayerAdded);
            RemovedCategoryLayerEvent.Subscribe(OnLayerRemoved);
            UpdatedCategoryLayerEvent.Subscribe(OnLayerUpdated);
            ReorderdCategoryLayersEvent.Subscribe(this.OnLayersReordered);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CreateCategoryDefineNameViewModel" /> class.
        /// </summary>
        ~CreateCategoryDefineNameViewModel()
        {
            AddedCategoryLayerEvent.Unsubscribe(OnLayerAdded);
            RemovedCategoryLayerEvent.Unsubscribe(OnLayerRemoved);
            UpdatedCategoryLayerEvent.Unsubscribe(OnLayerUpdated);
            ReorderdCategoryLayersEvent.Unsubscribe(this.OnLayersReordered);
        }
        #endregion

        #region Public Properties...

        /// <summary>
        /// Gets or sets a value indicating whether the wizard's controls are initialized.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Gets the Information Text on this page.
        /// </summary>
        public string InstructionalText => CreateCategoryWizardRes.InstructionText_DefineCategory1 + "\n\n" + CreateCategoryWizardRes.InstructionText_DefineCategory2;

        /// <summary>
        /// Gets or sets hold state when keyboard up and down
        /// we store selected item for set SelectedItem when combox redrow
        /// </summary>
        public object HoldSelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the category name property.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return CategoryWizardContent.CategoryName;
            }

            set
            {
                // The name is stored on the shared wizard model, so other pages read the same
                // value.
                CategoryWizardContent.CategoryName = value;
                this.NotifyPropertyChanged(() => CategoryName);

                // Type in some text first and they get this Category name after checking validation
                this.Validate();
            }
        }

        /// <summary>
        /// Gets or sets the list of category layers.
        /// </summary>
        public ObservableCollection<CategoryLayer> Layers
        {
            get
            {
                return this._layers;
            }

            set
            {
                this.SetProperty(ref this._layers, value, () => Layers);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this view model is reloading the layers.
        /// </summary>
        public bool IsReloadingLayers { get; set; }

        /// <summary>
        /// Gets or sets the selected CategoryLayer.
        /// </summary>
        public CategoryLayer SelectedLayer
        {
            get
            {
                return this._selectedLayer;
            }

            set
            {
                this.SetProperty(ref this._selectedLayer, value, () => SelectedLayer);
            }
        }

        /// <summary>
        /// Gets or sets the group names.
        /// </summary>
        public List<GroupId> GroupNames
        {
            get
            {
                return this._groupNames;
            }

            set
            {
                this.SetProperty(ref this._groupNames, value, () => GroupNames);
            }
        }

        /// <summary>
        /// Gets or sets the selected group name index.
        /// </summary>
        public int SelectedGroupIndex
        {
            get
            {
                return this._selectedGroupIndex;
            }

            set
            {
                this.SetProperty(ref this._selectedGroupIndex, value, () => SelectedGroupIndex);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the CategoryName TextBox should be focused.
        /// </summary>
        public bool IsCategoryNameFocused
        {
            get
            {
                return this._isCategoryNameFocused;
            }

            set
            {
                this.SetProperty(ref this._isCategoryNameFocused, value, () => IsCategoryNameFocused);
            }
        }

        /// <summary>
        /// Gets or sets the name of the selected group name.
        /// </summary>
        public GroupId SelectedGroupName
        {
            get
            {
                return CategoryWizardContent.GroupName;
            }

            set
            {
                CategoryWizardContent.GroupName = value;
                this.NotifyPropertyChanged(() => SelectedGroupName);

                // A null group forces the index to -1, which Validate reports as a missing group
                // selection.
                if (value == null)
                {
                    this.SelectedGroupIndex = -1;
                }

                // Type in some text first and they get this Category name after checking validation
                this.Validate();
            }
        }

        /// <summary>
        /// Gets the text that should be displayed on the top of the wizard page. This text binds to the UserControls
        /// DataContext Error property.  It outlines with items are required for the wizard to finish all in plain text.
        /// </summary>
        public string Error => this._validationErrorMessage;

        #endregion

        #region Overridden Methods...

        /// <summary>
        /// Called when this page is initialized.
        /// </summary>
        protected override async void OnInitialize()
        {
            await this.DoInitialization();
        }

        private async Task<bool> DoInitialization()
        {
            // Resets the view.
            this.IsInitialized = false;

            // Nothing is loaded when there is no active map or wizard model. IsInitialized stays
            // false, and that is what is returned.
            if (MapUtilities.ActiveMap != null && this.CategoryWizardContent != null)
            {
                // The layer list is replaced with the cached layers instead of being built from
                // the map here.
                this.Layers = ArcGIS.Desktop.Indoors.IndoorsModule.LayersCache.GetCachedLayers();

                this.NotifyPropertyChanged(() => this.Layers);

                // Rebuild the group names.
                await this.GetGroupNames();

                this.Validate();
                this.SetValidationToolTip();

                // Hook up the MVs Notify PropertyChanged event.
                if (!this.IsReloadingLayers)
                {
                    this.CategoryWizardContent.PropertyChanged += this.CategoryWizardContent_PropertyChanged;
                }

                // THis shows a cursor in the text box.
                this.IsCategoryNameFocused = true;

                this.IsInitialized = true;
            }

            return this.IsInitialized;
        }

        /// <summary>
        /// Gets the group names from a cached value in the ServiceMethods.cs file.
        /// </summary>
        internal async Task<bool> GetGroupNames()
        {
            var loaded = false;
            // Setting SelectedGroupName to null also sets the index to -1 and runs Validate before
            // the list is rebuilt.
            this.SelectedGroupName = null;
            this.SelectedGroupIndex = -1;
            // Only groups are kept. Other root items returned by the service are ignored.
            this._groupNames.Clear();

            var groups = new List<GroupId>();
            List<CategorySelectorDisplayBasics> names = await ServiceMethods.GetRootCategoryIds();
            foreach (CategorySelectorDisplayBasics item in names)
            {
                if (item.ItemType == "group")
                {
                    groups.Add(new GroupId { Id = item.GetGuid(), Name = item.Name });
                }
            }

            this._groupNames = groups.OrderBy(g => g.Name).ToList();
            // A "None" entry with Guid.Empty is always placed at index 0, ahead of the name-sorted
            // groups. Index 0 therefore means "no group", while -1 means nothing is selected.
            this._groupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
            this.NotifyPropertyChanged("GroupNames");

            // FindIndex returns -1 when the suggested group name is not in the list. Validate then
            // reports that a group must be selected.
            if (!string.IsNullOrEmpty(this.CategoryWizardContent.SuggestedGroup))
            {
                this.SelectedGroupIndex = this._groupNames.FindIndex(g => g.Name == this.CategoryWizardContent.SuggestedGroup);
            }
            else
            {
                this.SelectedGroupIndex = 0;
            }

            return loaded;
        }

        /// <summary>
        /// Gets the group names from a cached value in the ServiceMethods.cs file.
        /// </summary>
        internal async Task<bool> ReloadGroupNames()
        {
            var loaded = false;
            var groupIdHolder = this.SelectedGroupName;
            var previouslySelectedGroupId = groupIdHolder != null ? groupIdHolder.Id : Guid.Empty;

            var groups = new List<GroupId>();
            List<CategorySelectorDisplayBasics> names = await ServiceMethods.GetRootCategoryIds();
            foreach (CategorySelectorDisplayBasics item in names)
            {
                if (item.ItemType == "group")
                {
                    groups.Add(new GroupId { Id = item.GetGuid(), Name = item.Name });
                }
            }

            this._groupNames = groups.OrderBy(g => g.Name).ToList();
            this._groupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
            this.NotifyPropertyChanged("GroupNames");

            // Guid.Empty covers both the "None" entry and no prior selection. Both cases select
            // index 0, which is "None".
            if (previouslySelectedGroupId != Guid.Empty)
            {
                // If the previously selected group is no longer returned, FindIndex yields -1 and
                // the page becomes invalid until a group is chosen.
                this.SelectedGroupIndex = this._groupNames.FindIndex(g => g.Id == previouslySelectedGroupId);
            }
            else
            {
                this.SelectedGroupIndex = 0;
            }

            var selectedGroupName = this.SelectedGroupName;
            return loaded;
        }

        private async void CategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is CreateCategoryWizardModel))
            {
                return;
            }

            // Checking...
            if (e.PropertyName == "ActiveMap")
            {
                /*
                 * The active map here is being changed, so we need to unsubscribe to this event and
                 * reintialize the UI.
                 */
                this.CategoryWizardContent.SelectedLayer = null;
                // The suggested group is set to the "None" text, so after reinitialization the
                // group lookup resolves to the "None" entry at index 0.
                this.CategoryWizardContent.SuggestedGroup = CreateCategoryWizardRes.None;
                this.SelectedLayer = null;
                this.CategoryName = string.Empty;
                this.IsValid = false;
                this._validationErrorMessage = string.Empty;
                this.SetValidationToolTip();
                this.Layers = new ObservableCollection<CategoryLayer>();
                Thread.Sleep(500);
                // The handler is detached before reinitializing and attached once again afterwards,
                // so it is neither lost nor attached twice.
                this.CategoryWizardContent.PropertyChanged -= this.CategoryWizardContent_PropertyChanged;
                await this.DoInitialization();
                this.CategoryWizardContent.PropertyChanged -= this.CategoryWizardContent_PropertyChanged;
                this.CategoryWizardContent.PropertyChanged += this.CategoryWizardContent_PropertyChanged;
            }
            else if (e.PropertyName == "Groups")
            {
                // Reloading keeps the current group selection by Id instead of by name, so a
                // renamed group stays selected.
                await this.ReloadGroupNames();
            }
        }

        /// <summary>
        /// Calls the Application dispatcher on the added CategoryLayer.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnLayerAdded(AddCategoryLayerEventArgs args)
        {
            try
            {
                // IsReloadingLayers stays true while the list is being changed. The finally block
                // clears it even if the change throws.
                this.IsReloadingLayers = true;
                var added = false;
                // Each added layer goes to its reported index when that index lies within the
                // current list. Otherwise, including an index of -1, it is appended. For example,
                // index 5 on a 3-item list appends.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (CategoryLayerInfo info in args.AddedLayersInfo)
                    {
                        if (info.Index > -1 && info.Index < this.Layers.Count)
                        {
                            this.Layers.Insert(info.Index, info.CategoryLayer);
                        }
                        else
                        {
                            this.Layers.Add(info.CategoryLayer);
                        }

                        added = true;
                    }
                });

                if (added)
                {
                    this.NotifyPropertyChanged(() => this.Layers);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                this.IsReloadingLayers = false;
            }
        }

        /// <summary>
        /// Calls the Application dispatcher on the removed CategoryLayer.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnLayerRemoved(RemoveCategoryLayerEventArgs args)
        {
            try
            {
                var previouslySelectedLayerUri = this.SelectedLayer?.GetWorkingURI();
                // The selected URI and suggested group are read before the reset below, so the
                // group can be written back and reselected afterwards.
                var suggestedGroupName = this.CategoryWizardContent.SuggestedGroup;
                this.IsReloadingLayers = true;
                var removed = false;
                var resetWizard = false;
                // Dispatcher.Invoke runs synchronously, so the removed and resetWizard flags set
                // inside the lambda can be read right after it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var found = this.Layers.FirstOrDefault(info => args.RemovedLayerUris.Contains(info.GetWorkingURI()));
                    if (found != null)
                    {
                        this.Layers.Remove(found);
                        removed = true;

                        // The wizard is reset only when the removed layer is the one currently
                        // selected. Removing any other layer just shrinks the list.
                        if (!string.IsNullOrEmpty(previouslySelectedLayerUri) &&
                            previouslySelectedLayerUri.Equals(found.GetWorkingURI()))
                        {
                            resetWizard = true;
                        }
                    }
                });
                if (removed)
                {
                    this.NotifyPropertyChanged(() => this.Layers);
                }

                if (resetWizard)
                {
                    this.CategoryWizardContent.Reset(false);
                    this.CategoryWizardContent.SelectedLayer = null;
                    this.CategoryWizardContent.SuggestedGroup = suggestedGroupName;
                    if (!string.IsNullOrEmpty(this.CategoryWizardContent.SuggestedGroup))
                    {
                        this.SelectedGroupIndex = this._groupNames.FindIndex(g => g.Name == this.CategoryWizardContent.SuggestedGroup);
                    }

                    this.SelectedLayer = null;
                    this.CategoryName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                this.IsReloadingLayers = false;
            }
        }

        /// <summary>
        /// Calls the Application dispatcher on the updated CategoryLayer.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnLayerUpdated(UpdateCategoryLayerEventArgs args)
        {
            try
            {
                var previouslySelectedLayerUri = this.SelectedLayer?.GetWorkingURI();
                var suggestedGroupName = this.CategoryWizardContent.SuggestedGroup;
                this.IsReloadingLayers = true;
                var updated = false;
                var resetWizard = false;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var index = -1;
                    foreach (CategoryLayer layer in this.Layers)
                    {
                        index++;
                        if (layer.GetWorkingURI().Equals(args.UpdatedLayerInfo.URI))
                        {
                            // The collection is changed while the foreach is enumerating it. Both
                            // paths below end with break, so the enumerator never advances after
                            // the change.
                            this.Layers.Remove(layer);
                            // After the removal, index equals Count when the old entry was last.
                            // In that case the replacement is appended instead of inserted, so it
                            // keeps its old position either way.
                            if (index > -1 && index < this.Layers.Count)
                            {
                                this.Layers.Insert(index, args.UpdatedLayerInfo.CategoryLayer);
                            }
                            else
                            {
                                this.Layers.Add(args.UpdatedLayerInfo.CategoryLayer);
                            }

                            updated = true;

                            // If the updated layer is not the selected one, the loop stops here
                            // and the wizard state is left untouched.
                            if (string.IsNullOrEmpty(previouslySelectedLayerUri) ||
                              !previouslySelectedLayerUri.Equals(layer.GetWorkingURI()))
                            {
                                break;
                            }

                            resetWizard = true;
                            break;
                        }
                    }
                });

                if (updated)
                {
                    this.NotifyPropertyChanged(() => this.Layers);
                }

                if (resetWizard)
                {
                    this.CategoryWizardContent.Reset(false);
                    this.CategoryWizardContent.SelectedLayer = null;
                    this.CategoryWizardContent.SuggestedGroup = suggestedGroupName;
                    if (!string.IsNullOrEmpty(this.CategoryWizardContent.SuggestedGroup))
                    {
                        this.SelectedGroupIndex = this._groupNames.FindIndex(g => g.Name == this.CategoryWizardContent.SuggestedGroup);
                    }

                    this.SelectedLayer = null;
                    this.CategoryName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                this.IsReloadingLayers = false;
            }
        }

        private void OnLayersReordered(ReorderCategoryLayerEventArgs args)
        {
            try
            {
                if (this.Layers.Count > 0)
                {
                    this.IsReloadingLayers = true;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var newIndex = 0;
                        // Each URI in OrderedLayerUris is moved, in turn, to its position in that
                        // list. With ["b","a"] and layers [a,b], "b" moves to 0, and then "a" is
                        // already at 1.
                        while (newIndex < args.OrderedLayerUris.Count)
                        {
                            // First throws when no layer matches a URI. That exception ends the
                            // pass, and the catch below logs it.
                            var layerToMove = this.Layers.First(item => item != null && item.GetWorkingURI() == args.OrderedLayerUris[newIndex]);
                            if (layerToMove != null)
                            {
                                var originalIndex = this.Layers.IndexOf(layerToMove);
                                // The move is skipped when the target position is past the end of
                                // the list, for example when OrderedLayerUris is longer than
                                // Layers.
                                if (originalIndex >= 0 &&
                                    originalIndex < this.Layers.Count &&
                                    newIndex < this.Layers.Count)
                                {
                                    this.Layers.Move(originalIndex, newIndex);
                                }
                            }

                            newIndex++;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                this.IsReloadingLayers = false;
            }
        }
        #endregion

        #region Private Methods...

        /// <summary>
        /// Called when the selected layer changes in this view model.
        /// </summary>
        internal async Task SelectedLayerChanged()
        {
            // Clearing the selected layer also clears the category name, so Validate reports both
            // the name and the layer as missing.
            if (this.SelectedLayer == null)
            {
                this.CategoryName = string.Empty;
            }
            else
            {
                // When the layer has no dynamic map service URL, the dynamic service fields are
                // reset: empty strings and sublayer id -1.
                if (string.IsNullOrEmpty(this.SelectedLayer.DynamicMapServiceUrl))
                {
                    this.CategoryWizardContent.DynamicServiceLayerURL = string.Empty;
                    this.CategoryWizardContent.DynamicServiceSublayerId = -1;
                    this.CategoryWizardContent.DynamicServiceSublayerURI = string.Empty;
                }
                else
                {
                    this.CategoryWizardContent.DynamicServiceLayerURL = this.SelectedLayer.DynamicMapServiceUrl;
                    this.CategoryWizardContent.DynamicServiceSublayerId = this.SelectedLayer.DynamicMapServiceSublayerId;
                    this.CategoryWizardContent.DynamicServiceSublayerURI = this.SelectedLayer.DynamicMapServiceSublayerUri;
                }

                this.CategoryWizardContent.SelectedLayer = this.SelectedLayer.Layer;
                // Field information is loaded only after the selected layer is stored on the
                // wizard model.
                await this.CategoryWizardContent.GetFieldInfos();
            }

            this.Validate();
        }

        /// <summary>
        /// This method does a little bit of validation. The main intent here is to check if there is a valid name.
        /// Users get to this wizard page from 3 paths going forward. They either hit the Blank Category button on the Entry Wizard page,
        /// or they click the blank category button or the text category for a spatial join on the Category Selector page.
        /// If they did the blank category wizard, they should not have been able to get to this page unless they athored a blank
        /// category or that blank category was mistakenly deleted.
        /// </summary>
        private async void Validate()
        {
            // Each failed check appends its message plus a newline. The messages accumulate, so
            // several problems can be shown at once, one per line.
            var version = ++this._validationVersion;
            this._validationErrorMessage = string.Empty;
            if (string.IsNullOrEmpty(this.CategoryName))
            {
                this._validationErrorMessage += CreateCategoryWizardRes.MissingName + "\n";
            }
            else if (this.CategoryName.Length > 255)
            {
                this._validationErrorMessage += CreateCategoryWizardRes.InvalidNameLength + "\n";
            }

            if (this.SelectedLayer == null)
            {
                this._validationErrorMessage += CreateCategoryWizardRes.SelectLayer + "\n";
            }

            if (this.SelectedGroupIndex == -1)
            {
                this._validationErrorMessage += CreateCategoryWizardRes.SelectGroup + "\n";
            }

            // The existence check runs only for non-empty names. It is awaited, so IsValid is not
            // updated until the lookup completes.
            if (!string.IsNullOrEmpty(this.CategoryName))
            {
                var nameExists = await ServiceMethods.DoesCategoryNameExist(this.CategoryName);
                if (version != this._validationVersion)
                {
                    return;
                }

                if (nameExists)
                {
                    this._validationErrorMessage += CreateCategoryWizardRes.NameExists + "\n";
                }
            }

            this.SetValidationToolTip();
#pragma warning disable IDE0075
#pragma warning disable IDE0089
            // The page is valid only when no check added a message.
            this.IsValid = string.IsNullOrEmpty(this._validationErrorMessage) ? true : false;
#pragma warning restore IDE0075
#pragma warning restore IDE0089
            this.NotifyPropertyChanged(() => this.IsValid);
        }

        /// <summary>
        /// Sets the Tooltip for this wizard page.
        /// </summary>
        protected override void SetValidationToolTip()
        {
            var toolTip = CreateCategoryWizardRes.ToolTip_DefineNamePage;
            if (!this.IsValid)
            {
                // The trailing newline left by the last appended message is trimmed before the
                // messages are added under the page tooltip.
                this._validationErrorMessage = this._validationErrorMessage.Trim();
                toolTip += "\n" +  this._validationErrorMessage;
            }
#pragma warning disable IDE0089
            this.Tooltip = toolTip;
        }
#pragma warning restore IDE0089
        #endregion
    }
}
