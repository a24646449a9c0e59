/*
 * Represents one raster item in the selector list, identified by its OID. It holds the item's
 * formatted display values, thumbnail path, thumbnail-loaded and selected flags, and a set of
 * per-item toolbar commands. The constructor stores the parent view model and the OID, then builds
 * the toolbar once. Every toolbar command hands its parameter to a method on the parent view
 * model, so this class runs no command logic of its own. Thumbnail, IsThumbnailLoaded, IsSelected
 * and ToolbarOptions raise change notifications through SetProperty; OID and DisplayValues are
 * plain properties that raise none.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ToolTip = ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    internal class ItemInfo : PropertyChangedBase
    {
        private string _thumbnail;
        private bool _isThumbnailLoaded = false;
        private bool _isSelected = false;
        /// <summary>
        /// The command lambdas read this field when a command runs, not when the command is
        /// created, so it must refer to a live view model at that time.
        /// </summary>
        private RasterItemSelectorViewModel _parent = null;
        private IReadOnlyDictionary<string, object> _toolbarOptions = null;

        /// <summary>
        /// OID is assigned before InitializeToolbar because each CommandInfo receives the OID value
        /// as a constructor argument. Changing OID afterwards does not rebuild the toolbar.
        /// </summary>
        public ItemInfo(RasterItemSelectorViewModel parent, int oid)
        {
            _parent = parent;
            OID = oid;
            InitializeToolbar();
        }

        /// <summary>
        /// The formatted display values
        /// </summary>
        public ItemDisplayInfo DisplayValues { get; set; }

        /// <summary>
        /// Stores the local file path to the item thumbnail
        /// </summary>
        public string Thumbnail
        {
            get => _thumbnail;
            set => SetProperty(ref _thumbnail, value, () => Thumbnail);
        }

        /// <summary>
        /// Starts false; nothing in this class changes it, so only callers set it.
        /// </summary>
        public bool IsThumbnailLoaded
        {
            get => _isThumbnailLoaded;
            set => SetProperty(ref _isThumbnailLoaded, value, () => IsThumbnailLoaded);
        }

        /// <summary>
        /// OID for the raster item
        /// </summary>
        public int OID { get; set; }

        /// <summary>
        /// Indicates if the item is selected
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value, () => IsSelected);
        }

        /// <summary>
        /// Stores the commands/toolbar items to be displayed for each item
        /// </summary>
        public IReadOnlyDictionary<string, object> ToolbarOptions
        {
            get => _toolbarOptions;
            private set => SetProperty(ref _toolbarOptions, value, () => ToolbarOptions);
        }

        /// <summary>
        /// Initialize the per item toolbar items
        /// </summary>
        private void InitializeToolbar()
        {
            // Once the final assignment has set ToolbarOptions, any further call returns at this
            // point without creating new commands.
            if (ToolbarOptions != null)
                return;

            // Entries are gathered in a local dictionary and published in one assignment at the
            // end, so ToolbarOptions raises a single notification carrying the complete set.
            var toolbarOptions = new Dictionary<string, object>();

            //inspect command
            var removeInfo = new CommandInfo(new RelayCommand((obj) => _parent.OnInspectRasterItems(obj), () => true, true, true)
                , OID, RasterResources.Properties, RasterResources.PropertiesDescription,
                Application.Current.Resources["GenericProperties16"] as ImageSource)
                { Key = "_inspectItem" };
            // The dictionary keys (Inspect, Select, Lock, Add) are separate from each entry's Key
            // property. Dictionary.Add throws on a duplicate key, so these four keys must stay
            // distinct.
            toolbarOptions.Add("Inspect", removeInfo);

            //mask/select command
            var maskInfo = new CommandInfo(new RelayCommand(async (obj) => await _parent.OnSetSelectedRastersAsync(obj), () => true, true, true)
                , OID, RasterResources.SelectItem, RasterResources.SelectItemDescription,
                Application.Current.Resources["ReselectPrimaryRasters16"] as ImageSource)
                { Key = "_selectItem" };

            toolbarOptions.Add("Select", maskInfo);

            //lock command

            var lockInfo = new ToggleCommandInfo(new RelayCommand(async (obj) => await _parent.OnLockToItemsAsync(obj), () => true, true, true)
                , OID, RasterResources.LockItem, RasterResources.LockItemDescription,
                Application.Current.Resources["GenericLockNoColor16"] as ImageSource)
                { Key = "_lockItem" };

            // Unlike the other entries, the lock entry is a ToggleCommandInfo. Its command still
            // forwards to the parent's OnLockToItemsAsync, and its can-execute delegate is () =>
            // true, like every command built here.
            toolbarOptions.Add("Lock", lockInfo);

            //add to map command

            var addInfo = new SplitCommandInfo(
            new RelayCommand(async (obj) => await _parent.OnAddItemToActiveMapAsync(obj),() => true, true, true),
                             OID,  
                             RasterResources.AddToCurrentMap,
                             RasterResources.AddToCurrentMapDesc,
                             Application.Current.Resources["AddContent16"] as ImageSource,
                             new ObservableCollection<object>(new[]
                             {
                                new CommandInfo(
                                        new RelayCommand(async (obj) => await _parent.OnAddItemToActiveMapAsync(obj), () => true, true, true)
                                        , OID, 
                                        RasterResources.AddToCurrentMap, 
                                        RasterResources.AddToCurrentMapDesc,
                                        Application.Current.Resources["AddContent16"] as ImageSource) { Key = "_addItemToCurrentMap" },
                                new CommandInfo(
                                        new RelayCommand(async (obj) => await _parent.OnAddItemToNewViewAsync(obj, MapType.Map, MapViewingMode.Map)
                                        , () => true, true, true)
                                        , OID, 
                                        RasterResources.AddToNewMap, 
                                        RasterResources.AddToNewMapDesc,
                                        Application.Current.Resources["AddContent16"] as ImageSource) { Key = "_addItemToNewMap" },
                                new CommandInfo(
                                        new RelayCommand(async (obj) => await _parent.OnAddItemToNewViewAsync(obj, MapType.Scene, MapViewingMode.SceneGlobal)
                                        , () => true, true, true)
                                        , OID, 
                                        RasterResources.AddToNewScene, 
                                        RasterResources.AddToNewSceneDesc,
                                        Application.Current.Resources["AddContent16"] as ImageSource) { Key = "_addItemToNewScene" },
                                new CommandInfo(
                                        new RelayCommand(async (obj) => await _parent.OnAddItemToNewViewAsync(obj, MapType.Scene, MapViewingMode.SceneLocal)
                                        , () => true, true, true)
                                        , OID, 
                                        RasterResources.AddToNewLocalScene, 
                                        RasterResources.AddToNewLocalSceneDesc,
                                        Application.Current.Resources["AddContent16"] as ImageSource) { Key = "_addItemToNewLocalScene" }
                       }));

            // The split button's own Key matches its first drop-down entry. Both of their commands
            // call OnAddItemToActiveMapAsync, so the main button and that entry do the same thing.
            // The other three entries call OnAddItemToNewViewAsync with a map type and a viewing
            // mode: Map and Map for a new map, Scene and SceneGlobal for a new global scene, and
            // Scene and SceneLocal for a new local scene.
            addInfo.Key = "_addItemToCurrentMap";

            toolbarOptions.Add("Add", addInfo);

            // Assigning through the private setter raises the notification only after all four
            // entries exist, so bindings never see a partial toolbar.
            ToolbarOptions = toolbarOptions;
        }
    }
}
