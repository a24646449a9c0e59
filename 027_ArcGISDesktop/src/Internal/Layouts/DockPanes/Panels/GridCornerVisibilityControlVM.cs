/*
 * Tracks which corners of the selected map grid show their north-south and east-west ticks, either
 * for all corners at once or for a chosen subset. InitCorners builds one GridCornerData per corner
 * of the selected grid, Query loads their state from a northing and an easting grid line, and the
 * AllCorners, CornerVisibleNorthSouth and CornerVisibleEastWest setters push edits to the corners
 * and raise CornerVisibilityChanged. While ShowCornersOnLayout is on and AllCorners is off,
 * numbered toggle buttons are placed on a layout overlay at the grid boundary points; clicking
 * them changes corner selection, and UpdatePanelAndOverlayControls brings the buttons and the
 * tri-state panel values back into line. Layout activation, element selection and view extent
 * changes clear or rebuild that overlay, and a static lock shared by all instances guards the
 * corner list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing.Attributes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Mapping = ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping.Events;
using Panel = System.Windows.Controls.Panel;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using VerticalAlignment = System.Windows.VerticalAlignment;
using HorizontalAlignment = System.Windows.HorizontalAlignment;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  public class GridCornerVisibilityControlVM : ViewModelBase
  {
    #region Layout Overlay Controls
    /// <summary>
    /// Width and height given to every overlay toggle button.
    /// </summary>
    internal const double c_buttonSize = 25.0;
    /// <summary>
    /// Static, so every instance of this view model reads and writes the same on/off value.
    /// </summary>
    private static bool _showCornersOnLayout = false;
    private LayoutOverlay _layoutOverlay = new LayoutOverlay();
    /// <summary>
    /// Buttons in creation order; because cornerID only advances when a button is added, list
    /// position i is the button for corner i, which UpdatePanelAndOverlayControls relies on.
    /// </summary>
    private List<ToggleButton> _layoutControls = new List<ToggleButton>();
    #endregion Layout Overlay Controls

		protected Layout _layout;
    protected ObservableCollection<GridCornerData> _corners = new ObservableCollection<GridCornerData>();
    /// <summary>
    /// Static, so one lock is shared by every instance, not just by this one's corner list.
    /// </summary>
    private static object _cornerLock = new object();
    private Style _toggleButtonStyle;

    public event EventHandler CornerVisibilityChanged;

		#region Public Properties
		/// <summary>
		/// Each get wraps the live _corners in a new read-only collection rather than copying it,
		/// so later additions and removals still show through; the lock only covers building the
		/// wrapper.
		/// </summary>
		public ReadOnlyObservableCollection<GridCornerData> Corners
    {
      get
      {
        lock (_cornerLock)
        {
          return new ReadOnlyObservableCollection<GridCornerData>(_corners);
        }
      }
    }

    /// <summary>
    /// Starts at -1, meaning no option chosen; the AllCorners setter later keeps it at 0 for all
    /// corners and 1 for selected corners.
    /// </summary>
    private int _selectionOptionIndex = -1;
    public int SelectionOptionIndex
    {
      get
      {
        return _selectionOptionIndex;
      }
      set
      {
        // Only 0 turns AllCorners on; any other value, including -1, turns it off.
        if (SetProperty(ref _selectionOptionIndex, value, () => SelectionOptionIndex))
        {
          AllCorners = (_selectionOptionIndex == 0);
        }

      }
    }

    private bool _allCorners = true;
	
    public bool AllCorners
    {
      get
      {
        return _allCorners;
      }
      set
      {
        // On a real change every corner is reset to visible both ways, and selection is set to the
        // opposite of the mode: entering selected-corners mode selects every corner, entering
        // all-corners mode deselects them.
        if (SetProperty(ref _allCorners, value, () => AllCorners))
        {
          foreach (GridCornerData item in _corners)
          {
            item.IsVisibleEastWest = true;
            item.IsVisibleNorthSouth = true;
            item.IsSelected = !value;
          }

          // The backing fields are written directly so the SelectionOptionIndex and CornerVisible
          // setters do not run again, loop over the corners a second time and raise extra events;
          // one CornerVisibilityChanged is raised at the end.
          _selectionOptionIndex = !value ? 1 : 0;
          NotifyPropertyChanged("SelectionOptionIndex");

          _cornerVisibleNorthSouth = true;
          NotifyPropertyChanged("CornerVisibleNorthSouth");
          _cornerVisibleEastWest = true;
          NotifyPropertyChanged("CornerVisibleEastWest");

          NotifyPropertyChanged("ClearSelectionEnabled");
          CornerVisibilityChanged?.Invoke(this, new EventArgs());
        }
      }
    }

    /// <summary>
    /// Null shows that the selected corners disagree; UpdatePanelControls and Query produce it.
    /// </summary>
    private bool? _cornerVisibleNorthSouth = true;
    public bool? CornerVisibleNorthSouth
    {
      get
      {
        return _cornerVisibleNorthSouth;
      }
      set
      {
        if (SetProperty(ref _cornerVisibleNorthSouth, value, () => CornerVisibleNorthSouth))
        {
					lock (_cornerLock)
					{
						foreach (GridCornerData item in _corners)
						{
							// In all-corners mode every corner takes the value; otherwise only
							// selected corners do and unselected ones keep their own state. A null
							// value is written to the corners as well.
							if (AllCorners)
							{
								item.IsVisibleNorthSouth = value;
							}
							else if (item.IsSelected)
							{
								item.IsVisibleNorthSouth = value;
							}
						}
					}

					CornerVisibilityChanged?.Invoke(this, new EventArgs());
				}
      }
    }

    private bool? _cornerVisibleEastWest = true;
    public bool? CornerVisibleEastWest
    {
      get
      {
        return _cornerVisibleEastWest;
      }
      set
      {
        if (SetProperty(ref _cornerVisibleEastWest, value, () => CornerVisibleEastWest))
        {
					lock (_cornerLock)
					{
						foreach (GridCornerData item in _corners)
						{
							if (AllCorners)
							{
								item.IsVisibleEastWest = value;
							}
							else if (item.IsSelected)
							{
								item.IsVisibleEastWest = value;
							}
						}
					}

					CornerVisibilityChanged?.Invoke(this, new EventArgs());
				}
      }
    }
    #endregion Public Properties

    #region Layout Edit buttons

    #region Properties
    /// <summary>
    /// Turning this on builds the overlay buttons, which CreateOverlayControls still skips while
    /// AllCorners is true; turning it off removes them.
    /// </summary>
    public bool ShowCornersOnLayout
    {
      get
      {
        return _showCornersOnLayout;
      }
      set
      {
        if (SetProperty(ref _showCornersOnLayout, value, () => ShowCornersOnLayout))
        {
          if (!_showCornersOnLayout)
          {
            ClearOverlayControls();
          }
          else
          {
            CreateOverlayControls();
          }
        }
      }
    }
    #endregion Properties

    #region Constructor
    public GridCornerVisibilityControlVM(Style toggleButtonStyle)
    {
      _toggleButtonStyle = toggleButtonStyle;

      // Created before the early return below, so the command exists even when no layout view is
      // active.
      ClearSelectionCmd = new RelayCommand(() => OnClearSelection(), true);

      _layout = LayoutsModule.ActiveLayoutView?.Layout;
      // Without an active layout the constructor stops here, so this instance builds no corners
      // and never subscribes to layout, selection or extent events.
      if (_layout == null)
        return;

      InitCorners();

      if (LayoutsModule.ActiveLayoutView != null)
      {
        // Weak subscription, so the view's event alone does not keep this instance alive.
        SubscribeViewerExtentChanged(LayoutsModule.ActiveLayoutView, this);
      }

      LayoutEvent.Subscribe(OnLayoutEvent);
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
    }

    #endregion Constructor

    public void InitCorners()
    {
      // The corner count is read from the selected grid before taking the lock.
      var mapGridCornerCount = MapGridCornerCount();

      lock (_cornerLock)
      {
        // An existing non-empty list is kept, so ClearCorners must run first to rebuild for a
        // different grid; this early return also skips the notifications below.
        if ((_corners != null) && (_corners.Count > 0))
          return;

        if (_corners == null)
          return;

        for (int i = 0; i < mapGridCornerCount; i++)
        {
          // Each corner starts selected with its zero-based index and is handed
          // UpdatePanelAndOverlayControls.
          _corners.Add(new GridCornerData(i, true, UpdatePanelAndOverlayControls));
        }
      }

      NotifyPropertyChanged("Corners");

      NotifyPropertyChanged("CornerVisibleNorthSouth");
      NotifyPropertyChanged("CornerVisibleEastWest");
    }

    public void ClearCorners()
    {
			lock (_cornerLock)
			{
				if (_corners == null)
					return;

				// The overlay is cleared after the lock is released.
				_corners.Clear();
			}

      ClearOverlayControls();
		}

    public void Query(CIMGridLine northing, CIMGridLine easting)
    {
      // Null edge affinity on both FromTicks means no per-corner pattern, so the state is loaded
      // as all-corners mode with every corner copying each tick's IsVisible. Backing fields are
      // set directly so the setters neither write back to the corners nor raise
      // CornerVisibilityChanged.
      if ((northing.FromTick.EdgeAffinity == null) && (easting.FromTick.EdgeAffinity == null))
      {
				//all sides visible
				_allCorners = true;
				_selectionOptionIndex = 0;
        NotifyPropertyChanged("AllCorners");
        NotifyPropertyChanged("SelectionOptionIndex");

        foreach (GridCornerData item in _corners)
        {
          item.IsVisibleNorthSouth = northing.FromTick.IsVisible;
          item.IsVisibleEastWest = easting.FromTick.IsVisible;
          item.IsSelected = false;
        }

        _cornerVisibleNorthSouth = _corners.All(item => item.IsVisibleNorthSouth == true);
        NotifyPropertyChanged("CornerVisibleNorthSouth");
        _cornerVisibleEastWest = _corners.All(item => item.IsVisibleEastWest == true);
        NotifyPropertyChanged("CornerVisibleEastWest");
      }
      else
      {
        // Otherwise selected-corners mode: each affinity array is read by corner position, with an
        // entry above zero meaning visible, e.g. {1,0,1,1} hides the second corner's ticks in that
        // direction. The arrays are expected to be no longer than _corners. Corner selection is
        // left as it was.
        _allCorners = false;
        _selectionOptionIndex = 1;
        NotifyPropertyChanged("AllCorners");
        NotifyPropertyChanged("SelectionOptionIndex");

        if (northing.FromTick.EdgeAffinity == null)
        {
					//north and south are both visible
					foreach (GridCornerData item in _corners)
          {
            item.IsVisibleNorthSouth = true;
          }
        }
        else
        {
          int[] edgeAffinities = northing.FromTick.EdgeAffinity;
          for (int i = 0; i < edgeAffinities.Length; i++)
          {
            _corners[i].IsVisibleNorthSouth = (edgeAffinities[i] > 0);
          }
        }

        if (easting.FromTick.EdgeAffinity == null)
        {
					//east and west are both visible
					foreach (GridCornerData item in _corners)
          {
            item.IsVisibleEastWest = true;
          }
        }
        else
        {
          int[] edgeAffinities = easting.FromTick.EdgeAffinity;
          for (int i = 0; i < edgeAffinities.Length; i++)
          {
            _corners[i].IsVisibleEastWest = (edgeAffinities[i] > 0);
          }
        }

        //update the properties for the corners
        bool first = false;
        // The tri-state values come from selected corners only: the first sets them and any
        // disagreement makes them null, e.g. north-south true, true, false gives null. With no
        // corner selected the fields keep their earlier values.
        foreach (GridCornerData item in _corners)
        {
          if (item.IsSelected)
          {
            if (!first)
            {
              first = true;
              _cornerVisibleNorthSouth = item.IsVisibleNorthSouth;
              _cornerVisibleEastWest = item.IsVisibleEastWest;
            }
            else
            {
              if (_cornerVisibleNorthSouth != null)
              {
                if (_cornerVisibleNorthSouth != item.IsVisibleNorthSouth)
                {
                  _cornerVisibleNorthSouth = null;
                }
              }

              if (_cornerVisibleEastWest != null)
              {
                if (_cornerVisibleEastWest != item.IsVisibleEastWest)
                {
                  _cornerVisibleEastWest = null;
                }
              }
            }
          }
        }

        NotifyPropertyChanged("CornerVisibleEastWest");
        NotifyPropertyChanged("CornerVisibleNorthSouth");
      }

      // Rebuilds the buttons so they show the newly loaded state.
      if (_showCornersOnLayout)
      {
        //refresh the overlay controls
        ClearOverlayControls();
        CreateOverlayControls();
      }
      NotifyPropertyChanged("ShowCornersOnLayout");
      NotifyPropertyChanged("ClearSelectionEnabled");

    }

    ~GridCornerVisibilityControlVM()
    {
			if (LayoutsModule.ActiveLayoutView != null)
			{
				LayoutsModule.ActiveLayoutView.ViewerExtentChanged -= ActiveLayoutView_ViewerExtentChanged;
			}
			// Detaches the layout and selection handlers when this instance is collected.
			LayoutEvent.Unsubscribe(OnLayoutEvent);
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      //remove overlay controls
      ClearOverlayControls();

      //Update the current layout for future operations
      Layout layout = args?.ElementContainer as Layout;
      if (layout == null)
        return;

      _layout = layout;
    }
    private void OnLayoutEvent(LayoutEventArgs args)
    {
      if (args?.Hint == LayoutEventHint.Activating)
      {
        // Activating no layout clears only the overlay, leaving the corner list and
        // _layoutControls as they are.
        if (args?.Layout == null)
        {
          // activating nothing. clear the overlays.
          _layoutOverlay.Clear();
        }
        else
        {
          // A newly active layout empties the corners and overlay, so a later InitCorners can
          // rebuild them for that layout.
          ClearCorners();

          // active layout changed.
          _layout = args.Layout;
        }
      }
    }

    private void ActiveLayoutView_ViewerExtentChanged(object sender, EventArgs e)
    {
      // Rebuilding after pan or zoom keeps the buttons on the grid boundary points.
      ClearOverlayControls();
      CreateOverlayControls();
    }

    /// <summary>
    /// Holds the view model weakly so the view's event does not keep it alive; the handler
    /// removes itself once the view model has been collected.
    /// </summary>
    private static void SubscribeViewerExtentChanged(LayoutViewInternal view, GridCornerVisibilityControlVM vm)
    {
      var weakVm = new WeakReference<GridCornerVisibilityControlVM>(vm);
      // Declared as null first so the lambda can refer to itself when removing the subscription.
      EventHandler handler = null;
      handler = (s, e) =>
      {
        if (weakVm.TryGetTarget(out GridCornerVisibilityControlVM target))
          target.ActiveLayoutView_ViewerExtentChanged(s, e);
        else
          view.ViewerExtentChanged -= handler;
      };
      view.ViewerExtentChanged += handler;
    }

    /// <summary>
    /// Passed to every GridCornerData built in InitCorners. Under the lock, each button's checked
    /// state is copied from the corner at the same position and restyled, then the tri-state panel
    /// values are recomputed; corners without a button are skipped.
    /// </summary>
    internal void UpdatePanelAndOverlayControls()
    {
      lock (_cornerLock)
      {
        for (int i = 0; i < _corners.Count; i++)
        {
          if (i < _layoutControls.Count)
          {
            _layoutControls[i].IsChecked = _corners[i].IsSelected;
            UpdateOverlayControls(i);
          }
        }
        UpdatePanelControls();
      }

      NotifyPropertyChanged("ClearSelectionEnabled");
    }

    internal void UpdatePanelControls()
    {
      // No selected corner leaves both panel values null. Otherwise they start from the first
      // selected corner and turn null at the first disagreement, e.g. selected east-west values
      // false, false, false give false. This method takes no lock itself.
      if (!_corners.Any(item => item.IsSelected))
      {
        _cornerVisibleEastWest = null;
        NotifyPropertyChanged("CornerVisibleEastWest");
        _cornerVisibleNorthSouth = null;
        NotifyPropertyChanged("CornerVisibleNorthSouth");
      }
      else
      {
        _cornerVisibleNorthSouth = _corners.First(item => item.IsSelected).IsVisibleNorthSouth;
        _cornerVisibleEastWest = _corners.First(item => item.IsSelected).IsVisibleEastWest;

        for (int i = 0; i < _corners.Count; i++)
        {
          if (_corners[i].IsSelected)
          {
            if (_cornerVisibleNorthSouth != _corners[i].IsVisibleNorthSouth)
            {
              _cornerVisibleNorthSouth = null;
            }

            if (_cornerVisibleEastWest != _corners[i].IsVisibleEastWest)
            {
              _cornerVisibleEastWest = null;
            }
          }
        }
        NotifyPropertyChanged("CornerVisibleEastWest");
        NotifyPropertyChanged("CornerVisibleNorthSouth");
      }
    }

		/// <summary>
		/// Returns 0 without a selected grid. With edges, each edge counts as one corner; without
		/// edges the selected frame's outline point count minus one is used, e.g. five points give
		/// four corners.
		/// </summary>
		internal int MapGridCornerCount()
    {
      int cornerCount = 0;

			CIMMapGrid mapGrid = MapFrameUtil.SelectedMapGrid();
      if (mapGrid == null)
        return 0;

      if (mapGrid.MapGridEdges == null)
      {
        //get the number of corners for the synthetic measured grid
        var mapFrame = MapFrameUtil.SelectedMapFrame()?.CIMElement as CIMFrameElement;    
        if (mapFrame?.Frame == null)
          return 0;
        cornerCount = mapFrame.Frame.Points.Count - 1;
      }
      else
      {
				cornerCount = mapGrid.MapGridEdges.Length;
			}
      return cornerCount;
    }

    #region Layout Overlay Controls
		/// <summary>
		/// Runs as async void, so callers do not wait for it; any exception is caught and its
		/// message written to the console. Passing forceRefresh false keeps existing buttons, and
		/// nothing is built while the overlay is off or AllCorners is true.
		/// </summary>
		internal async void CreateOverlayControls(bool forceRefresh = true)
    {
      if (!forceRefresh && _layoutControls.Count > 0)
        return;

      if (!_showCornersOnLayout)
        return; 

      if (_allCorners)
        return;

      try
      {
        //removes controls from the lists
        ClearOverlayControls();

        var layoutView = LayoutsModule.ActiveLayoutView;
				// Re-reads the layout from the active view so buttons always go on the layout
				// being shown.
				_layout = layoutView?.Layout;

				// get the current selected map frame on the current layout view
				var mapframe = _layout?.SelectedElements[0] as MapFrame;
        // The first selected element must be a map frame with a map, the selected grid must be
        // visible and belong to that frame, and the frame must sit on the current layout;
        // otherwise the overlay is cleared and no buttons are made.
        if ((mapframe == null) || (mapframe.Map == null))
        {
			    _layoutOverlay.Clear();
          return;
        }

				// get the on / off corner status
				CIMMapGrid mapGrid = MapFrameUtil.SelectedMapGrid();
				if (mapGrid == null || !MapFrameUtil.ContainsGrid(mapframe, mapGrid) || !mapGrid.IsVisible)
				{
					_layoutOverlay.Clear();
					return;
				}

				// layout still null? is the mapframe's host still the active layout? 
        // if not bug out.
				if (mapframe._host as Layout != _layout)
				{
					_layoutOverlay.Clear();
					return;
				}

				// we'll need the corner affinity when we create the buttons
				List<int> selectedCornerIDs = new List<int>();
				// Selected corner IDs are captured before the await, so the new buttons reflect
				// the selection at the start of the call.
				lock (_cornerLock)
				{
					foreach (GridCornerData corner in _corners)
					{
						if (corner.IsSelected)
							selectedCornerIDs.Add(corner.Index);
					}
				}

				// get the corner coords
				var cornerPoints = await MapFrameUtil.MapGridBoundaryAsPoints(mapframe, mapGrid);

				// Cleared again after the await because the list may have changed while the
				// boundary points were being computed.
				_layoutControls.Clear();
				_layoutOverlay.Init();

				// create the actual overlay buttons
				lock (_cornerLock)
				{
					int cornerID = 0;
					foreach (MapPoint p in cornerPoints)
					{
					 // bug out if the list was not cleared (layout changed while async op was going)
						if (_layoutControls.Count > cornerPoints.Count)
							break;

						// A null point is skipped without advancing cornerID, so the next point
						// takes that ID.
						if (p == null) // I do not think this can happen as we just calced max edge count, but never know...
							continue;

						// Check if corner should be ON
					 bool selected = selectedCornerIDs.Contains(cornerID);

						// setup the toggle control properties
						string number = (cornerID + 1).ToString();
						MapPoint location = p;
						// CommandParameter carries cornerID, which OnClickCorner casts back to an
						// int and uses as the index into Corners. A selected button is bold with a
						// 2-unit border, an unselected one light with no border.
						ToggleButton adorner = new ToggleButton
						{
							Content = number.ToString(),
							FontWeight = selected ? FontWeights.Bold : FontWeights.Light,
							DataContext = cornerID, // not index in the list, but the corner ID (for the overlay mgr)
							ToolTip = $"{Properties.Resources.Corner} {number}",
							Height = c_buttonSize,
							Width = c_buttonSize,
							IsChecked = selected,
							HorizontalAlignment = HorizontalAlignment.Center,
							VerticalAlignment = VerticalAlignment.Center,
							BorderThickness = selected ? new Thickness(2.0) : new Thickness(0.0),
							CommandParameter = cornerID,
							Command = new RelayCommand(sender => OnClickCorner(sender), () => true, true),
						};

						// add control
						_layoutOverlay.AddControl(location.X, location.Y, adorner);
						_layoutControls.Add(adorner);
						cornerID++;
					}
				}
			}
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }
    }

    internal void ClearOverlayControls()
    {
      _layoutOverlay.Clear();
      _layoutControls.Clear();
    }

    private void UpdateOverlayControls(int cornerIndex)
    {
			// Out-of-range indexes are ignored. The style follows the button's IsChecked, not the
			// corner's selection.
			if (_layoutControls == null || cornerIndex >= _layoutControls.Count)
				return;

			if (_layoutControls[cornerIndex].IsChecked == true)
      {
        _layoutControls[cornerIndex].BorderThickness = new Thickness(2.0);
        _layoutControls[cornerIndex].FontWeight = FontWeights.Bold;
      }
      else
      {
        _layoutControls[cornerIndex].BorderThickness = new Thickness(0.5);
        _layoutControls[cornerIndex].FontWeight = FontWeights.Light;
      }
    }

    internal void OnClickCorner(object sender)
    {
      // The sender is the button's CommandParameter, so it must be a boxed int corner index.
      int cornerIndex = (int)sender;

      if (Corners == null)
        return;

      if ((cornerIndex < 0) || (cornerIndex >= Corners.Count))
        return;

      bool multiSelection = false;
      if (((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) || ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
        multiSelection = true;
          
      // Without Shift or Control every corner is deselected before the toggle, so a plain click
      // always leaves only the clicked corner selected; with either key only the clicked corner
      // flips.
      if (!multiSelection)
      {
        foreach (GridCornerData item in Corners)
        {
          item.IsSelected = false;
        }
      }
      Corners[cornerIndex].IsSelected = !Corners[cornerIndex].IsSelected;

      UpdateOverlayControls(cornerIndex);

      return;
    }
    #endregion Layout Overlay Controls
    #endregion Layout Edit buttons

    #region Command: ClearSelectionCmd
    public RelayCommand ClearSelectionCmd { get; private set; }

    /// <summary>
    /// Deselects every corner without taking the lock.
    /// </summary>
    internal void OnClearSelection()
    {
      foreach (var item in _corners)
      {
        item.IsSelected = false;
      }
    }

    /// <summary>
    /// True when at least one corner is selected; an empty list gives false. It has no backing
    /// field, so AllCorners, Query and UpdatePanelAndOverlayControls raise its change notice by
    /// hand.
    /// </summary>
    public bool ClearSelectionEnabled
    {
      get
      {
        bool enabled = false;

        lock (_cornerLock)
        {
          foreach (var item in _corners)
          {
            enabled |= item.IsSelected;
            if (enabled)
              break;
          }
        }

        return enabled;
      }
    }
    #endregion Command: ClearSelectionCmd
  }
}
