/*
 * Edits where the selected report elements sit, how large they are and where they are anchored,
 * and how attachments are laid out: a grid or one per page, row and column counts, spacing, image
 * size and whether to start on a new page. Query reads the elements' current placement and stored
 * values, then derives spacing and limits from them. The setters store each change and start its
 * commit without awaiting it. Position, size and anchor edits set _updatePlacement, so the next
 * DoUpdateOperation builds a placement for each element and runs a ReportApplyPlacementOperation;
 * other updates go to the base implementation. The static _anchor is shared by every instance of
 * the panel.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  class AttachmentPlacementPanelVM : ElementPanelVMBase
  {
    /// <summary>
    /// Holds the anchor picked in the panel. Query overwrites it with the anchor it reads, and
    /// DoUpdateOperation writes it to each element whose anchor differs.
    /// </summary>
    internal static Anchor _anchor = Anchor.BottomMidPoint;
    /// <summary>
    /// When no placement edit is pending, this defers to the base class. Otherwise it takes the
    /// queried placement of every element, moves it to the edited X and Y, applies the edited
    /// Width, Height and anchor, and runs all of it as one operation on the container's operation
    /// manager.
    /// </summary>
    protected override async Task DoUpdateOperation(IElementContainer container, string description = null)
    {
      // Works on a snapshot of _elements, so the indexes stay lined up with the placements queried
      // below even if the selection changes during the awaits.
      Element[] elements = _elements?.ToArray();
      if (container is null || elements is null || !elements.Any())
        return;

      if (!_updatePlacement)
      {
        await base.DoUpdateOperation(container, description);
        return;
      }

      // The flag is cleared before the checks that follow, so a call that returns early below
      // still drops the pending edit.
      _updatePlacement = false;

      if (_container is null)
        return;

      // Blocks re-entry while the operation below is awaited. A call that arrives then is dropped,
      // and its flag has already been cleared.
      if (_updating)
        return;

      _updating = true;

      var layoutPath = ((IElementContainerInternal)_container).URI;

      // Width and height stay editable only while at least one selected element has no fixed
      // frame.
      _isWidthEnabled = _isHeightEnabled = elements?.All(e => e.HasFixedFrame) == false;
      var placements = await Element.QueryPlacementsAsync(elements);
      for (int i = 0; i < elements.Length; i++)
      {
        if (X is not null)
        {
          // x and left shift by the same amount, so the frame keeps its width. For example, with x
          // 2, left 1 and X 5, dx is 3, giving x 5 and left 4.
          var dx = X.Value - placements[i].x;
          placements[i].x += dx;
          placements[i].left += dx;
        }

        if (Y is not null)
        {
          var dy = Y.Value - placements[i].y;
          placements[i].y += dy;
          placements[i].bottom += dy;
        }

        // Worked out before the overwrite below, against Width and Height or 0 when they are null.
        // A queried width of 3 with Width null counts as a change.
        placements[i].sizeChanged = placements[i].width != Width.GetValueOrDefault() || placements[i].height != Height.GetValueOrDefault();
        if (Width is not null)
          placements[i].width = Width.Value;
        if (Height is not null)
          placements[i].height = Height.Value;

        // Only an anchor chosen since the query is written: a mixed selection queries as
        // BottomLeftCorner (ElementUtil.QueryElementPlacementAsync) and must keep its anchors.
        if (placements[i].anchor != _anchor && _anchor != _placement.anchor)
        {
          placements[i].anchorChanged = true;
          placements[i].anchor = _anchor;
        }
      }

      NotifyPropertyChanged(nameof(IsWidthEnabled));
      NotifyPropertyChanged(nameof(IsHeightEnabled));
      // The names share their index order with placements, and the operation pairs them up by that
      // order.
      var names = new string[elements.Length];
      for (int i = 0; i < elements.Length; i++)
        names[i] = elements[i].Name;
      Committing = false;
      var op = new ReportApplyPlacementOperation(Project.Current.GetID(), layoutPath, names, placements);

      await (_container as IElementContainerInternal)?.OperationManager.DoAsync(op);
      // Cleared only after the operation has completed, so updates stay blocked for the whole run.
      _updating = false;
    }

    /// <summary>
    /// A negative value marks dynamic rows, and 0 rows with 0 columns marks one attachment per
    /// page.
    /// </summary>
    private int _gridRows = 1;
    private int _gridColumns = 1;
    private bool _gridRowMajor = true;
    private bool _isWidthEnabled = true;
    private bool _isHeightEnabled = true;
    private bool _initialized = false;
    /// <summary>
    /// The placement read by Query. The X, Y, Width and Height setters write their edits into it.
    /// </summary>
    private Placement _placement;
    private bool _updatePlacement = false;
    private bool _updating = false;

    internal override string Caption => Resources.PlacementOptions;

    internal override void Create()
    {
    }

    /// <summary>
    /// Loads the panel state from the selected elements. _initialized is false while this runs, so
    /// the X, Y, Width, Height, Anchor and arrangement setters commit nothing until it ends.
    /// </summary>
    internal override async Task Query()
    {
      if (_elements is null || _elements.Length < 1)
        return;

      _initialized = false;

      if (LayoutsModule.ActiveLayoutView is null)
        return;
      _placement = await ElementUtil.QueryElementPlacementAsync(_elements);
      // Checked again after the await, because the element arrays may have changed in the
      // meantime.
      if (_elements is null || _cimElements is null || _elements.Length < 1 || _cimElements.Count() < 1)
        return;

      _anchor = _placement.anchor;
      NotifyPropertyChanged("Anchor");
      NotifyPropertyChanged("Width");
      NotifyPropertyChanged("Height");
      NotifyPropertyChanged("X");
      NotifyPropertyChanged("Y");
      _isWidthEnabled = _isHeightEnabled = _elements?.All(e => e.HasFixedFrame) == false;
      NotifyPropertyChanged(nameof(IsWidthEnabled));
      NotifyPropertyChanged(nameof(IsHeightEnabled));

      // Reads each stored value, using the given default when none is found.
      _gridRows = InitialValue("GridRows", 1);
      _isRowDynamic = _gridRows < 0;
      NotifyPropertyChanged(nameof(GridRows));
      NotifyPropertyChanged(nameof(IsRowDynamic));
      _gridColumns = InitialValue("GridColumns", 1);
      NotifyPropertyChanged(nameof(GridColumns));
      _isOnePerPage = _gridRows == 0 && _gridColumns == 0;
      _gridRowMajor = InitialValue("GridRowDirection", true);
      NotifyPropertyChanged(nameof(GridRowMajor));
      _imageHeight = InitialValue("ImageHeight", 1.0);
      NotifyPropertyChanged(nameof(ImageHeight));
      _imageWidth = InitialValue("ImageWidth", 1.0);
      NotifyPropertyChanged(nameof(ImageWidth));
      _startOnNewPage = InitialValue("StartOnNewPage", true);
      NotifyPropertyChanged(nameof(StartOnNewPage));
      // Must follow the loading of counts and image sizes above, since the spacing and limits are
      // derived from them.
      UpdateUI();

      NotifyPropertyChanged(nameof(StartOnNewPage));
      NotifyPropertyChanged(nameof(ArrangementType));
      NotifyPropertyChanged(nameof(IsGridArrangement));
      await base.Query();
      // Set last, after the base query, so that edits are accepted only once the whole state is
      // loaded.
      _initialized = true;
    }

    internal override void Dispose()
    {
    }
    #region Properties
    public int GridRows
    {
      get { return _gridRows; }
      set
      {
        // Rejects any row count that would leave an image height under 1e-7. With Height 10 and
        // row space 1, a count of 4 gives (10-8)/4 = 0.5 and is kept, while 5 gives 0 and is
        // rejected.
        if ((Height.Value - 2*_rowSpace * value)/value < 0.0000001) {
          return;
        }
        if (SetProperty(ref _gridRows, value))
          Util.NonAwaitCall(() => CommitRows(_gridRows));
      }
    }

    internal async Task CommitRows(int rows)
    {
      // Dynamic rows size the image as if there were a single row. For three fixed rows with
      // Height 10 and row space 1, the result is (10-6)/3 ≈ 1.33.
      var a = IsRowDynamic ? 1 : Math.Max(Math.Abs(rows), 1);
      _imageHeight = ((Double)Height - 2 * _rowSpace * a) / a;
      WriteValue("ImageHeight", _imageHeight);
      WriteValue("GridRows", rows);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    public int GridColumns
    {
      get { return _gridColumns; }
      set
      {
        if ((Width.Value-2*_columnSpace*value)/value < 0.0000001) {
          return;
        }
        if (SetProperty(ref _gridColumns, value))
          Util.NonAwaitCall(() => CommitColumns(_gridColumns));
      }
    }

    internal async Task CommitColumns(int columns)
    {
      // The divisor comes from the _gridColumns field, and the columns argument is the value
      // stored.
      var b = Math.Max(Math.Abs(_gridColumns), 1);
      _imageWidth = (Double)(Width - 2 * _columnSpace * b) / b;
      WriteValue("ImageWidth", _imageWidth);
      WriteValue("GridColumns", columns);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    bool _isRowDynamic;
    public bool IsRowDynamic
    {
      get => _isRowDynamic;
      set
      {
        
        if (SetProperty(ref _isRowDynamic, value)) {
          Util.NonAwaitCall(() => CommitDynamicRows(_isRowDynamic));
          NotifyPropertyChanged(nameof(GridRows));
          NotifyPropertyChanged(nameof(ImageHeight));
        }
      }
    }

    internal async Task CommitDynamicRows(bool isRowDynamic)
    {
      // Dynamic rows are stored as the negative of the row count, so 3 becomes -3 and turning
      // dynamic off gives 3 again.
      _gridRows = isRowDynamic ? Math.Abs(_gridRows) * -1 : Math.Abs(_gridRows);
      var rows = Math.Max(Math.Abs(_gridRows), 1);
      // When dynamic, the image height is Height minus both margins of one row.
      _imageHeight = (Double)(Height - 2 * (_rowSpace * (isRowDynamic ? 1 : rows))) / (isRowDynamic ? 1 : rows);
      WriteValue("ImageHeight", _imageHeight);
      WriteValue("GridRows", _gridRows);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    bool _isOnePerPage;
    /// <summary>
    /// Changes only the flag and the notifications. Nothing is written or committed.
    /// </summary>
    public bool IsOnePerPage
    {
      get => _isOnePerPage;
      set
      {
        if (SetProperty(ref _isOnePerPage, value))
        {
          NotifyPropertyChanged(nameof(GridRows));
          NotifyPropertyChanged(nameof(ImageHeight));
        }
      }
    }

    public bool GridRowMajor
    {
      get { return _gridRowMajor; }
      set
      {
        if (SetProperty(ref _gridRowMajor, value))
        {
          Util.NonAwaitCall(() => CommitGridDirection(_gridRowMajor));
          NotifyPropertyChanged(nameof(GridRowMajor));
        }
      }
    }

    internal async Task CommitGridDirection(bool gridDirection)
    {
      WriteValue("GridRowDirection", gridDirection);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    double _imageHeight;
    /// <summary>
    /// The setter writes the value as typed. The grid, spacing and arrangement paths overwrite the
    /// field directly without raising this notification.
    /// </summary>
    public double ImageHeight
    {
      get { return _imageHeight; }
      set
      {
        if (SetProperty(ref _imageHeight, value))
          Util.NonAwaitCall(() => CommitImageHeight(_imageHeight));
      }
    }

    internal async Task CommitImageHeight(double height)
    {
      WriteValue("ImageHeight", height);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    double _maxImageHeight;
    public double MaxImageHeight
    {
      get { return _maxImageHeight; }
      set { SetProperty(ref _maxImageHeight, value); }
    }

    double _imageWidth;
    public double ImageWidth
    {
      get { return _imageWidth; }
      set
      {
        if (SetProperty(ref _imageWidth, value))
          Util.NonAwaitCall(() => CommitImageWidth(_imageWidth));
      }
    }

    internal async Task CommitImageWidth(double width)
    {
      WriteValue("ImageWidth", width);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    double _maxImageWidth;
    public double MaxImageWidth
    {
      get { return _maxImageWidth; }
      set { SetProperty(ref _maxImageWidth, value); }
    }

    double _columnSpace;
    public double ColumnSpace
    {
      get { return _columnSpace; }
      set
      {
        if (SetProperty(ref _columnSpace, value))
        {
          // Recomputes the image width from the new spacing. With Width 12, spacing 1 and 2
          // columns, each image is (12-4)/2 = 4 wide.
          var b = Math.Max(Math.Abs(_gridColumns), 1);
          _imageWidth = (Double)(Width - 2 * _columnSpace * b) / b;
          Util.NonAwaitCall(() => CommitImageWidth(_imageWidth));
        }
      }
    }

    double _maxColumnSpace;
    public double MaxColumnSpace
    {
      get { return _maxColumnSpace; }
      set { SetProperty(ref _maxColumnSpace, value); }
    }

    double _rowSpace;
    public double RowSpace
    {
      get { return _rowSpace; }
      set
      {
        if (SetProperty(ref _rowSpace, value)) {
          // Same rule as CommitRows: dynamic rows count as one row when the spacing is split.
          var a = IsRowDynamic ? 1 : Math.Max(Math.Abs(_gridRows), 1);
          _imageHeight = (Double)(Height - 2 * _rowSpace * a) / a;
          Util.NonAwaitCall(() =>
          {
            return CommitImageHeight(_imageHeight);
          },"RowSpace");
        }
      }
    }

    double _maxRowSpace;
    public double MaxRowSpace
    {
      get { return _maxRowSpace; }
      set { SetProperty(ref _maxRowSpace, value); }
    }

    public double? X
    {
      get { return _placement.x; }
      set
      {
        Util.NonAwaitCall(() => SetXAsync(value), "X");
      }
    }

    internal Task SetXAsync(double? value)
    {
      // An edit counts only after Query has finished and only for a number that is not NaN and not
      // about equal to the current value. It is stored in _placement and flags the placement for
      // DoUpdateOperation.
      if(_initialized && value != null && !double.IsNaN(value.Value) && !Util.IsAboutEqual(value, X)) {
        _placement.x = value.Value;
        NotifyPropertyChanged("X");
        _updatePlacement = true;
        return CommitAsync(Resources.OperationUpdatePosition);
      }
      return Task.CompletedTask;
    }

    public double? Y
    {
      get { return _placement.y; }
      set
      {
        Util.NonAwaitCall(() => SetYAsync(value),"Y");
      }
    }

    internal Task SetYAsync(double? value)
    {
      if (_initialized && value != null && !double.IsNaN(value.Value) && !Util.IsAboutEqual(value, Y))
      {
        _placement.y = value.Value;
        NotifyPropertyChanged("Y");
        _updatePlacement = true;
        return CommitAsync(Resources.OperationUpdatePosition);
      }
      return Task.CompletedTask;
    }

    public bool IsWidthEnabled
    {
      get { return _isWidthEnabled; }
    }

    public bool IsHeightEnabled
    {
      // Height can't be edited while rows are dynamic, even when the frames allow resizing.
      get { return _isHeightEnabled && !IsRowDynamic; }
    }

    public double? Width
    {
      get { return _placement.width; }
      set
      {
        Util.NonAwaitCall(() => SetWidthAsync(value));
      }
    }

    internal async Task SetWidthAsync(double? value)
    {
      // An exact match returns at once. The condition below also drops values that are only about
      // equal.
      if (value == Width)
        return;
      if (_initialized && value != null && !double.IsNaN(value.Value) && !Util.IsAboutEqual(value, Width))
      {
        _placement.width = value.Value;
        NotifyPropertyChanged("Width");
        _updatePlacement = true;
        await CommitAsync(Resources.OperationUpdateSize);
      }
    }

    public double? Height
    {
      get { return _placement.height; }
      set
      {
        Util.NonAwaitCall(() => SetHeightAsync(value));
      }
    }

    internal async Task SetHeightAsync(double? value)
    {
      if (value == Height)
        return;
      if (_initialized && value != null && !double.IsNaN(value.Value) && !Util.IsAboutEqual(value, Height))
      {
        _placement.height = value.Value;
        NotifyPropertyChanged("Height");
        _updatePlacement = true;
        await CommitAsync(Resources.OperationUpdateSize);
      }
    }

    public Anchor Anchor
    {
      get { return _anchor; }
      set
      {
        Util.NonAwaitCall(() => SetAnchorAsync(value));
      }
    }

    internal Task SetAnchorAsync(Anchor value)
    {
      // Because of the short-circuit, the shared _anchor changes only after initialization. A
      // value that equals the current one commits nothing.
      if (!(_initialized && SetProperty(ref _anchor, value, "SetAnchorAsync")))
        return Task.CompletedTask;
      _updatePlacement = true;
      return CommitAsync(Resources.OperationUpdateAnchor);
    }

    public ArrangementType ArrangementType
    {
      // Grid unless both counts are 0, read from the fields and not from the stored values.
      get => GridRows != 0 || GridColumns != 0 ? ArrangementType.Grid : ArrangementType.OnePerPage;
      
      set
      {
        SetArrangementAsync(value);
      }
    }

    internal async Task SetArrangementAsync(ArrangementType value)
    {
      if (value == ArrangementType)
        return;
      if (!_initialized)
        return;
      if (value == ArrangementType.OnePerPage)
      {
        // One per page makes the image fill the frame less both margins. With Height 10 and row
        // space 1, the image height is 8.
        _imageHeight = Height.Value - 2 * _rowSpace;
        _imageWidth = Width.Value - 2 * _columnSpace;
        WriteValue("ImageHeight", _imageHeight);
        WriteValue("ImageWidth", _imageWidth);
        WriteValue("GridColumns", 0);
        WriteValue("GridRows", 0);
      }
      else
      {
        // Switching back to a grid stores a 1 by 1 grid. The image sizes are left as they are.
        WriteValue("GridColumns", 1);
        WriteValue("GridRows", 1);
      }
      NotifyPropertyChanged(nameof(ImageHeight));
      NotifyPropertyChanged(nameof(ImageWidth));
      NotifyPropertyChanged(nameof(GridColumns));
      NotifyPropertyChanged(nameof(GridRows));
      NotifyPropertyChanged(nameof(ArrangementType));
      NotifyPropertyChanged(nameof(IsGridArrangement));
      NotifyPropertyChanged(nameof(IsRowDynamic));
      NotifyPropertyChanged(nameof(IsHeightEnabled));
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    public bool IsGridArrangement
    {
      get => ArrangementType == ArrangementType.Grid;
    }

    private bool _startOnNewPage;
    public bool StartOnNewPage
    {
      get { return _startOnNewPage; }
      set
      {
        if (SetProperty(ref _startOnNewPage, value))
        {
          Util.NonAwaitCall(() => CommitStartOnNewPage(_startOnNewPage));
        }
      }
    }

    internal async Task CommitStartOnNewPage(bool startOnNewPage)
    {
      WriteValue("StartOnNewPage", startOnNewPage);
      await CommitAsync(Resources.OperationUpdateAttachments);
    }

    #endregion
    /// <summary>
    /// Sets the largest image sizes and the largest spacings from the frame size and grid counts.
    /// It also sets the current spacings so they match the loaded image sizes, without writing
    /// anything.
    /// </summary>
    private void UpdateUI()
    {
      _maxImageWidth = Width.Value / _gridColumns;
      NotifyPropertyChanged("MaxImageWidth");
      if (IsRowDynamic || IsOnePerPage)
      {
        // A fixed large limit, because dynamic rows and one per page have no per-row share of the
        // height.
        _maxImageHeight = 100000;
      }
      else
      {
        _maxImageHeight = Height.Value / _gridRows;
      }
      NotifyPropertyChanged("MaxImageHeight");

      var rows = IsRowDynamic ? 1 : Math.Max(Math.Abs(_gridRows), 1);
      // The spacing is half of what is left over in each row, and never below 0. Height 10, image
      // 3 and 2 rows give (10-6)/4 = 1.
      _rowSpace = Math.Max((Height.Value - _imageHeight * rows) / (2 * rows),0);
      // While rows are dynamic the field is still updated, but no notification is raised for it.
      if(!IsRowDynamic)
        NotifyPropertyChanged("RowSpace");
      // Leaves 1e-7 per row, the same floor that the GridRows setter uses for image height.
      _maxRowSpace = (Height.Value - 0.0000001 * rows) / (2 * rows);
      NotifyPropertyChanged("MaxRowSpace");

      var cols = Math.Max(Math.Abs(_gridColumns), 1);
      _columnSpace = Math.Max((Width.Value - _imageWidth * cols) / (2 * cols),0);
      NotifyPropertyChanged("ColumnSpace");
      _maxColumnSpace = (Width.Value-0.0000001 * cols) / (2 * cols);
      NotifyPropertyChanged("MaxColumnSpace");
    }
  }
}
