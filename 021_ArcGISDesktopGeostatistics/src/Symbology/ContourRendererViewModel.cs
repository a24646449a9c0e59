/*
 * Backs a symbology pane for the geostatistical layer selected in the table of contents, letting
 * the user set contour type, classification method, class count, color ramp, nodata color, output
 * display type and per-class colors. When the selection changes, the layer's CIM is read into the
 * bound properties while _canUpdateRenderer is false, then the class break rows are rebuilt and
 * the layer's GALayerChanged event is subscribed. User edits go through the setters to the
 * PropertyChanged_* methods, which write one setting to the layer, commit it through CommitAsync,
 * and rebuild the rows. Changes made elsewhere return through OnGALayerChanged,
 * OnLegendClassChanged and OnMapMemberPropertyChanged. _canUpdateRenderer is the shared guard that
 * keeps programmatic property sets from being written back to the layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Globalization;

using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using System.Xml.Linq;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GAWizard;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using ColorRampItem = ArcGIS.Desktop.Internal.Mapping.Symbology.ColorRampItem;
using CIMClassificationMethod = ArcGIS.Core.CIM.ClassificationMethod;

namespace ArcGIS.Desktop.Geostatistics.Symbology
{
    /// <summary>
    /// Implements IDockPaneContentsProvider for the symbology dock pane; the symbol picker and
    /// color ramp members of that interface do no work here and return at once.
    /// </summary>
    internal class ContourRendererViewModel : ViewModelBase, IDockPaneContentsProvider
    {
        /// <summary>
        /// Pack URI of the XAML resource that holds the "ContourRendererTemplate" data template,
        /// which the constructor loads.
        /// </summary>
        private static readonly String _viewFilePath = "/ArcGIS.Desktop.Geostatistics;component/Symbology/ContourRendererViewModel.xaml";

        // GAOutput (GALayer) event handler
        private EventHandler<GALayerChangedEventArgs> eHandler_GALayerChanged;

        /// <summary>
        /// Set by Initialize and read by both commands' CanExecute, so the flip and symbol buttons
        /// stay disabled until the pane has been initialized.
        /// </summary>
        private Boolean _initialized;

        /// <summary>
        /// The edited layer is held weakly so the pane does not keep a removed layer alive; it
        /// starts empty, so every handler's TryGetTarget fails until a layer is selected.
        /// </summary>
        private WeakReference<GALayer> _gaLayer = new WeakReference<GALayer>(null);

        /// <summary>
        /// Renderer breaks read from the layer's CIM by UpdateClassBreaksAsync. Its Breaks array is
        /// parallel by index to ClassBreaks; edits are made to it in place and sent back by
        /// PropertyChanged_ClassBreaksAsync.
        /// </summary>
        private CIMClassBreaksRendererBase _classBreaksInfo;

        /// <summary>
        /// Pixel size used for every symbol swatch: 16 high by 20 wide.
        /// </summary>
        protected const Int32 cPreviewImageHeight = 16;
        protected const Int32 cPreviewImageWidth = 20;

        public ContourRendererViewModel(ArcGIS.Desktop.Mapping.Layer layer)
        {
            // Selecting a layer in the table of contents decides which layer this pane edits;
            // OnTOCLayerSelected loads its state.
            TOCSelectionChangedEvent.Subscribe(OnTOCLayerSelected, false);

            // The delegate is kept in a field so that CommitAsync, OnTOCLayerSelected and Dispose
            // add and remove the same instance through WeakEventManager.
            eHandler_GALayerChanged = OnGALayerChanged;

            // Subscribe to legend changed event
            LegendClassChangedEvents.Subscribe(OnLegendClassChanged);

            // Only renames are acted on; they refresh LayerName and with it the pane caption.
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);

            IsActiveContentProvider = false;

            // ContentPropertiesView hands this template to the dock pane.
            _contentsPropertiesView = GASymbologyUtil.FindDataTemplateFromResourceDictionary(_viewFilePath, UriKind.Relative, "ContourRendererTemplate");

            // Offers 2 through 32 inclusive (31 entries), the same range the NumberOfClassesCur
            // setter accepts.
            for (int i = 2; i < 33; i++)
                _numberOfClasses.Add(i);

            // Both commands can run only once Initialize has set _initialized.
            _symbolImageClickedCmd = new RelayCommand(param => SymbolImageClicked(param), () => CanClickSymbolImage(), true);

            _flipSymbolsCmd = new RelayCommand(param => FlipSymbolsClicked(param), () => CanClickFlipSymbols(), true);

            // Lets WPF bindings read _displayType from other threads; update_DisplayType changes
            // it while holding the same SyncRoot lock.
            BindingOperations.EnableCollectionSynchronization(_displayType, ((ICollection)_displayType).SyncRoot);
        }

        #region ContentRendererTemplate Binding
        /// <summary>
        /// Error flag and text shown by the view; the NumberOfClassesCur setter sets and clears
        /// them.
        /// </summary>
        private Boolean _gaSymbologyErrorState = false;
        public Boolean GASymbologyErrorState
        {
            get { return _gaSymbologyErrorState; }
            set
            {
                SetProperty(ref _gaSymbologyErrorState, value, () => GASymbologyErrorState);
            }
        }

        private String _gaSymbologyErrorInfo = String.Empty;
        public String GASymbologyErrorInfo
        {
            get { return _gaSymbologyErrorInfo; }
            set
            {
                SetProperty(ref _gaSymbologyErrorInfo, value, () => GASymbologyErrorInfo);
            }
        }

        private DataTemplate _contentsPropertiesView;

        /// <summary>
        /// Write guard shared by the whole class. While false, setters change only view state and
        /// do not push anything to the layer. Code that loads values from the layer saves the flag,
        /// clears it, assigns, and then restores the saved value.
        /// </summary>
        private Boolean _canUpdateRenderer = true;

        private ObservableCollection<DisplayType> _displayType = new ObservableCollection<DisplayType>();
        public ObservableCollection<DisplayType> DisplayType
        {
            get { return _displayType; }
            set
            {
                SetProperty(ref _displayType, value, () => DisplayType);
            }
        }

        /// <summary>
        /// Mask of the output types now listed in _displayType; update_DisplayType rebuilds the
        /// list only when the mask changes.
        /// </summary>
        GALayer.eOutputType _displayType_mask;

        /// <summary>
        /// Index into _displayType, or -1 when nothing is selected; PropertyChanged_DisplayType
        /// ignores -1.
        /// </summary>
        private Int32 _selectedDisplayType = -1;
        public Int32 SelectedDisplayType
        {
            get
            {
                return _selectedDisplayType;
            }
            set
            {
                // The layer is touched only when SetProperty reports a change and writes are
                // enabled.
                if (SetProperty(ref _selectedDisplayType, value, () => SelectedDisplayType) && _canUpdateRenderer)
                {
                    // PropertyChanged_DisplayType is async void and returns at its first await, so
                    // UpdateClassBreaks starts while that commit is still running.
                    PropertyChanged_DisplayType();

                    UpdateClassBreaks();
                }
            }
        }

        /// <summary>
        /// Two choices by index: 0 means contour output (setIsContours(true)) and 1 means the other
        /// output, which is the default selection.
        /// </summary>
        private List<TContourType> _contourType = new List<TContourType>() { new TContourType(0), new TContourType(1) };
        public List<TContourType> ContourType
        {
            get { return _contourType; }
            set
            {
                SetProperty(ref _contourType, value, () => ContourType);
            }
        }

        private Int32 _selectedContourType = 1; //Polyline
        public Int32 SelectedContourType
        {
            get
            {
                return _selectedContourType;
            }
            set
            {
                if (SetProperty(ref _selectedContourType, value, () => SelectedContourType))
                {
                    // Visibility is updated even while writes are disabled, so loading a layer
                    // also shows or hides the nodata color control; only index 1 shows it.
                    VisibleNodataColor = _selectedContourType == 1;

                    if (_canUpdateRenderer)
                        PropertyChanged_ContourType();
                }
            }
        }

        /// <summary>
        /// Display strings whose positions match the switch in
        /// PropertyChanged_ClassificationMethod: 0 NaturalBreaks, 1 EqualInterval, 2 Quantile, 3
        /// Manual. The field is static, so the setter replaces the list for every instance.
        /// </summary>
        private static IReadOnlyList<String> _classificationMethod = new List<String>()
        {
            LocalResources.Local.GeometricalIntervals,
            LocalResources.Local.EqualIntervals,
            LocalResources.Local.Quantile,
            LocalResources.Local.Manual,
        };
        public IReadOnlyList<string> ClassificationMethod
        {
            get { return _classificationMethod; }
            set
            {
                SetProperty(ref _classificationMethod, value, () => ClassificationMethod);
            }
        }

        private Int32 _selectedClassificationMethod;

        public Int32 SelectedClassificationMethod
        {
            get
            {
                return _selectedClassificationMethod;
            }
            set
            {
                // The change is written to the layer only when the value actually changed and
                // writes are enabled, but the enabled state of the class count control below is
                // refreshed on every assignment.
                if (SetProperty(ref _selectedClassificationMethod, value, () => SelectedClassificationMethod) && _canUpdateRenderer)
                    PropertyChanged_ClassificationMethod();

                //the number of classes can't be edited if SelectedClassificationMethod is Manual
                IsEnabledNumberOfClasses = SelectedClassificationMethod != 3;

            }
        }

        /// <summary>
        /// Filled by the constructor with the allowed class counts.
        /// </summary>
        private List<Int32> _numberOfClasses = new List<Int32>();
        public List<Int32> NumberOfClasses
        {
            get { return _numberOfClasses; }
            set
            {
                SetProperty(ref _numberOfClasses, value, () => NumberOfClasses);
            }
        }

        private Boolean _numberOfClassesWarning;
        public Boolean NumberOfClassesWarning
        {
            get { return _numberOfClassesWarning; }
            set
            {
                SetProperty(ref _numberOfClassesWarning, value, () => NumberOfClassesWarning);
            }
        }

        private Int32 _numberOfClassesCur;
        public Int32 NumberOfClassesCur
        {
            get
            {
                return _numberOfClassesCur;
            }
            set
            {
                // Values outside 2..32 are still stored and shown, but they are not sent to the
                // layer. For example, 40 gives ok false, so the layer keeps its old count,
                // NumberOfClassesWarning becomes true and the error text is shown.
                Boolean ok = value >= 2 && value <= 32;
                if (SetProperty(ref _numberOfClassesCur, value, () => NumberOfClassesCur))
                {
                    if (ok && _canUpdateRenderer) PropertyChanged_BreaksCount();
                }

                // The warning and error state are refreshed on every assignment, even when the
                // value is unchanged, so assigning a valid count clears an earlier error.
                NumberOfClassesWarning = !ok;
                if (!ok)
                {
                    GASymbologyErrorInfo = LocalResources.Local.NumberOfClassesError;
                    GASymbologyErrorState = true;
                }
                else
                {
                    GASymbologyErrorState = false;
                    GASymbologyErrorInfo = string.Empty;
                }
            }
        }
        /// <summary>
        /// Category names offered by the view's color ramp picker.
        /// </summary>
        private ObservableCollection<String> _rampCategories = new ObservableCollection<String>()
        {
            LocalResources.Local.ColorRampAnalytical,
            LocalResources.Local.ColorRampSequential,
            LocalResources.Local.ColorRampMultihue,
            LocalResources.Local.ColorRampQualitative,
        };
        public ObservableCollection<String> ColorRampCategories
        {
            get { return _rampCategories; }
            set
            {
                SetProperty(ref _rampCategories, value, () => ColorRampCategories);
            }
        }

        /// <summary>
        /// Set by the user's ramp choice, or from the layer's ramp while writes are disabled so the
        /// ramp is not written back.
        /// </summary>
        private ColorRampItem _currentColorRamp;
        public ColorRampItem CurrentColorRamp
        {
            get
            {
                return _currentColorRamp;
            }
            set
            {
                if (SetProperty(ref _currentColorRamp, value, () => CurrentColorRamp) && _canUpdateRenderer)
                    PropertyChanged_ColorRamp();
            }
        }

        /// <summary>
        /// Bound visibility of the nodata color control; the SelectedContourType setter keeps it
        /// true only for contour type 1.
        /// </summary>
        private Boolean _visibleNodataColor = true;
        public Boolean VisibleNodataColor
        {
            get { return _visibleNodataColor; }
            set
            {
                SetProperty(ref _visibleNodataColor, value, () => VisibleNodataColor);
            }
        }

        private Boolean _isEnabledNumberOfClasses = true;
        public Boolean IsEnabledNumberOfClasses
        {
            get
            {
                return _isEnabledNumberOfClasses;
            }
            set
            {
                SetProperty(ref _isEnabledNumberOfClasses, value, () => IsEnabledNumberOfClasses);
            }
        }

        /// <summary>
        /// Color of the nodata symbol; PropertyChanged_NodataColor writes it into _nodataSymbol.
        /// </summary>
        private CIMColor _selectedNodataColor;
        public CIMColor SelectedNodataColor
        {
            get
            {
                return _selectedNodataColor;
            }
            set
            {
                if (SetProperty(ref _selectedNodataColor, value, () => SelectedNodataColor) && _canUpdateRenderer)
                    PropertyChanged_NodataColor();
            }
        }

        #region LayerName (GALayer)

        /// <summary>
        /// Setting a non-empty name formats the pane caption with it; an empty name falls back to
        /// the plain symbology caption.
        /// </summary>
        private String _gaLayerName = "";
        public String LayerName
        {
            get { return _gaLayerName; }
            set
            {
                if (SetProperty(ref _gaLayerName, value))
                {
                    if (!String.IsNullOrEmpty(_gaLayerName))
                        CaptionOverride = String.Format(ArcGIS.Desktop.Geostatistics.LocalResources.Local.SymbologyHypen, _gaLayerName);
                    else
                        CaptionOverride = LocalResources.Local.Symbology;
                }
            }
        }

        #endregion LayerName (GALayer)

        #region ClassBreaks

        /// <summary>
        /// Rows bound to the view, one for each entry of _classBreaksInfo.Breaks and in the same
        /// order; each row's PropertyChanged is wired to OnClassBreaksChanged and is unwired before
        /// the next rebuild.
        /// </summary>
        private List<TClassBreak> _classBreaks = new List<TClassBreak>();
        public List<TClassBreak> ClassBreaks
        {
            get { return _classBreaks; }
            set
            {
                SetProperty(ref _classBreaks, value, () => ClassBreaks);
            }
        }

        private TClassBreak _selectedClassBreak;
        public TClassBreak SelectedClassBreak
        {
            get
            {
                return _selectedClassBreak;
            }
            set
            {
                SetProperty(ref _selectedClassBreak, value, () => SelectedClassBreak);
            }
        }

        /// <summary>
        /// Opens and closes the color picker popup; ShowColorPicker toggles it, and selecting
        /// another layer closes it.
        /// </summary>
        private Boolean _bShowColorPicker = false;
        public Boolean ShowColorPickerPopup
        {
            get
            {
                return _bShowColorPicker;
            }
            set
            {
                SetProperty(ref _bShowColorPicker, value, () => ShowColorPickerPopup);
            }
        }

        /// <summary>
        /// Applies a color already set on _classBreaksInfo.Breaks[iBreak]: writes and commits all
        /// breaks, then redraws that row's swatch. Writes are disabled throughout so the row's
        /// SymbolImage change does not reach OnClassBreaksChanged; the flag is then set back to
        /// true rather than to a saved value.
        /// </summary>
        private async void UpdateBreakeColor(Int32 iBreak)
        {
            _canUpdateRenderer = false;

            await PropertyChanged_ClassBreaksAsync();

            // Read after the commit so the preview shows the symbol as it was committed.
            var curSymbol = _classBreaksInfo.Breaks[iBreak].Symbol.Symbol;
            // The preview is drawn on the QueuedTask thread and returns a patch handle, which is
            // turned into a bitmap once execution resumes after the await.
            int patch_handle = await QueuedTask.Run(() =>
            {
                return SymbolUtil.GenerateSymbolPreview(
                    CartoXSerializer.SerializeObject(curSymbol),
                    cPreviewImageHeight, cPreviewImageWidth);
            });
            ClassBreaks[iBreak].SymbolImage = BitmapUtil.CreateBitmapFromPatchHandle(patch_handle, false, true, false, cPreviewImageHeight, cPreviewImageWidth);

            _canUpdateRenderer = true;
        }

        /// <summary>
        /// Bound to the color picker; a new value recolors the symbol of the break behind
        /// SelectedClassBreak.
        /// </summary>
        private CIMColor _selectedColor;
        public CIMColor SelectedColor
        {
            get
            {
                return _selectedColor;
            }
            set
            {
                if (SetProperty(ref _selectedColor, value, () => SelectedColor))
                {
                    // When no row is selected, or the row is not in the list, IndexOf returns -1
                    // and the Breaks indexing below throws, so the catch returns without touching
                    // the layer.
                    int iBreak = _classBreaks.IndexOf(_selectedClassBreak);

                    try
                    {
                        GASymbologyUtil.setSymbolColor(_classBreaksInfo.Breaks[iBreak].Symbol.Symbol, value);
                    }
                    catch
                    {
                        return;
                    }

                    if (_canUpdateRenderer)
                        UpdateBreakeColor(iBreak);
                }
            }
        }

        #region FlipSymbolsCmd

        private RelayCommand _flipSymbolsCmd;

        public ICommand FlipSymbolsCmd
        {
            get
            {
                return _flipSymbolsCmd;
            }
        }

        private Boolean CanClickFlipSymbols()
        {
            return _initialized;
        }

        /// <summary>
        /// Reverses the order of symbols across the breaks while bounds and labels stay in place;
        /// with breaks A, B, C the symbols become C, B, A. ToList copies the reversed symbols
        /// before any assignment, and Count() forces the lazy Zip to run; without it no symbol
        /// would be assigned.
        /// </summary>
        internal async void FlipSymbolsClicked(Object sender)
        {
            var tmp = _classBreaksInfo.Breaks.Select(it => it.Symbol).Reverse().ToList();
            _classBreaksInfo.Breaks.Zip(tmp, (a, b) => a.Symbol = b).Count();

            // The reordered breaks are committed first, then the rows and swatches are rebuilt
            // from the layer.
            await PropertyChanged_ClassBreaksAsync();

            UpdateClassBreaks();
        }

        #endregion FlipSymbolsCmd

        #region SymbolImageClickedCmd

        private RelayCommand _symbolImageClickedCmd;

        public ICommand SymbolImageClickedCmd
        {
            get
            {
                return _symbolImageClickedCmd;
            }
        }
        private Boolean CanClickSymbolImage()
        {
            return _initialized;
        }

        /// <summary>
        /// The command parameter is the clicked row. The row's color is copied into the
        /// _selectedColor field rather than through the property, so opening the picker neither
        /// raises a change nor writes to the layer. Any exception is swallowed, and no popup is
        /// shown.
        /// </summary>
        internal void SymbolImageClicked(Object sender)
        {
            TClassBreak sView = sender as TClassBreak;
            if (null == sView)
                return;

            try
            {
                // IsSelected changes are ignored by OnClassBreaksChanged, so this only highlights
                // the row; ShowColorPicker clears it again.
                sView.IsSelected = true;
                int iBreak = _classBreaks.IndexOf(sView);
                SelectedClassBreak = sView;

                _selectedColor = GASymbologyUtil.getSymbolColor(_classBreaksInfo.Breaks[iBreak].Symbol.Symbol);
                ShowColorPicker();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Setting false and then true forces a change notification even when the popup is already
        /// open, so it opens again for the newly clicked row.
        /// </summary>
        internal void ShowColorPicker()
        {
            ShowColorPickerPopup = false;
            ShowColorPickerPopup = true;
            SelectedClassBreak.IsSelected = false;
        }

        #endregion SymbolImageClickedCmd

        #endregion ClassBreaks

        #endregion ContentRendererTemplate Binding

        #region PropertyChanged

        #region CommitAsync
        /// <summary>
        /// True while CommitAsync runs; OnGALayerChanged ignores events while it is set, and Busy
        /// exposes it to the view.
        /// </summary>
        private volatile Boolean _suspendGALayerChanged = false;
        /// <summary>
        /// Commits pending layer edits without reacting to the layer's own change events. The flag
        /// is raised and the handler removed before the commit; after the commit the flag is
        /// cleared and the handler added back, so one subscription remains, and the "Busy"
        /// notifications bracket the commit.
        /// </summary>
        private async Task CommitAsync(GALayer gaLayer)
        {
            _suspendGALayerChanged = true;

            NotifyPropertyChanged("Busy");

            WeakEventManager<GALayer, GALayerChangedEventArgs>.RemoveHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);

            await gaLayer.CommitAsync();

            _suspendGALayerChanged = false;

            NotifyPropertyChanged("Busy");

            WeakEventManager<GALayer, GALayerChangedEventArgs>.AddHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);
        }
        #endregion CommitAsync

        /// <summary>
        /// Index 0 turns contour output on, and any other index turns it off; the rows are rebuilt
        /// after the commit.
        /// </summary>
        private async void PropertyChanged_ContourType() //ContourType
        {
            GALayer gaLayer;
            if (_gaLayer.TryGetTarget(out gaLayer))
            {
                gaLayer.setIsContours(_selectedContourType == 0);

                await CommitAsync(gaLayer);

                UpdateClassBreaks();
            }
        }

        /// <summary>
        /// Maps the dropdown index to a CIM method; an out-of-range index falls back to
        /// NaturalBreaks.
        /// </summary>
        private async void PropertyChanged_ClassificationMethod()
        {
            GALayer gaLayer;
            if (_gaLayer.TryGetTarget(out gaLayer))
            {
                ClassificationMethod method;
                switch (_selectedClassificationMethod)
                {
                    case 0: method = CIMClassificationMethod.NaturalBreaks; break;

                    case 1: method = CIMClassificationMethod.EqualInterval; break;

                    case 2: method = CIMClassificationMethod.Quantile; break;

                    case 3: method = CIMClassificationMethod.Manual; break;

                    default: method = CIMClassificationMethod.NaturalBreaks; break;
                }
                gaLayer.setClassificationMethod(method);

                await CommitAsync(gaLayer);

                UpdateClassBreaks();
            }
        }

        /// <summary>
        /// Uses the value already checked to be 2..32 by the NumberOfClassesCur setter.
        /// </summary>
        private async void PropertyChanged_BreaksCount()
        {
            GALayer gaLayer;
            if (_gaLayer.TryGetTarget(out gaLayer))
            {
                gaLayer.setBreaksCount(NumberOfClassesCur);

                await CommitAsync(gaLayer);

                UpdateClassBreaks();
            }
        }

        /// <summary>
        /// A null ramp is ignored; otherwise the ramp is set, committed, and the rows are redrawn
        /// with the new colors.
        /// </summary>
        private async void PropertyChanged_ColorRamp()
        {
            if (_currentColorRamp != null)
            {
                GALayer gaLayer;
                if (_gaLayer.TryGetTarget(out gaLayer))
                {
                    await gaLayer.setColorRampAsync(_currentColorRamp.ColorRamp);

                    await CommitAsync(gaLayer);

                    UpdateClassBreaks();
                }
            }
        }

        /// <summary>
        /// Recolors the nodata symbol in place. For a polygon symbol it recolors the first layer
        /// when that layer is a solid fill, and otherwise replaces all layers with one enabled
        /// solid fill of the color; a line symbol is handled the same way with a solid stroke. Any
        /// other symbol type is left alone and nothing is committed. The class break rows are not
        /// rebuilt.
        /// </summary>
        private async void PropertyChanged_NodataColor()
        {
            if (_nodataSymbol is CIMPolygonSymbol)
            {
                if (((CIMPolygonSymbol)_nodataSymbol).SymbolLayers != null && ((CIMPolygonSymbol)_nodataSymbol).SymbolLayers.Length > 0 && ((CIMPolygonSymbol)_nodataSymbol).SymbolLayers[0] as CIMSolidFill != null)
                {
                    ((CIMSolidFill)((CIMPolygonSymbol)_nodataSymbol).SymbolLayers[0]).Color = _selectedNodataColor;
                }
                else
                {
                    ((CIMPolygonSymbol)_nodataSymbol).SymbolLayers = new CIMSymbolLayer[] { new CIMSolidFill() { Enable = true, Color = _selectedNodataColor } };
                }
            }
            else
            if (_nodataSymbol is CIMLineSymbol)
            {
                if (((CIMLineSymbol)_nodataSymbol).SymbolLayers != null && ((CIMLineSymbol)_nodataSymbol).SymbolLayers.Length > 0 && ((CIMLineSymbol)_nodataSymbol).SymbolLayers[0] as CIMSolidStroke != null)
                {
                    ((CIMSolidStroke)((CIMLineSymbol)_nodataSymbol).SymbolLayers[0]).Color = _selectedNodataColor;
                }
                else
                {
                    ((CIMLineSymbol)_nodataSymbol).SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke() { Enable = true, Color = _selectedNodataColor } };
                }
            }
            else
                return;

            GALayer gaLayer;
            if (_gaLayer.TryGetTarget(out gaLayer))
            {
                await gaLayer.setNoDataSymbolAsync(_nodataSymbol);

                await CommitAsync(gaLayer);
            }
        }

        /// <summary>
        /// The layer's nodata symbol, stored by UpdateNodataSymbol and changed in place by
        /// PropertyChanged_NodataColor before it is sent back.
        /// </summary>
        private CIMSymbol _nodataSymbol;

        /// <summary>
        /// Writes the chosen output type and commits it, then reads the layer's ramp back and shows
        /// it with writes disabled, so showing it does not write the ramp to the layer again.
        /// </summary>
        private async void PropertyChanged_DisplayType()
        {
            GALayer gaLayer;
            _gaLayer.TryGetTarget(out gaLayer);
            // Quits when there is no layer or no display type is selected (-1).
            if (gaLayer == null || _selectedDisplayType < 0) return;

            // _selectedDisplayType indexes the current _displayType list, which update_DisplayType
            // keeps in step with the selection.
            gaLayer.setOutputType(_displayType[_selectedDisplayType].name);

            await CommitAsync(gaLayer);

            var curRamp = await gaLayer.getColorRampAsync();
            if (curRamp != null)
            {
                Boolean savedCanUpdate = _canUpdateRenderer;
                _canUpdateRenderer = false;
                try
                {
                    CurrentColorRamp = new ArcGIS.Desktop.Internal.Mapping.Symbology.ColorRampItem(curRamp);
                }
                catch
                {
                }
                _canUpdateRenderer = savedCanUpdate;
            }
        }

        /// <summary>
        /// Sends the whole _classBreaksInfo to the layer and commits it; it returns a Task so
        /// callers can wait for the commit before reading the layer back.
        /// </summary>
        private async Task PropertyChanged_ClassBreaksAsync()
        {
            GALayer gaLayer;

            if (!_gaLayer.TryGetTarget(out gaLayer))
                return;

            await gaLayer.setClassBreaksInfoAsync(_classBreaksInfo);

            await CommitAsync(gaLayer);
        }

        private async void PropertyChanged_ClassBreaks()
        {
            await PropertyChanged_ClassBreaksAsync();
        }

        /// <summary>
        /// Runs when the user edits a row. Walking the breaks in order, it copies each row's label
        /// until it finds the first break whose upper bound differs, copies that bound, and stops.
        /// If a bound changed, it relabels the affected breaks and sets the dropdown to Manual.
        /// Either way the layer is set to Manual, the breaks are committed, and the rows are
        /// rebuilt.
        /// </summary>
        private async void OnClassBreaksChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Rebuilds and swatch updates run with writes disabled, so their row changes stop
            // here.
            if (!_canUpdateRenderer) return;
            if (e.PropertyName == "IsSelected") return;

            GALayer gaLayer;

            if (!_gaLayer.TryGetTarget(out gaLayer))
                return;

            // The current CIM is read only to learn whether the layer outputs contours.
            CIMGALayer cim = await GAUtil.getCIMAsync(gaLayer);

            Boolean isContours = gaLayer.getIsContours(cim);

            int idx = -1;
            // For contours the loop stops one break early (5 breaks give i = 0..3), so the last
            // break's bound and label are never copied from the rows. Labels after the changed
            // break are not copied either.
            for (int i = 0; i < _classBreaksInfo.Breaks.Length - (isContours ? 1 : 0); i++)
            {
                if (_classBreaksInfo.Breaks[i].UpperBound != ClassBreaks[i].UpperBound)
                    {
                    _classBreaksInfo.Breaks[i].UpperBound = ClassBreaks[i].UpperBound;
                    idx = i;
                    break;
                }
                _classBreaksInfo.Breaks[i].Label = ClassBreaks[i].Label;
            }
            // Group separators and one to six decimals: 25 gives "25.0" and 1234.5 gives
            // "1,234.5".
            String format = @"0,0.0#####";
            if (idx >= 0)
            {
                if (!isContours)
                {
                    // Example with the minimum break at 0 and upper bounds 10, 20, 30, where row 1
                    // is changed to 25: idx = 1 and prev = 10, so break 1 is labeled "10.0-25.0";
                    // idx becomes 2 and break 2 is labeled "25.0-30.0".
                    var prev = idx == 0 ? _classBreaksInfo.MinimumBreak : ClassBreaks[idx - 1].UpperBound;
                    // CultureInfo("") is the invariant culture, so these range labels always use
                    // "," and "."; the contour label below uses the current culture.
                    NumberFormatInfo nfi = new CultureInfo("", false).NumberFormat;
                    _classBreaksInfo.Breaks[idx].Label = prev.ToString(format, nfi) + "-" + ClassBreaks[idx].UpperBound.ToString(format, nfi);
                    if (idx < _classBreaksInfo.Breaks.Length - 1)
                    {
                        ++idx;
                        _classBreaksInfo.Breaks[idx].Label = ClassBreaks[idx - 1].UpperBound.ToString(format, nfi) + "-" + ClassBreaks[idx].UpperBound.ToString(format, nfi);
                    }
                }
                else
                {
                    _classBreaksInfo.Breaks[idx].Label = ClassBreaks[idx].UpperBound.ToString(format);
                }

                // Shows Manual in the dropdown without running
                // PropertyChanged_ClassificationMethod; the layer's method is set directly below.
                Boolean savedCanUpdate = _canUpdateRenderer;
                _canUpdateRenderer = false;
                SelectedClassificationMethod = 3;
                _canUpdateRenderer = savedCanUpdate;
            }

            // Set on the layer object only; it is committed with the breaks in
            // PropertyChanged_ClassBreaksAsync.
            gaLayer.setClassificationMethod(CIMClassificationMethod.Manual);

            await PropertyChanged_ClassBreaksAsync();

            // Rebuilding replaces the rows, so the edited row is re-read from the committed layer
            // state.
            await UpdateClassBreaksAsync();
        }

        #endregion PropertyChanged

        #region UpdateClassBreaks

        /// <summary>
        /// Fire-and-forget wrapper for setters and other callers that cannot await.
        /// </summary>
        private async void  UpdateClassBreaks(CIMGALayer cim = null)
        {
            await UpdateClassBreaksAsync(cim);
        }


        /// <summary>
        /// Rebuilds the rows from the layer: uses the given CIM or fetches it, loads the legend
        /// when needed, detaches the old rows, reads the breaks, draws all swatches on the
        /// QueuedTask thread, and creates one row per break.
        /// </summary>
        private async Task UpdateClassBreaksAsync(CIMGALayer cim = null)
        {
            GALayer gaLayer;
            if (!_gaLayer.TryGetTarget(out gaLayer))
                return;

            if (cim == null)
                cim = await GAUtil.getCIMAsync(gaLayer);

            // The legend must be loaded because missing break labels fall back to legend class
            // labels below.
            if (gaLayer.LegendStatus == LegendStatus.NotLoaded)
                await QueuedTask.Run(() => gaLayer.LoadLegend());

            //Remove OnClassBreaksChanged
            _classBreaks?.ForEach(it => it.PropertyChanged -= OnClassBreaksChanged);

            // The old rows were detached just above, so later changes to them cannot reach
            // OnClassBreaksChanged after they are replaced.
            _classBreaksInfo = gaLayer.getClassBreaksInfo(cim);
            // The active view's color settings are passed into each preview so the swatches are
            // drawn with them.
            var colorSettingArgs = Utilities.CreateColorSettingsArgsFromActiveView(forMapExport: false);
            // One patch handle per break, in the same order, so hpatches[idx] pairs with
            // Breaks[idx].
            var hpatches = await QueuedTask.Run(() => _classBreaksInfo.Breaks.Select(
                cb => SymbolUtil.GenerateSymbolPreview(CartoXSerializer.SerializeObject(cb.Symbol.Symbol), cPreviewImageHeight, cPreviewImageWidth, colorSettingArgs)).ToList());

            ClassBreaks = _classBreaksInfo.Breaks.Select((cb, idx) =>
            {
                TClassBreak classBreak = null;
                try
                {
                    // Label order: the break's own label, then the legend class at the same index
                    // in the first legend group, then the upper bound formatted in the current
                    // culture.
                    String label = cb.Label;
                    if (cb.Label == null)
                        if (idx < gaLayer.LegendGroups[0].LegendClasses.Count())
                            label = gaLayer.LegendGroups[0].LegendClasses[idx].Label;
                        else
                            label = cb.UpperBound.ToString(@"0,0.0#####");
                    // If there are no legend groups, or the bitmap fails, the catch builds the row
                    // without an image.
                    var bitmap = BitmapUtil.CreateBitmapFromPatchHandle(hpatches[idx], false, true, false, cPreviewImageHeight, cPreviewImageWidth);
                    classBreak = new TClassBreak(label, cb.UpperBound, bitmap);
                    classBreak.PropertyChanged += OnClassBreaksChanged;
                }
                catch
                {
                    // A row without a preview keeps ClassBreaks aligned with Breaks by index.
                    classBreak = new TClassBreak(cb.Label ?? cb.UpperBound.ToString(@"0,0.0#####"), cb.UpperBound, null);
                    classBreak.PropertyChanged += OnClassBreaksChanged;
                }
                return classBreak;
            }
            ).Where(it => it != null).ToList();
        }

        #endregion UpdateClassBreaks

        #region Legend events
        /// <summary>
        /// Reacts only to legend changes of the layer being edited: rebuilds the rows and refreshes
        /// the nodata color from the current CIM.
        /// </summary>
        private async void OnLegendClassChanged(LegendClassChangedEventArgs args)
        {
            if (args?.ParentLayer == null)
                return;

            GALayer gaLayer;
            if (!_gaLayer.TryGetTarget(out gaLayer))
                return;

            if (args.ParentLayer != gaLayer)
                return;

            //update nodata symbol button to display correct color
            CIMGALayer cim = await GAUtil.getCIMAsync(gaLayer);
            await UpdateClassBreaksAsync(cim);
            var naSymbol = gaLayer.getNoDataSymbol(cim);
            // refresh nodata swatch button

            UpdateNodataSymbol(naSymbol);
        }

        #endregion Legend events

        #region GALayerChanged

        /// <summary>
        /// Follows renames of the most recently selected layer in the table of contents.
        /// SingleOrDefault throws if more than one changed member has that URI.
        /// </summary>
        private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
        {
            if (args == null) return;

            if (!args.EventHints.Contains(MapMemberEventHint.Name)) return;

            // We are only interested in renames of the selected layer
            Layer selectedLayer = GAModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
            if (selectedLayer == null) return;

            var mapMember = args.MapMembers.SingleOrDefault(val => val.URI == selectedLayer.URI);
            if (mapMember == null) return;

            LayerName = mapMember.Name;
        }

        /// <summary>
        /// Reloads the pane after the layer changes elsewhere. Events raised during this pane's own
        /// commits, changes that touch only the iso quality property, and events from other layers
        /// are ignored. Writes stay disabled while display types, ramp and rows are refreshed on
        /// the UI dispatcher, so the refresh is not written back.
        /// </summary>
        protected async void OnGALayerChanged(object src, GALayerChangedEventArgs args)
        {
            #region CleanUp
            //First look at the _suspendGALayerChanged flag. If this flag is on, we are committing internal changes
            //to the CIM. We will ignore any notification of GALayerChanged during that interval.
            //Note: This method is called on the main gui thread.
            if (_suspendGALayerChanged)
                return;

            //special case: we don't care about iso property changes.
            if (args.NewProps.Count == 1 && args.NewProps.ContainsKey(GALayer._key_IsoQuality))
                return;

            GALayer gaLayer;
            // The sender must be the very layer this pane now tracks.
            if (!(src is GALayer le) || !_gaLayer.TryGetTarget(out gaLayer) || le != gaLayer)
                return;
            #endregion

            //Go out to the Model and get the current state rather than using the current args.
            CIMGALayer cim = await GAUtil.getCIMAsync(gaLayer);

            //Tell the class to cease updating GUI in response to its own changes to the GA interface
            if (!_canUpdateRenderer) return;

            //Main GUI thread
            _canUpdateRenderer = false;
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                #region Needs state update
                // The SelectedDisplayType setter does not write here because writes were disabled
                // just above.
                update_DisplayType(cim);

                var colram = gaLayer.getColorRamp(cim);
                if (colram != null)
                {
                    try
                    {
                        CurrentColorRamp = new ColorRampItem(colram);
                    }
                    catch
                    {
                    }
                }

                await UpdateClassBreaksAsync();
                #endregion
            });
            _canUpdateRenderer = true;
        }

        /// <summary>
        /// Runs on each selection change and, with a null argument, from Initialize. It closes the
        /// popup and, only when the selected layer differs from the tracked one, moves the
        /// subscription to the new layer and loads all its settings with writes disabled. When the
        /// new selection is null, the reference is cleared and the shown values stay as they were.
        /// </summary>
        protected async void OnTOCLayerSelected(MapViewEventArgs a)
        {
            ShowColorPickerPopup = false;

            _gaLayer.TryGetTarget(out var oldlayer);
            var gaLayer = GASymbologyUtil.getSelectedLayer();

            if (oldlayer != gaLayer)
            {
                if (oldlayer != null)
                    WeakEventManager<GALayer, GALayerChangedEventArgs>.RemoveHandler(oldlayer, "GALayerChanged", eHandler_GALayerChanged);

                _gaLayer = new WeakReference<GALayer>(gaLayer);

                if (gaLayer != null)
                {
                    CIMGALayer cim = await GAUtil.getCIMAsync(gaLayer);
                    var savedCanUpdate = _canUpdateRenderer;
                    _canUpdateRenderer = false;

                    // Update Layer Name
                    LayerName = gaLayer.Name;

                    Boolean isContours = gaLayer.getIsContours(cim);
                    SelectedContourType = isContours ? 0 : 1;

                    ClassificationMethod method = gaLayer.getClassificationMethod(cim);
                    // Unknown methods show as Manual (3), whereas
                    // PropertyChanged_ClassificationMethod sends an unknown index as
                    // NaturalBreaks.
                    SelectedClassificationMethod =  method switch
                    {
                        CIMClassificationMethod.EqualInterval => 1,
                        CIMClassificationMethod.NaturalBreaks => 0,
                        CIMClassificationMethod.Quantile => 2,
                        CIMClassificationMethod.Manual => 3,
                        _ => 3
                    };

                    var breaksCount = gaLayer.getBreaksCount(cim);
                    // A count outside 2..32 is shown together with the warning and is not written
                    // back.
                    NumberOfClassesCur = breaksCount;

                    //
                    // Color ramp
                    //
                    var crampItemClone = gaLayer.getColorRamp(cim);
                    // Without a ramp in the CIM, the previous CurrentColorRamp stays shown.
                    if (crampItemClone != null)
                        CurrentColorRamp = new ColorRampItem(crampItemClone);

                    //
                    // Nodata color
                    //

                    var naSymbol = gaLayer.getNoDataSymbol(cim);
                    UpdateNodataSymbol(naSymbol);

                    //
                    // Display Types
                    //
                    update_DisplayType(cim);

                    // The flag is restored before the rows are rebuilt, so user edits to the new
                    // rows are written to the layer.
                    _canUpdateRenderer = savedCanUpdate;

                    //update break classes
                    await UpdateClassBreaksAsync(cim);

                    // Subscribing after loading means changes raised during loading are not
                    // handled.
                    WeakEventManager<GALayer, GALayerChangedEventArgs>.AddHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);
                }
            }
        }

        #endregion GALayerChanged

        #region DisplayType (GALayer )

        /// <summary>
        /// Reads the supported and current output types from the "model" element of the method's
        /// XML. AdjustOutputTypes yields a mask, and the list is rebuilt only when that mask
        /// changes. A display type is kept when all of its bits are in the mask: with mask 0110, a
        /// type 0010 is kept and a type 1001 is dropped. Then the current output type is selected.
        /// </summary>
        void update_DisplayType(CIMGALayer cim)
        {
            XElement model = XDocument.Parse(cim.Method.Model).Element("model");

            var supportedOutputTypes = GAUtil.getSupportedOutputTypes(model);
            var outputType = GAUtil.getOutputType(model);

            var valid = GAUtil.AdjustOutputTypes(supportedOutputTypes, outputType);
            lock (((ICollection)_displayType).SyncRoot)
            {
                if (_displayType_mask != valid)
                {
                    _displayType.Clear();
                    _displayType_mask = valid;
                    foreach (DisplayType it in GASymbologyUtil.DisplayTypes.Value)
                        if ((valid & it.type) == it.type)
                            _displayType.Add(it);
                }
            }
            // The setter writes to the layer only when writes are enabled; both callers disable
            // them first.
            SelectedDisplayType = _displayType.IndexOf(_displayType.FirstOrDefault(it => it.type == outputType));
        }

        #endregion DisplayType (GALayer )

        /// <summary>
        /// Keeps the symbol reference for later in-place recoloring and shows its color with writes
        /// disabled; when no color is found, the shown color stays as it was.
        /// </summary>
        private void UpdateNodataSymbol(in CIMSymbol naSymbol)
        {
            _nodataSymbol = naSymbol;
            var nodataColor = GASymbologyUtil.getSymbolColor(_nodataSymbol);

            if (nodataColor != null)
            {
                Boolean savedCanUpdate = _canUpdateRenderer;
                _canUpdateRenderer = false;
                SelectedNodataColor = nodataColor;
                _canUpdateRenderer = savedCanUpdate;
            }
        }

        #region IDockPaneContentsProvider
        public void OnDockPaneHidden()
        {
        }

        public Task ShowSymbolPickerParentContent() { return Task.FromResult(0); }

        public bool CanShowSymbolPicker { get { return false; } }

        public Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Default)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Uses the edited layer's map when it has one, then the active map view's map, and
        /// otherwise null.
        /// </summary>
        public OperationManager OperationManager
        {
            get
            {
                if (_gaLayer.TryGetTarget(out GALayer gaLayer))
                {
                    if (gaLayer.Map?.OperationManager != null)
                        return gaLayer.Map.OperationManager;
                }

                if (GAModule.MappingInternal.ActiveMapView?.Map != null)
                    return GAModule.MappingInternal.ActiveMapView.Map.OperationManager;

                return null;
            }
        }


        private string _captionOverride = String.Empty;
        public String CaptionOverride
        {
            get { return _captionOverride; }
            set
            {
                SetProperty(ref _captionOverride, value, () => CaptionOverride);
            }
        }

        public DataTemplate ContentPropertiesView { get { return _contentsPropertiesView; } }

        /// <summary>
        /// OnTOCLayerSelected is async void, so loading may still be running when this returns;
        /// _initialized is set at once and enables both commands.
        /// </summary>
        public Task Initialize()
        {
            OnTOCLayerSelected(null);
            _initialized = true;
            return Task.FromResult(0);
        }

        public bool Initialized { get { return _initialized; } }

        public Task Refresh()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Stops tracking the layer and removes its handler, unsubscribes the three module events,
        /// and disconnects both commands.
        /// </summary>
        public void Dispose()
        {
            if (_gaLayer.TryGetTarget(out GALayer gaLayer))
            {
                _gaLayer = new WeakReference<GALayer>(null);
                //Unsubscribe
                WeakEventManager<GALayer, GALayerChangedEventArgs>.RemoveHandler(gaLayer, "GALayerChanged", eHandler_GALayerChanged);
            }

            TOCSelectionChangedEvent.Unsubscribe(OnTOCLayerSelected);
            LegendClassChangedEvents.Unsubscribe(OnLegendClassChanged);
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);

            _symbolImageClickedCmd.Disconnect();
            _flipSymbolsCmd.Disconnect();
        }

        /// <summary>
        /// Mirrors the commit flag; CommitAsync raises "Busy" before and after each commit so the
        /// view can show progress.
        /// </summary>
        public Boolean Busy { get { return _suspendGALayerChanged; } }

        public bool IsActiveContentProvider { get; set; }

        public Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass)
        {
            return null;
        }

        public Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp)
        {
            return Task.FromResult(0);
        }

        #endregion IDockPaneContentsProvider
    }
}
