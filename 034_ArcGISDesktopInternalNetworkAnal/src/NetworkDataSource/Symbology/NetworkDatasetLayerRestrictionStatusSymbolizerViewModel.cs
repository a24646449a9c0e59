/*
 * Backs the symbology pane view for a network dataset layer's restriction status renderer. The
 * view shows a data grid of restriction status classes, each with a symbol patch and an editable
 * label, plus an optional one-way adorner row that appears only for the edges target.
 * InitializeAsync builds the row containers from the renderer's symbol classes and the layer's
 * legend classes, and Refresh later rewrites their labels and patches in place by position. Label
 * edits go out as legend class label updates. Symbol edits pass through a picker: ShowSymbolPicker
 * or ShowSymbolPickerForAll records in _updatedRestrictionStatusValues and
 * _isUpdatededOneWayAdorner which rows or adorner were sent, and ApplySymbols consumes that state,
 * writes the new symbols into the CIM renderer and replaces it on the layer. Every operation first
 * makes sure the layer's renderers are initialized, then finds the restriction status renderer and
 * its legend group through the same lookup sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System.Windows.Data;
using System.Threading.Tasks;
using NetworkDatasetLayerRendererRes = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.NetworkDatasetLayerRendererRes;
using OperationsRes = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.OperationsRes;
using System.Diagnostics;
using System.Windows.Media;
using BindingProxy = ArcGIS.Desktop.Internal.Layouts.DockPanes.BindingProxy;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>
  /// T selects which CIMNetworkDatasetRenderer the helper looks up in the layer's renderer array;
  /// every method then casts the result to CIMRestrictionStatusRenderer and throws into its own
  /// catch when that cast yields null.
  /// </summary>
  internal sealed class NetworkDatasetLayerRestrictionStatusSymbolizerViewModel<T> : SymbolizerViewModelBase, ISymbolApply where T : CIMNetworkDatasetRenderer
  {
    #region Private Symbolizer Members

    /// <summary>
    /// One container per restriction status symbol class, in the same order as
    /// RestrictionStatusSymbolClasses; positions in this collection are used directly as indexes
    /// into that array, so the two must stay aligned.
    /// </summary>
    private BulkObservableCollection<RestrictionStatusSymbologyContainer> _restrictionStatusValuesCollection = new BulkObservableCollection<RestrictionStatusSymbologyContainer>();
    /// <summary>
    /// Rows currently selected in the grid. Whenever a container is added here its IsSelected is
    /// set to true, and it is set to false before the collection is cleared, so the display state
    /// follows membership.
    /// </summary>
    private ObservableCollection<RestrictionStatusSymbologyContainer> _selectedRestrictionStatusValuesCollection = new ObservableCollection<RestrictionStatusSymbologyContainer>();

    private RestrictionStatusSymbologyContainer _selectedRestrictionStatusValue = null;

    /// <summary>
    /// Status rows whose symbols were sent to the picker, in the order their symbols were
    /// serialized; ApplySymbols pairs the returned symbols with this list by position.
    /// </summary>
    private List<RestrictionStatusSymbologyContainer> _updatedRestrictionStatusValues = new List<RestrictionStatusSymbologyContainer>();
    /// <summary>
    /// Which kind of picker is pending: true for the one-way adorner, false after
    /// ShowSymbolPickerForAll, null when none is pending or when status rows were sent by
    /// ShowSymbolPicker. ApplySymbols treats any non-null value, or a non-empty pending list, as a
    /// picker result rather than a legend class edit.
    /// </summary>
    private bool? _isUpdatededOneWayAdorner = null;

    /// <summary>
    /// Lock objects registered with BindingOperations.EnableCollectionSynchronization in the
    /// constructor, so WPF bindings take the same lock while reading the collections.
    /// </summary>
    private object _restrictionStatusValuesCollectionLock = new object();
    private object _selectedRestrictionStatusValuesCollectionLock = new object();

    /// <summary>
    /// The adorner row appears only while this is true; InitializeAsync and Refresh set it, for the
    /// edges target only, to whether the renderer has a one-way traversable-directions adorner
    /// class.
    /// </summary>
    private bool _showOneWayAdorner = false;
    private TraversableDirectionsAdornerPointSymbologyContainer _oneWayAdorner = null;

    /// <summary>
    /// Commands bound from the view; each is created in the constructor and disconnected in
    /// Dispose(false).
    /// </summary>
    private RelayCommand _dataGridSelectedItemsCmd;
    private RelayCommand _dataGridRowEditingCmd;
    private RelayCommand _editCellLabelCmd;
    private RelayCommand _editCellSymbolCmd;
    private RelayCommand _symbolImageClickedCmd;
    private RelayCommand _showSymbolPickerForAllCmd;
    private RelayCommand _editAdornerLabelCmd;
    private RelayCommand _adornerSymbolImageClickedCmd;
    private RelayCommand _showAdornerSymbolPickerCmd;

    /// <summary>
    /// Holds the renderer assignment type derived from the constructor's renderer target, and finds
    /// the matching renderer and its array index for every operation.
    /// </summary>
    private NetworkDatasetLayerSymbolizerViewModelBaseHelper _symbolizerVMBaseHelper;

    /// <summary>
    /// Column positions in the grid, compared with RowEditingArgs.ColumnIndex and used as an index
    /// into DataGrid.SelectedCells.
    /// </summary>
    private enum ColumnIndex
    {
      Symbol = 0,
      Label = 1,
      Value = 2
    }

    #endregion Private Symbolizer Members

    #region Symbolizer Views Model Properties

    public BulkObservableCollection<RestrictionStatusSymbologyContainer> RestrictionStatusValuesCollection
    {
      get
      {
        return _restrictionStatusValuesCollection;
      }
      set
      {
        SetProperty(ref _restrictionStatusValuesCollection, value, nameof(RestrictionStatusValuesCollection));
      }
    }
    public ObservableCollection<RestrictionStatusSymbologyContainer> SelectedRestrictionStatusValuesCollection
    {
      get
      {
        return _selectedRestrictionStatusValuesCollection;
      }
      set
      {
        SetProperty(ref _selectedRestrictionStatusValuesCollection, value, nameof(SelectedRestrictionStatusValuesCollection));
      }
    }
    /// <summary>
    /// The row treated as current: set to a clicked row, to the first reselected row after a
    /// picker, and cleared in ApplySymbols before the updated rows are reselected.
    /// </summary>
    public RestrictionStatusSymbologyContainer SelectedRestrictionStatusValue
    {
      set
      {
        SetProperty(ref _selectedRestrictionStatusValue, value, nameof(SelectedRestrictionStatusValue));
      }
      get
      {
        return _selectedRestrictionStatusValue;
      }
    }

    public bool ShowOneWayAdorner
    {
      get
      {
        return _showOneWayAdorner;
      }
      set
      {
        SetProperty(ref _showOneWayAdorner, value, nameof(ShowOneWayAdorner));
      }
    }

    /// <summary>
    /// Null when the renderer has no one-way adorner class; for targets other than edges it is
    /// never assigned.
    /// </summary>
    public TraversableDirectionsAdornerPointSymbologyContainer OneWayAdorner
    {
      set
      {
        SetProperty(ref _oneWayAdorner, value, nameof(OneWayAdorner));
      }
      get
      {
        return _oneWayAdorner;
      }
    }
    #endregion Symbolizer Views Model Properties

    #region Constructor

    /// <summary>
    /// rendererTarget only feeds the helper's assignment type; the base class always receives
    /// RendererTarget.Default.
    /// </summary>
    public NetworkDatasetLayerRestrictionStatusSymbolizerViewModel(NDSRendererTarget rendererTarget, NetworkDatasetLayer selectedLayer)
      : base(selectedLayer, RendererTarget.Default)
    {
      // Registering both collections with their lock objects lets bound views enumerate them while
      // code holding the same locks adds or clears items.
      BindingOperations.EnableCollectionSynchronization(RestrictionStatusValuesCollection,
                                                          _restrictionStatusValuesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(SelectedRestrictionStatusValuesCollection,
                                                          _selectedRestrictionStatusValuesCollectionLock);

      // Receives the grid's selected items as an IList and mirrors them into
      // SelectedRestrictionStatusValuesCollection.
      _dataGridSelectedItemsCmd = new RelayCommand((object sender) =>
      {
        // Notify changes in SelectionChanged event of the DataGrid
        DataGridSelectedItemsChanged(sender);
      },
                                              () =>
                                              {
                                                // Always enable
                                                return true;
                                              });

      // Receives DataGridBehavior.RowEditingArgs when a cell edit commits; CanEditDataGridRow
      // always returns true.
      _dataGridRowEditingCmd = new RelayCommand(async (object args) =>
      {
        await DataGridRowEditing(args);
      },
                                     () =>
                                     {
                                       return CanEditDataGridRow();
                                     });

      _editCellLabelCmd = new RelayCommand((object sender) =>
      {
        EditCellLabel(sender);
      },
                                     () =>
                                     {
                                       // Enable when there's only one item in selected row
                                       return CanEditCellLabel();
                                     });

      _editCellSymbolCmd = new RelayCommand(async (object sender) =>
      {
        await EditCellSymbol(sender);
      },
                                     () =>
                                     {
                                       // Enable when there's one or more item in selected row
                                       return CanEditCellSymbol();
                                     });

      // Receives the clicked row's container as the parameter; it is enabled only when rows exist
      // and the layer belongs to a map.
      _symbolImageClickedCmd = new RelayCommand(async (object sender) =>
      {
        await SymbolImageClicked(sender);
      },
                                       () =>
                                       {
                                         return CanClickSymbolImage();
                                       });

      // Opens one picker holding the symbols of every status row at once.
      _showSymbolPickerForAllCmd = new RelayCommand(async () =>
      {
        await ShowSymbolPickerForAll();
      },
                                     () =>
                                     {
                                       return CanShowSymbolPickerForAll();
                                     });

      // Both adorner commands use HasAdornerSymbol, so they are enabled only while the adorner row
      // is shown and a container exists.
      _editAdornerLabelCmd = new RelayCommand(new Action(async () =>
      {
        await EditAdornerLabel();
      }),
                                     () =>
                                     {
                                       return HasAdornerSymbol();
                                     });

      _adornerSymbolImageClickedCmd = new RelayCommand(new Action(async () =>
      {
        await AdornerSymbolImageClicked();
      }),
                                       () =>
                                       {
                                         return HasAdornerSymbol();
                                       });

      _showAdornerSymbolPickerCmd = new RelayCommand(async () =>
      {
        await ShowSymbolPicker(true);
      },
                                     () =>
                                     {
                                       return CanShowSymbolPicker(true);
                                     });

      // Converts the target into the assignment type the helper keeps;
      // GetRendererTargetOfRendererAssignmentType later converts it back to decide whether the
      // adorner row applies.
      var rendererAssignmentType = NetworkDatasetLayerUtils.GetDefaultRendererAssignmentType(rendererTarget);
      _symbolizerVMBaseHelper = new NetworkDatasetLayerSymbolizerViewModelBaseHelper(rendererAssignmentType, this);

    }
    /// <summary>
    /// Passes true, which Dispose treats as the garbage-collector path: the commands are not
    /// disconnected and the collections are not cleared, and only the base disposal runs.
    /// </summary>
    ~NetworkDatasetLayerRestrictionStatusSymbolizerViewModel()
    {
      Dispose(true);
    }
    #endregion Constructor

    #region ICommand Members

    public ICommand DataGridSelectedItemsCmd
    {
      get
      {
        return _dataGridSelectedItemsCmd;
      }
    }
    /// <summary>
    /// Replaces the selection as a whole instead of applying a change set: every previously
    /// selected container is deselected and removed, then each incoming item is selected and added.
    /// Null entries are skipped. Exceptions are only traced.
    /// </summary>
    public void DataGridSelectedItemsChanged(object sender)
    {
      try
      {
        if (sender == null)
          return;

        // The command parameter is the grid's selected items list; any other parameter type is
        // ignored.
        System.Collections.IList addedItems = sender as System.Collections.IList;
        if (addedItems == null)
          return;

        // Both collections are changed under the lock registered for
        // RestrictionStatusValuesCollection.
        lock (_restrictionStatusValuesCollectionLock)
        {
          // deselect previously selected collection items
          foreach (RestrictionStatusSymbologyContainer selectedSymbol in SelectedRestrictionStatusValuesCollection)
          {
            selectedSymbol.IsSelected = false; // deselect in display
          }
          SelectedRestrictionStatusValuesCollection.Clear();

          #region select new collection items

          for (int i = 0; i < addedItems.Count; i++)
          {
            if (addedItems[i] == null)
              continue;

            var rsv = addedItems[i] as RestrictionStatusSymbologyContainer;
            if (rsv == null)
              return;

            rsv.IsSelected = true;
            SelectedRestrictionStatusValuesCollection.Add(rsv);
          }
          #endregion
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel::" +
                                           "DataGridSelectedItemsChanged ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
      }
    }

    #region Begin/End Edit Row

    public ICommand DataGridRowEditCmd
    {
      get
      {
        return _dataGridRowEditingCmd;
      }
    }
    private bool CanEditDataGridRow()
    {
      // Always enalbe
      return true;
    }
    /// <summary>
    /// Commits a label edit from the grid. The row index picks both the container and the renderer
    /// symbol class at the same position, which holds because InitializeAsync built the containers
    /// in symbol class order. Symbol column edits are ignored. A label that differs from the
    /// class's current label is written into the CIM class and then pushed to the layer's legend.
    /// Failures are traced and shown as the pane error, and the loading message is always cleared.
    /// </summary>
    internal async Task DataGridRowEditing(object args)
    {
      try
      {
        var rowEditingArgs = args as DataGridBehavior.RowEditingArgs;
        if (rowEditingArgs == null)
          return;

        int indexOfUpdatedRSV = rowEditingArgs.RowIndex;
        int indexOfUpdatedColumn = rowEditingArgs.ColumnIndex;
        if (indexOfUpdatedColumn == (int)ColumnIndex.Symbol)
          return;   // Symbol updated in Symbol Picker 

        RestrictionStatusSymbologyContainer symbolContainerVM = null;

        lock (_restrictionStatusValuesCollectionLock)
        {
          // Indexing throws for a row index outside the collection; the catch below turns that
          // into the pane error.
          symbolContainerVM = RestrictionStatusValuesCollection[indexOfUpdatedRSV];
        }
        if (symbolContainerVM == null)
          return;

        #region get model layer

        Layer mapMember = base.SelectedLayer;
        var selectedNetworkDatasetLayer = mapMember as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        #region get update data

        // The content provider for this layer is required here: it supplies the renderer type
        // names for initialization and decides, together with test mode, how the label update is
        // sent.
        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        // Renderers may not have been built yet, so they are initialized from the content
        // provider's next renderer type names before the array is read. The same guard comes
        // before every renderer lookup in this class.
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;

        // The helper returns the renderer matching T and, through the out parameter, its position
        // in the array. That position later selects the legend group tuple and is cast to
        // NDSRendererTarget for the update operation.
        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex) as CIMRestrictionStatusRenderer;
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        int numberOfRSVs = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses.Length;
        if (indexOfUpdatedRSV > numberOfRSVs)
          throw new Exception("restriction status value index not in expected range");
        #endregion code refactored out into NetworkDatasetLayerUtils
        #endregion get update data

        ShowLoadingMessage = true;   // Start WaitMessage

        if (indexOfUpdatedColumn == (int)ColumnIndex.Label)
        {
          #region update label

          #region code refactored into NetworkDatasetLayerUtils into a function
          var groupAndClassIndexes =
            NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);

          // Each tuple holds the legend group index and the first legend class index of one
          // renderer, indexed by the renderer's position in the array.
          var groupAndClassIndexTuple = groupAndClassIndexes[ndRendererIndex];
          int dynamicClassGroupIndex = groupAndClassIndexTuple.Item1;
          // there can be more than one renderer so the start of the renderer's legend group and class
          //  index is retrieved from NetworkDatasetLayerUtils::FindGroupAndFirstLegendClassIndexesOfRenderers 

          // offset the class index to point to the symbol for the updated RSV
          int dynamicClassIndex = (groupAndClassIndexTuple.Item2) + indexOfUpdatedRSV;
          #endregion code refactored into NetworkDatasetLayerUtils into a function

          // The legend class is the renderer's first class plus the row index: with the renderer
          // starting at class 2 and row 3 edited, class 5 is relabeled. The CIM class at the row
          // index receives the new label first, so the in-memory renderer matches the legend.
          var cimSymbolClass = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[indexOfUpdatedRSV];
          var origName = cimSymbolClass.Label;
          var newName = symbolContainerVM.Label;
          // string.Compare here uses the current culture; a label that compares equal, such as a
          // cell committed without changes, triggers no update.
          if (string.Compare(newName, origName) != 0)
          {
            cimSymbolClass.Label = newName;

            // Outside test mode the change runs as a
            // NetworkDatasetLayerUpdateLegendClassLabelOperation that carries both the new and the
            // original label; in test mode the module updates the legend class label directly by
            // project, map and layer URI.
            if (ndsSymbologyContentProvider != null && !FrameworkApplication.TestMode)
              await NetworkDatasetLayerSymbologyContentProvider.DoOperation(
              new NetworkDatasetLayerUpdateLegendClassLabelOperation(
                base.SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)ndRendererIndex, dynamicClassGroupIndex, dynamicClassIndex, newName, origName));
            else
              await NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassLabelAsync(
                InternalProjectExtensions.GetID(Project.Current), base.SelectedLayer.Map.URI, base.SelectedLayer.URI,
                dynamicClassGroupIndex, dynamicClassIndex, newName, Progressor.None);
          }
          #endregion update label
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel::" +
                                           "DataGridRowEditing ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);

        // The pane shows the generic failure resource followed by the exception message in
        // brackets.
        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        ShowLoadingMessage = false;   // BusyIndicator.IsBusy = false; Stop WaitMessage
      }
    }

    #endregion Begin/End Edit Row

    #region Edit Cell Label

    public ICommand EditCellLabelCmd
    {
      get
      {
        return _editCellLabelCmd;
      }
    }
    /// <summary>
    /// Label editing targets a single row, so exactly one selected row is required.
    /// </summary>
    private bool CanEditCellLabel()
    {
      if (!ViewModelInitialized ||
        SelectedRestrictionStatusValuesCollection == null ||
        SelectedRestrictionStatusValuesCollection.Count != 1)
        return false;

      return true;
    }
    /// <summary>
    /// Starts in-place editing of the Label cell of the selected row. The parameter may be the
    /// DataGrid itself or a BindingProxy whose Data is the grid. With a full row selected,
    /// SelectedCells holds one cell per column, so position 1 is the Label cell; when fewer cells
    /// are selected the current cell is left as it is and editing starts there.
    /// </summary>
    internal void EditCellLabel(object sender)
    {
      if (sender == null ||
        !CanEditCellLabel())
        return;

      var dataGrid = sender as DataGrid;
      if (dataGrid == null)
      {
        var bindingProxy = sender as BindingProxy;
        if (bindingProxy is not null)
        {
          dataGrid = bindingProxy.Data as DataGrid;
        }
        if (dataGrid == null)
          return;
      }

      if (dataGrid.SelectedCells == null)
        return;

      // Editing label column
      int labelColumn = (int)ColumnIndex.Label;
      if (dataGrid.SelectedCells.Count > labelColumn)
        dataGrid.CurrentCell = dataGrid.SelectedCells[labelColumn];

      dataGrid.BeginEdit();
    }

    #endregion Edit Cell Label

    #region Edit Cell Symbol

    public ICommand EditCellSymbolCmd
    {
      get
      {
        return _editCellSymbolCmd;
      }
    }
    /// <summary>
    /// Symbol editing accepts any number of selected rows, since the picker can take several
    /// symbols.
    /// </summary>
    private bool CanEditCellSymbol()
    {
      if (!ViewModelInitialized)
        return false;

      if (SelectedRestrictionStatusValuesCollection == null)
        return false;

      if (!SelectedRestrictionStatusValuesCollection.Any())
        return false;      

      return true;
    }
    /// <summary>
    /// Opens the picker for the selected status rows; when the command is disabled the call just
    /// completes.
    /// </summary>
    internal async Task EditCellSymbol(object sender)
    {
      if (!CanEditCellSymbol())
      {
        await Task.FromResult(0);
        return;
      }

      await ShowSymbolPicker(false);
    }

    #endregion Edit Cell Symbol

    #region Symbol Image Clicked

    public ICommand SymbolImageClickedCmd
    {
      get
      {
        return _symbolImageClickedCmd;
      }
    }
    /// <summary>
    /// Requires an initialized view model, at least one row and a layer attached to a map;
    /// SymbolImageClicked checks the clicked row itself.
    /// </summary>
    private bool CanClickSymbolImage()
    {
      if (!ViewModelInitialized ||
        RestrictionStatusValuesCollection == null ||
        RestrictionStatusValuesCollection.Count == 0 ||
        SelectedLayer == null ||
        SelectedLayer.Map == null)
        return false;

      return true;
    }
    /// <summary>
    /// Makes the clicked row the only selected and current row, then opens the picker for it.
    /// Exceptions from either step are discarded without tracing.
    /// </summary>
    internal async Task SymbolImageClicked(object sender)
    {
      try
      {
        var rsvContainer = sender as RestrictionStatusSymbologyContainer;
        if (rsvContainer == null ||
          !CanClickSymbolImage())
        {
          await Task.FromResult(0);
          return;
        }

        // Remove previously selected RSV to clearly show RSV that is being 
        // viewed (selected) for update
        #region Unselect SelectedRSVS
        foreach (var selectedSymbol in SelectedRestrictionStatusValuesCollection)
        {
          selectedSymbol.IsSelected = false; // deselect in display
        }
        SelectedRestrictionStatusValuesCollection.Clear();
        #endregion

        rsvContainer.IsSelected = true;
        SelectedRestrictionStatusValuesCollection.Add(rsvContainer);
        SelectedRestrictionStatusValue = rsvContainer;

        await ShowSymbolPicker(false);

      }
      catch (Exception)
      {
      }
    }

    #endregion Symbol Image Clicked

    #region Show Symbol Picker for All RSVs

    public ICommand ShowSymbolPickerForAllCmd
    {
      get
      {
        return _showSymbolPickerForAllCmd;
      }
    }
    private bool CanShowSymbolPickerForAll()
    {
      if (!ViewModelInitialized ||
        RestrictionStatusValuesCollection == null ||
        RestrictionStatusValuesCollection.Count == 0 ||
        SelectedLayer == null ||
        SelectedLayer.Map == null)
        return false;

      return true;
    }
    /// <summary>
    /// Sends the symbols of all status rows to one picker. Every row is added to
    /// _updatedRestrictionStatusValues in collection order. The picker type comes from the first
    /// class's symbol, so an empty class array or an unrecognized symbol stops the method before
    /// the picker opens. Unlike ShowSymbolPicker, it does not rebuild the grid selection
    /// afterwards.
    /// </summary>
    internal async Task ShowSymbolPickerForAll()
    {
      try
      {
        if (!CanShowSymbolPickerForAll())
        {
          await Task.FromResult(0);
          return;
        }
        // Cleared so that ApplySymbols keeps the pending list built here instead of rebuilding it
        // from a selected legend class.
        _selectedLegendClass = null;

        #region get model layer

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        #region get update data

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex) as CIMRestrictionStatusRenderer;
        
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        #endregion code refactored out into NetworkDatasetLayerUtils
        #endregion get update data

        ShowLoadingMessage = true;   // Show loading

        #region Remove previouly updated restriction stataus values
        _updatedRestrictionStatusValues.Clear();
        // Set to false rather than null. Because the value is non-null, ApplySymbols counts a
        // picker as pending, and because GetValueOrDefault yields false, it takes the status-row
        // path.
        _isUpdatededOneWayAdorner = false;
        #endregion

        // The picker type is taken from the first status symbol. If there are no status classes
        // the type is Unknown and no picker opens.
        var symbolPIcker = SymbolizerUtils.GetStyleItemTypeFromSymbol(ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses.FirstOrDefault()?.Symbol);
        if (symbolPIcker == StyleItemType.Unknown)
        {
          await Task.FromResult(0);
          return;
        }

          #region collect updated RSVs
          List<CIMSymbolReference> updateSymbols = new List<CIMSymbolReference>();

        // IndexOf recovers each container's position, which is also its symbol class index; for
        // example, the third row reads RestrictionStatusSymbolClasses[2].
        foreach (var selectedSymbol in RestrictionStatusValuesCollection)
        {
          int symbolIndex = RestrictionStatusValuesCollection.IndexOf(selectedSymbol);
          var cimSymbol = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[symbolIndex].Symbol;
          updateSymbols.Add(cimSymbol);
          _updatedRestrictionStatusValues.Add(selectedSymbol);
        }
        #endregion
        List<String> updateSymbolsXml = new List<string>();
        foreach (var updateSymbol in updateSymbols)
        {
          // Symbols go to the picker as serialized CIM XML, one string per row, in the same order
          // as the pending list.
          var xml = await Util.SerializeCIMObjectAsync(updateSymbol);
          updateSymbolsXml.Add(xml);
        }
      // Passes this view model as the ISymbolApply target, along with the picker type, the base
      // viewing mode and the XML list.
      await ndsSymbologyContentProvider.ShowSymbolPickerPage(this, symbolPIcker, base.SymbolViewingMode, updateSymbolsXml);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel::ShowSymbolPickerForAll ---");
        Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        ShowLoadingMessage = false;
      }
      
    }
    #endregion Show Symbol Picker for All RSVs

    #region Edit Adorner Label

    public ICommand EditAdornerLabelCmd
    {
      get
      {
        return _editAdornerLabelCmd;
      }
    }

    /// <summary>
    /// Commits an edited one-way adorner label. The adorner's legend class comes after all status
    /// classes of the renderer, at the first class index plus the status class count plus the
    /// adorner's position in the adorner class array. With the renderer starting at 0, 4 status
    /// classes and the one-way class at adorner index 1, legend class 5 is relabeled. A missing
    /// one-way class throws into the pane error.
    /// </summary>
    internal async Task EditAdornerLabel()
    {
      try
      {
        #region get model layer

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        #region get update data

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;


        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex) as CIMRestrictionStatusRenderer;
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        // A null status class array counts as zero classes here, so the adorner offset still
        // resolves.
        int numberOfRSVs = (ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses == null ? 0 : ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses.Length);

        // Finds the first adorner class whose directions are OneWayIndirectionDirection; the check
        // below relies on a negative result when none is found.
        int adorners = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses.SafeFindIndex(a => a.TraversableDirections == TraversableDirections.OneWayIndirectionDirection);
        if (adorners < 0)
          throw new Exception("one-way adorner is null");

        #endregion code refactored out into NetworkDatasetLayerUtils

        #endregion get update data

        ShowLoadingMessage = true;   // BusyIndicator.IsBusy = true; Start WaitMessage

     
        #region code refactored into NetworkDatasetLayerUtils into a function
        var groupAndClassIndexes =
          NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);

        var groupAndClassIndexTuple = groupAndClassIndexes[ndRendererIndex];
        int dynamicClassGroupIndex = groupAndClassIndexTuple.Item1;
        // there can be more than one renderer so the start of the renderer's legend group and class
        //   index is retrieved from NetworkDatasetLayerUtils::FindGroupAndFirstLegendClassIndexesOfRenderers 
        //  NOTE: first class of first group may have restriction status symbols starting with HasAccess, Restricted, ...
        //  NOTE: one-way adorners are called 'traversable directions adorners' in renderer class names and symbols

        // offset the class index to point to the symbol for the adorner
        int dynamicClassIndex = (groupAndClassIndexTuple.Item2) + numberOfRSVs + adorners;
        #endregion code refactored into NetworkDatasetLayerUtils into a function

        var cimSymbolClass = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses[adorners];
        var origName = cimSymbolClass.Label;
        // The new text comes from the OneWayAdorner container, whose Label the view edits, and is
        // compared with the CIM class label as in DataGridRowEditing.
        var newName = OneWayAdorner.Label;
        if (string.Compare(newName, origName) != 0)
        {
          cimSymbolClass.Label = newName;

          if (ndsSymbologyContentProvider != null && !FrameworkApplication.TestMode)
            await NetworkDatasetLayerSymbologyContentProvider.DoOperation(
            new NetworkDatasetLayerUpdateLegendClassLabelOperation(
              base.SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)ndRendererIndex, dynamicClassGroupIndex, dynamicClassIndex, newName, origName));
          else
            await NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassLabelAsync(
              InternalProjectExtensions.GetID(Project.Current), base.SelectedLayer.Map.URI, base.SelectedLayer.URI,
              dynamicClassGroupIndex, dynamicClassIndex, newName, Progressor.None);
        }

      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel::" +
                                           "EditAdornerLabel ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        ShowLoadingMessage = false;   // BusyIndicator.IsBusy = false; Stop WaitMessage
      }
    }

    #endregion Edit Adorner Label

    #region Adorner Symbol Image Clicked

    public ICommand AdornerSymbolImageClickedCmd
    {
      get
      {
        return _adornerSymbolImageClickedCmd;
      }
    }

    /// <summary>
    /// Opens the adorner picker when the adorner row is available; exceptions are discarded without
    /// tracing.
    /// </summary>
    internal async Task AdornerSymbolImageClicked()
    {
      try
      {
        if (!HasAdornerSymbol())
        {
          await Task.FromResult(0);
          return;
        }

        await ShowSymbolPicker(true);
      }
      catch (Exception)
      {
      }
    }

    #endregion Adorner Symbol Image Clicked

    #region Show Symbol Picker

    public ICommand ShowAdornerSymbolPickerCmd
    {
      get
      {
        return _showAdornerSymbolPickerCmd;
      }
    }
    /// <summary>
    /// With applyToAdorners, the adorner row must be shown and must have a container; otherwise at
    /// least one status row must be selected, and a null selected collection counts as empty.
    /// </summary>
    private bool CanShowSymbolPicker(bool applyToAdorners)
    {
      if (!ViewModelInitialized ||
        SelectedLayer == null ||
        SelectedLayer.Map == null)
        return false;

      if (applyToAdorners)
      {
        // one-way adorn-item is selected
        if (!ShowOneWayAdorner ||
          OneWayAdorner == null)
          return false;
      }
      else if ((SelectedRestrictionStatusValuesCollection?.Count ?? 0) == 0)
      {
        // no item from the data grid is selected
        return false;
      }

      return true;
    }

    /// <summary>
    /// Opens the symbol picker for either the one-way adorner or the selected status rows, and
    /// records what was sent so ApplySymbols can match the returned symbols. Pending state is reset
    /// first, then the adorner path sets the flag to true while the status path fills the list in
    /// selection order. Nothing opens when no XML was produced or the first symbol's picker type is
    /// Unknown. Once the picker page call returns, the status rows that were sent are reselected
    /// and the first becomes current.
    /// </summary>
    private async Task ShowSymbolPicker(bool applyToAdorners)
    {
      try
      {
        if (!CanShowSymbolPicker(applyToAdorners))
        {
          await Task.FromResult(0);
          return;
        }
        // Cleared so that a picker result is applied to the pending list rather than to a
        // previously selected legend class.
        _selectedLegendClass = null;

        #region get model layer

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        #region get update data

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;


        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex) as CIMRestrictionStatusRenderer;
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        #endregion code refactored out into NetworkDatasetLayerUtils

        #endregion get update data

        #region Remove previouly updated RSVs
        _updatedRestrictionStatusValues.Clear();
        _isUpdatededOneWayAdorner = null;
        #endregion

        List<CIMSymbolReference> updateSymbols = new List<CIMSymbolReference>();
        if (applyToAdorners)
        {
          // Takes the point symbol of the first one-way adorner class; the null-conditional
          // operator yields null when the adorner class array is null.
          var adpAdornerSymboCIMSymbolRef = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses?.Where(a=>a.TraversableDirections == TraversableDirections.OneWayIndirectionDirection).Select(a => a.AdornerPointSymbol).FirstOrDefault();
          updateSymbols.Add(adpAdornerSymboCIMSymbolRef);
          _isUpdatededOneWayAdorner = true;
        }
        else
        {
          #region collect updated RSVs
          // Selection order decides the XML order, and ApplySymbols pairs the results with
          // _updatedRestrictionStatusValues in that same order.
          foreach (var selectedSymbol in SelectedRestrictionStatusValuesCollection)
          {
            int symbolIndex = RestrictionStatusValuesCollection.IndexOf(selectedSymbol);
            var cimSymbol = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[symbolIndex].Symbol;
            updateSymbols.Add(cimSymbol);
            _updatedRestrictionStatusValues.Add(selectedSymbol);
          }
          #endregion
        }

        List<string> updateSymbolsXml = new List<string>();
        foreach (var updateSymbol in updateSymbols)
        {
          var xml = await Util.SerializeCIMObjectAsync(updateSymbol);
          updateSymbolsXml.Add(xml);
        }

        if (updateSymbolsXml.Count == 0)
        {
          await Task.FromResult(0);
          return;
        }

        // The picker type follows the first symbol, so when several rows are selected, all their
        // symbols open under that one type.
        var symbolPIcker = SymbolizerUtils.GetStyleItemTypeFromSymbol(updateSymbols.FirstOrDefault());
        if (symbolPIcker == StyleItemType.Unknown)
        {
          await Task.FromResult(0);
          return;
        }

        await ndsSymbologyContentProvider.ShowSymbolPickerPage(this, symbolPIcker, base.SymbolViewingMode, updateSymbolsXml);

        // The selection is rebuilt from the pending list, so the rows that were sent stay
        // highlighted and the first of them becomes current.
        if (applyToAdorners == false)
        {
          SelectedRestrictionStatusValuesCollection.Clear();
          foreach (var symbol in _updatedRestrictionStatusValues)
          {
            symbol.IsSelected = true;  // also update container status IsSelected
            SelectedRestrictionStatusValuesCollection.Add(symbol);
          }
          if (SelectedRestrictionStatusValuesCollection.Count > 0)
            SelectedRestrictionStatusValue = SelectedRestrictionStatusValuesCollection.FirstOrDefault();
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel::ShowSymbolPicker ---");
        Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        ShowLoadingMessage = false;
      }
    }

    #endregion Show Symbol Picker

    #endregion ICommand Members

    #region Utility Methods

    private bool CanUpdateRestrictionStatusRenderer()
    {
      if (!ViewModelInitialized)
        return false;

      return true;
    }

    internal async Task UpdateRestrictionStatusRenderer()
    {
      try
      {
        if (!ViewModelInitialized)
        {
          await Task.FromResult(0);
          return;
        }

        if (SelectedLayer == null)
          throw new Exception("no selected layer");

        #region get model layer

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var renderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);

        int ndRendererIndex = -1;


        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(renderers, out ndRendererIndex) as CIMRestrictionStatusRenderer;

        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        #endregion code refactored out into NetworkDatasetLayerUtils

        ShowLoadingMessage = true;   // Show loading
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel" +
                                           "::ISymbolApply::UpdateRestrictionStatusRenderer ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        ShowLoadingMessage = false;   // BusyIndicator.IsBusy = false; Stop WaitMessage
      }
    }
    /// <summary>
    /// Shared enable test for the adorner label and adorner image commands; it checks the same
    /// conditions as CanShowSymbolPicker(true).
    /// </summary>
    private bool HasAdornerSymbol()
    {
      if (!ViewModelInitialized ||
        !ShowOneWayAdorner ||
        OneWayAdorner == null ||
        SelectedLayer == null ||
        SelectedLayer.Map == null)
        return false;

      return true;
    }
    #endregion

    #region Base Overrides

    /// <summary>
    /// garbageCollector true is the finalizer path, where only the base disposal runs. The explicit
    /// path also disconnects all nine commands, empties both collections and clears the current
    /// row. The Disposed check makes any later call do nothing.
    /// </summary>
    public override void Dispose(bool garbageCollector)
    {
      // Nothing is released if the view model was already disposed.
      if (Disposed)
        return;
      if (!garbageCollector)
      {
        _showAdornerSymbolPickerCmd.Disconnect();
        _adornerSymbolImageClickedCmd.Disconnect();
        _editAdornerLabelCmd.Disconnect();
        _showSymbolPickerForAllCmd.Disconnect();
        _symbolImageClickedCmd.Disconnect();
        _editCellSymbolCmd.Disconnect();
        _editCellLabelCmd.Disconnect();
        _dataGridRowEditingCmd.Disconnect();
        _dataGridSelectedItemsCmd.Disconnect();

        if (SelectedRestrictionStatusValuesCollection != null)
          SelectedRestrictionStatusValuesCollection.Clear();
        if (RestrictionStatusValuesCollection != null)
          RestrictionStatusValuesCollection.Clear();
        SelectedRestrictionStatusValue = null;
      }
      base.Dispose(garbageCollector);
    }

    /// <summary>
    /// Builds the grid rows. Each status symbol class becomes a container holding its status, its
    /// label and a legend patch rendered for the active view's color settings, taken from the
    /// legend class at the renderer's first class index plus the row index. For the edges target it
    /// also builds the one-way adorner container from the legend class that follows the status
    /// classes. Initialization completes only for a connected layer.
    /// </summary>
    public override async Task InitializeAsync(string identifier = null)
    {
      try
      {
        // Returns at once after a successful run; rows are appended without clearing, so this
        // guard is what keeps a second set from being added.
        if (ViewModelInitialized)
          return;
        #region get model layer, checks, parameter


        Layer mapMember = SelectedLayer;
        if (mapMember == null)
          throw new Exception("no selected layer");

        var selectedNetworkDatasetLayer = mapMember as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");
        #endregion

        // Clears any earlier error before the rows are built.
        ShowLoadingMessage = true;   // Start WaitMessage
        DockPaneErrorState = false;
        DockPaneErrorInfo = string.Empty;

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        // Same lookup sequence as every other operation; only the renderer of type T is read.
        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex) as CIMRestrictionStatusRenderer;
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        #region code refactored into NetworkDatasetLayerUtils into a function
        var groupAndClassIndexes =
          NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);

        var groupAndClassIndexTuple = groupAndClassIndexes[ndRendererIndex];
        int dynamicClassGroupIndex = groupAndClassIndexTuple.Item1;
        int dynamicClassIndex = groupAndClassIndexTuple.Item2;
        // there can be more than one renderer so the start of the renderer's legend group and class
        //   index is retrieved from NetworkDatasetLayerUtils::FindGroupAndFirstLegendClassIndexesOfRenderers 
        //  NOTE: first class of first group may have restriction status symbols starting with HasAccess, Restricted, ...
        //  NOTE: one-way adorners are called 'traversable directions adorners' in renderer class names and symbols
        #endregion code refactored into NetworkDatasetLayerUtils into a function
        #endregion code refactored out into NetworkDatasetLayerUtils

        ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);

        // One row per status symbol class; the legend group must hold at least the first index
        // plus this count of classes, or indexing throws into the catch.
        int dynamicClasses = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses.Length;
        IReadOnlyList<LegendClass> dynamicClassSymbols =
                                             base.SelectedLayer.LegendGroups[dynamicClassGroupIndex].LegendClasses;
        #region refresh restriction status values
        // legendClassIndex advances with index: with the renderer's classes starting at 3, rows 0,
        // 1 and 2 read legend classes 3, 4 and 5.
        for (int index = 0, legendClassIndex = dynamicClassIndex;
          index < dynamicClasses;
          index++, legendClassIndex = dynamicClassIndex + index)
        {
          LegendClass dynamicLegendClass = dynamicClassSymbols[legendClassIndex];
          var cimRestrictionStatusClass = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[index];
          RestrictionStatusSymbologyContainer rsv =
            new RestrictionStatusSymbologyContainer(cimRestrictionStatusClass.Status,
                                                    cimRestrictionStatusClass.Label,
                                                    Utilities.QueryLegendPatchForColorSettings(dynamicLegendClass, colorSettings),
                                                    null);
          // Use thread safe BulkObservableCollection<>
          RestrictionStatusValuesCollection.Add(rsv);
        }
        #endregion

        #region code refactored into NetworkDatasetLayerUtils into a function
        // Maps the helper's assignment type back to a target; only NDSRendererTarget.Edges gets
        // adorner handling.
        var updatedRendererTarget = NetworkDatasetLayerUtils.GetRendererTargetOfRendererAssignmentType(this._symbolizerVMBaseHelper.RendererAssignmentType);
        #endregion code refactored into NetworkDatasetLayerUtils into a function        

        #region oneway adorners
        // one-way adorners are symbol class members of the restriction status renderer
        // one-way adorners are also called 'traversable directions adorners' in renderer class names and symbols
        TraversableDirectionsAdornerPointSymbologyContainer rsv2 = null;
        bool hasAdornerInRendererSymbolClasses = false;
        // The adorner (the one-way arrows) is only shown when this view model draws the edges target.
        if (updatedRendererTarget == NDSRendererTarget.Edges)
        {

          // Position of the one-way class among the adorner classes, or negative when there is
          // none.
          int adorners = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses.SafeFindIndex(a => a.TraversableDirections == TraversableDirections.OneWayIndirectionDirection);
          if (adorners >= 0)
          {
            var adornerSymbolClass = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses[adorners];

            // dynamicClassIndex must be the index of the adorner legend class in the renderer symbology toc
            // Scenario is that dynamicClassIndex points to the HasAccess legend class
            //  examine renderer symbol class members of the NetworkDatasetLayer.Renderer.RestrictionStatusRenderer
            //  and find the index of the index of the one-way adorner
            //  Once the index of the one-way adorner is known, add that index (offset) to the dynamicClassIndex
            int adorner_legendLayerClassIndex = adorners + dynamicClassIndex + dynamicClasses;
            // Adorner legend classes follow the status classes, so the one-way legend class is the
            // first index plus the status class count plus the adorner position: with first index
            // 0, 3 status classes and adorner position 0, legend class 3 is used.
            var adorner_dynamicLegendClass = dynamicClassSymbols[adorner_legendLayerClassIndex];

            if (adornerSymbolClass != null)
            {
              hasAdornerInRendererSymbolClasses = true;
              rsv2 =
                  new TraversableDirectionsAdornerPointSymbologyContainer(
                  adornerSymbolClass.TraversableDirections,
                  adornerSymbolClass.Label,
                  Utilities.QueryLegendPatchForColorSettings(adorner_dynamicLegendClass, colorSettings),
                  null);
            }
          }
          // Both are set together, so without a one-way class OneWayAdorner is null and the row is
          // hidden.
          OneWayAdorner = rsv2;
          ShowOneWayAdorner = hasAdornerInRendererSymbolClasses;
        }
        #endregion

        // The base initialization runs after the rows are built, and the connection check follows
        // it.
        await base.InitializeAsync();
        #region check ConnectionStatus.Connected
        // check ConnectionStatus.Connected when done
        if (SelectedLayer.ConnectionStatus != ConnectionStatus.Connected)
        {
          // A disconnected layer still gets its rows and adorner built, but ViewModelInitialized
          // stays false, so every check that requires it keeps returning false, and the
          // invalid-source message replaces the generic failure text.
          ViewModelInitialized = false;
          DockPaneErrorState = true;
          DockPaneErrorInfo = NetworkDatasetLayerRendererRes.LayerInvalidSource;
          return;
        }

        #endregion check ConnectionStatus.Connected

        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel" +
                                           "::InitializeAsync ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";

      }
      finally
      {
        ShowLoadingMessage = false;   // Stop WaitMessage
      }
    }

    /// <summary>
    /// Rereads labels and legend patches from the layer's legend into the existing rows without
    /// rebuilding the collection. Legend class labels are also copied into the renderer's status
    /// and adorner CIM classes, so for labels the legend wins over the renderer.
    /// ViewModelInitialized is false while the update runs, which disables the checks that require
    /// it, and is set back to true only when every step succeeds.
    /// </summary>
    public override async Task Refresh(bool background = false)
    {
      // Records whether this call starts the loading message; only then does it stop it, so a
      // message a caller has already shown is left on.
      bool updateShowLoadingMessageState = !ShowLoadingMessage ? true : false;
      try
      {
        if (SelectedLayer == null)
          throw new Exception("no selected layer");

        #region get model layer

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        if (updateShowLoadingMessageState)
          ShowLoadingMessage = true;   // Start WaitMessage
        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        var ndRestrictionStatusRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex) as CIMRestrictionStatusRenderer;
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("restriction status renderer is null");

        var groupAndClassIndexes = 
          NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);

        var groupAndClassIndexTuple = groupAndClassIndexes[ndRendererIndex];
        int dynamicClassGroupIndex = groupAndClassIndexTuple.Item1;
        int dynamicClassIndex = groupAndClassIndexTuple.Item2;
        // there can be more than one renderer so the start of the renderer's legend group and class
        //   index is retrieved from NetworkDatasetLayerUtils::FindGroupAndFirstLegendClassIndexesOfRenderers 
        //  NOTE: first class of first group may have restriction status symbols starting with HasAccess, Restricted, ...
        //  NOTE: one-way adorners are called 'traversable directions adorners' in renderer class names and symbols
        #endregion code refactored out into NetworkDatasetLayerUtils

        // Reset values and collections to force refresh
        ViewModelInitialized = false;
        DockPaneErrorState = false;
        DockPaneErrorInfo = string.Empty;

        // Refresh UI      
        int dynamicClasses = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses.Length;
        IReadOnlyList<LegendClass> dynamicClassSymbols =
                                             base.SelectedLayer.LegendGroups[dynamicClassGroupIndex].LegendClasses;
        #region reload restriction status labels and symbol images
        // Patches are built in a first pass outside the lock, so the locked section below only
        // assigns properties.
        ImageSource[] legendPatchImageSources = new ImageSource[dynamicClasses];
        ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
        for (int index = 0; index < dynamicClasses; index++)
        {
          LegendClass dynamicLegendClass = dynamicClassSymbols[dynamicClassIndex + index];
          ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[index].Label = dynamicLegendClass.Label;
          legendPatchImageSources[index] = Utilities.QueryLegendPatchForColorSettings(dynamicLegendClass, colorSettings);
        }
        // lock collections for thread saftey during rebuilding collection
        lock (_restrictionStatusValuesCollectionLock)
        {
          // Rows are updated by position, which assumes InitializeAsync created at least as many
          // containers as there are status classes; each row's status is left unchanged.
          for (int index = 0; index < dynamicClasses; index++)
          {
            RestrictionStatusSymbologyContainer rsv = RestrictionStatusValuesCollection[index];
            CIMRestrictionStatusSymbolClass rClass = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[index];

            // RestrictionStatusStatus cannot change because of updates

            // RestrictionStatusStatus could change label
            rsv.Label = rClass.Label;

            // Update legend patch
            rsv.SymbolImage = legendPatchImageSources[index];

          }
        }
        #endregion

        #region code refactored into NetworkDatasetLayerUtils into a function
        // Adorner handling again applies only to the edges target; for other targets OneWayAdorner
        // and ShowOneWayAdorner keep their values.
        var updatedRendererTarget = NetworkDatasetLayerUtils.GetRendererTargetOfRendererAssignmentType(_symbolizerVMBaseHelper.RendererAssignmentType);
        #endregion code refactored into NetworkDatasetLayerUtils into a function
        if (updatedRendererTarget == NDSRendererTarget.Edges)
        {
          TraversableDirectionsAdornerPointSymbologyContainer rsv2 = null;
          bool hasAdornerInRendererSymbolClasses = false;

          int adorners = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses.SafeFindIndex(a => a.TraversableDirections == TraversableDirections.OneWayIndirectionDirection);
          if (adorners >= 0)
          {
            // dynamicClassIndex must be the index of the adorner legend class in the renderer symbology toc
            // Scenario is that dynamicClassIndex points to the HasAccess legend class
            //  examine renderer symbol class members of the NetworkDatasetLayer.Renderer.RestrictionStatusRenderer
            //  and find the index of the index of the one-way adorner
            //  Once the index of the one-way adorner is known, add that index (offset) to the dynamicClassIndex            
            int adorner_legendLayerClassIndex = dynamicClassIndex + dynamicClasses + adorners;
            // Uses the same index rule as InitializeAsync; the adorner class label is overwritten
            // with the legend label before the new container is built.
            LegendClass adorner_dynamicLegendClass = dynamicClassSymbols[adorner_legendLayerClassIndex];
            var adornerSymbolClass = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses[adorners];
            if (adornerSymbolClass != null)
            {
              adornerSymbolClass.Label = adorner_dynamicLegendClass.Label;
              hasAdornerInRendererSymbolClasses = true;
              rsv2 =
                new TraversableDirectionsAdornerPointSymbologyContainer(
                  adornerSymbolClass.TraversableDirections,
                  adornerSymbolClass.Label,
                  Utilities.QueryLegendPatchForColorSettings(adorner_dynamicLegendClass, colorSettings),
                  null);
            }
          }

          // Without a one-way class, the existing container is blanked and dropped. When a class
          // exists, an existing container is updated in place so bindings keep the same instance,
          // and the new one is used only when there was none.
          if (rsv2 == null)
          {
            var currentOneWayAdorner = OneWayAdorner;
            if (currentOneWayAdorner != null)
            {
              currentOneWayAdorner.Label = string.Empty;
              currentOneWayAdorner.SymbolImage = null;
              OneWayAdorner = null;
            }
          }
          else
          {
            if (OneWayAdorner == null)
              OneWayAdorner = rsv2;
            else
            {
              OneWayAdorner.Label = rsv2.Label;
              OneWayAdorner.SymbolImage = rsv2.SymbolImage;
            }
          }

          ShowOneWayAdorner = hasAdornerInRendererSymbolClasses;
        }

        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel" +
                                           "::Refresh ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        if (updateShowLoadingMessageState)
          ShowLoadingMessage = false;   // Stop WaitMessage
      }
    }

    #endregion Base Overrides

    #region ISymbolApply

    /// <summary>
    /// Receives symbols from the picker as XML and applies them in one of two ways. If no picker
    /// updates are pending, or the view model is not initialized, the single symbol goes to the
    /// legend class in _selectedLegendClass and only that row's patch is refreshed. Otherwise the
    /// returned symbols replace the adorner symbol or the pending rows' symbols in the CIM
    /// renderer, patches are generated from the XML, and the whole renderer is replaced on the
    /// layer together with the old and new symbol XML.
    /// </summary>
    async Task ISymbolApply.ApplySymbols(List<String> symbolsXml)
    {
      try
      {
        DockPaneErrorState = false;
        DockPaneErrorInfo = string.Empty;

        // no need to check if the ViewModel has been initialized

        #region get model layer

        var selectedNetworkDatasetLayer = SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        #endregion model layer

        #region get update data

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
        {
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());
        }
        #region code refactored out into NetworkDatasetLayerUtils
        var ndRendererArray = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        var ndRendererObject = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(ndRendererArray, out ndRendererIndex);

        var ndRestrictionStatusRenderer = ndRendererObject as CIMRestrictionStatusRenderer;
        if (ndRestrictionStatusRenderer == null)
          throw new Exception("not restriction status renderer");

        await Util.SerializeCIMObjectAsync(ndRestrictionStatusRenderer);
        #endregion code refactored out into NetworkDatasetLayerUtils
        #endregion get update data

        ShowLoadingMessage = true;   // Show loading

        #region update and save dynamic label

        bool isAdorner = false;

        // Patch bitmaps in both paths are rendered with the active view's color settings.
        ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);

        bool hasUpdates = false;
        // Pending updates are honored only on an initialized view model; otherwise every call
        // takes the legend class path.
        if (ViewModelInitialized)
        {
          #region check for updates
          hasUpdates =
            _updatedRestrictionStatusValues.Any() ||
            _isUpdatededOneWayAdorner != null;
          #endregion
        }

        // Filled only in the picker path, in the same order as symbolsXml.
        List<string> oldSymbolsXml = new List<string>();

        #region apply symbols

        #region apply symbol in toc
        if (!hasUpdates)
        {
          // The legend class path accepts exactly one symbol; zero or several throw into the pane
          // error.
          if ((symbolsXml?.Count ?? 0) != 1)
            throw new Exception("symbol count not in expected range");
          if (_selectedLegendClass == null)
            throw new Exception("legend class is null");

          #region code refactored out into NetworkDatasetLayerUtils
          // Outside test mode, the current layer symbol for that legend class is read first and
          // passed with the new XML to a TOC symbol update operation; in test mode the module sets
          // the legend class symbol directly.
          if (ndsSymbologyContentProvider != null && !FrameworkApplication.TestMode)
          {
            var layerSymbol =
                 await NetworkAnalysisTransportationModule.MappingInternal.QueryLayerSymbolAsync(
                  InternalProjectExtensions.GetID(Project.Current), base.SelectedLayer.Map.URI, base.SelectedLayer.URI,
                  _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, -1, RendererTarget.Default, Progressor.None);
            await NetworkDatasetLayerSymbologyContentProvider.DoOperation(
            new NetworkDatasetLayerSymbolizerUpdateTOCSymbolOperation
               (SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)ndRendererIndex,
               symbolsXml.First<string>(), layerSymbol, _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex)
              );
          }
          else
            await NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassSymbolAsync(
              InternalProjectExtensions.GetID(Project.Current), base.SelectedLayer.Map.URI, base.SelectedLayer.URI,
              _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, symbolsXml.First<string>(), Progressor.None);
          #endregion code refactored out into NetworkDatasetLayerUtils

          var groupAndClassIndexes =
                        NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, ndRendererArray);
          var groupAndClassIndexTuple = groupAndClassIndexes[ndRendererIndex];
          int dynamicClassGroupIndex = groupAndClassIndexTuple.Item1;

          // update symbol patch
          // whether the updated legend class is for an adorner or a restriction status symbol affects
          // which symbol patch gets updated and which list is used to find the updated symbol
          isAdorner = _selectedLegendClass.ClassIndex < RestrictionStatusValuesCollection.Count ? false : true;

          // A class index at or beyond the status row count is taken as the adorner: with 4 status
          // rows, class index 4 refreshes the adorner patch and index 2 refreshes row 2. The patch
          // is read back from the layer's updated legend class.
          int listIndex = _selectedLegendClass.ClassIndex;
          if (listIndex >= base.SelectedLayer.LegendGroups[dynamicClassGroupIndex].LegendClasses.Count)
            throw new Exception("symbol count not in expected range");

          // update dynamic symbol image/patch
          ImageSource legendPatch = Utilities.QueryLegendPatchForColorSettings(
                                                    base.SelectedLayer.LegendGroups[dynamicClassGroupIndex].LegendClasses[listIndex],
                                                    colorSettings);
          if (isAdorner)
            OneWayAdorner.SymbolImage = legendPatch;
          else
            RestrictionStatusValuesCollection[listIndex].SymbolImage = legendPatch;
          // Returns before the renderer replacement below, since the legend class update above has
          // already been sent for the layer.
          return;
        }
        #endregion

        else
        #region apply symbol in symbol picker
        {
          // draw (process) each symbol
          if ((symbolsXml == null || symbolsXml.Count == 0))
            throw new Exception("no symbols xml");

          // false both after ShowSymbolPickerForAll and when only the pending list is set.
          isAdorner = _isUpdatededOneWayAdorner.GetValueOrDefault();
          // The adorner picker sent one symbol and the status picker sent one per pending row, so
          // the returned count must match.
          bool symbolCountCorrect = false;
          if (isAdorner)
          {
            symbolCountCorrect = symbolsXml.Count == 1;
          }
          else
          {
            symbolCountCorrect = symbolsXml.Count == _updatedRestrictionStatusValues.Count;
          }

          if (!symbolCountCorrect)
            throw new Exception("symbol count not in expected range");

          if (!isAdorner)
          {
            #region deselect unselected items in isplaytable
            // The selection is cleared here and rebuilt below from the rows that actually receive
            // new symbols.
            foreach (var selectedSymbol in SelectedRestrictionStatusValuesCollection)
            {
              selectedSymbol.IsSelected = false; // deselect in display
            }
            SelectedRestrictionStatusValue = null;
            SelectedRestrictionStatusValuesCollection.Clear();
            #endregion

            #region onclick editting scenario
            // legend class is only selected when in the on-click
            // editting scenario - only one legend class selected at
            // the time, but when there are multiple legend classes expand
            // this _updatedRestrictionStatusValues will be populated with
            // new items
            if (_selectedLegendClass != null)
            {
              // With a selected legend class, the pending list is replaced by the row at its class
              // index, and only when that class is in group 0; any other group leaves the list
              // empty, and the method returns without changes.
              _updatedRestrictionStatusValues.Clear();
              _isUpdatededOneWayAdorner = null;

              if (_selectedLegendClass.GroupIndex == 0)
                _updatedRestrictionStatusValues.Add(RestrictionStatusValuesCollection[_selectedLegendClass.ClassIndex]);
            } 
            #endregion
            if (_updatedRestrictionStatusValues.Count == 0)
            {
              await Task.FromResult(0);
              return;
            }
          }
          // create new cim symbols from markup xml
          List<CIMSymbolReference> newSymbols = new List<CIMSymbolReference>();
          List<BitmapSource> newBMPSources = new List<BitmapSource>();

          // Each XML string yields both a CIM symbol and a patch bitmap, so both lists stay
          // index-aligned with symbolsXml.
          foreach (var symbolXml in symbolsXml)
          {
            var newSymbol =
              await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolXml);
            newSymbols.Add(newSymbol);

            var bmpSource = await NetworkDatasetLayerUtils.CreateSymbolPatchBMPAsync(NetworkAnalysisTransportationModule.MappingInternal, colorSettings, symbolXml);
            newBMPSources.Add(bmpSource);

          }

          if (isAdorner)
          {
            // The old adorner symbol is serialized before it is replaced, so the renderer
            // replacement can record both versions.
            var symbolClass = ndRestrictionStatusRenderer.TraversableDirectionsAdornerPointSymbolClasses.Where(a => a.TraversableDirections == TraversableDirections.OneWayIndirectionDirection).FirstOrDefault();
            var xml = await Util.SerializeCIMObjectAsync(symbolClass.AdornerPointSymbol);
            oldSymbolsXml.Add(xml);

            symbolClass.AdornerPointSymbol = newSymbols.FirstOrDefault<CIMSymbolReference>();
            OneWayAdorner.SymbolImage = newBMPSources.FirstOrDefault<BitmapSource>();
          }
          else
          {
            // idx follows symbolsXml order while IndexOf finds each row's symbol class: with
            // pending rows 3 and 1, the first returned symbol goes to class 3 and the second to
            // class 1, and row 3 becomes current.
            var idx = 0;
            foreach (var symbolContainerVM in _updatedRestrictionStatusValues)
            {
              int listIndex = RestrictionStatusValuesCollection.IndexOf(symbolContainerVM);
              var symbolClass = ndRestrictionStatusRenderer.RestrictionStatusSymbolClasses[listIndex];

              var xml = await Util.SerializeCIMObjectAsync(symbolClass.Symbol);
              oldSymbolsXml.Add(xml);

              symbolClass.Symbol = newSymbols[idx];
              symbolContainerVM.SymbolImage = newBMPSources[idx];

              symbolContainerVM.IsSelected = true;
              if (idx == 0)
                SelectedRestrictionStatusValue = symbolContainerVM;
              SelectedRestrictionStatusValuesCollection.Add(symbolContainerVM);
              idx++;
            }
          }
        }
        #endregion apply symbol in symbol picker
        #endregion apply symbol

        #endregion update and save dynamic label


        ShowLoadingMessage = true;   // Show loading

        // Replaces the renderer at its array index with the modified CIM renderer, passing the
        // message, the old symbols in the same order as the new ones, and the new XML.
        string additionalMessage = OperationsRes.Operation_AdditionalMessage_RestrictionStatusRendererSymbolsUpdated;

        await NetworkDatasetLayerUtils.DoReplaceRendererForTargetIndexAsync(
          selectedNetworkDatasetLayer, ndRendererIndex,
          ndRestrictionStatusRenderer, additionalMessage, oldSymbolsXml, symbolsXml);

      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerRestrictionStatusSymbolizerViewModel::ISymbolApply" +
                                           "::ApplySymbols ---");
        Trace.WriteLine(ex.Message);

        DockPaneErrorState = true;
        DockPaneErrorInfo = NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        ShowLoadingMessage = false;
      }
    }

    #endregion ISymbolApply
  }
}
