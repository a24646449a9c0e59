/*
 * Drives the traffic symbology pane of a network dataset layer by keeping one grid row
 * (ClassBreakContainer) per class break of the layer's traffic renderer. InitializeAsync builds
 * the rows from the renderer's breaks and the layer's legend classes, and Refresh later copies
 * labels, patch images and upper bounds back into those same rows. Grid commands keep
 * SelectedClassBreaksCollection in step with the grid, and committed cell edits write a label or
 * an upper bound into the CIM break before the layer is updated. The symbol picker methods
 * serialize the chosen breaks' symbols and record the target rows in _updatedClassBreaks, which
 * ApplySymbols reads to match the returned symbols to rows by position. Every method finds the
 * renderer through the helper's QueryCIMNetworkDatasetRenderer<T> instead of assuming a fixed
 * index in the layer's renderer array.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;

using NOperation = ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule;
using BindingProxy = ArcGIS.Desktop.Internal.Layouts.DockPanes.BindingProxy;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>
  /// Traffic Renderer ViewModel
  /// </summary>
  internal sealed class NetworkDatasetLayerTrafficSymbolizerViewModel<T> : SymbolizerViewModelBase, ISymbolApply where T : CIMNetworkDatasetRenderer
  {
    #region Fields
    // column index for DataGridBehavior
    private enum ColumnIndex
    {
      /// <summary>
      /// The values follow the grid's column order. DataGridRowEditing compares the edited column
      /// with them, and EditCellLabel and EditCellUpperValue use them as indexes into the grid's
      /// SelectedCells. Edits in column 0 (Symbol) go through the symbol picker rather than through
      /// row editing.
      /// </summary>
      Symbol = 0,
      Label = 1,
      Value = 2,
    };

    // renderer view
    private BulkObservableCollection<ClassBreakContainer> _classBreaks = new BulkObservableCollection<ClassBreakContainer>();
    /// <summary>
    /// The single current row. ShowSymbolPicker, SymbolImageClicked and ApplySymbols set it to the
    /// first row of the selection they build.
    /// </summary>
    private ClassBreakContainer _selectedClassBreak;
    /// <summary>
    /// Mirrors the grid selection. The symbol picker reads it to decide which breaks to send, and
    /// CanEditCellLabel and CanEditCellUpperValue need exactly one entry in it.
    /// </summary>
    private ObservableCollection<ClassBreakContainer> _selectedClassBreaksCollection = new ObservableCollection<ClassBreakContainer>();
    /// <summary>
    /// Set once in the constructor from the layer's LiveTraffic capability flag. When false, the
    /// filter setter ignores every write.
    /// </summary>
    private bool _canSymbolizeLiveTraffic;
    /// <summary>
    /// InitializeAsync and Refresh write this field directly and raise the notification themselves,
    /// so loading the renderer's value never goes through the setter's renderer replacement.
    /// </summary>
    private bool _isUsingFilterToOnlySymbolizeLiveTraffic;
    // data grid item change
    private List<ClassBreakContainer> _updatedClassBreaks = new List<ClassBreakContainer>();
    // renderer view data grid commands
    private RelayCommand _dataGridSelectedItemsCmd;
    /// <summary>
    /// Each command's CanExecute delegate points at the matching Can... method, so enablement
    /// follows ViewModelInitialized and the current selection.
    /// </summary>
    private RelayCommand _dataGridRowEditingCmd;
    private RelayCommand _editCellLabelCmd;
    private RelayCommand _editCellUpperValueCmd;
    private RelayCommand _editCellSymbolCmd;
    private RelayCommand _symbolImageClickedCmd;
    // show symbol picker command
    private RelayCommand _showSymbolPickerForAllCmd;
    // helpers
    private NetworkDatasetLayerSymbolizerViewModelBaseHelper _symbolizerVMBaseHelper;
    #region Collection Synchronization
    /// <summary>
    /// Both lock objects are registered with BindingOperations.EnableCollectionSynchronization, so
    /// WPF binding takes the same lock when it reads the collections. Row reads and writes by index
    /// in this class take _classBreaksCollectionLock.
    /// </summary>
    private object _classBreaksCollectionLock = new object();
    private object _selectedClassBreaksCollectionLock = new object();
    #endregion
    #endregion // Fields

    /// <summary>
    /// Symbolizer viewmodel constructor.
    /// </summary>
    /// <param name="rendererTarget">The renderer target.</param>
    /// <param name="selectedNetworkDatasetLayer">The associated NetworkDatasetLayer.</param>
    public NetworkDatasetLayerTrafficSymbolizerViewModel(NDSRendererTarget rendererTarget, NetworkDatasetLayer selectedNetworkDatasetLayer)
      : base(selectedNetworkDatasetLayer, RendererTarget.Default)
    {
      // input
      var internalSelectedNDLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;

      // traffic renderer is available or not
      _canSymbolizeLiveTraffic = internalSelectedNDLayer.Capabilities.HasFlag(NDLayerCapabilityFlag.LiveTraffic);

      // INotifyCollectionChanged collections with thread protection
      BindingOperations.EnableCollectionSynchronization(ClassBreaksCollection, _classBreaksCollectionLock);
      // After this call, binding to SelectedClassBreaksCollection takes its own lock.
      // ClassBreaksCollection was registered with its lock on the line above.
      BindingOperations.EnableCollectionSynchronization(SelectedClassBreaksCollection, _selectedClassBreaksCollectionLock);

      // commands
      _dataGridSelectedItemsCmd = new RelayCommand(sender => this.DataGridSelectedItemsChanged(sender), () => { return true; }, true, true);
      // The async methods are awaited inside the lambdas, so each command's execution finishes
      // only after the whole method has run.
      _dataGridRowEditingCmd = new RelayCommand(async (args) => await this.DataGridRowEditing(args), () => { return this.CanEditDataGridRow(); }, true, true);
      _editCellLabelCmd = new RelayCommand(sender => this.EditCellLabel(sender), () => { return this.CanEditCellLabel(); }, true, true);
      _editCellUpperValueCmd = new RelayCommand(sender => this.EditCellUpperValue(sender), () => { return this.CanEditCellUpperValue(); }, true, true);
      _editCellSymbolCmd = new RelayCommand(async (sender) => await this.EditCellSymbol(sender), () => { return this.CanEditCellSymbol(); }, true, true);
      _symbolImageClickedCmd = new RelayCommand(async (sender) => await this.SymbolImageClicked(sender), () => { return this.CanClickSymbolImage(); }, true, true);

      // This command takes no parameter, because it always works on every row rather than on the
      // selection.
      _showSymbolPickerForAllCmd = new RelayCommand(async () => await this.ShowSymbolPickerForAll(), () => { return this.CanShowSymbolPickerForAll(); }, true, true);

      // helpers
      var defaultNetworkDatasetRendererAssignmentType = NetworkDatasetLayerUtils.GetDefaultRendererAssignmentType(rendererTarget);
      // The base class gets RendererTarget.Default, and the rendererTarget argument only decides
      // the default assignment type given to the helper. Every later
      // QueryCIMNetworkDatasetRenderer<T> call uses this helper to pick this view model's entry
      // from the layer's renderer array.
      _symbolizerVMBaseHelper = new NetworkDatasetLayerSymbolizerViewModelBaseHelper(defaultNetworkDatasetRendererAssignmentType, this);
    }

    /// <summary>
    /// The finalizer passes true, which Dispose treats as the garbage-collector path. Only
    /// base.Dispose runs there, and the commands and collections are released only by an explicit
    /// Dispose(false).
    /// </summary>
    ~NetworkDatasetLayerTrafficSymbolizerViewModel()
    {
      // be sure to dispose if not done.
      this.Dispose(true);
    }

    #region properties
    // default number format
    public static CIMNumberFormat DefaultNumberFormat { get; set; }

    /// <summary>
    /// Breaks collection of container viewmodels for binding to renderer view.  
    /// </summary>
    public BulkObservableCollection<ClassBreakContainer> ClassBreaksCollection
    {
      // The setter raises a change notification through SetProperty when a whole new collection is
      // assigned, but binding stays registered on whichever instance the constructor synchronized.
      get { return _classBreaks; }
      set { this.SetProperty(ref _classBreaks, value); }
    }

    /// <summary>
    /// Selected break collection of container viewmodels (i.e. data grid selection changes).
    /// </summary>
    public ObservableCollection<ClassBreakContainer> SelectedClassBreaksCollection
    {
      // Replaced wholesale only through the setter. The rest of the class clears and refills the
      // existing instance.
      get { return _selectedClassBreaksCollection; }
      set { this.SetProperty(ref _selectedClassBreaksCollection, value); }
    }

    /// <summary>
    /// Currently selected Break viewmodel.
    /// </summary>
    public ClassBreakContainer SelectedClassBreak
    {
      // Set to null by ApplySymbols and Dispose before the selection is rebuilt.
      get { return _selectedClassBreak; }
      set { this.SetProperty(ref _selectedClassBreak, value); }
    }

    /// <summary>
    /// Is traffic symbolizer available.
    /// </summary>
    public bool CanSymbolizeLiveTraffic
    {
      // Normally fixed by the constructor, and it acts as the gate that the filter setter checks
      // first.
      get { return _canSymbolizeLiveTraffic; }
      set { this.SetProperty(ref _canSymbolizeLiveTraffic, value); }
    }

    /// <summary>
    /// Using filter to only symbolize live traffic.
    /// </summary>
    public bool IsUsingFilterToOnlySymbolizeLiveTraffic
    {
      // The setter writes the new value into the traffic renderer's ShowLiveTrafficOnly and
      // replaces that renderer on the layer, but only after initialization.
      get { return _isUsingFilterToOnlySymbolizeLiveTraffic; }
      set
      {
        // check if traffic renderer is available
        if (!CanSymbolizeLiveTraffic)
          return;

        // is target layer a NetworkDatasetLayer
        var ndLayer = SelectedLayer as NetworkDatasetLayer;
        // Both early returns drop the value without storing it, so the bound control and the
        // backing field keep their previous state.
        if (ndLayer == null)
          return;

        // internal layer
        var internalNDLayer = ndLayer as IInternalNetworkDatasetLayer;

        // SetProperty returns true only when the value actually changes. While
        // ViewModelInitialized is false, the field changes but the renderer is left alone.
        if (SetProperty(ref _isUsingFilterToOnlySymbolizeLiveTraffic, value) && ViewModelInitialized)
        {
          // renderer (with modifications already applied) 
          CIMNetworkDatasetRenderer[] ndRenderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalNDLayer);
          int ndRendererIndex = -1;
          // The helper also returns the renderer's position in the array through ndRendererIndex,
          // and the replace call below needs that position.
          CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRenderers, out ndRendererIndex) as CIMNetworkDatasetTrafficRenderer;
          var trafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;
          // This changes the renderer object taken from SafeGetRenderers. The layer only sees the
          // change through the replace call below.
          trafficRenderer.ShowLiveTrafficOnly = value;

          // update pane content if required
          var contentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(SelectedLayer);
          // In test mode, or when no content provider exists, only the in-memory renderer object
          // carries the new flag.
          if ((contentProvider != null) && !FrameworkApplication.TestMode)
          {
            // fire operation complete event
            var operationDescription = OperationsRes.Operation_AdditionalMessage_ToggleShowOnlyLiveTrafficUpdated;
            // This call isn't awaited because a property setter can't await. The setter returns
            // while the replacement is still running.
            NetworkDatasetLayerUtils.DoReplaceRendererForTargetIndexAsync(ndLayer, ndRendererIndex, trafficRenderer, operationDescription, null, null);
          }
        }
      }
    }
    #endregion


    #region Data Grid Renderer View
    /// <summary>
    /// Bound to the grid's selection change, and it passes the grid's selected items as the command
    /// parameter.
    /// </summary>
    public ICommand DataGridSelectedItemsCmd
    {
      get { return _dataGridSelectedItemsCmd; }
    }
    /// <summary>
    /// Clears IsSelected on the previous selection, then refills SelectedClassBreaksCollection with
    /// the grid items in the order the grid gives them. For example, a grid selection of [row 2,
    /// row 0] gives the collection [row 2, row 0]. Exceptions are only written to the trace.
    /// </summary>
    public void DataGridSelectedItemsChanged(object sender)
    {
      try
      {
        // input
        if (sender == null)
          return;

        IList gridSelection = sender as IList;
        if (gridSelection == null)
          return;

        // synchronization
        lock (_classBreaksCollectionLock)
        {
          // reset any selection (except those excluded)
          foreach (ClassBreakContainer breakContainer in SelectedClassBreaksCollection)
            breakContainer.IsSelected = false;
          // SelectedClassBreaksCollection clear
          SelectedClassBreaksCollection.Clear();
          // apply new selection
          for (int i = 0; i < gridSelection.Count; i++)
          {
            // Null entries are skipped. An item that isn't a ClassBreakContainer ends the method,
            // so the rows added before it remain the selection.
            if (gridSelection[i] != null)
            {
              ClassBreakContainer breakContainer = gridSelection[i] as ClassBreakContainer;
              if (breakContainer == null)
                return;
              breakContainer.IsSelected = true;
              SelectedClassBreaksCollection.Add(breakContainer);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::DataGridSelectedItemsChanged ---");
        Trace.WriteLine(ex.Message);
      }
    }


    #endregion

    #region Data Grid Renderer View Edit

    /// <summary>
    /// Runs when a grid cell edit is committed, with DataGridBehavior.RowEditingArgs naming the row
    /// and the column.
    /// </summary>
    public ICommand DataGridRowEditCmd { get { return _dataGridRowEditingCmd; } }

    /// <summary>
    /// Row edits are always allowed. Each column is checked inside DataGridRowEditing.
    /// </summary>
    private bool CanEditDataGridRow()
    {
      return true;
    }

    /// <summary>
    /// By the time this runs, binding has already put the edited value into the row's
    /// ClassBreakContainer. The method copies that value into the matching CIM break of the traffic
    /// renderer and pushes the change to the layer. Upper-bound edits go through a renderer
    /// replacement, and label edits go through a legend class label operation. Failures set the
    /// dock pane error state instead of throwing.
    /// </summary>
    internal async Task DataGridRowEditing(object args)
    {
      try
      {
        // cast argument to expected object
        DataGridBehavior.RowEditingArgs rowEdit = args as DataGridBehavior.RowEditingArgs;
        if (rowEdit == null)
          return;

        // RowIndex serves as an index into both ClassBreaksCollection and the renderer's Breaks.
        // That works because InitializeAsync adds one row per break, in break order.
        int indexOfUpdatedClassBreak = rowEdit.RowIndex;
        int indexOfUpdatedColumn = rowEdit.ColumnIndex;
        if (indexOfUpdatedColumn == 0) // Symbol editing row
          return;

        // query updated row breaks style container
        ClassBreakContainer symbolContainerVM = null;
        // The row is read by index under the collection lock that binding also uses.
        lock (_classBreaksCollectionLock) { symbolContainerVM = this.ClassBreaksCollection[indexOfUpdatedClassBreak]; }
        if (symbolContainerVM == null)
          return;

        var layer = SelectedLayer;
        var selectedNetworkDatasetLayer = layer as NetworkDatasetLayer;

        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider ==  null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        // Renderers are created on first use, with the type names supplied by the content
        // provider, before the array is read. Every method below repeats this step.
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);
        var ndClassBreaksTrafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("traffic renderer is null");

        int breaksCount = ndClassBreaksTrafficRenderer.Breaks.Length;

        // is last break being modified
        bool isLastBreak = (indexOfUpdatedClassBreak == (breaksCount - 1));

        // are we in a valid range
        if (indexOfUpdatedClassBreak > breaksCount)
          throw new Exception("class breaks index not in expected range");

        // The finally block resets ShowLoadingMessage on every exit, including the early return
        // just below.
        ShowLoadingMessage = true;

        // The last row's upper bound is never written to the renderer, so an edit in that cell
        // stays only in the row view model.
        if (isLastBreak && indexOfUpdatedColumn == (int)ColumnIndex.Value) // prevent editing the upper value of the last row
          return;

        // query the renderer
        CIMClassBreak symbolClass = ndClassBreaksTrafficRenderer.Breaks[indexOfUpdatedClassBreak];

        // Upper-bound edit: the new bound goes into the break, and an interior label of the form
        // "A - B" is rebuilt to match.
        if (indexOfUpdatedColumn == (int)ColumnIndex.Value)
        {
          // UPPER VALUE
          // take the upper bound from the viewmodel
          double symbolClassUpperBound = symbolClass.UpperBound;
          // The value read from the CIM break is replaced straight away by the row's edited value,
          // and that edited value is what gets stored.
          symbolClassUpperBound = symbolContainerVM.UpperBound;

          // fix up the label if it was originally in a A - B format i.e. interior break (not in last break position)
          string oldLabelStr = symbolClass.Label;
          string newLabelStr = oldLabelStr;
          // The bound is stored before the label logic, so the renderer pushed below carries it
          // even when the label is left unchanged.
          symbolClass.UpperBound = symbolClassUpperBound;
          bool atInteriorBreak = false;
          // Interior means rows 0 to count - 2. For example, with 4 breaks, rows 0, 1 and 2 are
          // interior.
          if (indexOfUpdatedClassBreak >= 0 && indexOfUpdatedClassBreak < (breaksCount - 1))
            atInteriorBreak = true;
          bool oldLabelStrIsInFromToFormat = false;
          if (atInteriorBreak)
          {
            if (string.IsNullOrWhiteSpace(oldLabelStr))
              oldLabelStrIsInFromToFormat = false;
            else
            {
              // A label counts as "from - to" only when splitting on " - " gives exactly two parts
              // and both parse as numbers under DefaultNumberFormat. "10 - 20" qualifies, while
              // "Heavy" or "10 - 20 - 30" keep their label.
              var oldLabelStrSplit = oldLabelStr.Split(new string[] { " - " }, StringSplitOptions.None);
              if (oldLabelStrSplit.Length == 2)
              {
                var numberConverter = new Core.NumberFormat<CIMNumberFormat>(DefaultNumberFormat);
                bool lowerBoundNumeric = false;
                // Only the out flag is used here. The translated number itself is discarded.
                numberConverter.TranslateNumber(oldLabelStrSplit.First(), out lowerBoundNumeric);
                bool upperBoundNumeric = false;
                numberConverter.TranslateNumber(oldLabelStrSplit.Last(), out upperBoundNumeric);
                oldLabelStrIsInFromToFormat = (lowerBoundNumeric && upperBoundNumeric);
              }
            }
          }
          // The new label uses the previous break's upper bound as its lower end, or 0.0 for the
          // first row.
          if (oldLabelStrIsInFromToFormat)
          {
            // try to honour the current number format
            string formattedUpperBoundStr = null;
            string formattedLowerBoundStr = null;
            double lowerBound = 0.0;
            // For example, with upper bounds 10, 20 and 30, editing row 1 to 25 gives a lower
            // bound of 10 and the label "10 - 25" in the default number format.
            if (indexOfUpdatedClassBreak > 0)
            {
              var prevSymbolClass = ndClassBreaksTrafficRenderer.Breaks[indexOfUpdatedClassBreak - 1];
              lowerBound = prevSymbolClass.UpperBound;
            }
            try
            {
              formattedLowerBoundStr = await NOperation.MappingInternal.QueryStringFromNumberFormat(DefaultNumberFormat, lowerBound, Progressor.None);
              formattedUpperBoundStr = await NOperation.MappingInternal.QueryStringFromNumberFormat(DefaultNumberFormat, symbolContainerVM.UpperBound, Progressor.None);
            }
            catch { }
            // default to the 0.00 format if we failed to format
            if (string.IsNullOrEmpty(formattedLowerBoundStr) || string.IsNullOrEmpty(formattedUpperBoundStr))
            {
              // Fallback with two decimals, so that lower bound 10 and upper bound 25 give "10.00
              // - 25.00". It is used when either formatted string comes back empty or the
              // formatting call threw.
              formattedLowerBoundStr = string.Format("{0:0.00}", lowerBound);
              formattedUpperBoundStr = string.Format("{0:0.00}", symbolContainerVM.UpperBound);
            }
            newLabelStr = formattedLowerBoundStr;
            newLabelStr += " - ";
            newLabelStr += formattedUpperBoundStr;
            // update and notify container viewmodel 
            symbolClass.Label = newLabelStr;
            // Both the CIM break and the row get the new label, so the grid shows it even before
            // the layer is updated.
            lock (_classBreaksCollectionLock)
            {
              this.ClassBreaksCollection[indexOfUpdatedClassBreak].Label = newLabelStr;
            }
          }

          // Replaces the renderer at ndRendererIndex with the modified one, which now holds the
          // new bound and label. In test mode the change stays on the in-memory renderer.
          if (ndsSymbologyContentProvider != null && !FrameworkApplication.TestMode)
          {
            // fire operation complete event
            var operationDescription = OperationsRes.Operation_AdditionalMessage_ClassBreaksUpperBoundValueUpdated;
            await NetworkDatasetLayerUtils.DoReplaceRendererForTargetIndexAsync(selectedNetworkDatasetLayer, ndRendererIndex, ndClassBreaksTrafficRenderer, operationDescription, null, null);
          }
        }
        else if (indexOfUpdatedColumn == (int)ColumnIndex.Label)
        {
          // LABEL
          // find target LegendGroup and classes indexes
          var groupAndClassIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);
          // The legend class of a row is this renderer's first legend class plus the row index.
          // For example, first class 2 and row 1 give legend class 3.
          var (legendGroupIndex, firstLegendClassIndex) = groupAndClassIndex[ndRendererIndex];
          int legendClassIndex = firstLegendClassIndex + indexOfUpdatedClassBreak;

          string oldLabelStr = symbolClass.Label;
          string newLabelStr = symbolContainerVM.Label;
          // string.Compare is culture-sensitive and case-sensitive here. An unchanged label sends
          // nothing to the layer.
          if (string.Compare(newLabelStr, oldLabelStr) != 0)
          {
            // The CIM break is updated locally as well, so later reads of this renderer object see
            // the new label.
            symbolClass.Label = newLabelStr;

            // With a content provider outside test mode, the change runs as an operation that
            // carries both the old and the new label. Otherwise the module updates the legend
            // class label directly.
            if (ndsSymbologyContentProvider != null && !FrameworkApplication.TestMode)
            {
              // do operation
              await NetworkDatasetLayerSymbologyContentProvider.DoOperation(new NetworkDatasetLayerUpdateLegendClassLabelOperation(SelectedLayer as NetworkDatasetLayer,
                (NDSRendererTarget)ndRendererIndex, legendGroupIndex, legendClassIndex, newLabelStr, oldLabelStr));
            }
            else
            {
              await NOperation.UpdateNetworkDatasetLayerLegendClassLabelAsync(Project.Current.GetID(),            // projectId
                                                                              SelectedLayer.Map.URI,              // mapURI
                                                                              SelectedLayer.URI,                  // layerURI
                                                                              legendGroupIndex,                   // legendGroupIndex
                                                                              legendClassIndex,                   // legendClassIndex
                                                                              newLabelStr,                        // label
                                                                              Progressor.None);
            }
          }
        }
        // Reached after either branch, or without any change when the edited column was neither
        // Value nor Label.
        return;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::DataGridRowEditing ---");
        Trace.WriteLine(ex.Message);
        // The error is shown in the pane together with the exception message, and the method
        // returns normally.
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        // This runs after the early returns too, so the loading display set above never stays on.
        ShowLoadingMessage = false;
      }
    }
    #endregion


    #region Edit Cells
    /// <summary>
    /// Puts the selected row's Label cell into edit mode.
    /// </summary>
    public ICommand EditCellLabelCmd { get { return _editCellLabelCmd; } }

    /// <summary>
    /// Needs initialization and exactly one selected row. Two or more selected rows disable the
    /// command.
    /// </summary>
    private bool CanEditCellLabel()
    {
      if (!ViewModelInitialized || this.SelectedClassBreaksCollection == null || this.SelectedClassBreaksCollection.Count != 1)
        return false;
      return true;
    }

    /// <summary>
    /// Edit the cell label for the selected row - will only do this for the FIRST symbol selected.
    /// </summary>
    internal void EditCellLabel(object sender)
    {
      // input test
      if (sender == null)
        return;
      // Checked again because the method is internal and can be called without going through the
      // command.
      if (!CanEditCellLabel())
        return;

      // cast
      DataGrid editCellDataGrid = sender as DataGrid;
      // The sender is either the DataGrid itself or a BindingProxy whose Data holds it. Any other
      // sender ends the method.
      if (editCellDataGrid == null)
      {
        BindingProxy bindingProxy = sender as BindingProxy;
        if (bindingProxy != null)
          editCellDataGrid = bindingProxy.Data as DataGrid;
        if (editCellDataGrid == null)
          return;
      }
      if (editCellDataGrid.SelectedCells == null)
        return;

      // cell location
      int cell1Index = (int)ColumnIndex.Label;
      // The Label cell is index 1, so it is chosen only when at least two cells are selected.
      // Otherwise BeginEdit acts on whichever cell is already current.
      if (editCellDataGrid.SelectedCells.Count > cell1Index)
      {
        // change the grid current cell
        editCellDataGrid.CurrentCell = editCellDataGrid.SelectedCells[cell1Index];
      }

      // fire edit
      editCellDataGrid.BeginEdit();
    }
    #endregion // Edit


    #region Edit Cell Upper Bound
    /// <summary>
    /// Puts the selected row's Value cell into edit mode.
    /// </summary>
    public ICommand EditCellUpperValueCmd { get { return _editCellUpperValueCmd; } }

    /// <summary>
    /// Like the label check, but a selected row marked IsExcluded also disables the command.
    /// </summary>
    private bool CanEditCellUpperValue()
    {
      if (!ViewModelInitialized || this.SelectedClassBreaksCollection == null || this.SelectedClassBreaksCollection.Count != 1)
        return false;
      foreach (ClassBreakContainer breakContainer in SelectedClassBreaksCollection)
      {
        if (breakContainer.IsExcluded)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Edit the cell upper value for the selected row - will only do this for the FIRST symbol selected.
    /// </summary>
    internal void EditCellUpperValue(object sender)
    {
      // input test
      if (sender == null)
        return;
      // Checked again because the method can be called directly.
      if (!CanEditCellUpperValue())
        return;

      // cast to expected object
      DataGrid editCellDataGrid = sender as DataGrid;
      if (editCellDataGrid == null)
      {
        BindingProxy bindingProxy = sender as BindingProxy;
        if (bindingProxy != null)
          editCellDataGrid = bindingProxy.Data as DataGrid;
        if (editCellDataGrid == null)
          return;
      }
      if (editCellDataGrid.SelectedCells == null)
        return;

      // cell location
      int cell1Index = (int)ColumnIndex.Value;
      // The Value cell is index 2, so at least three selected cells are needed before the current
      // cell moves there.
      if (editCellDataGrid.SelectedCells.Count > cell1Index)
      {
        // change the grid current cell
        editCellDataGrid.CurrentCell = editCellDataGrid.SelectedCells[cell1Index];
      }

      // fire edit
      editCellDataGrid.BeginEdit();
    }
    #endregion // Edit Cell Upper Value


    #region Edit Symbols
    /// <summary>
    /// Opens the symbol picker for the current selection.
    /// </summary>
    public ICommand EditCellSymbolCmd { get { return _editCellSymbolCmd; } }

    /// <summary>
    /// Unlike the label and value commands, any number of selected rows above zero is accepted.
    /// </summary>
    private bool CanEditCellSymbol()
    {
      if (!ViewModelInitialized || SelectedClassBreaksCollection == null || SelectedClassBreaksCollection.Count == 0)
        return false;
      return true;
    }

    /// <summary>
    /// Edit the symbol for the selected rows - will only do this for the FIRST symbol selected, so the symbol picker will only apply to the first selected item.
    /// </summary>
    internal async Task EditCellSymbol(object sender)
    {
      // Awaiting Task.FromResult(0) completes at once, so this branch simply returns.
      if (!CanEditCellSymbol())
      {
        await Task.FromResult(0);
        return;
      }
      // ShowSymbolPicker checks for a layer and a map as well, and it reports its own errors.
      await this.ShowSymbolPicker();
    }
    #endregion // Edit Symbols


    #region Symbol Image Clicked
    /// <summary>
    /// Bound to a row's symbol image, with the clicked row as the parameter.
    /// </summary>
    public ICommand SymbolImageClickedCmd { get { return _symbolImageClickedCmd; } }

    /// <summary>
    /// Needs initialized rows plus a layer that has a map.
    /// </summary>
    private bool CanClickSymbolImage()
    {
      if (!ViewModelInitialized || ClassBreaksCollection == null || ClassBreaksCollection.Count == 0 || SelectedLayer == null || SelectedLayer.Map == null)
        return false;
      return true;
    }

    /// <summary>
    /// Replaces the whole selection with the clicked row, then opens the picker for that row alone.
    /// </summary>
    internal async Task SymbolImageClicked(object sender)
    {
      try
      {
        // input
        ClassBreakContainer clickedSymbolContainer = sender as ClassBreakContainer;
        // A parameter that isn't a ClassBreakContainer does nothing.
        if (clickedSymbolContainer == null || !CanClickSymbolImage())
        {
          await Task.FromResult(0);
          return;
        }

        // deselect any other selected
        foreach (ClassBreakContainer breakContainer in SelectedClassBreaksCollection)
          breakContainer.IsSelected = false;
        SelectedClassBreaksCollection.Clear();

        clickedSymbolContainer.IsSelected = true;
        SelectedClassBreaksCollection.Add(clickedSymbolContainer);
        // SelectedClassBreak is set here so the current row follows the clicked image before the
        // picker opens.
        SelectedClassBreak = clickedSymbolContainer;

        // Any exception from here is swallowed by the empty catch below. Errors inside
        // ShowSymbolPicker are already reported through the pane error state.
        await ShowSymbolPicker();
      }
      catch (Exception) { }
    }
    #endregion // Symbol Image Clicked


    #region Show Symbol Picker for all
    /// <summary>
    /// Opens the picker with the symbols of every break.
    /// </summary>
    public ICommand ShowSymbolPickerForAllCmd { get { return _showSymbolPickerForAllCmd; } }

    /// <summary>
    /// Enabled only once there are rows and the layer has a map.
    /// </summary>
    private bool CanShowSymbolPickerForAll()
    {
      if (!ViewModelInitialized || ClassBreaksCollection == null || ClassBreaksCollection.Count == 0 || SelectedLayer == null || SelectedLayer.Map == null)
        return false;
      return true;
    }

    /// <summary>
    /// Sends the symbol of every break to the picker and fills _updatedClassBreaks with every row
    /// in order, so ApplySymbols matches the returned symbols to all rows. Unlike ShowSymbolPicker,
    /// it leaves the current selection as it was.
    /// </summary>
    internal async Task ShowSymbolPickerForAll()
    {
      try
      {
        // input test
        if (!CanShowSymbolPickerForAll())
        {
          await Task.FromResult(0);
          return;
        }

        // clear
        _selectedLegendClass = null;

        // target NetworkDatasetLayer - must exist
        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        // Clearing _selectedLegendClass just above makes ApplySymbols use _updatedClassBreaks
        // instead of a single legend class.
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        // initialize layers and renderers
        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        // The renderers are created first if needed, as in the other methods.
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        //
        // NOTE - because the RenderAssignmentType for current renderer could be TrafficRendererElevationAttribute or TrafficRender or updated using the symbolmanager this could be at any index
        //        we need to query the CIMRenderer using the Logic in NetworkDatasetLayerSymbolizerViewModelBaseHelper. Do not assume a specific index e.g. like in the case of UniqueValue symbology.
        //
        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        // The renderer is located through the helper rather than a fixed index, as the note above
        // explains.
        CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);
        var ndClassBreaksTrafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;
        // A renderer of another type ends up in the pane error state.
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("traffic renderer is null");

        // show loading display
        ShowLoadingMessage = true;

        // clear updated class breaks
        _updatedClassBreaks.Clear();

        // style type from the symbol of the first break
        StyleItemType itemType = SymbolizerUtils.GetStyleItemTypeFromSymbol(ndClassBreaksTrafficRenderer.Breaks.FirstOrDefault()?.Symbol);
        // The style item type comes from the first break's symbol and applies to all symbols.
        // Unknown, including the case with no breaks, returns without opening the picker.
        if (itemType == StyleItemType.Unknown)
        {
          await Task.FromResult(0);
          return;
        }

        // collect the symbols of all breaks
        List<CIMSymbolReference> newSymbols = new List<CIMSymbolReference>();
        // Rows and Breaks share indexes, so each row's IndexOf position selects its break.
        // _updatedClassBreaks ends up in row order.
        foreach (ClassBreakContainer contrainerVM in this.ClassBreaksCollection)
        {
          int index = this.ClassBreaksCollection.IndexOf(contrainerVM);
          CIMSymbolReference symbolReference = ndClassBreaksTrafficRenderer.Breaks[index].Symbol;
          newSymbols.Add(symbolReference);
          _updatedClassBreaks.Add(contrainerVM);
        }
        List<string> updateSymbolsXml = new List<string>();
        foreach (CIMSymbolReference newSymbol in newSymbols)
        {
          // The XML list keeps the same order as _updatedClassBreaks. ApplySymbols relies on that
          // order when it assigns the returned symbols by position.
          string xml = await Util.SerializeCIMObjectAsync(newSymbol);
          updateSymbolsXml.Add(xml);
        }

        // change symbols - show symbol picker
        await ndsSymbologyContentProvider.ShowSymbolPickerPage(this, itemType, SymbolViewingMode, updateSymbolsXml);
      }
      catch (Exception ex)
      {
        // Errors are traced and shown in the pane, and the loading display is reset in finally.
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::ShowSymbolPickerForAll ---");
        Trace.WriteLine(ex.Message);
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        ShowLoadingMessage = false;
      }
    }
    #endregion // Symbol Picker


    #region Test to show symbol picker
    /// <summary>
    /// Does the SelectedClassBreaksCollection any selections to present
    /// </summary>
    private bool CanShowSymbolPicker()
    {
      // Needs initialization, at least one selected row, and a layer that has a map.
      if (!ViewModelInitialized || SelectedClassBreaksCollection == null || SelectedClassBreaksCollection.Count == 0 || SelectedLayer == null || SelectedLayer.Map == null)
        return false;
      return true;
    }
    #endregion // Can Show Symbol Picker


    #region Symbol Picker
    /// <summary>
    /// Push each selected symbol to the pane for editing and updating treeViewVM selected symbols with return of any symbols set in pane.
    /// </summary>
    private async Task ShowSymbolPicker()
    {
      // Serializes the selected breaks' symbols, records those rows in _updatedClassBreaks and
      // opens the picker page. When the page call returns, it marks the same rows as selected
      // again. ApplySymbols later uses _updatedClassBreaks to put the returned symbols on these
      // rows.
      try
      {
        // input test
        if (!CanShowSymbolPicker())
        {
          await Task.FromResult(0);
          return;
        }

        // clear
        _selectedLegendClass = null;

        // target NetworkDatasetLayer - must exist
        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");
        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;

        // initialize layers and renderers
        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        // The renderers are created on first use before the array is read.
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        //
        // NOTE - because the RenderAssignmentType for current renderer could be TrafficRendererElevationAttribute or TrafficRender or updated using the symbolmanager this could be at any index
        //        we need to query the CIMRenderer using the Logic in NetworkDatasetLayerSymbolizerViewModelBaseHelper. Do not assume a specific index e.g. like in the case of UniqueValue symbology.
        //
        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        // The helper finds this view model's renderer and its array index.
        CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);
        var ndClassBreaksTrafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("traffic renderer is null");

        // clear updated class breaks
        _updatedClassBreaks.Clear();

        // update the pane on which classbreaks we need to update
        List<CIMSymbolReference> updateSymbols = new List<CIMSymbolReference>();
        // Only selected rows are sent, in selection order. Each row's position in
        // ClassBreaksCollection selects its break.
        foreach (ClassBreakContainer containerVM in this.SelectedClassBreaksCollection)
        {
          int index = this.ClassBreaksCollection.IndexOf(containerVM);
          CIMSymbolReference symbolReference = ndClassBreaksTrafficRenderer.Breaks[index].Symbol;
          updateSymbols.Add(symbolReference);
          _updatedClassBreaks.Add(containerVM);
        }
        List<string> updateSymbolsXml = new List<string>();
        foreach (CIMSymbolReference updateSymbol in updateSymbols)
        {
          string xml = await Util.SerializeCIMObjectAsync(updateSymbol);
          updateSymbolsXml.Add(xml);
        }

        // With nothing collected, the picker isn't shown and _updatedClassBreaks stays empty.
        if (updateSymbolsXml.Count == 0)
        {
          await Task.FromResult(0);
          return;
        }

        // get StyleType
        StyleItemType itemType = SymbolizerUtils.GetStyleItemTypeFromSymbol(updateSymbols.FirstOrDefault());
        // The style item type comes from the first collected symbol. An unrecognised type skips
        // the picker.
        if (itemType == StyleItemType.Unknown)
        {
          await Task.FromResult(0);
          return;
        }
        // The picker page gets this view model as the ISymbolApply target, together with the
        // serialized symbols.
        await ndsSymbologyContentProvider.ShowSymbolPickerPage(this, itemType, SymbolViewingMode, updateSymbolsXml);

        // The selection is rebuilt from _updatedClassBreaks rather than from the grid, so the rows
        // sent to the picker show as selected afterwards.
        SelectedClassBreaksCollection.Clear();
        foreach (ClassBreakContainer breakContainer in _updatedClassBreaks)
        {
          breakContainer.IsSelected = true;
          SelectedClassBreaksCollection.Add(breakContainer);
        }

        // The first rebuilt row becomes the current row.
        if (SelectedClassBreaksCollection.Count != 0)
          SelectedClassBreak = SelectedClassBreaksCollection[0];
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::ShowSymbolPicker ---");
        Trace.WriteLine(ex.Message);
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        ShowLoadingMessage = false;
      }
    }
    #endregion // ShowSymbolPicker


    #region Implement ISymbolApply
    /// <summary>
    /// Implement ISymbolApply
    /// </summary>
    async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
    {
      // Works in one of two modes. Before initialization, or when _updatedClassBreaks is empty,
      // exactly one symbol XML is applied to the legend class in _selectedLegendClass and only
      // that row's image changes. Otherwise the returned symbols are assigned to
      // _updatedClassBreaks by position, the CIM breaks get the new symbols, and the renderer is
      // replaced on the layer together with the old and new symbol XML.
      try
      {
        // Any earlier error shown in the pane is cleared before the new apply.
        DockPaneErrorState = false;
        DockPaneErrorInfo = string.Empty;

        var layer = SelectedLayer;
        var selectedNetworkDatasetLayer = layer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);

        var ndClassBreaksTrafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("not traffic renderer");

        await Util.SerializeCIMObjectAsync(ndClassBreaksTrafficRenderer);

        ShowLoadingMessage = true;

        // The active view's color settings are used for the patch images in both modes.
        ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);

        // For example, after ShowSymbolPicker sent two rows, _updatedClassBreaks holds 2 entries
        // and the multi-row path runs. Before initialization the single legend class path always
        // runs.
        bool useSingleApplyMode = false;
        if (ViewModelInitialized)
          useSingleApplyMode = _updatedClassBreaks.Any();
        if (!useSingleApplyMode)
        {
          // non-single mode: a single element direct update from ArcGIS pane - update single legend class symbol with new symbol
          if ((symbolsXml?.Count ?? 0) != 1)
            throw new Exception("symbol count not in expected range");

          // The single path needs a legend class target and can't fall back to the selection.
          if (_selectedLegendClass == null)
            throw new Exception("legend class is null");

          // update source symbology ad hoc
          if ((ndsSymbologyContentProvider != null) && !FrameworkApplication.TestMode)
          {
            // The layer's current symbol for that legend class is read before the change and given
            // to the operation together with the new XML.
            var symbol = await NOperation.MappingInternal.QueryLayerSymbolAsync(Project.Current.GetID(), SelectedLayer.Map.URI, SelectedLayer.URI, _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, -1, RendererTarget.Default, Progressor.None);
            // fire operation complete event
            await NetworkDatasetLayerSymbologyContentProvider.DoOperation(new NetworkDatasetLayerSymbolizerUpdateTOCSymbolOperation(SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)ndRendererIndex, symbolsXml.First(), symbol, _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex));
          }
          else
            await NOperation.UpdateNetworkDatasetLayerLegendClassSymbolAsync(Project.Current.GetID(), SelectedLayer.Map.URI, SelectedLayer.URI, _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, symbolsXml.First(), Progressor.None);

          // The legend class index from _selectedLegendClass is used directly as the row index,
          // and it is checked against the row count before it is used.
          var groupAndClassIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);
          var (legendGroupIndex, firstLegendClassIndex) = groupAndClassIndex[ndRendererIndex];
          var legendClassIndex = _selectedLegendClass.ClassIndex;
          // validate class breaks count
          if (legendClassIndex >= ClassBreaksCollection.Count)
            throw new Exception("symbol count not in expected range");

          // update single element symbol image
          var itemPatch = Utilities.QueryLegendPatchForColorSettings(selectedNetworkDatasetLayer.LegendGroups[legendGroupIndex].LegendClasses[legendClassIndex], colorSettings);
          // Only the row's patch image is replaced here. The CIM break in this renderer object
          // keeps its old symbol.
          this.ClassBreaksCollection[legendClassIndex].SymbolImage = itemPatch;
          return;
        }

        // SINGLE or MULTI apply mode from symbolizer i.e. in we have a symbol that has been set in symbolizer and applied here.
        if (symbolsXml == null || symbolsXml.Count == 0)
          throw new Exception("no symbols xml");
        // Counts must match one to one. For example, three pending rows with two symbols is an
        // error.
        if (symbolsXml.Count != _updatedClassBreaks.Count)
          throw new Exception("symbol count not in expected range");

        // new selection
        foreach (ClassBreakContainer breakContainer in SelectedClassBreaksCollection)
          breakContainer.IsSelected = false;

        // The selection is cleared first and rebuilt below from the rows that receive new symbols.
        SelectedClassBreak = null;
        SelectedClassBreaksCollection.Clear();

        // update _updatedClassBreaks with a single update if needed - could be a single update made from ArcGIS pane (which sync with _legendClassIndex)
        if (_selectedLegendClass != null)
        {
          // A set _selectedLegendClass replaces the pending rows with that single row when it is
          // in legend group 0. Any other group leaves the list empty, and the method returns.
          _updatedClassBreaks.Clear();
          if (_selectedLegendClass.GroupIndex == 0)
            _updatedClassBreaks.Add(this.ClassBreaksCollection[_selectedLegendClass.ClassIndex]);
        }
        // Nothing to apply, and the renderer is left unchanged.
        if (_updatedClassBreaks.Count == 0)
          return;

        // new symbols
        List<CIMSymbolReference> newSymbols = new List<CIMSymbolReference>();
        List<BitmapSource> newBMPSources = new List<BitmapSource>();
        // Each XML string is turned into a symbol and a patch bitmap, and both lists keep the
        // order of symbolsXml.
        foreach (string symbolXml in symbolsXml)
        {
          CIMSymbolReference newSymbol = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolXml);
          newSymbols.Add(newSymbol);
          BitmapSource bmp = await NetworkDatasetLayerUtils.CreateSymbolPatchBMPAsync(NOperation.MappingInternal, colorSettings, symbolXml);
          newBMPSources.Add(bmp);
        }

        // update classbreaks - update breaks with new symbols
        List<string> oldSymbolsXml = new List<string>();
        int idx = 0;
        foreach (ClassBreakContainer symbolContainerVM in _updatedClassBreaks)
        {
          // A row's position in ClassBreaksCollection is also its index in the renderer's Breaks.
          int legendClassIndex = this.ClassBreaksCollection.IndexOf(symbolContainerVM);

          CIMClassBreak symbolClass = ndClassBreaksTrafficRenderer.Breaks[legendClassIndex];

          // The old symbol is serialized before it is overwritten, so oldSymbolsXml pairs with
          // symbolsXml entry by entry.
          string xml = await Util.SerializeCIMObjectAsync(symbolClass.Symbol);
          oldSymbolsXml.Add(xml);

          symbolClass.Symbol = newSymbols[idx];
          symbolContainerVM.SymbolImage = newBMPSources[idx];

          symbolContainerVM.IsSelected = true;
          // The first updated row becomes the current row, and every updated row joins the
          // selection.
          if (idx == 0)
            this.SelectedClassBreak = symbolContainerVM;

          this.SelectedClassBreaksCollection.Add(symbolContainerVM);
          idx++;
        }

        // show loading display
        ShowLoadingMessage = true;

        string operationDescription = OperationsRes.Operation_AdditionalMessage_ClassBreaksSymbolsUpdated;
        // Pushes the renderer, now holding the new symbols, back at its array index along with the
        // old and new symbol XML lists.
        await NetworkDatasetLayerUtils.DoReplaceRendererForTargetIndexAsync(selectedNetworkDatasetLayer, ndRendererIndex, ndClassBreaksTrafficRenderer, operationDescription, oldSymbolsXml, symbolsXml);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::ISymbolApply::ApplySymbols ---");
        Trace.WriteLine(ex.Message);
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        // Reset on every path, including the early returns in the single mode.
        ShowLoadingMessage = false;
      }
    }

    private bool CanUpdateTrafficRenderer()
    {
      if (!ViewModelInitialized)
        return false;
      return true;
    }

    /// <summary>
    /// Check that the selected layer has a traffic renderer.
    /// </summary>
    internal async Task UpdateTrafficRenderer()
    {
      // Checks that the selected layer is a network dataset layer with a traffic renderer,
      // creating the renderers on first use. Failures go to the pane error state, and no renderer
      // or row is changed.
      try
      {
        if (!ViewModelInitialized)
        {
          await Task.FromResult(0);
          return;
        }

        // target NetworkDatasetLayer - must exist
        if (SelectedLayer == null)
          throw new Exception("no selected layer");

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        // existing renderers
        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);
        var ndClassBreaksTrafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;

        // casting
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("traffic renderer is null");

        // show loading display
        ShowLoadingMessage = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::ISymbolApply::UpdateTrafficRenderer ---");
        Trace.WriteLine(ex.Message);
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        ShowLoadingMessage = false;
      }
    }
    #endregion // Implement ISymbolApply

    #region Overrides: SymbolizerViewModelBase
    /// <summary>
    /// A second call returns at once because of Disposed. The explicit path (false) disconnects
    /// every command and empties both collections, while the finalizer path (true) skips that work.
    /// </summary>
    public override void Dispose(bool garbageCollector)
    {
      // Dispose does nothing after an earlier dispose.
      if (Disposed)
        return;

      // Commands are disconnected first, and then the rows and the selection are cleared so the
      // view drops its bound items.
      if (!garbageCollector)
      {
        // disconnect commands
        _showSymbolPickerForAllCmd.Disconnect();
        _symbolImageClickedCmd.Disconnect();
        _editCellSymbolCmd.Disconnect();
        _editCellUpperValueCmd.Disconnect();
        _editCellLabelCmd.Disconnect();
        _dataGridRowEditingCmd.Disconnect();
        _dataGridSelectedItemsCmd.Disconnect();

        // reset the renderer view
        if (SelectedClassBreaksCollection != null)
          SelectedClassBreaksCollection.Clear();
        if (ClassBreaksCollection != null)
          this.ClassBreaksCollection.Clear();
        SelectedClassBreak = null;

      }

      // The base class runs on both paths.
      base.Dispose(garbageCollector);
    }

    /// <summary>
    /// InitializeAsyncTask through pane.
    /// </summary>
    public async override Task InitializeAsync(string identifier = null)
    {
      // Builds one row per break from the traffic renderer and the layer's legend, and loads the
      // live-traffic filter. The view model counts as initialized only when the layer's source is
      // connected.
      try
      {
        // Runs only once. Later updates to existing rows go through Refresh.
        if (ViewModelInitialized)
          return;

        // target NetworkDatasetLayer - must exist
        if (SelectedLayer == null)
          throw new Exception("no selected layer");
        var layer = SelectedLayer;

        var selectedNetworkDatasetLayer = layer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        // show loading display
        ShowLoadingMessage = true;
        // The loading display and a cleared error state are set only after the layer and content
        // provider checks have passed.
        DockPaneErrorState = false;
        DockPaneErrorInfo = string.Empty;

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        // The renderers are created on first use with the provider's type names.
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        //
        // NOTE - because the RenderAssignmentType for current renderer could be TrafficRendererElevationAttribute or TrafficRender or updated using the symbolmanager this could be at any index
        //        we need to query the CIMRenderer using the Logic in NetworkDatasetLayerSymbolizerViewModelBaseHelper. Do not assume a specific index e.g. like in the case of UniqueValue symbology.
        //
        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;

        // The helper returns the renderer and its array index, which then selects this renderer's
        // legend group.
        var classBreaksRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);
        var ndClassBreaksTrafficRenderer = classBreaksRenderer as CIMNetworkDatasetTrafficRenderer;
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("traffic renderer is null");

        // settings
        ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);

        // Gives a legend group and a first legend class index for each renderer in the array. The
        // entry for this renderer is picked by ndRendererIndex.
        var groupAndClassIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);
        var (legendGroupIndex, firstLegendClassIndex) = groupAndClassIndex[ndRendererIndex];

        // number of breaks we should have
        int expectedBreaksCount = ndClassBreaksTrafficRenderer.Breaks.Length;
        var legendClasses = this.SelectedLayer.LegendGroups[legendGroupIndex].LegendClasses;

        // For each class break to color
        for (int breakIndex = 0, classIndex = firstLegendClassIndex; breakIndex < expectedBreaksCount; breakIndex++, classIndex = firstLegendClassIndex + breakIndex)
        {
          // Legend classes are taken from the first class onward. For example, a first class of 2
          // and 3 breaks use legend classes 2, 3 and 4. Each row's patch comes from its legend
          // class, while the label and upper bound come from its break.
          LegendClass lc = legendClasses[classIndex];
          // Only the final break is flagged, and the flag is passed into its container.
          bool isLastBreak = (breakIndex == (expectedBreaksCount - 1));

          var symbolClass = ndClassBreaksTrafficRenderer.Breaks[breakIndex];
          string nameString = symbolClass.Label;
          ClassBreakContainer symbolContainerVM = new ClassBreakContainer(nameString, symbolClass.UpperBound, Utilities.QueryLegendPatchForColorSettings(lc, colorSettings), symbolClass.CriticalBreak,
            null, null, false, symbolClass.Description, false, isLastBreak, this);
          // Rows are appended in break order without clearing existing rows. The row-to-break
          // index match used throughout the class depends on this order.
          this.ClassBreaksCollection.Add(symbolContainerVM);
        }

        // renderer filtering 
        _isUsingFilterToOnlySymbolizeLiveTraffic = ndClassBreaksTrafficRenderer.ShowLiveTrafficOnly;
        // The field is written directly and the notification raised by hand, so the setter's
        // renderer replacement doesn't run while loading.
        this.NotifyPropertyChanged(nameof(IsUsingFilterToOnlySymbolizeLiveTraffic));

        // Base initialization runs before the connection check.
        await base.InitializeAsync();
        // A disconnected source leaves ViewModelInitialized false, which disables the commands,
        // and shows the invalid source message.
        if (SelectedLayer.ConnectionStatus != ConnectionStatus.Connected)
        {
          ViewModelInitialized = false;
          DockPaneErrorState = true;
          DockPaneErrorInfo = NetworkDatasetLayerRendererRes.LayerInvalidSource;
          return;
        }

        // From here on, the commands, the filter setter and multi-row ApplySymbols become active.
        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::InitializeAsync ---");
        Trace.WriteLine(ex.Message);
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        // Loading display is always cleared, whether initialization succeeded or failed.
        ShowLoadingMessage = false;
      }
    }


    /// <summary>
    /// Refresh the view from the layer renderer and legend.
    /// </summary>
    public override async Task Refresh(bool background = false)
    {
      // The loading display is toggled only when it wasn't already on, so a caller's display stays
      // on after Refresh returns.
      bool updateShowLoadingMessageState = !ShowLoadingMessage;
      try
      {
        // target NetworkDatasetLayer - must exist
        if (SelectedLayer == null)
          throw new Exception("no selected layer");
        var layer = SelectedLayer;

        var selectedNetworkDatasetLayer = layer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        // show loading display
        if (updateShowLoadingMessageState)
          ShowLoadingMessage = true;

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        //
        // NOTE - because the RenderAssignmentType for current renderer could be TrafficRendererElevationAttribute or TrafficRender or updated using the symbolmanager this could be at any index
        //        we need to query the CIMRenderer using the Logic in NetworkDatasetLayerSymbolizerViewModelBaseHelper. Do not assume a specific index e.g. like in the case of UniqueValue symbology.
        //
        CIMNetworkDatasetRenderer[] ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        CIMNetworkDatasetRenderer ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);
        var ndClassBreaksTrafficRenderer = ndRenderer as CIMNetworkDatasetTrafficRenderer;
        if (ndClassBreaksTrafficRenderer == null)
          throw new Exception("traffic renderer is null");

        //
        // NOTE: Dynamically update TOC changes, CIMClassBreaks, and class breaks symbols for dynamic view update
        //
        // get group & class indices.
        var groupAndClassIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);
        var (legendGroupIndex, firstLegendClassIndex) = groupAndClassIndex[ndRendererIndex];

        // update the viewModel status - need to do this else could revert when attribute/value update sent in.
        ViewModelInitialized = false; // because we are just updating the view
        DockPaneErrorState = false;
        DockPaneErrorInfo = string.Empty;

        // renderer filtering
        _isUsingFilterToOnlySymbolizeLiveTraffic = ndClassBreaksTrafficRenderer.ShowLiveTrafficOnly;
        // The field is set directly with a manual notification, as in InitializeAsync.
        this.NotifyPropertyChanged(nameof(IsUsingFilterToOnlySymbolizeLiveTraffic));

        // number of breaks we should have
        int expectedBreaksCount = ndClassBreaksTrafficRenderer.Breaks.Length;
        var legendClasses = this.SelectedLayer.LegendGroups[legendGroupIndex].LegendClasses;

        // for efficiency, update all images first using a list, then update the collection
        List<ImageSource> patchImageSources = new List<ImageSource>();
        // Color settings are read once for all patches.
        var colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false); //Get the Active View color management settings

        // For each class break
        for (int i = 0; i < expectedBreaksCount; i++)
        {
          // Legend labels are copied into the renderer's breaks, the reverse of the label edit
          // path. The patch images are gathered first, so the rows are only touched inside the
          // lock.
          var lc = legendClasses[firstLegendClassIndex + i];
          var symbolClass = ndClassBreaksTrafficRenderer.Breaks[i];
          // The renderer object gets the legend label, so the row label set below comes from the
          // legend as well.
          symbolClass.Label = lc.Label; // update the renderer class label
          patchImageSources.Add(Utilities.QueryLegendPatchForColorSettings(lc, colorSettings));
        }

        // update the view with renderer changes
        lock (_classBreaksCollectionLock)
        {
          // For each class break
          for (int i = 0; i < expectedBreaksCount; i++)
          {
            // The rows are read by the same index as the breaks, so ClassBreaksCollection must
            // have at least as many rows as there are breaks.
            ClassBreakContainer symbolContainerVM = this.ClassBreaksCollection[i];
            var symbolClass = ndClassBreaksTrafficRenderer.Breaks[i];
            symbolContainerVM.Label = symbolClass.Label;
            symbolContainerVM.SymbolImage = patchImageSources[i];
            // update upper bound
            symbolContainerVM.UpperBound = symbolClass.UpperBound;
          }
        }

        // view is up to date
        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerTrafficSymbolizerViewModel::Refresh ---");
        Trace.WriteLine(ex.Message);
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + $" [{ex.Message}]";
      }
      finally
      {
        // Turned off only when this call turned it on.
        if (updateShowLoadingMessageState)
          ShowLoadingMessage = false;
      }
    }
    #endregion // SymbolizerViewModelBase
  }
}
