/*
 * Collects and checks the input for building a scene layer package, sets its SceneLayerPackageType
 * on WizardContent, and turns the page's IsValid flag on or off. Input arrives by four routes: the
 * layer drop-down, the browse dialog, a drop from the catalog, or a drop from the table of
 * contents. Each route ends in ValidatePage. The drop-down is rebuilt from the active map on
 * initialization and whenever layers are added or removed. Dispose releases the commands and event
 * subscriptions. IsInputPathValid and IsSLPKNameValid hold the validation state, and ValidatePage
 * combines them into the page flag and the two error visibilities.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using System.Collections.Generic;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Mapping.FileGDB;
using ArcGIS.Desktop.Mapping.Events;
using System.IO;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DesignerAttribute.Customization;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage.Pages
{
    internal class DataSetupViewModel : CreateSLPKPageViewModelBase
    {
        private string _selectedItem;
        private string _outputSLPKName;
        private List<cboBoxLayerItem> _tocLayerItems;
        private BulkObservableCollection<string> _uniqueLayers = null;
        private Visibility _isInputErrorVisible = Visibility.Hidden;
        private Visibility _isSLPKNameErrorVisible = Visibility.Hidden;
        /// <summary>
        /// Catalog item type IDs accepted from a dragged ClipboardItem; drag-over and drop both
        /// test the single dragged item against this list.
        /// </summary>
        private List<string> allowedItemTpeIDs = new List<string>() { "file_lasd", "file_lyrx", "layer_general", "folder_general" };

        public DataSetupViewModel()
        {
            // Every command can always execute; the async lambdas let browse and drop await their
            // validation.
            BrowseInputCmd = new RelayCommand(async (object sender) => { await BrowseInputCommand(sender); }, () => { return true; }, true);
            SelectedInputChangedCmd = new RelayCommand(SelectedInputChangedCommand, () => { return true; }, true);
            OutputSLPKNameChangedCmd = new RelayCommand(OutputSLPKNameChangedCommand, () => { return true; }, true);
            OnDragOverCmd = new RelayCommand(OnDragOverCommand, () => { return true; }, true);
            OnDropCmd = new RelayCommand(async (object sender) => { await OnDropCommand(sender); }, () => { return true; }, true);
            // Keeps the drop-down in step with the map's layers; both handlers are removed again
            // in Dispose.
            LayersAddedEvent.Subscribe(OnLayersChanged, false);
            LayersRemovedEvent.Subscribe(OnLayersChanged, false);
        }

        private void OnLayersChanged(LayerEventsArgs obj)
        {
            BuildLayerList();
        }

        protected override void OnInitialize()
        {
            // Output paths are later built under this project item's Path.
            WizardContent.ProjectItem = MappingModule.InternalCoreModule.GetContextMenuProjectItem();
            BuildLayerList();
            // The page starts invalid until an input and an output name pass validation.
            IsValid = false;
        }

        internal void BuildLayerList()
        {
            _tocLayerItems = new List<cboBoxLayerItem>();
            // Flattening reaches layers nested in groups, so every qualifying layer in the map is
            // offered.
            var layers = MappingModule.ActiveMapViewInternal?.Map?.GetLayersAsFlattenedList();
            // With no active map view or map, the list stays empty and UniqueLayers keeps its
            // previous value.
            if (layers == null)
                return;

            foreach (var layer in layers)
            {
                if (IsLayerTypeValid(layer))
                    _tocLayerItems.Add(new cboBoxLayerItem() { Name = layer.Name, Path = layer.URI });
            }

            // Duplicate names are numbered in place, because the lookup groups the same item
            // objects held in _tocLayerItems. Two layers named Roads become Roads:1 and Roads:2,
            // while a unique name is left unchanged. Select is lazy, so Sum is what forces the
            // renaming to run.
            _tocLayerItems.ToLookup(it => it.Name, it => it).Select(g =>
            {
                int count = g.Count();
                if (count > 1)
                {
                    int i = 1;
                    foreach (var it in g)
                        it.Name = string.Format("{0}:{1}", g.Key, i++);
                }
                return count;
            }).Sum();

            // Publishes the names, now unique, in map order; assigning a new collection raises the
            // change notification through SetProperty.
            UniqueLayers = new BulkObservableCollection<string>() { _tocLayerItems.Select(x => x.Name).ToList() };
        }

        public BulkObservableCollection<string> UniqueLayers
        {
            get { return _uniqueLayers; }
            private set { SetProperty(ref _uniqueLayers, value, () => UniqueLayers); }
        }
        protected override void Dispose()
        {
            BrowseInputCmd.Disconnect();
            SelectedInputChangedCmd.Disconnect();
            OutputSLPKNameChangedCmd.Disconnect();
            OnDragOverCmd.Disconnect();
            OnDropCmd.Disconnect();

            LayersAddedEvent.Unsubscribe(OnLayersChanged);
            LayersRemovedEvent.Unsubscribe(OnLayersChanged);

            base.Dispose();
        }

        public string OutputSLPKName
        {
            get
            {
                return _outputSLPKName;
            }
            set
            {
                SetProperty(ref _outputSLPKName, value, () => OutputSLPKName);
            }
        }

        public string SelectedInput
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Strips quotes and surrounding spaces from pasted paths, so a quoted "a.lasd"
                // with a trailing space becomes a.lasd. WizardContent.InputItem gets the cleaned
                // value too.
                value = value.Replace("\"", string.Empty).Trim();
                WizardContent.InputItem = value;
                SetProperty(ref _selectedItem, value, () => SelectedInput);
            }
        }
        internal bool IsInputPathValid
        {
            get; set;
        }
        internal bool IsSLPKNameValid
        {
            get; set;
        }
        public Visibility IsInputErrorVisible
        {
            get
            {
                return _isInputErrorVisible;
            }
            set
            {
                SetProperty(ref _isInputErrorVisible, value, () => IsInputErrorVisible);
            }
        }
        public Visibility IsSLPKNameErrorVisible
        {
            get
            {
                return _isSLPKNameErrorVisible;
            }
            set
            {
                SetProperty(ref _isSLPKNameErrorVisible, value, () => IsSLPKNameErrorVisible);
            }
        }

        #region OnDragOverCommand

        public RelayCommand OnDragOverCmd { get; private set; }
        internal void OnDragOverCommand(object param)
        {
            // Anything other than a drag event with data is ignored and leaves the drag effect
            // unchanged.
            if (!(param is System.Windows.DragEventArgs args) || args.Data == null)
                return;

            // A catalog drag carries a list of ClipboardItem; exactly one item of an allowed type
            // is shown as a copy.
            var items = args.Data.GetData("ArcGIS.Desktop.Framework.DragDrop") as List<ClipboardItem>;
            if (items != null && items.Count() == 1 && (allowedItemTpeIDs.Contains(items[0].ItemInfoValue.typeID)))
            {
                args.Effects = DragDropEffects.Copy;
                return;
            }

            // The same format may instead carry a table-of-contents payload, which must hold one
            // layer view model whose layer passes IsLayerTypeValid.
            if (!(args.Data.GetData("ArcGIS.Desktop.Framework.DragDrop") is TOCDragPayload dragPayload))
                return;

            if (dragPayload.ViewModels == null || dragPayload.ViewModels.Count != 1)
                return;

            if (!(dragPayload.ViewModels[0] is TOCLayerViewModel tocLayer))
                return;

            if (IsLayerTypeValid(tocLayer.Layer))
                args.Effects = DragDropEffects.Move;
        }
        #endregion OnDragOverCommand

        #region OnDropCommand

        public RelayCommand OnDropCmd { get; private set; }

        internal async Task OnDropCommand(object param)
        {
            if (!(param is System.Windows.DragEventArgs args) || args.Data == null)
                return;

            var items = args.Data.GetData("ArcGIS.Desktop.Framework.DragDrop") as List<ClipboardItem>;
            if (items != null && items.Count() == 1 && allowedItemTpeIDs.Contains(items[0].ItemInfoValue.typeID))
            {
                // Catalog items are classified from their catalog path; the table-of-contents
                // branch below handles layers already in the map.
                await ValidateClipboardItem(items[0].ItemInfoValue);
                return;
            }

            if (!(args.Data.GetData("ArcGIS.Desktop.Framework.DragDrop") is TOCDragPayload dragPayload))
                return;

            // Unlike drag-over, this does not stop on a null payload list; ValidateDroppedTOCItem
            // repeats the single-layer checks.
            ValidateDroppedTOCItem(dragPayload);
        }
        #endregion OnDropCommand

        #region OutputSLPKNameChangedCommand

        public RelayCommand OutputSLPKNameChangedCmd { get; private set; }
        internal void OutputSLPKNameChangedCommand(object param)
        {
            // The name is checked first; an empty name sends output to the project item folder. A
            // valid name such as City sends it to the City folder under that path. An invalid,
            // non-empty name leaves OutputFolderPath as it was.
            IsSLPKNameValid = Utilities.IsFileNameValid(param?.ToString());
            if (string.IsNullOrEmpty(param?.ToString()))
                WizardContent.OutputFolderPath = WizardContent.ProjectItem.Path;
            else
            {
                if (IsSLPKNameValid)
                    WizardContent.OutputFolderPath = Path.Combine(WizardContent.ProjectItem.Path, param.ToString());
            }
            ValidatePage();
        }
        #endregion OutputSLPKNameChangedCommand

        #region SelectedItemChangedCommand

        public RelayCommand SelectedInputChangedCmd { get; private set; }

        /// <summary>
        /// Async void fits the RelayCommand delegate; ValidateSelectedInput catches its own
        /// exceptions.
        /// </summary>
        internal async void SelectedInputChangedCommand(object param)
        {
            await ValidateSelectedInput(param);
        }

        internal async Task ValidateSelectedInput(object param)
        {
            try
            {
                if (SelectedInput == null)
                    return;

                // Both the new text and the stored input are empty, so the input is marked
                // invalid.
                if (string.IsNullOrEmpty(param?.ToString()) && string.IsNullOrEmpty(SelectedInput))
                {
                    IsInputPathValid = false;
                    ValidatePage();
                    return;
                }

                // A table-of-contents drop shows the layer name and keeps its URI in LayerURL;
                // matching both accepts the input without reclassifying it.
                var inputLayer = MappingModule.ActiveMapViewInternal?.Map?.GetLayersAsFlattenedList().Where(x => x.Name == SelectedInput).FirstOrDefault();

                if (inputLayer != null && inputLayer.URI == WizardContent.LayerURL && SelectedInput == inputLayer.Name)
                {
                    IsInputPathValid = true;
                    ValidatePage();
                    return;
                }

                // Drop-down entries are matched by their possibly suffixed display name.
                var tocLayer = this._tocLayerItems.Where(x => x.Name == this.SelectedInput).FirstOrDefault();

                if (tocLayer != null)
                {
                    ValidateDropDownLayer(tocLayer);
                    return;
                }
                // Text that matches no layer is treated as a file or folder path.
                await ValidateInput(SelectedInput);
            }
            catch
            {
                // Any exception during validation is swallowed, leaving the flags as they were
                // last set.
                return;
            }

        }
        #endregion SelectedItemChangedCommand

        #region BrowseInputCommand

        public RelayCommand BrowseInputCmd { get; private set; }

        internal async Task BrowseInputCommand(object param)
        {
            // The filter key limits the browse dialog to inputs for this wizard, with a single
            // selection.
            var bd = new BrowseEnvironment("esri_browseDialogFilters_composite_createSceneLayerPackage")
            { Title = CreateSLPKWizardRes.Input, IsMultipleSelect = false, SaveLocation = true };

            bool? ok = BrowseDialog.ShowDialog(bd);
            if (!ok.GetValueOrDefault())
                return;

            var _item = bd.SelectedItems.FirstOrDefault();
            if (_item == null)
                return;

            // A cancelled dialog or empty selection returns early and keeps the current input.
            SelectedInput = _item.Path;
            await ValidateSelectedInput(SelectedInput);
        }
        #endregion BrowseInputCommand

        private void ValidateDropDownLayer(cboBoxLayerItem tocLayer)
        {
            // Looked up by URI rather than name, because duplicate names in the drop-down carry :n
            // suffixes that the map layers lack.
            var layer = MappingModule.ActiveMapViewInternal?.Map?.GetLayersAsFlattenedList().Where(x => x.URI == tocLayer.Path).FirstOrDefault();

            if (layer == null)
            {
                IsInputPathValid = false;
                ValidatePage();
                // A layer no longer in the map clears the package type after the page is marked
                // invalid.
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.Undefined;
                return;
            }

            IsInputPathValid = true;
            WizardContent.InputItem = layer.URI;

            // Classification follows IsLayerTypeValid: LAS dataset, point feature, multipatch
            // feature, then building; anything else is Undefined.
            if (layer is IInternalLasDatasetLayer)
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.PointCloud;
            else if (layer is FeatureLayer featureLayer && featureLayer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint)
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.Point;
            else if (layer is FeatureLayer featureLyr && featureLyr.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultiPatch)
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.Object3D;
            else if (layer is BuildingLayer)
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.Building;
            else
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.Undefined;

            ValidatePage();
        }

        private bool IsLayerTypeValid(Layer layer)
        {
            // Layers nested inside a building or building discipline layer are refused, so only
            // the whole building layer can be chosen.
            if (layer.Container is BuildingLayer || layer.Container is BuildingDisciplineLayer)
                return false;
            if (layer is FeatureLayer featureLayer && featureLayer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint ||
                layer is FeatureLayer featureLyr && featureLyr.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultiPatch ||
                layer is IInternalLasDatasetLayer ||
                layer is BuildingLayer)
                return true;

            return false;
        }

        private async Task ValidateClipboardItem(ItemInfoValue iiv)
        {
            // A LAS dataset is known to be a point cloud; the other types ask WizardContent to
            // derive the package type from the path, and its result sets IsInputPathValid.
            switch (iiv.typeID)
            {
                case ("file_lasd"):
                    WizardContent.SceneLayerPackageType = SceneLayerPackageType.PointCloud;
                    IsInputPathValid = true;
                    break;
                case ("file_lyrx"):
                    IsInputPathValid = await WizardContent.QuerySceneLayerPackageTypeFromPath(iiv.catalogPath);
                    break;
                case ("layer_general"):
                    IsInputPathValid = await WizardContent.QuerySceneLayerPackageTypeFromPath(iiv.catalogPath);
                    break;
                case ("folder_general"):
                    IsInputPathValid = await WizardContent.QuerySceneLayerPackageTypeFromPath(iiv.catalogPath);
                    break;
                default:
                    break;
            }

            // Setting SelectedInput also copies the path to WizardContent.InputItem.
            SelectedInput = iiv.catalogPath;

            ValidatePage();

            if (IsValid)
                WizardContent.NotifyInputValid();
        }

        private void ValidateDroppedTOCItem(TOCDragPayload payload)
        {
            if (payload.ViewModels == null || payload.ViewModels.Count != 1)
                return;

            if (!(payload.ViewModels[0] is TOCLayerViewModel tocLayerVM))
                return;

            // As in the drag-over check, only point or multipatch feature layers are accepted; a
            // feature layer that is not multipatch is treated as Point.
            if (!IsLayerTypeValid(tocLayerVM.Layer))
                return;

            // The package type follows the layer's class; a layer that passed IsLayerTypeValid
            // always matches one of these branches.
            if (tocLayerVM.Layer is FeatureLayer featLayer)
            {
                WizardContent.SceneLayerPackageType = featLayer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultiPatch ? SceneLayerPackageType.Object3D :
                    SceneLayerPackageType.Point;
            }
            else if (tocLayerVM.Layer is IInternalLasDatasetLayer)
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.PointCloud;
            else if (tocLayerVM.Layer is BuildingLayer)
                WizardContent.SceneLayerPackageType = SceneLayerPackageType.Building;

            // Storing the name together with LayerURL lets ValidateSelectedInput later recognise
            // this layer by name and URI.
            SelectedInput = tocLayerVM.Layer.Name;
            WizardContent.LayerURL = tocLayerVM.Layer.URI;

            IsInputPathValid = true;
            ValidatePage();
            WizardContent.NotifyInputValid();
        }

        private async Task ValidateInput(string inputItem)
        {
            // Text that is neither a valid file path nor a valid folder path is rejected without
            // querying its type.
            if (Utilities.IsValidFilePath(inputItem) || Utilities.IsValidFolderPath(inputItem))
            {
                IsInputPathValid = await WizardContent.QuerySceneLayerPackageTypeFromPath(inputItem);
            }
            else
            {
                IsInputPathValid = false;
            }

            ValidatePage();

            return;
        }
        private void ValidatePage()
        {
            bool isFormValid = true;

            // The page needs a non-empty input, a valid input path and a valid output name.
            if (string.IsNullOrEmpty(SelectedInput))
                isFormValid = false;

            if (!IsInputPathValid)
                isFormValid = false;
            else if (!IsSLPKNameValid)
                isFormValid = false;

            IsInputErrorVisible = !IsInputPathValid ? Visibility.Visible : Visibility.Hidden;
            // The name error stays hidden while no name is typed, so an untouched field does not
            // show an error.
            IsSLPKNameErrorVisible = string.IsNullOrEmpty(OutputSLPKName?.ToString()) ? Visibility.Hidden : !IsSLPKNameValid ? Visibility.Visible : Visibility.Hidden;

            // WizardContent is told before IsValid changes, so anything reacting to the flag sees
            // the updated input.
            if (isFormValid)
                WizardContent.NotifyInputValid();

            IsValid = isFormValid;
        }
    }
}
