using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>
    /// Ribbon spinner for the Z offset of the most recently selected feature layer. It reads the
    /// offset from the layer definition when the selection or map member properties change, and
    /// writes it back when the user changes the value.
    /// </summary>
    internal class STCOffsetSpinner : Spinner, ISTCControlInformation
    {
        /// <summary>
        /// Space Time Cube Offset Spinner constructor
        /// </summary>
        public STCOffsetSpinner()
        {
            //listen to collection changed in case we need to synch with 2D/3D changes
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayers_CollectionChanged;
            //Listen to this event for when the 3D map member is deleted
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
            // Registers with the ribbon information so the ribbon can reach this control through
            // ISTCControlInformation.
            SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
            // Starts at zero until a layer with an elevation offset is selected.
            Value = 0;
        }

        /// <summary>
        /// Whenever any of the map members change (including the current Space Time Cube), then update the UI
        /// </summary>
        /// <param name="obj"></param>
        private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            // Only the default hint is acted on; events carrying other hints leave the spinner
            // unchanged.
            if (obj.EventHints.Contains(default(MapMemberEventHint)))
            {
                // The loop variable is not used, so every pass re-reads the same selected layer.
                // An event with several members repeats the same read.
                foreach (var mm in obj.MapMembers)
                {
                    // Logs the first member's URI on each pass, whichever member the loop is on.
                    Trace.WriteLine("Changed OffsetZ " + obj.MapMembers[0].URI);
                    // The offset comes from the selected layer, not from the member that changed.
                    if (SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer)
                    {
                        // GetDefinition has to run on the queued worker thread.
                        await QueuedTask.Run(() =>
                        {
                            var defn = feaLayer.GetDefinition();
                            if (defn != null)
                            {
                                var offsetZ = defn.LayerElevation?.OffsetZ;
                                // Layers without LayerElevation, or without an offset, leave the
                                // spinner at its current value.
                                if (offsetZ != null)
                                    if (defn.LayerElevation.OffsetZ != Value)
                                        Value = defn.LayerElevation.OffsetZ;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Update the ui since the selected layer may have changed
        /// </summary>
        private async void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Non-feature selections and an empty selection leave the spinner unchanged.
            if (SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer)
            {
                await QueuedTask.Run(() =>
                {
                    var defn = feaLayer.GetDefinition();
                    if (defn != null)
                    {
                        var offsetZ = defn.LayerElevation?.OffsetZ;
                        // Value is only assigned when it differs. When OnValueChanged fires
                        // because of this assignment, the stored offset already matches, so the
                        // definition is not written again.
                        if (offsetZ != null)
                            if (defn.LayerElevation.OffsetZ != Value)
                                Value = defn.LayerElevation.OffsetZ;
                    }
                });
            }
        }

        /// <summary>
        /// The returned string is the control's ribbon reference name, used by UpdateControl
        /// lookups.
        /// </summary>
        public string GetRefenceName()
        {
            return @"esri_spacetimecube_offsetSpinner";
        }

        /// <summary>
        /// Nothing is refreshed here; the spinner follows selection and map member events instead.
        /// </summary>
        public void UpdateValues()
        {
        }

        /// <summary>
        /// the spinner value changed
        /// </summary>
        /// <param name="value"></param>
        protected override async void OnValueChanged(double? value)
        {
            // A cleared spinner is treated as zero, so Value is never null below.
            if (value == null)
                Value = 0;
            else
                Value = value.Value;
            // A change with no feature layer selected only updates the spinner, not any layer.
            if (SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer)
            {
                await QueuedTask.Run(() =>
                {
                    // get, adjust and set the definition
                    var defn = feaLayer.GetDefinition();
                    if (defn != null)
                    {
                        var offsetZ = defn.LayerElevation?.OffsetZ;
                        // Layers without LayerElevation are never given one; only an existing
                        // offset is changed.
                        if (offsetZ != null)
                            if (defn.LayerElevation.OffsetZ != Value)
                            {
                                // Value cannot be null here because of the null check at the top
                                // of the method.
                                defn.LayerElevation.OffsetZ = Value.Value;
                                // SetDefinition may raise map member events whose handler reads
                                // the offset back. The equality checks stop that from looping.
                                feaLayer.SetDefinition(defn);
                            }

                    }
                });
            }
        }
    }

    /// <summary>
    /// Ribbon list for the time-step mode (all, single slice, cumulative). The chosen index is
    /// stored on the cached view model of the selected cube.
    /// </summary>
    internal class STCComboboxTimeSteps : ComboBox, ISTCControlInformation
    {
        /// <summary>
        /// Space Time Cube ComboBox Time Steps constructor
        /// </summary>
        public STCComboboxTimeSteps()
        {
            //listen to collection changed in case we need to synch with 2D/3D changes
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayers_CollectionChanged;
            //Listen to this event for when the 3D map member is deleted
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
            // The item order must match the TimeOptionSelectedIndex values kept on the view model,
            // because the list is driven by SelectedIndex alone.
            Add(new GenericItem(GenericOptions.All, null, "", ""));
            Add(new GenericItem(GenericOptions.SingleSlice, null, "", ""));
            Add(new GenericItem(GenericOptions.Cumulative, null, "", ""));
            // Fills the selection from a cube that is already selected when the ribbon builds the
            // control.
            UpdateCombo(false);
            SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);

        }
        /// <summary>
        /// Last view model applied to this list; used to tell when the selected cube changes.
        /// </summary>
        private SpaceTimeCubeViewModel _stcVM;

        private async void UpdateVariables(FeatureLayer feaLayer)
        {
            //we only keep one copy of the VM for each STC
            SpaceTimeCubeViewModel stcViewModel = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
            // A cache miss builds the view model once and stores it under the layer URI, so every
            // ribbon control shares the same instance for that cube.
            if (stcViewModel == null)
            {
                stcViewModel = await STCUtilities.GetCurrentCubeVM(feaLayer);
                // A layer that is not a cube gives null, and nothing is cached for it.
                if (stcViewModel != null)
                {
                    SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcViewModel);
                }
            }

            //if they are different, then update the index using the saved index values.
            if (stcViewModel != null && _stcVM != stcViewModel)
            {
                // Setting SelectedIndex can call OnSelectionChange. The index is then equal, so
                // nothing is re-rendered.
                SelectedIndex = stcViewModel.TimeOptionSelectedIndex;
            }
           // Kept even when null, so reselecting a cube after a non-cube layer restores its index.
           _stcVM = stcViewModel;
        }

        private void UpdateCombo(bool force = false)
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }
    
        /// <summary>
        /// update the current cube and the ui if they have changed it
        /// </summary>
        /// <param name="item"></param>
        protected override void OnSelectionChange(Object item)
        {
            //if our map layer isn't the current map layer then return
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;

            // Changes are only stored on a view model that is already cached. With no cached view
            // model the choice is not persisted.
            var cachedTheme = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
            if (item == null)
                return;
            if (!(item is GenericItem theme) || cachedTheme == null)
                return;
            // Re-renders only on a real change, which avoids repeat rendering when the index is
            // set from the view model.
            if (cachedTheme.TimeOptionSelectedIndex != SelectedIndex)
            {
                cachedTheme.TimeOptionSelectedIndex = SelectedIndex;
                //since this changes the geoprocessing, we need to redraw the renderer
                cachedTheme.RenderThematicMap(false, true);
            }
        }

        /// <summary>
        /// Whenever any of the map members change (including the current Space Time Cube), then update the UI
        /// </summary>
        /// <param name="args"></param>
        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {

        }

        /// <summary>
        /// Update the ui since the selected layer may have changed
        /// </summary>
        private  void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateCombo(false);
        }

        public string GetRefenceName()
        {
            return @"esri_spacetimecube_timeSteps";
        }

        public void UpdateValues()
        {
            UpdateCombo(false);
        }
    }

    /// <summary>
    /// Ribbon list of the analysis variables of the selected cube. It keeps the chosen variable in
    /// the shared cached view model.
    /// </summary>
    internal class STCComboboxVariables : ComboBox, ISTCControlInformation
    {
        private SpaceTimeCubeViewModel _stcVM;

        /// <summary>
        /// STCComboboxVariables constructor
        /// </summary>
        public STCComboboxVariables()
        {
            //listen to collection changed in case we need to synch with 2D/3D changes
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayers_CollectionChanged;
            //Listen to this event for when the 3D map member is deleted
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged,false);
            UpdateCombo(false);

            SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
        }

        /// <summary>
        /// The finalizer removes both subscriptions. The collection handler, though, keeps the
        /// control reachable while it is subscribed.
        /// </summary>
        ~STCComboboxVariables()
        {
            //unregister all of the events
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged -= SelectedLayers_CollectionChanged;
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
        }

        /// <summary>
        /// Add all of the Variables (VariableItem) to the combobbox
        /// </summary>
        /// <param name="feaLayer"></param>
        private async void FillAsync(FeatureLayer feaLayer)
        {
            //because of the threading this might fail, so catch an exception
            try
            {
                // Rebuilds the list from scratch on each refresh, so items never pile up across
                // cubes.
                Clear();

                // With no view model the list stays empty.
                if(_stcVM != null)
                {
                    List<VariableItem> varItems = _stcVM.GetVariables();
                    VariableItem selectedVI = null;
                    foreach (VariableItem vi in varItems)
                    {
                        Add(vi);
                        // Items are matched by FieldID because the stored variable may be a
                        // different instance from the newly listed items.
                        if (_stcVM.SelectedVariable != null && _stcVM.SelectedVariable.FieldID == vi.FieldID)
                        {
                            selectedVI = vi;
                        }
                    }
                    if (selectedVI != null)
                        SelectedItem = selectedVI;
                    else
                    {
                        // With no stored variable match, the first variable is used. Its first
                        // gallery theme also becomes the selected theme, so the other controls
                        // have an analysis to show.
                        if (ItemCollection.Any())
                        {
                            //use the first theme of the first variable
                            var fields = await QueuedTask.Run(() => feaLayer.GetFieldDescriptions());
                            List<STCGalleryItem> galleryItems = _stcVM.GetGalleryItems(fields, (VariableItem)ItemCollection.First());
                            if (galleryItems.Any())
                            {
                                _stcVM.SelectedTheme = galleryItems.First();
                                UpdateCachedVM(feaLayer.URI, _stcVM);
                            }

                            // Setting SelectedItem calls OnSelectionChange, which stores this
                            // variable on the view model.
                            SelectedItem = ItemCollection.First();
                        }
                    }
                }
            }
            catch
            {
                // Any failure is only logged, and the list may be left partly filled.
                System.Diagnostics.Trace.WriteLine(@"--------> Problem adding Variables");
            }

        }

        /// <summary>
        /// This is to listen to any changes of the map member properties.
        /// </summary>
        /// <param name="obj"></param>
        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            var hints = obj.EventHints;
        }

        /// <summary>
        /// Update the UI based on the current layer selection
        /// </summary>
        private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }

        /// <summary>
        /// Resolves the shared view model for the layer, then refills the list.
        /// </summary>
        private async void UpdateVariables(FeatureLayer feaLayer)
        {
            //we only keep one copy of the VM for each STC
            var cachedVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);

            if (cachedVM == null)
            {
                var stcViewModel = await STCUtilities.GetCurrentCubeVM(feaLayer);
                if (stcViewModel != null)
                {
                    SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcViewModel);
                }
                _stcVM = stcViewModel;
            }
            else
                _stcVM = cachedVM;

            // FillAsync is async void, so this await only waits for it to start, not to finish.
            await QueuedTask.Run(() => { FillAsync(feaLayer); });

        }


        /// <summary>
        /// used by the ribbon to update the control contents
        /// </summary>
        /// <param name="force"></param>
        public void UpdateCombo(bool force = false)
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }

        /// <summary>
        /// update the current cube and the ui if they have changed it
        /// </summary>
        /// <param name="item"></param>
        protected override void OnSelectionChange(Object item)
        {
            // Clearing the list can raise a null selection, which is ignored so the stored
            // variable stays.
            if (item == null)
                return;
            // A direct cast, so only VariableItem instances may be added to this list.
            var vItem = (VariableItem)item;
            if (vItem != null)
            {
                // Compares by FieldID so selecting the already stored variable does not start an
                // update.
                if (_stcVM.SelectedVariable == null || _stcVM.SelectedVariable.FieldID != vItem.FieldID)
                {
                    _stcVM.SelectedVariable = vItem;
                    UpdateCachedVM(_stcVM.Url, _stcVM);
                    // The 3D themes gallery depends on the variable, so it is told to refresh.
                    SpaceTimeCubeModule.RibbonInformation.UpdateControl("esri_spacetimecube_gallery3DThemes");
                }
            }
        }

        public void UpdateValues()
        {
            UpdateCombo();
        }

        public string GetRefenceName()
        {
            return @"esri_spacetimecube_variablesList";
        }

        /// <summary>
        /// Update the cached STCVM with this one if the selected themes changed
        /// </summary>
        /// <param name="layerURI"></param>
        /// <param name="stcvm"></param>
        private void UpdateCachedVM(string layerURI, SpaceTimeCubeViewModel stcvm)
        {
            var cachedVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(layerURI);
            if (cachedVM != null)
            {
                // Writes to the cache only when the theme reference or the variable FieldID
                // differs. A null and a non-null variable count as different.
                if (stcvm.SelectedTheme != cachedVM.SelectedTheme ||
                    (stcvm.SelectedVariable == null && cachedVM.SelectedVariable != null) ||
                    ((stcvm.SelectedVariable != null && cachedVM.SelectedVariable == null) ||
                     (stcvm.SelectedVariable != null && cachedVM.SelectedVariable != null &&
                      stcvm.SelectedVariable.FieldID != cachedVM.SelectedVariable.FieldID)))
                {
                    SpaceTimeCubeModule.GetModule().UpdateCachedSpaceTimeCubeVM(layerURI, stcvm);
                }
            }
        }
    }
    /// <summary>
    /// Defines a SpaceTimeCubeManagementGallery class and its items
    /// </summary>
    internal class STCGalleryManagementItem : GalleryItem
    {
        private string _name;
        private string _id, _header, _description, _imagePath;
        private string _text;
        private DisplayThemeGal _theme;

        public STCGalleryManagementItem(DisplayThemeGal theme)
            : base(theme.ShortName, theme.PreviewImage, theme.TooltipMsg, theme.ThemeCategory)
        {
            _id = theme.Name;
            _name = theme.ShortName;
            _header = theme.ThemeCategory;
            _description = theme.TooltipMsg;
            // PNG previews are looked up as application resources keyed by the file name without
            // its extension; "STCLayerUpdate32.png" looks up "STCLayerUpdate32".
            if (theme.PreviewImage.EndsWith(".png"))
            {
                Icon = System.Windows.Application.Current.Resources[
                    theme.PreviewImage.Replace(".png", "")] as ImageSource;
            }
            else
                _text = theme.ShortName;
            _imagePath = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/" + theme.PreviewImage;
            // A 2 by 2 transparent 1-bit bitmap: four bytes give one byte per row with stride 1,
            // and every index points to the single transparent palette entry.
            Thumbnail = BitmapSource.Create(2, 2, 48, 48,
                PixelFormats.Indexed1, new BitmapPalette(new List<Color> { Colors.Transparent }),
                new byte[] { 0, 0, 0, 0 }, 1);
            _text = theme.ShortName;
            _theme = theme;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Id
        {
            get { return _id; }
        }

        public string ImagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Comes from the theme, so it follows whatever IsThemeEnabled was when the item was built.
        /// </summary>
        public Boolean Enabled
        {
            get { return _theme.IsThemeEnabled; }
        }
    }

    /// <summary>
    /// Ribbon gallery with the update, describe and subset tools for the selected cube. All three
    /// are enabled only when the cube is available.
    /// </summary>
    internal class SpaceTimeCubeManagementGallery : Gallery, ISTCControlInformation
    {
        private SpaceTimeCubeViewModel _stcVM;
        private readonly ObservableCollection<DisplayThemeGal> _options =
          new ObservableCollection<DisplayThemeGal>();

        public SpaceTimeCubeManagementGallery()
        {
            // subscribe to active layer changed
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayers_CollectionChanged;
            //Listen to this event for when the 3D map member is deleted
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged,false);

            //declare our valid themes
            var updateTheme = new DisplayThemeGal("UPDATE", Resources.Utilities_Update_Desc, "", Resources.Category_Update,
                "STCLayerUpdate32.png", Resources.Utilities_Update_Tooltip, FieldNameType.Undefined);
            var describeTheme = new DisplayThemeGal("DESCRIBE", Resources.Utilities_Describe_Desc, "", Resources.Category_Management,
                "STCLayerDescribe32.png", Resources.Utilities_Describe_Tooltip, FieldNameType.Undefined);
            var subsetTheme = new DisplayThemeGal("SUBSET", Resources.Utilities_Subset_Desc, "", Resources.Category_Management,
                "STCLayerSubset32.png", Resources.Utilities_Subset_Tooltip, FieldNameType.Undefined);
            // Order here is the display order. OnClick goes by Id, not position.
            _options.Add(updateTheme);
            _options.Add(describeTheme);
            _options.Add(subsetTheme);
            Initialize();
            // Lets the same item be clicked again to reopen its tool.
            AlwaysFireOnClick = true;
            SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
        }
        ~SpaceTimeCubeManagementGallery()
        {
            // unsubscribe event handlers
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged -= SelectedLayers_CollectionChanged;
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
        }
        /// <summary>
        /// This is to listen to any changes of the map member properties.
        /// </summary>
        /// <param name="obj"></param>
        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            var hints = obj.EventHints;
        }

        private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }

        /// <summary>
        /// Update the variables based on the current layer / theme
        /// </summary>
        /// <param name="feaLayer"></param>
        private async void UpdateVariables(FeatureLayer feaLayer)
        {
            //we only keep one copy of the VM for each STC
            SpaceTimeCubeViewModel stcViewModel = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
            if (stcViewModel == null)
            {
                stcViewModel = await STCUtilities.GetCurrentCubeVM(feaLayer);
                if (stcViewModel != null)
                {
                    SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcViewModel);
                }
            }

            _stcVM = stcViewModel;
            // Items are rebuilt every time, so their Enabled state matches the current cube.
            Clear();
            if (_stcVM != null)
            {
                // A single availability check enables or disables all three tools together.
                var allActiveVariables = _stcVM.IsCubeAvailable();
                for (var index = 0; index < _options.Count; index++)
                {
                    _options[index].IsThemeEnabled = allActiveVariables;
                    Add(new STCGalleryManagementItem(_options[index]));
                }
            }
            else
            {
                // With no cube view model, the tools stay listed but disabled.
                for (var index = 0; index < _options.Count; index++)
                {
                    _options[index].IsThemeEnabled = false;
                    Add(new STCGalleryManagementItem(_options[index]));
                }
            }

        }

        /// <summary>
        /// open the tool of the item that was "clicked" on
        /// </summary>
        /// <param name="item"></param>
        protected override void OnClick(GalleryItem item)
        {
            if (_stcVM != null)
            {
                STCGalleryManagementItem surfaceItem = item as STCGalleryManagementItem;
                if (surfaceItem != null)
                {
                    if (_stcVM != null)
                    {
                        // The geoprocessing pane is preloaded before the describe and subset tools
                        // only.
                        if (surfaceItem.Id != "UPDATE")
                            STCUtilities.PreLoadGPPane();
                        if (surfaceItem.Id == "UPDATE")
                        {
                            _stcVM.OpenUpdateTool();
                        }
                        else if (surfaceItem.Id == "DESCRIBE")
                        {
                            _stcVM.OpenDescribeTool();
                        }
                        else
                        {
                            _stcVM.OpenSubsetTool();
                        }
                    }
                }
            }
            // Always passed to the base, even when no tool opened.
            base.OnClick(item);
        }

        protected override void OnDropDownOpened()
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            // Refreshes enabled state just before the list is shown. UpdateVariables is async
            // void, so it may finish after the drop-down opens.
            UpdateVariables(feaLayer);
            base.OnDropDownOpened();
        }



        /// <summary>
        /// Initialises Gallery and adds items
        /// </summary>

        private void Initialize()
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }

        private void ChangeSymbology(STCGalleryItem item)
        {
            _stcVM.SelectedTheme = item;
            SpaceTimeCubeModule.RibbonInformation.UpdateControl("esri_spacetimecube_currentAnalysis");
        }

        public void UpdateValues()
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }

        public string GetRefenceName()
        {
            return @"esri_spacetimecube_managementGallery";
        }
    }

    /// <summary>
    /// Box showing the current analysis of the selected cube. Its text comes from the view model's
    /// selected theme.
    /// </summary>
    internal class STCEditBoxCurrentTheme : EditBox, ISTCControlInformation
    {
        /// <summary>
        /// STCEditBoxCurrentTheme constructor
        /// </summary>
        public STCEditBoxCurrentTheme()
        {
            ((INotifyCollectionChanged)SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers).CollectionChanged += SelectedLayers_CollectionChanged;
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
            SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
            //make sure it gets updated if we have a map already loaded. 
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            // Fills the text at creation when a layer is already selected.
            UpdateVariablesFromSymbology(feaLayer);
        }

        private SpaceTimeCubeViewModel _stcVM;

        /// <summary>
        /// Whenever any of the map members change (including the current Space Time Cube), then update the UI
        /// </summary>
        /// <param name="args"></param>
        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {

        }

        /// <summary>
        /// Update the ui based on the current layer
        /// </summary>
        private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariablesFromSymbology(feaLayer);
        }

        /// <summary>
        /// Works out the theme from the layer's renderer field, so the text matches the symbology
        /// actually drawn rather than the stored choice.
        /// </summary>
        private async void UpdateVariablesFromSymbology(FeatureLayer feaLayer)
        {
            //we only keep one copy of the VM for each STC
            SpaceTimeCubeViewModel stcViewModel = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
            if (stcViewModel == null)
            {
                stcViewModel = await STCUtilities.GetCurrentCubeVM(feaLayer);
                if (stcViewModel != null)
                {
                    SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcViewModel);
                }
            }
            _stcVM = stcViewModel;

            // GetRenderer needs the queued worker thread, which is also where Text is set.
            await QueuedTask.Run(() =>
            {
                CIMRenderer renderer = feaLayer.GetRenderer();
                if (_stcVM != null && renderer != null)
                {
                    _stcVM.UpdateThemeBasedOnRendererField(renderer);
                    // If no theme matches the renderer, the previous text stays.
                    if(_stcVM.SelectedTheme != null)
                        Text = _stcVM.SelectedTheme.Text;
                }
            });
        }

        /// <summary>
        /// Unlike the symbology path, this uses the stored theme and clears the text when there is
        /// no theme.
        /// </summary>
        private async void UpdateVariables(FeatureLayer feaLayer)
        {
            //we only keep one copy of the VM for each STC
            SpaceTimeCubeViewModel stcViewModel = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
            if (stcViewModel == null)
            {
                stcViewModel = await STCUtilities.GetCurrentCubeVM(feaLayer);
                if (stcViewModel != null)
                {
                    SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcViewModel);
                }
            }
            _stcVM = stcViewModel;
            if (_stcVM != null && _stcVM.SelectedTheme != null)
                Text = _stcVM.SelectedTheme.Text;
            else
                Text = "";
        }
        public string GetRefenceName()
        {
            return @"esri_spacetimecube_currentAnalysis";
        }

        public void UpdateValues()
        {
            if (!(SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer feaLayer))
                return;
            UpdateVariables(feaLayer);
        }
    }
}
