/*
 * Backs the composite locator's Input Mapping page. It keeps an ordered list of participating
 * locators (Children), the selected one (CurrSelLocator), and that locator's field mappings shown
 * for editing. InitializeAsync loads the children from LocatorPropertiesManager.LocatorProperties
 * (_lp) and selects the first one. AddLocator browses for a locator, asks the catalog find manager
 * for its properties as XML, builds a LocProps whose mapping fields are bound to a shared domain,
 * and appends it. The remove and move commands drop or reorder children and keep each
 * LocProps.Index equal to its position. Validity is reported through IsCompositeValid, keyed by
 * the locator's original name with spaces turned into underscores, so add, remove and edit paths
 * must build the same key strings.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using DialogResult = System.Windows.Forms.DialogResult;
using SaveFileDialog = ArcGIS.Desktop.Internal.Framework.Dialogs.SaveFileDialog;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using ArcGIS.Desktop.Internal.Mapping.Controls.MapFind;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
    public class CompositeLocatorInputMappingViewModel : LocatorPropertyPage
    {
        #region Fields

        /// <summary>
        /// Fields of the selected locator. The CurrSelLocator setter replaces this reference with
        /// the selected LocProps' own MappingFields collection, so edits made through MappingFields
        /// go straight into that locator.
        /// </summary>
        private ObservableCollection<LocatorField> _mappingFields = new ObservableCollection<LocatorField>();
        private CollectionBindingHelper _mappingFieldsBindingHelper = new CollectionBindingHelper();
        /// <summary>
        /// Guards _mappingFields and is also registered with the binding helper in the
        /// MappingFields getter.
        /// </summary>
        private object _mappingFieldsLockObj = new object();

        /// <summary>
        /// Composite locator properties taken from LocatorPropertiesManager in InitializeAsync.
        /// SetChildren hands every new child list to it, so it must be set before the add or remove
        /// paths run.
        /// </summary>
        private LocProps _lp = null;
        private RelayCommand _treeSelectionChangedCmd;
        private RelayCommand _addLocatorCmd;
        /// <summary>
        /// Ordered participating locators. Each item's Index is kept equal to its position by
        /// LocatorMove and by AddLocator, which appends at Index = count.
        /// </summary>
        private ObservableCollection<LocProps> _children = new ObservableCollection<LocProps>();
        private CollectionBindingHelper _childrenBindingHelper = new CollectionBindingHelper();
        /// <summary>
        /// Lock for _children and _currSelLocator, taken by the members that read or replace them.
        /// </summary>
        private object _childrenLockObj = new object();

        
        /// <summary>
        /// Backing field of CurrSelLocator. Several methods assign it directly to skip the setter's
        /// side effects, then raise the change notifications themselves.
        /// </summary>
        private LocProps _currSelLocator;
        private ObservableCollection<String> _locatorRolesItems = new ObservableCollection<string> { "Locator.Role (1)", "Locator.Role (2)" };

        /// <summary>
        /// Provider recorded by InitializeAsync and cleared by CommitAsync once a provider has been
        /// marked for modification.
        /// </summary>
        private ArcGIS.Desktop.Internal.Catalog.FindProvider _currentFindProvider = null;

        #endregion Fields

        #region Constructor

        public CompositeLocatorInputMappingViewModel()
        {
            // Both commands are disconnected in the finalizer.
            _treeSelectionChangedCmd = new RelayCommand(this.TreeSelectionChanged, () => { return true; }, true, true);
            _addLocatorCmd = new RelayCommand(async () => await this.AddLocator(), () => { return true; }, true, true);

            // Starting as modified lets CommitAsync go past its IsModified check even when nothing
            // has been edited.
            this.IsModified = true;
            // Listens to its own PropertyChanged events, so any notification marks the page
            // modified and re-checks the alias and field mapping validity.
            this.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Builds a new command on each get. It is handed to each LocProps as OnRmLoc, and it
        /// removes every child whose IsSelected is true.
        /// </summary>
        public ICommand OnRmLocator
        {
            get
            {
                return new RelayCommand(() =>
                {
                    int currIndex = 0;
                    string currName = string.Empty;
                    if (CurrSelLocator != null)
                    {
                        currIndex = CurrSelLocator.Index;
                        currName = _currSelLocator.CLOrigName;
                    }

                    // Captured before the list is replaced, so the removed locator's mapping
                    // fields can still be walked to clear its validation keys.
                    var lp = CurrSelLocator;
                    _lp?.UpdateResultOrders(lp, true);
                    var q = Children.Where(it => !it.IsSelected);
                    var newChildren = new ObservableCollection<LocProps>(q.Select(it => it).ToList());
                    SetChildren(newChildren);
                    // Keeps the same position selected, clamped to the new last item. For example,
                    // removing index 2 of 3 leaves 2 children and selects index 1. Removing the
                    // only child gives -1 and clears the selection.
                    currIndex = currIndex >= GetChildrenCount() ? GetChildrenCount() - 1 : currIndex;
                    if (currIndex != -1)
                    {
                        lock (_childrenLockObj)
                        {
                            _currSelLocator = _children[currIndex];
                        }
                    }
                    else
                    {
                        _currSelLocator = null;
                    }
                    // Passes true for every key this locator may have raised, in the same formats
                    // used by AddLocator, OnPropertyChanged and CurrSelLocator. This keeps errors
                    // from a removed locator from lingering.
                    IsCompositeValid(true, currName + "_AliasName");
                    IsCompositeValid(true, "LocatorAliasName." + currName.Replace(" ", "_"));
                    IsCompositeValid(true, "ParticipatingLocator." + currName.Replace(" ", "_"));
                    if (lp?.MappingFields != null)
                    {
                        foreach (var f in lp.MappingFields)
                        {
                            IsCompositeValid(true, "FieldMapping." + currName.Replace(" ", "_") + "." + f.Name.Replace(" ", "_"));
                        }
                    }
                    this.NotifyPropertyChanged("Children");
                    this.NotifyPropertyChanged("CurrSelLocator");
                }, true);
            }
        }

        /// <summary>
        /// Enabled only with at least two children. The command parameter must be the LocProps to
        /// move.
        /// </summary>
        public ICommand OnLocatorMoveUp
        {
            get
            {
                return new RelayCommand((o) => LocatorMove(o, true), () => { return GetChildrenCount() > 1; }, true, true);
            }
        }

        public ICommand OnLocatorMoveDown
        {
            get
            {
                return new RelayCommand((o) => LocatorMove(o, false), () => { return GetChildrenCount() > 1; }, true, true);
            }
        }

        /// <summary>
        /// Swaps the given locator with its neighbour above (up) or below, swapping their Index
        /// values too so that Index still equals position. The moved locator is then selected at
        /// its new slot, falling back to the first child.
        /// </summary>
        private void LocatorMove(object o, bool up)
        {
            var lp = o as LocProps;
            if (lp == null) return;

            var currIndex = 0;
            var targetIndex = 0;
            lock (_childrenLockObj)
            {
                // IndexOf gives -1 when lp is not in the list.
                currIndex = _children.IndexOf(lp);
                // The first item cannot move up and the last cannot move down, so both cases
                // return with nothing changed.
                if ((currIndex == 0) & up) return;
                if ((currIndex == _children.Count - 1) && !up) return;
                targetIndex = up ? (currIndex - 1) : (currIndex + 1);
                // Example: moving index 2 up, the item at 1 gets Index 2 and lp gets Index 1, and
                // then the two slots are exchanged.
                _children[targetIndex].Index = currIndex;
                _children[currIndex].Index = targetIndex;
                _children[currIndex] = _children[targetIndex];
                _children[targetIndex] = lp;
                // Replaces _children with a new collection in the same order. Unlike SetChildren,
                // this does not pass the list to _lp.
                _children = new ObservableCollection<LocProps>(Children);
            }
            _currSelLocator = null;
            if (targetIndex >= 0 && targetIndex < GetChildrenCount())
            {
                lock (_childrenLockObj)
                {
                    _currSelLocator = _children[targetIndex];
                }
            }

            if (GetChildrenCount() > 0 && CurrSelLocator == null)
            {
                lock (_childrenLockObj)
                {
                    _currSelLocator = _children[0];
                }
            }
            this.NotifyPropertyChanged("Children");
            this.NotifyPropertyChanged("CurrSelLocator");
        }

        public System.Windows.Input.ICommand TreeSelectionChangedCmd
        {
            get
            {
                return _treeSelectionChangedCmd;
            }
        }

        /// <summary>
        /// Clears IsSelected on the previously selected LocProps. It then sends the new one through
        /// the CurrSelLocator setter, which marks it selected and swaps in its mapping fields.
        /// Events whose sender is not a DependencyPropertyEventArgs, or whose new value is null,
        /// are ignored.
        /// </summary>
        public void TreeSelectionChanged(object sender)
        {
            if (sender == null) return;
            var arg = sender as TreeViewHelper.DependencyPropertyEventArgs;
            if (arg == null) return;
            if (arg.DependencyPropertyChangedEventArgs.NewValue == null) return;
            if (arg.DependencyPropertyChangedEventArgs.OldValue != null)
            {
                (arg.DependencyPropertyChangedEventArgs.OldValue as LocProps).IsSelected = false;
            }
            CurrSelLocator = arg.DependencyPropertyChangedEventArgs.NewValue as LocProps;
        }

        /// <summary>
        /// Releases the field-change subscription on _lp, disconnects both commands and detaches
        /// its own PropertyChanged handler.
        /// </summary>
        ~CompositeLocatorInputMappingViewModel()
        {
            if (_lp != null)
            {
                _lp.UninitializeFieldsNotification(this.OnPropertyChanged);
            }

            _treeSelectionChangedCmd.Disconnect();
            _addLocatorCmd.Disconnect();

            this.PropertyChanged -= OnPropertyChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The one place where a new child list is given to _lp, under the lock, so the view model
        /// and _lp hold the same collection instance.
        /// </summary>
        private void SetChildren(ObservableCollection<LocProps> children)
        {
            lock (_childrenLockObj)
            {
                _children = children;
                _lp.SetChildren(_children);
            }
            this.NotifyPropertyChanged("Children");
        }

        /// <summary>
        /// Returns 0 when there is no child list.
        /// </summary>
        public int GetChildrenCount()
        {
            lock (_childrenLockObj)
            {
                return Children == null ? 0 : Children.Count;
            }
        }

        /// <summary>
        /// Each get registers the current _mappingFields instance with the binding helper, because
        /// the CurrSelLocator setter swaps that instance. It returns null when no locator is
        /// selected.
        /// </summary>
        public ObservableCollection<LocatorField> MappingFields
        {
            get
            {
                _mappingFieldsBindingHelper.EnableCollectionSynchronization(_mappingFields, _mappingFieldsLockObj);
                return _mappingFields;
            }
        }

        /// <summary>
        /// Locators contained in the Find Locators dialog and presented in the Input Mapping tab of the Locator Properties dialog.
        /// </summary>
        public ObservableCollection<LocProps> Children
        {
            // Each get re-registers _children for cross-thread collection synchronization, because
            // several methods replace the instance.
            get
            {
                _childrenBindingHelper.EnableCollectionSynchronization(_children, _childrenLockObj);
                return _children;
            }
        }

        public ObservableCollection<String> LocatorRolesItems
        {
            get
            {
                return _locatorRolesItems;
            }
        }

        /// <summary>
        /// The selected locator is found by Name, so with duplicate names the first match's Index
        /// is used. If nothing matches, FirstOrDefault yields 0, which also reads as the top row.
        /// </summary>
        public bool NotTopRow
        {
            get
            {
                int index = -1;
                lock (_childrenLockObj)
                {
                    if (_children != null && _currSelLocator != null)
                    {
                        index = _children.Where(p => p.Name == _currSelLocator.Name).Select(p => p.Index).FirstOrDefault();
                    }
                }
                return (index == -1 || index == 0) ? false : true;
            }
        }

        /// <summary>
        /// Same Name lookup as NotTopRow. For example, with 3 children and a selected Index of 2,
        /// it returns false.
        /// </summary>
        public bool NotBottomRow
        {
            get
            {
                int index = -1;
                lock (_childrenLockObj)
                {
                    if (_children != null && _currSelLocator != null)
                    {
                        index = _children.Where(p => p.Name == _currSelLocator.Name).Select(p => p.Index).FirstOrDefault();
                    }
                }
                return (index == -1 || index == GetChildrenCount() - 1) ? false : true;
            }
        }

        public LocProps CurrSelLocator
        {
            // The getter has side effects. When nothing is selected and children exist, it selects
            // the first child and reports that child's validity. With no children, it reports
            // NoParticipatingLocators as invalid.
            get
            {
                lock (_childrenLockObj)
                {
                    if (_currSelLocator == null && _children != null && _children.Count > 0)
                    {
                        _currSelLocator = _children[0];
                        IsCompositeValid(_currSelLocator.IsValid, "ParticipatingLocator." + _currSelLocator.CLOrigName.Replace(" ", "_"));
                    }
                    else if (_currSelLocator == null)
                    {
                        if (_children == null || _children.Count <= 0)
                        {
                            IsCompositeValid(false, "NoParticipatingLocators");
                        }
                    }
                }
                return _currSelLocator;
            }

            set
            {
                // The block runs only when SetProperty reports a changed value. It marks the
                // locator selected and points MappingFields at that locator's collection, or at
                // null when cleared.
                if (SetProperty(ref _currSelLocator, value, () => CurrSelLocator))
                {
                    if (_currSelLocator != null) IsCompositeValid(_currSelLocator.IsValid, "ParticipatingLocator." + _currSelLocator.CLOrigName.Replace(" ", "_"));
                    if (CurrSelLocator != null)
                    {
                        CurrSelLocator.IsSelected = true;
                        lock (_mappingFieldsLockObj)
                        {
                            _mappingFields = CurrSelLocator.MappingFields;
                        }
                    }
                    else
                    {
                        lock (_mappingFieldsLockObj)
                        {
                            _mappingFields = null;
                        }
                    }
                    this.NotifyPropertyChanged("MappingFields");
                }
                // Runs even when the value did not change, clearing the no-locators error whenever
                // a selection exists.
                if (_currSelLocator != null)
                {
                    IsCompositeValid(true, "NoParticipatingLocators");
                }
                // Refreshes the move-button states after every assignment.
                this.NotifyPropertyChanged("NotTopRow");
                this.NotifyPropertyChanged("NotBottomRow");
            }
        }

        public System.Windows.Input.ICommand AddLocatorCmd
        {
            get
            {
                return _addLocatorCmd;
            }
        }

        /// <summary>
        /// Opens the locator browse dialog and queries the find manager for the chosen locator's
        /// properties as XML. That query uses the project ID, the active map view and the names of
        /// the existing children. A LocProps is built from the result, appended and selected. Any
        /// exception is only written to the trace.
        /// </summary>
        internal async Task AddLocator()
        {
            try
            {
                var env = new BrowseEnvironment("esri_browseDialogFilters_locators_allTypes");
                env.Title = Properties.Resources.SelectLocator;

                if (BrowseDialog.ShowDialog(env) == true)
                {
                    string locatorPath = string.Empty;
                    string locatorName = string.Empty;
                    var selectedItem = env.SelectedItems.FirstOrDefault();
                    // Path and name stay empty when the browse result cannot be resolved.
                    var pp = LocatorConfigurationsManager.GetLocatorPathNameFromBrowse(env, selectedItem);
                    if (pp != null)
                    {
                        locatorPath = pp.Item1;
                        locatorName = pp.Item2;
                    }
                    if (selectedItem != null)
                    {
                        // When there is no active map view, viewerID stays -1 and mapUri stays
                        // empty.
                        var hostPID = Project.Current.GetID();
                        var mapUri = string.Empty;
                        int viewerID = -1;
                        var activeMapView = MappingModule.ActiveMapViewInternal;
                        if (activeMapView != null)
                        {
                            viewerID = activeMapView.ViewerID;
                            if (activeMapView.Map != null)
                            {
                                mapUri = activeMapView.Map.URI;
                            }
                        }
                        // Existing child names are joined with semicolons; for example, children A
                        // and B give "A;B".
                        var activeChildren = string.Empty;
                        lock (_childrenLockObj)
                        {
                            foreach (var v in _children)
                            {
                                if (activeChildren.Length > 0) activeChildren += ";";
                                activeChildren += v.Name;
                            }
                        }
                        #region get_XML
                        var xmlInput = await MappingModule.Internal.CatalogFindManager.QueryFindProviderProperties(hostPID, viewerID, mapUri, locatorPath, locatorName, activeChildren, Progressor.None);
                        XElement xmlElement = null;
                        // A parse failure leaves xmlElement null, and Init then receives null.
                        if (!string.IsNullOrEmpty(xmlInput))
                        {
                            try
                            {
                                xmlElement = XElement.Parse(xmlInput);
                            }
                            catch
                            {
                            }
                        }
                        #endregion
                        #region parse_XML.pre
                        var lp = new LocProps();
                        // The new locator's Index is the current count, which is its position
                        // after the append. It is passed by ref, so Init may change it, and the
                        // result is later used both as Index and as the list position to select.
                        var index = GetChildrenCount();
                        lp.Init(xmlElement, ref index);
                        lp.IsEnable = true;
                        #endregion
                        #region Alias_Name.parse
                        // Property 0, "CL_AliasName", supplies the display name, the path and the
                        // spatial reference description.
                        var primaryProp = lp.GetProperty(lp, 0, "CL_AliasName");
                        if (primaryProp != null)
                        {
                            lp.Name = primaryProp.Name;
                            // A local locator gets a .loc path built from its folder and value,
                            // and an editable alias. For example, folder C:\Loc with value Streets
                            // gives C:\Loc\Streets.loc on Windows. An http or https path is kept
                            // as-is and the alias is read-only.
                            if (!primaryProp.Path.StartsWith("http://") && !primaryProp.Path.StartsWith("https://"))
                            {
                                lp.CLPath = string.Format("{0}{1}{2}.loc", primaryProp.Path, Path.DirectorySeparatorChar.ToString(), primaryProp.Value);
                                lp.CLAliasNameReadOnly = false;
                            }
                            else
                            {
                                lp.CLPath = string.Format("{0}", primaryProp.Path);
                                lp.CLAliasNameReadOnly = true;
                            }
                            lp.CLOrigPath = locatorPath;
                            lp.CLOrigName = locatorName;
                            // The alias view model is keyed by original name plus "_AliasName".
                            // ValidatePropertyAsync sends names with that suffix to the selected
                            // locator's alias.
                            lp.CLAliasName = new PropertyTextVM<string>(this, locatorName + "_AliasName");
                            lp.CLAliasName.Value = primaryProp.Name;
                            lp.CLSpatialRef = primaryProp.Description;
                        }
                        else
                        {
                            lp.CLAliasName = new PropertyTextVM<string>(this, locatorName + "_AliasName");
                            lp.CLAliasName.Value = lp.Name;
                        }
                        lp.SetParent(this);
                        #endregion
                        // Set when a new shared domain is built from this locator's input address
                        // fields. Afterwards, every child's fields are rebound to that domain.
                        bool bDefaultsSet = false;
                        #region Primary_LocatorMappingFields
                        primaryProp = lp.GetProperty(lp, 3, "IAF_InputFields");
                        if (primaryProp != null)
                        {
                            var fieldValues = primaryProp.FieldValues;
                            if (fieldValues != null && fieldValues.Count > 0)
                            {
                                #region defaultDomain
                                // Reuses the selected locator's domain when its entries, minus the
                                // leading <None>, cover the new locator's input address fields.
                                // For example, <None> plus 5 names covers a locator with 5 fields.
                                // Otherwise a new domain is built.
                                var defaultDomain = new ObservableCollection<DomainValue>();
                                if (_currSelLocator != null && _currSelLocator.MappingFields != null &&
                                    _currSelLocator.MappingFields.Count > 0 && _currSelLocator.MappingFields[0].RawDomain != null &&
                                    _currSelLocator.MappingFields[0].RawDomain.Count() - 1 >= lp.InputAddressFields.Count())
                                {
                                    lock (_childrenLockObj)
                                    {
                                        defaultDomain = _currSelLocator.MappingFields[0].RawDomain;
                                    }
                                }
                                else
                                {
                                    var inputAddressFields = lp.InputAddressFields;
                                    defaultDomain = new ObservableCollection<DomainValue>();
                                    // The <None> entry comes first, so index 0 is the fallback
                                    // mapping.
                                    var item = new DomainValue("<None>", ArcGIS.Desktop.Internal.Mapping.LocalResources.MapFindRes.NoneValue);
                                    defaultDomain.Add(item);
                                    foreach (var v in inputAddressFields)
                                    {
                                        item = new DomainValue(v.Name, v.Name);
                                        defaultDomain.Add(item);
                                    }
                                    _lp.SetInputAddressFields(inputAddressFields);
                                    bDefaultsSet = true;
                                }
                                #endregion
                                var mappingFields = new ObservableCollection<LocatorField>();
                                // Each input field maps to the first domain entry whose label or
                                // value equals the field's name or alias. If nothing matches, the
                                // loop leaves the label of entry 0.
                                foreach (var v in fieldValues.Values)
                                {
                                    var mappingFieldName = v.AliasName;
                                    string mappingValue = string.Empty;
                                    foreach (var vv in defaultDomain)
                                    {
                                        if (string.Compare(v.Name, vv.Label) == 0 ||
                                            string.Compare(v.Name, vv.Value) == 0 || string.Compare(mappingFieldName, vv.Label) == 0 ||
                                            string.Compare(mappingFieldName, vv.Value) == 0)
                                        {
                                            mappingValue = vv.Label;
                                            break;
                                        }
                                        else
                                        {
                                            mappingValue = defaultDomain[0].Label;
                                        }
                                    }

                                    var size = v.Size;
                                    var alwaysExpandMappingField = v.AliasName;
                                    // The field is required only when the string is exactly
                                    // "true".
                                    var required = v.Required == "true" ? true : false;
                                    var field = new LocatorField(mappingFieldName, mappingValue, required, size, alwaysExpandMappingField);
                                    field.SetRawDomain(defaultDomain);
                                    mappingFields.Add(field);
                                }
                                lp.SetMappingFields(mappingFields);
                                // Subscribing here means edits to these fields reach
                                // OnPropertyChanged.
                                lp.InitializeFieldsNotification(this.OnPropertyChanged);
                            }
                        }
                        #endregion
                        // Connects the row buttons to this view model's remove and move commands.
                        lp.OnRmLoc = this.OnRmLocator;
                        lp.OnMvLocUp = this.OnLocatorMoveUp;
                        lp.OnMvLocDown = this.OnLocatorMoveDown;
                        lp.Index = index;
                        lp.SetParent(this);

                        // The list is copied, appended to and installed through SetChildren, so
                        // _lp receives the new list.
                        ObservableCollection<LocProps> children = null;
                        lock (_childrenLockObj)
                        {
                            children = new ObservableCollection<LocProps>(_children);
                        }
                        children.Add(lp);
                        SetChildren(children);
                        lock (_childrenLockObj)
                        {
                            // Selects through the field rather than the setter, so the selected
                            // locator's collection is not swapped into _mappingFields here.
                            if (_children[index] != null)
                            {
                                _currSelLocator = _children[index];
                                _currSelLocator.IsSelected = true;
                            }
                        }
                        // Rebinds every child's fields to the new locator's domain, and resets any
                        // value missing from it to the None value. _currSelLocator is pointed at
                        // each child in turn, so the validation keys raised while values change
                        // carry that child's name. It is restored afterwards.
                        if (bDefaultsSet)
                        {
                            lock (_childrenLockObj)
                            {
                                var saveLocator = _currSelLocator;
                                var dd = _currSelLocator.MappingFields[0].RawDomain;
                                foreach (var l in this.Children)
                                {
                                    _currSelLocator = l;
                                    foreach (var f in l.MappingFields)
                                    {
                                        f.SetRawDomain(dd);
                                        string value = f.Value;
                                        bool bValueInDomain = false;
                                        foreach (var v in dd)
                                        {
                                            // Membership is checked against Value, not Label.
                                            if (string.Compare(v.Value, value) == 0)
                                            {
                                                bValueInDomain = true;
                                                break;
                                            }
                                        }
                                        if (!bValueInDomain)
                                        {
                                            f.Value = ArcGIS.Desktop.Internal.Mapping.LocalResources.MapFindRes.NoneValue;
                                        }
                                    }
                                    l.InitializeFieldsNotification(this.OnPropertyChanged);
                                }
                                _currSelLocator = saveLocator;
                            }
                        }
                        // The second argument is false here and true in the remove command.
                        await _lp?.UpdateResultOrders(lp, false);

                        this.NotifyPropertyChanged("MappingFields");
                        this.NotifyPropertyChanged("CurrSelLocator");
                        this.NotifyPropertyChanged("NotTopRow");
                        this.NotifyPropertyChanged("NotBottomRow");
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("--- SourceViewModel SetDataSource failed : begin ---");
                System.Diagnostics.Trace.WriteLine(exc.Message);
                System.Diagnostics.Trace.WriteLine("--- SourceViewModel SetDataSource failed : end ---");
            }
        }

        /// <summary>
        /// Sends validation to the matching member of the selected locator by property name. Any
        /// other name validates as having no error, that is, null.
        /// </summary>
        protected override Task<string> ValidatePropertyAsync(string propertyName)
        {
            if (propertyName == "MinimumMatchScore")
            {
                return Task.FromResult(this.CurrSelLocator.MinimumMatchScore.ValidateProperty());
            }
            if (propertyName == "MinimumCandidateScore")
            {
                return Task.FromResult(this.CurrSelLocator.MinimumCandidateScore.ValidateProperty());
            }
            if (propertyName == "SideOffset")
            {
                return Task.FromResult(this.CurrSelLocator.SideOffset.ValidateProperty());
            }
            if (propertyName == "EndOffset")
            {
                return Task.FromResult(this.CurrSelLocator.EndOffset.ValidateProperty());
            }
            if (propertyName.EndsWith("_AliasName"))
            {
                return Task.FromResult(this.CurrSelLocator.CLAliasName.ValidateProperty());
            }
            return Task.FromResult((string)null);
        }

        internal ArcGIS.Desktop.Internal.Catalog.FindProvider CurFindProvider => _currentFindProvider;

        /// <summary>
        /// Returns early when there are no find providers. Otherwise it takes _lp from
        /// LocatorProperties, which does not depend on the loop variable, and stops at the first
        /// provider for which that value is not null.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
            {
                return;
            }

            lock (_mappingFieldsLockObj)
            {
                _mappingFields.Clear();
            }

            foreach (var findProvider in LocatorPropertiesManager.FindProviders)
            {
                _lp = LocatorPropertiesManager.LocatorProperties;
                if (_lp != null)
                {
                    if (!_lp.IsValid)
                    {
                        IsCompositeValid(false, "NoParticipatingLocators");
                    }

                    _currentFindProvider = findProvider;
                    _lp.SetParent(this);
                    lock (_childrenLockObj)
                    {
                        // Copies _lp.Children into a new collection, and gives each child the
                        // remove and move commands.
                        _children = new ObservableCollection<LocProps>(_lp.Children);
                        if (_children != null && _children.Count > 0)
                        {
                            foreach (var root in _children)
                            {
                                root.OnRmLoc = this.OnRmLocator;
                                root.OnMvLocUp = this.OnLocatorMoveUp;
                                root.OnMvLocDown = this.OnLocatorMoveDown;
                            }
                        }
                        if (_children != null && _children.Count > 0 && _children[0] != null)
                        {
                            // Goes through the setter so that IsSelected, MappingFields and
                            // validity are updated. The getter it calls takes _childrenLockObj
                            // again on the same thread, which C# locks allow.
                            CurrSelLocator = _children[0];
                        }

                    }
                    break;
                }
            }

            if(_lp != null)
            {
                _lp.InitializeFieldsNotification(this.OnPropertyChanged);
            }

            this.NotifyPropertyChanged("MappingFields");
            this.NotifyPropertyChanged("Children");
            this.NotifyPropertyChanged("CurrSelLocator");

            this.IsEnabled = true;
            this.IsModified = true;
        }

        /// <summary>
        /// Marks the page modified. It re-checks that the selected locator's alias is not blank
        /// and, when the sender is a LocatorField, that its mapping is valid, using the key formats
        /// that the remove command clears.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsModified = true;
            if (_currSelLocator != null)
            {
                lock (_childrenLockObj)
                {
                    IsCompositeValid(!string.IsNullOrWhiteSpace(_currSelLocator?.CLAliasName?.Value), "LocatorAliasName." + _currSelLocator.CLOrigName.Replace(" ", "_"));
                }
            }
            var lf = sender as LocatorField;
            if (lf != null && _currSelLocator != null)
            {
                lock (_childrenLockObj)
                {
                    IsCompositeValid(!lf.InvalidFieldMapping, "FieldMapping." + _currSelLocator.CLOrigName.Replace(" ", "_") + "." + lf.Name.Replace(" ", "_"));
                }
            }
        }

        /// <summary>
        /// Does nothing when the page is unmodified or has no providers. Otherwise it marks the
        /// first provider with a non-empty definition as the one to modify and sets
        /// LocatorDefinitionModified. The definition itself is not written here.
        /// </summary>
        protected override Task CommitAsync()
        {
            if (!this.IsModified || LocatorPropertiesManager == null)
            {
                return Task.FromResult(0);
            }

            if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
            {
                return Task.FromResult(0);
            }

            foreach (var findProvider in LocatorPropertiesManager.FindProviders)
            {
                var xmlDefinition = LocatorPropertiesManager.GetLocatorDefinitionToModify(findProvider);
                if (xmlDefinition != null && xmlDefinition.Length > 0)
                {
                    _currentFindProvider = null;
                    LocatorPropertiesManager.SetLocatorToModify(findProvider);
                    LocatorDefinitionModified = true;
                    break;
                }
            }

            return Task.FromResult(0);
        }

        #endregion Properties

        #region Internal Methods

        /// <summary>
        /// Sets the manager first, because InitializeAsync returns early without one.
        /// </summary>
        internal Task InitializeAsync(LocatorPropertyManager locatorPropertiesManager)
        {
            this.LocatorPropertiesManager = locatorPropertiesManager;
            return InitializeAsync();
        }

        internal Task CommitAsyncInternal()
        {
            return CommitAsync();
        }

        #endregion Internal Methods
    }
}
