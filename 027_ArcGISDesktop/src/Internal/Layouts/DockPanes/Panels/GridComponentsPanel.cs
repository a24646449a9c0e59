/*
 * Backs a grid's components panel: it lists a map grid's component lines, lets the user add,
 * remove, reorder and rename them, and fills the property sections for whatever components are
 * selected. SetProperties loads the single selected grid's lines through GridLineProvider into
 * GridComponentManager, picks a selection, recomputes which add commands apply to the grid type,
 * refreshes every section and, for a newly shown grid, runs InitSections. Edits go through the
 * manager and are committed back to the parent as the whole "GridLines" array. The _setting flag
 * is shared by the reload paths and the collection-change handlers so that a reload is not
 * committed back or mistaken for a user selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class GridComponentsPanel : GridSubPanelVMBase, IDisposable
	{
		/// <summary>
		/// Property sections handed in by the constructor; the typed section properties below pick
		/// the first of each type, and InitSections fills them from the selected components.
		/// </summary>
		private List<PanelSection> _sections;

		private GridComponentManager _componentManager;

		/// <summary>
		/// Copy of the grid lines last read from the provider in SetProperties, handed to the
		/// manager as its full list.
		/// </summary>
		private List<CIMGridLine> _gridLines;

		/// <summary>
		/// Its Source is the grid currently shown; SetProperties compares the incoming grid's Name
		/// with it to detect a grid change, and GridChanged sets it to null so the next grid always
		/// counts as changed.
		/// </summary>
		private GridLineProvider _gridLineProvider = new GridLineProvider();

		/// <summary>
		/// True while the panel itself reloads or clears components, so the two collection handlers
		/// neither commit nor rebuild sections during that time.
		/// </summary>
		private bool _setting;

		/// <summary>
		/// Stays true until SetProperties has seen a grid and computed the add flags.
		/// </summary>
		private bool _isAddMenuEnabled = true;

		private bool _popupOpen;

		/// <summary>
		/// Static, so one flag is shared by every panel instance; it blocks a second apply while
		/// the first is still awaiting its commit.
		/// </summary>
		private static bool _applyingComponentName;

		/// <summary>
		/// The add flags below are recomputed from the grid type on every SetProperties call and
		/// exposed read-only through the matching CanAdd properties.
		/// </summary>
		private bool _canAddMGRSComponent;

		private bool _canAddGZDComponent;

		private bool _canAddRefGridComponent;

		private bool _canAddRefGridLabels;

		private bool _canAddRefGridTabs;

		private bool _canAddLabels;

		private bool _canAddGridLines;

		private bool _canAddTicks;

		private bool _canAddIntPoints;

		private bool _canAddCustomGridComponent;

		private bool _canAddCustomGridTabs;

		/// <summary>
		/// Creates the manager for the parent and one command per user action, then subscribes to
		/// the manager's Selection and Components collections and to project opening; Dispose
		/// undoes these three subscriptions.
		/// </summary>
		public GridComponentsPanel(GridPanelVMBase parent, PanelSection[] sections)
			: base(Resources.ComponentsLabel, "iconpath todo...", parent)
		{
			ComponentManager = new GridComponentManager(parent);
			_sections = new List<PanelSection>(sections);
			AddGridLinesCmd = new RelayCommand(() => OnAddGridLines(), true);
			AddTicksCmd = new RelayCommand(() => OnAddTicks(), true);
			AddLabelsCmd = new RelayCommand(() => OnAddLabels(), true);
			AddCornersCmd = new RelayCommand(() => OnAddCorners(), true);
			AddIntersectionPointsCmd = new RelayCommand(() => OnAddIntersectionPoints(), true);
			AddMGRSLabelsCmd = new RelayCommand(() => OnAddMGRSLabels(), true);
			AddLadderLabelsCmd = new RelayCommand(() => OnAddLadderLabels(), true);
			AddReferenceGridLabelsCmd = new RelayCommand(() => OnAddReferenceGridLabels(), true);
			AddTabsCmd = new RelayCommand(() => OnAddTabs(), true);
			AddInteriorTicksCmd = new RelayCommand(() => OnAddInteriorTicks(), true);
			AddGZDLabelsCmd = new RelayCommand(() => OnAddGZDLabels(), true);
			RemoveComponentCmd = new RelayCommand(() => OnRemoveComponent(), true);
			RenameComponentCmd = new RelayCommand(() => OnRenameComponent(), true);
			ApplyComponentNameCmd = new RelayCommand(() => OnApplyComponentName(), true);
			CancelRenameComponentCmd = new RelayCommand(() => OnCancelRenameComponent(), true);
			MoveComponentUpCmd = new RelayCommand(() => OnMoveComponent(true), true);
			MoveComponentDownCmd = new RelayCommand(() => OnMoveComponent(false), true);
			SelectionChangedCmd = new RelayCommand(() => OnSelectionChanged(), true);
			// These handlers stay attached across SetupEvents and RemoveEvents, since only Dispose
			// removes them.
			ComponentManager.Selection.CollectionChanged += Selection_CollectionChanged;
			ComponentManager.Components.CollectionChanged += Components_CollectionChanged;
			ProjectOpenedEvent.Subscribe(OnProjectOpened, false);
		}

		/// <summary>
		/// A newly opened project starts with an empty component list and sections refreshed with
		/// no grid.
		/// </summary>
		private void OnProjectOpened(ProjectEventArgs args)
		{
			GridChanged();
		}

		/// <summary>
		/// Hiding the panel clears the corner overlay and hides every section; becoming visible
		/// changes nothing here, as section visibility is decided when sections are filled.
		/// </summary>
		protected override void OnVisibleChanged()
		{
			if (!Visible)
			{
				CornerVisibilitySection?.CornerVM?.ClearOverlayControls();
				foreach (PanelSection section in _sections)
				{
					section.Visible = Visible;
				}
			}
		}

		/// <summary>
		/// The Querying check stops an element selection change from starting a parent query while
		/// one is already running.
		/// </summary>
		private async void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			if (!_parent.Querying)
			{
				await _parent.Query();
			}
		}

		/// <summary>
		/// A change to the component list commits the full grid line array to the parent's
		/// "GridLines" value, unless this panel (_setting) or the manager (SettingGridLines) is
		/// loading the lines itself.
		/// </summary>
		private async void Components_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!_setting && !ComponentManager.SettingGridLines)
			{
				await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
			}
		}

		/// <summary>
		/// Refreshes the command states bound to the selection, then hides all sections when there
		/// are no components, leaves them unchanged when nothing is selected, and otherwise refills
		/// them through InitSections.
		/// </summary>
		private void Selection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
		{
			if (_setting)
			{
				return;
			}
			if (_parent.Querying)
			{
				return;
			}
			NotifyPropertyChanged("SingleComponentSelected");
			NotifyPropertyChanged("CanMoveDown");
			NotifyPropertyChanged("CanMoveUp");
			NotifyPropertyChanged("CanRemoveComponent");
			try
			{
				if (ComponentManager.ComponentNames.Count == 0)
				{
					foreach (PanelSection section in _sections)
					{
						section.Visible = false;
					}
					return;
				}
				if (ComponentManager.SelectedComponents.Count == 0 || ComponentManager.Selection.Count == 0)
				{
					return;
				}
				InitSections();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Fills the sections from the selected components: each section is reset, then given the
		/// northing and easting lines of every selected component whose two indices are not
		/// negative, and visible sections finalize. For example, a selected component with
		/// NorthingIndex 3 and EastingIndex 2 passes GridLines[3] and GridLines[2]; indices must
		/// lie within the GridLines count.
		/// </summary>
		internal void InitSections()
		{
			// With no selection every section is hidden and none is reset.
			if (ComponentManager.Selection.Count == 0)
			{
				foreach (PanelSection section in _sections)
				{
					section.Visible = false;
				}
				return;
			}
			foreach (PanelSection section in _sections)
			{
				// Resetting first keeps values from an earlier selection from mixing into the new
				// one.
				section.ResetSectionValues(ComponentManager);
			}
			List<CIMGridLine> gridLines = ComponentManager.GridLines.ToList();
			foreach (GridComponent component in ComponentManager.Components)
			{
				if (component.IsSelected && component.EastingIndex >= 0 && component.NorthingIndex >= 0)
				{
					CIMGridLine northingLine = gridLines[component.NorthingIndex];
					CIMGridLine eastingLine = gridLines[component.EastingIndex];
					if (northingLine != null && eastingLine != null)
					{
						foreach (PanelSection section in _sections)
						{
							// Runs to its end before returning (no section's override is async), so
							// every section is filled when FinalizeSectionValues runs below.
							section.SetComponentValuesAsync(northingLine, eastingLine, component.ElementType);
						}
					}
				}
			}
			// Sections that are not visible once all components have been applied skip finalizing.
			foreach (PanelSection section in _sections)
			{
				if (section.Visible)
				{
					section.FinalizeSectionValues();
				}
			}
		}

		public GridComponentManager ComponentManager
		{
			get
			{
				return _componentManager;
			}
			set
			{
				SetProperty(ref _componentManager, value, () => ComponentManager);
			}
		}

		/// <summary>
		/// Each section accessor returns the first section of its type passed to the constructor,
		/// or null when none of that type was passed.
		/// </summary>
		public IntervalPanelSection IntervalSection => _sections.OfType<IntervalPanelSection>().FirstOrDefault();

		public InteriorTickIntervalPanelSection InteriorTickIntervalSection => _sections.OfType<InteriorTickIntervalPanelSection>().FirstOrDefault();

		public LineAppearancePanelSection LineAppearanceSection => _sections.OfType<LineAppearancePanelSection>().FirstOrDefault();

		public PointAppearancePanelSection PointAppearanceSection => _sections.OfType<PointAppearancePanelSection>().FirstOrDefault();

		public TickAppearancePanelSection TickAppearanceSection => _sections.OfType<TickAppearancePanelSection>().FirstOrDefault();

		public LabelSourcePanelSection LabelSourceSection => _sections.OfType<LabelSourcePanelSection>().FirstOrDefault();

		public LabelAppearancePanelSection LabelAppearanceSection => _sections.OfType<LabelAppearancePanelSection>().FirstOrDefault();

		public MGRSLabelAppearancePanelSection MGRSLabelAppearanceSection => _sections.OfType<MGRSLabelAppearancePanelSection>().FirstOrDefault();

		public LadderLabelAppearancePanelSection LadderLabelAppearanceSection => _sections.OfType<LadderLabelAppearancePanelSection>().FirstOrDefault();

		public GZDLabelAppearancePanelSection GZDLabelAppearanceSection => _sections.OfType<GZDLabelAppearancePanelSection>().FirstOrDefault();

		public TickVisibilityPanelSection TickVisibilitySection => _sections.OfType<TickVisibilityPanelSection>().FirstOrDefault();

		public LabelVisibilityPanelSection LabelVisibilitySection => _sections.OfType<LabelVisibilityPanelSection>().FirstOrDefault();

		public CustomLabelVisibilityPanelSection CustomLabelVisibilitySection => _sections.OfType<CustomLabelVisibilityPanelSection>().FirstOrDefault();

		public CornerVisibilityPanelSection CornerVisibilitySection => _sections.OfType<CornerVisibilityPanelSection>().FirstOrDefault();

		public TabVisibilityPanelSection TabVisibilitySection => _sections.OfType<TabVisibilityPanelSection>().FirstOrDefault();

		public CustomTabVisibilityPanelSection CustomTabVisibilitySection => _sections.OfType<CustomTabVisibilityPanelSection>().FirstOrDefault();

		public MixedVisibilityPanelSection MixedVisibilitySection => _sections.OfType<MixedVisibilityPanelSection>().FirstOrDefault();

		public TabAppearancePanelSection TabAppearanceSection => _sections.OfType<TabAppearancePanelSection>().FirstOrDefault();

		public ReferenceGridLabelSchemesPanelSection ReferenceGridLabelSchemeSection => _sections.OfType<ReferenceGridLabelSchemesPanelSection>().FirstOrDefault();

		public ReferenceGridLabelAppearancePanelSection ReferenceGridLabelAppearanceSection => _sections.OfType<ReferenceGridLabelAppearancePanelSection>().FirstOrDefault();

		public GridLineProvider GridLineSource
		{
			get
			{
				return _gridLineProvider;
			}
		}

		/// <summary>
		/// Clears all components under _setting so the empty list is not committed back, then
		/// refreshes each section; because Source was just set to null, every section is refreshed
		/// with null.
		/// </summary>
		internal void GridChanged()
		{
			_gridLineProvider.Source = null;
			_setting = true;
			ComponentManager.Clear();
			foreach (PanelSection section in _sections)
			{
				section.Refresh(_gridLineProvider?.Source);
			}
			_setting = false;
		}

		/// <summary>
		/// Only a single grid is shown: a null array returns at once, and an empty array, a null
		/// first grid or more than one grid leaves the list cleared. For a grid whose Name differs
		/// from the current Source, selection is cleared, the options panel is updated first, and
		/// the panel is reset before the new lines are loaded.
		/// </summary>
		public override async Task SetProperties(CIMMapGrid[] grids)
		{
			if (grids == null)
			{
				return;
			}
			CIMMapGrid grid = grids.FirstOrDefault();
			_setting = true;
			if (grid == null || _gridLineProvider == null || _parent == null || grids.Count() > 1)
			{
				ComponentManager.Clear();
				_setting = false;
				return;
			}
			// When Source is null the Name is compared with null, which gives a positive result,
			// so the grid counts as changed.
			bool gridChanged = grid.Name.CompareTo(_gridLineProvider.Source?.Name) != 0;
			if (gridChanged)
			{
				ComponentManager.ClearSelection();
				if (_parent.OptionsPanelModel != null)
				{
					await _parent.OptionsPanelModel.SetProperties(grids);
				}
				GridChanged();
				// GridChanged ends by clearing _setting, so it is raised again before the lines
				// are reloaded.
				_setting = true;
			}
			await base.SetProperties(grids);
			_gridLineProvider.Source = grid;
			IEnumerable<CIMGridLine> gridLines = _gridLineProvider.GetGridLines();
			// A null result from the provider becomes an empty list, so SetGridLines always
			// receives a list.
			_gridLines = gridLines == null ? new List<CIMGridLine>() : new List<CIMGridLine>(_gridLineProvider.GetGridLines());
			// Set only when exactly one component is selected and it is editable; for example,
			// with a selection of {2} and component 2 editable, 2 is passed, otherwise -1.
			int editIndex = -1;
			if (ComponentManager.SelectedComponents?.Count == 1)
			{
				if (ComponentManager.Selection?.Count == 1 && ComponentManager.Components[ComponentManager.Selection.FirstOrDefault()].IsEditable)
				{
					editIndex = ComponentManager.Selection.FirstOrDefault();
				}
			}
			ComponentManager.SetGridLines(_gridLines, editIndex);
			// A new grid, or a grid with nothing selected, starts with its first component
			// selected.
			if (ComponentManager.Selection.Count == 0 || gridChanged)
			{
				ComponentManager.SelectComponent(0);
			}
			ComponentManager.RefreshSelection();
			NotifyPropertyChanged("CanMoveDown");
			NotifyPropertyChanged("CanMoveUp");
			NotifyPropertyChanged("SingleComponentSelected");
			NotifyPropertyChanged("CanRemoveComponent");
			_canAddMGRSComponent = IsMGRSCompatible(grid);
			NotifyPropertyChanged("CanAddMGRSComponent");
			_canAddGZDComponent = IsGZDCompatible(grid);
			NotifyPropertyChanged("CanAddGZDComponent");
			// Inside this branch IsRefGridCompatible is always true, so each add flag comes down
			// to whether the reference grid lacks that element kind; for example, a grid that
			// already has a Tick line disables adding ticks. Plain labels are off and reference
			// grid labels take their place.
			if (grid is CIMReferenceGrid)
			{
				_canAddCustomGridComponent = false;
				NotifyPropertyChanged("CanAddCustomGridComponent");
				_canAddRefGridComponent = IsRefGridCompatible(grid);
				NotifyPropertyChanged("CanAddRefGridComponent");
				_canAddRefGridLabels = _canAddRefGridComponent && !ContainsLabels(grid);
				NotifyPropertyChanged("CanAddRefGridLabels");
				_canAddLabels = false;
				NotifyPropertyChanged("CanAddLabels");
				_canAddRefGridTabs = _canAddRefGridComponent && !ContainsTabs(grid);
				NotifyPropertyChanged("CanAddRefGridTabs");
				_canAddGridLines = !IsRefGridCompatible(grid) || (_canAddRefGridComponent && !RefGridContainsLines(grid));
				NotifyPropertyChanged("CanAddGridLines");
				_canAddTicks = !IsRefGridCompatible(grid) || (_canAddRefGridComponent && !RefGridContainsTicks(grid));
				NotifyPropertyChanged("CanAddTicks");
				_canAddIntPoints = !IsRefGridCompatible(grid) || (_canAddRefGridComponent && !RefGridContainsIntersectionPoints(grid));
				NotifyPropertyChanged("CanAddIntersectionPoints");
				// The add menu stays enabled while at least one of these five additions is still
				// possible.
				_isAddMenuEnabled = _canAddGridLines || _canAddIntPoints || _canAddRefGridLabels || _canAddRefGridTabs || _canAddTicks;
			}
			else if (grid is CIMCustomGrid)
			{
				// Custom grids allow labels and ticks but not grid lines or intersection points.
				// Tabs need a polygon layer and no existing tab line, and the reference grid flag
				// mirrors the custom grid flag.
				_canAddCustomGridComponent = IsCustomGridCompatible(grid);
				NotifyPropertyChanged("CanAddCustomGridComponent");
				_canAddRefGridComponent = _canAddCustomGridComponent;
				NotifyPropertyChanged("CanAddRefGridComponent");
				_canAddLabels = true;
				NotifyPropertyChanged("CanAddLabels");
				_canAddRefGridLabels = false;
				NotifyPropertyChanged("CanAddRefGridLabels");
				// Awaits a lookup of the grid's layer.
				bool supportsTabs = await SupportsTabs(grid);
				_canAddRefGridTabs = _canAddCustomGridComponent && supportsTabs && !ContainsTabs(grid);
				NotifyPropertyChanged("CanAddRefGridTabs");
				_canAddGridLines = false;
				NotifyPropertyChanged("CanAddGridLines");
				_canAddTicks = true;
				NotifyPropertyChanged("CanAddTicks");
				_canAddIntPoints = false;
				NotifyPropertyChanged("CanAddIntersectionPoints");
				_isAddMenuEnabled = true;
			}
			else
			{
				// Any other grid type gets the generic lines, ticks, labels and intersection
				// points, and none of the reference or custom grid additions.
				_canAddRefGridComponent = false;
				NotifyPropertyChanged("CanAddRefGridComponent");
				_canAddRefGridLabels = false;
				NotifyPropertyChanged("CanAddRefGridLabels");
				_canAddRefGridTabs = false;
				NotifyPropertyChanged("CanAddRefGridTabs");
				_canAddCustomGridComponent = false;
				NotifyPropertyChanged("CanAddCustomGridComponent");
				_canAddGridLines = true;
				NotifyPropertyChanged("CanAddGridLines");
				_canAddTicks = true;
				NotifyPropertyChanged("CanAddTicks");
				_canAddLabels = true;
				NotifyPropertyChanged("CanAddLabels");
				_canAddIntPoints = true;
				NotifyPropertyChanged("CanAddIntersectionPoints");
				_isAddMenuEnabled = true;
			}
			NotifyPropertyChanged("IsAddMenuEnabled");
			_parent?.OptionsPanelModel?.RefreshCustomEdges(grid);
			if (_sections != null)
			{
				foreach (PanelSection section in _sections)
				{
					section.Refresh(grid);
				}
			}
			// Cleared before InitSections because the first component was selected while _setting
			// was set, which kept Selection_CollectionChanged from filling the sections.
			_setting = false;
			if (gridChanged)
			{
				InitSections();
			}
		}

		/// <summary>
		/// Each section subscribes to its own events, and the panel starts following element
		/// selection so it can re-query the parent; RemoveEvents reverses both.
		/// </summary>
		internal override void SetupEvents()
		{
			base.SetupEvents();
			foreach (PanelSection section in _sections)
			{
				section.SetupEvents();
			}
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
		}

		internal override void RemoveEvents()
		{
			base.RemoveEvents();
			if (_sections != null)
			{
				foreach (PanelSection section in _sections)
				{
					section.RemoveEvents();
				}
			}
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
		}

		public RelayCommand SelectionChangedCmd { get; private set; }

		internal void OnSelectionChanged()
		{
			OnSelectionChangedAsync();
		}

		/// <summary>
		/// Removing every section's handlers before adding them again keeps a repeated selection
		/// change from subscribing a section twice. The command states are then re-raised for the
		/// new selection.
		/// </summary>
		internal void OnSelectionChangedAsync()
		{
			foreach (PanelSection section in _sections)
			{
				section.RemoveEvents();
			}
			foreach (PanelSection section in _sections)
			{
				section.SetupEvents();
			}
			ComponentManager.RefreshSelection();
			NotifyPropertyChanged("CanMoveDown");
			NotifyPropertyChanged("CanMoveUp");
			NotifyPropertyChanged("SingleComponentSelected");
			NotifyPropertyChanged("CanRenameComponent");
			NotifyPropertyChanged("CanRemoveComponent");
		}

		public bool SingleComponentSelected
		{
			get
			{
				return ComponentManager.Selection.Count == 1;
			}
		}

		public bool PopupOpen
		{
			get
			{
				return _popupOpen;
			}
			set
			{
				SetProperty(ref _popupOpen, value, () => PopupOpen);
			}
		}

		/// <summary>
		/// The number is formatted with "N0", which adds culture group separators and no decimals,
		/// for example "100,000" under an English culture; the unit abbreviation comes from the
		/// display unit looked up by code.
		/// </summary>
		public string AddMGRSCommandName
		{
			get
			{
				LinearDisplayUnit meters = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Linear) as LinearDisplayUnit;
				return string.Format(Resources.AddMGRSLabelsFmt, 100000.ToString("N0"), meters.AbbreviationName);
			}
		}

		public RelayCommand AddGridLinesCmd { get; private set; }

		/// <summary>
		/// Each add command follows the same pattern: the wrapper starts the async method without
		/// awaiting it, the manager adds a component of one kind, and the whole grid line array is
		/// committed to the parent.
		/// </summary>
		internal void OnAddGridLines()
		{
			OnAddGridLinesAsync();
		}

		internal async Task OnAddGridLinesAsync()
		{
			// Unlike the other add commands, this one closes the popup only after the commit has
			// finished.
			await ComponentManager.AddGridComponentAsync(GridElementType.Gridline);
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
			PopupOpen = false;
		}

		public RelayCommand AddTicksCmd { get; private set; }

		internal void OnAddTicks()
		{
			OnAddTicksAsync();
		}

		internal async Task OnAddTicksAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddGridComponentAsync(GridElementType.Tick);
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddLabelsCmd { get; private set; }

		internal void OnAddLabels()
		{
			OnAddLabelsAsync();
		}

		internal async Task OnAddLabelsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddGridComponentAsync(GridElementType.Label);
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddCornersCmd { get; private set; }

		internal void OnAddCorners()
		{
			OnAddCornersAsync();
		}

		/// <summary>
		/// Returns without adding when the manager has no grid lines. After the commit, unless the
		/// options panel reports AutoScale as true (including when there is no options panel), the
		/// selected components are moved down and then up once each.
		/// </summary>
		internal async Task OnAddCornersAsync()
		{
			PopupOpen = false;
			if (ComponentManager?.GridLines == null)
			{
				return;
			}
			await ComponentManager.AddGridComponentAsync(GridElementType.Corner);
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
			if (_parent.OptionsPanelModel?.AutoScale != true)
			{
				ComponentManager.MoveSelectedComponents(up: false);
				ComponentManager.MoveSelectedComponents(up: true);
			}
		}

		public RelayCommand AddIntersectionPointsCmd { get; private set; }

		internal void OnAddIntersectionPoints()
		{
			OnAddIntersectionPointsAsync();
		}

		internal async Task OnAddIntersectionPointsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddGridComponentAsync(GridElementType.IntersectionPoint);
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddMGRSLabelsCmd { get; private set; }

		internal void OnAddMGRSLabels()
		{
			OnAddMGRSLabelsAsync();
		}

		internal async Task OnAddMGRSLabelsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddMGRSGridComponentAsync();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddLadderLabelsCmd { get; private set; }

		internal void OnAddLadderLabels()
		{
			OnAddLadderLabelsAsync();
		}

		internal async Task OnAddLadderLabelsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddLadderGridComponentAsync();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddReferenceGridLabelsCmd { get; private set; }

		internal void OnAddReferenceGridLabels()
		{
			OnAddReferenceGridLabelsAsync();
		}

		internal async Task OnAddReferenceGridLabelsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddReferenceGridLabelComponentAsync();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddTabsCmd { get; private set; }

		internal void OnAddTabs()
		{
			OnAddTabsAsync();
		}

		internal async Task OnAddTabsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddTabComponentAsync();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddInteriorTicksCmd { get; private set; }

		internal void OnAddInteriorTicks()
		{
			OnAddInteriorTicksAsync();
		}

		internal async Task OnAddInteriorTicksAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddInteriorTickComponentAsync();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand AddGZDLabelsCmd { get; private set; }

		internal void OnAddGZDLabels()
		{
			OnAddGZDLabelsAsync();
		}

		internal async Task OnAddGZDLabelsAsync()
		{
			PopupOpen = false;
			await ComponentManager.AddGZDLabelComponentAsync();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		public RelayCommand RemoveComponentCmd { get; private set; }

		/// <summary>
		/// Commits the array left after removal; removing nothing still commits the unchanged
		/// array.
		/// </summary>
		internal async void OnRemoveComponent()
		{
			ComponentManager.RemoveSelectedComponents();
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		/// <summary>
		/// False when the manager has no selected component list or it is empty.
		/// </summary>
		public bool CanRemoveComponent
		{
			get
			{
				if (ComponentManager.SelectedComponents == null)
				{
					return false;
				}
				return ComponentManager.SelectedComponents.Count > 0;
			}
		}

		public RelayCommand RenameComponentCmd { get; private set; }

		internal void OnRenameComponent()
		{
			OnRenameComponentAsync();
		}

		/// <summary>
		/// Acts only when exactly one component is selected; that component's lines are refreshed
		/// and it is selected again.
		/// </summary>
		internal void OnRenameComponentAsync()
		{
			if (ComponentManager.SelectedComponents.Count != 1)
			{
				return;
			}
			int index = ComponentManager.SelectedComponents.FirstOrDefault();
			ComponentManager.RefreshGridLines(index);
			ComponentManager.SelectComponent(index);
		}

		public bool CanRenameComponent
		{
			get
			{
				return ComponentManager.Selection.Count == 1;
			}
		}

		public RelayCommand ApplyComponentNameCmd { get; private set; }

		internal void OnApplyComponentName()
		{
			OnApplyComponentNameAsync();
		}

		/// <summary>
		/// Passes the selected component's current Name to RenameComponent; only when that returns
		/// true is the array written to the parent, committed with no property name, and the
		/// command states re-raised. Nothing happens unless exactly one component is selected and
		/// the manager is not loading lines.
		/// </summary>
		internal async void OnApplyComponentNameAsync()
		{
			if (_applyingComponentName)
			{
				return;
			}
			if (ComponentManager.SelectedComponents.Count != 1 || ComponentManager.SettingGridLines)
			{
				return;
			}
			_applyingComponentName = true;
			// The index is taken from Selection, while the count check above is made on
			// SelectedComponents.
			int index = ComponentManager.Selection[0];
			string name = ComponentManager.Components[index].Name;
			if (ComponentManager.RenameComponent(index, name))
			{
				_parent.WriteValue<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
				await ((ElementPanelVMBase)_parent).CommitAsync((string)null, false);
				ComponentManager.RefreshSelection();
				NotifyPropertyChanged("CanMoveDown");
				NotifyPropertyChanged("CanMoveUp");
				NotifyPropertyChanged("SingleComponentSelected");
				NotifyPropertyChanged("CanRenameComponent");
				NotifyPropertyChanged("CanRemoveComponent");
			}
			_applyingComponentName = false;
		}

		public RelayCommand CancelRenameComponentCmd { get; private set; }

		internal void OnCancelRenameComponent()
		{
			ComponentManager.CancelComponentNameEditing();
		}

		/// <summary>
		/// Needs at least two components and a single selection that is not the first; for example,
		/// with three components a selection of {0} gives false and {2} gives true.
		/// </summary>
		public bool CanMoveUp
		{
			get
			{
				if (ComponentManager.Components == null || ComponentManager.Components.Count <= 1)
				{
					return false;
				}
				if (ComponentManager.SelectedComponents.Count != 1)
				{
					return false;
				}
				return ComponentManager.SelectedComponents.FirstOrDefault() > 0;
			}
		}

		/// <summary>
		/// With three components lastIndex is 2, so a selection of {1} gives true and {2} gives
		/// false; a null list gives -1 and false.
		/// </summary>
		public bool CanMoveDown
		{
			get
			{
				if (ComponentManager.SelectedComponents.Count != 1)
				{
					return false;
				}
				int lastIndex = ComponentManager.Components == null ? -1 : ComponentManager.Components.Count - 1;
				if (lastIndex < 0)
				{
					return false;
				}
				return ComponentManager.SelectedComponents.FirstOrDefault() < lastIndex;
			}
		}

		public RelayCommand MoveComponentUpCmd { get; private set; }

		public RelayCommand MoveComponentDownCmd { get; private set; }

		/// <summary>
		/// Moves the selected components one step and commits the reordered array.
		/// </summary>
		internal async void OnMoveComponent(bool up)
		{
			ComponentManager.MoveSelectedComponents(up);
			await _parent.CommitAsync<CIMGridLine[]>("GridLines", ComponentManager.GridLines.ToArray());
		}

		/// <summary>
		/// Disconnects each command and drops it, so bindings no longer call into this panel.
		/// The collection and project event handlers are removed as well.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (AddGridLinesCmd != null)
			{
				AddGridLinesCmd.Disconnect();
				AddGridLinesCmd = null;
			}
			if (AddTicksCmd != null)
			{
				AddTicksCmd.Disconnect();
				AddTicksCmd = null;
			}
			if (AddLabelsCmd != null)
			{
				AddLabelsCmd.Disconnect();
				AddLabelsCmd = null;
			}
			if (AddCornersCmd != null)
			{
				AddCornersCmd.Disconnect();
				AddCornersCmd = null;
			}
			if (AddIntersectionPointsCmd != null)
			{
				AddIntersectionPointsCmd.Disconnect();
				AddIntersectionPointsCmd = null;
			}
			if (AddMGRSLabelsCmd != null)
			{
				AddMGRSLabelsCmd.Disconnect();
				AddMGRSLabelsCmd = null;
			}
			if (AddLadderLabelsCmd != null)
			{
				AddLadderLabelsCmd.Disconnect();
				AddLadderLabelsCmd = null;
			}
			if (AddReferenceGridLabelsCmd != null)
			{
				AddReferenceGridLabelsCmd.Disconnect();
				AddReferenceGridLabelsCmd = null;
			}
			if (AddTabsCmd != null)
			{
				AddTabsCmd.Disconnect();
				AddTabsCmd = null;
			}
			if (AddInteriorTicksCmd != null)
			{
				AddInteriorTicksCmd.Disconnect();
				AddInteriorTicksCmd = null;
			}
			if (RemoveComponentCmd != null)
			{
				RemoveComponentCmd.Disconnect();
				RemoveComponentCmd = null;
			}
			if (RenameComponentCmd != null)
			{
				RenameComponentCmd.Disconnect();
				RenameComponentCmd = null;
			}
			if (ApplyComponentNameCmd != null)
			{
				ApplyComponentNameCmd.Disconnect();
				ApplyComponentNameCmd = null;
			}
			if (CancelRenameComponentCmd != null)
			{
				CancelRenameComponentCmd.Disconnect();
				CancelRenameComponentCmd = null;
			}
			if (MoveComponentUpCmd != null)
			{
				MoveComponentUpCmd.Disconnect();
				MoveComponentUpCmd = null;
			}
			if (MoveComponentDownCmd != null)
			{
				MoveComponentDownCmd.Disconnect();
				MoveComponentDownCmd = null;
			}
			if (AddGZDLabelsCmd != null)
			{
				AddGZDLabelsCmd.Disconnect();
				AddGZDLabelsCmd = null;
			}
			if (SelectionChangedCmd != null)
			{
				SelectionChangedCmd.Disconnect();
				SelectionChangedCmd = null;
			}
			// ComponentManager must still be set here; the element selection subscription is left
			// to RemoveEvents.
			ComponentManager.Selection.CollectionChanged -= Selection_CollectionChanged;
			ComponentManager.Components.CollectionChanged -= Components_CollectionChanged;
			ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
		}

		public bool CanAddMGRSComponent
		{
			get
			{
				return _canAddMGRSComponent;
			}
		}

		/// <summary>
		/// True only for a measured grid whose projected system WKT names a UTM, BLM or UPS
		/// projection and also contains "Meter"; for example, a WKT with "_UTM_" and "Meter"
		/// passes, while one with "UPS_North" but no "Meter" fails.
		/// </summary>
		public bool IsMGRSCompatible(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMMeasuredGrid measuredGrid = mapGrid as CIMMeasuredGrid;
			if (measuredGrid == null)
			{
				return false;
			}
			ArcGIS.Core.Internal.CIM.ProjectedCoordinateSystem projection = measuredGrid.ProjectedCoordinateSystem;
			if (projection == null)
			{
				return false;
			}
			string wkt = projection.WKT;
			bool isUtm = wkt.Contains("_UTM_") || wkt.Contains("_BLM_");
			bool isUps = wkt.Contains("UPS_North") || wkt.Contains("UPS_South");
			return (isUtm || isUps) && wkt.Contains("Meter");
		}

		public bool CanAddGZDComponent
		{
			get
			{
				return _canAddGZDComponent;
			}
		}

		/// <summary>
		/// Needs a measured grid whose projection WKT contains "Transverse_Mercator"; unlike the
		/// MGRS test, no unit is checked.
		/// </summary>
		public bool IsGZDCompatible(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMMeasuredGrid measuredGrid = mapGrid as CIMMeasuredGrid;
			if (measuredGrid == null)
			{
				return false;
			}
			ArcGIS.Core.Internal.CIM.ProjectedCoordinateSystem projection = measuredGrid.ProjectedCoordinateSystem;
			if (projection == null)
			{
				return false;
			}
			return projection.WKT.Contains("Transverse_Mercator");
		}

		public bool CanAddRefGridComponent
		{
			get
			{
				return _canAddRefGridComponent;
			}
		}

		/// <summary>
		/// A plain type test; any reference grid qualifies.
		/// </summary>
		public bool IsRefGridCompatible(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			return mapGrid is CIMReferenceGrid;
		}

		public bool CanAddRefGridLabels
		{
			get
			{
				return _canAddRefGridLabels;
			}
		}

		/// <summary>
		/// Only reference grids are searched, so a custom grid always gives false here.
		/// </summary>
		public bool ContainsLabels(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMReferenceGrid referenceGrid = mapGrid as CIMReferenceGrid;
			if (referenceGrid == null || referenceGrid.GridLines == null)
			{
				return false;
			}
			foreach (CIMGridLine gridLine in referenceGrid.GridLines)
			{
				if (gridLine.ElementType == GridElementType.Label)
				{
					return true;
				}
			}
			return false;
		}

		public bool CanAddRefGridTabs
		{
			get
			{
				return _canAddRefGridTabs;
			}
		}

		/// <summary>
		/// Searches a reference grid's lines, or else a custom grid's, and detects tabs by line
		/// type rather than by ElementType.
		/// </summary>
		public bool ContainsTabs(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMReferenceGrid referenceGrid = mapGrid as CIMReferenceGrid;
			CIMCustomGrid customGrid = mapGrid as CIMCustomGrid;
			if (referenceGrid?.GridLines == null && customGrid?.GridLines == null)
			{
				return false;
			}
			foreach (CIMGridLine gridLine in referenceGrid == null ? customGrid.GridLines : referenceGrid.GridLines)
			{
				if (gridLine is CIMTabGridLine)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reference grids always support tabs. A custom grid does only when its LayerURI resolves
		/// to a FeatureLayer whose ShapeType is mitaDorPolygon; any other map member, or none,
		/// gives false.
		/// </summary>
		public async Task<bool> SupportsTabs(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			if (mapGrid is CIMReferenceGrid)
			{
				return true;
			}
			CIMCustomGrid customGrid = mapGrid as CIMCustomGrid;
			if (customGrid == null)
			{
				return false;
			}
			BasicFeatureLayer layer = (await LayoutsModule.MappingInternal.GetMapMemberAsync(customGrid.LayerURI)) as FeatureLayer;
			if (layer == null)
			{
				return false;
			}
			return layer.ShapeType == mitaDorType.mitaDorPolygon;
		}

		public bool CanAddLabels
		{
			get
			{
				return _canAddLabels;
			}
		}

		public bool CanAddGridLines
		{
			get
			{
				return _canAddGridLines;
			}
		}

		/// <summary>
		/// Tab lines are skipped, so a tab whose ElementType is Gridline does not count as an
		/// existing grid line.
		/// </summary>
		public bool RefGridContainsLines(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMReferenceGrid referenceGrid = mapGrid as CIMReferenceGrid;
			if (referenceGrid == null || referenceGrid.GridLines == null)
			{
				return false;
			}
			foreach (CIMGridLine gridLine in referenceGrid.GridLines)
			{
				if (!(gridLine is CIMTabGridLine) && gridLine.ElementType == GridElementType.Gridline)
				{
					return true;
				}
			}
			return false;
		}

		public bool CanAddTicks
		{
			get
			{
				return _canAddTicks;
			}
		}

		/// <summary>
		/// True when any line of a reference grid has the Tick element type; other grid types give
		/// false.
		/// </summary>
		public bool RefGridContainsTicks(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMReferenceGrid referenceGrid = mapGrid as CIMReferenceGrid;
			if (referenceGrid == null || referenceGrid.GridLines == null)
			{
				return false;
			}
			foreach (CIMGridLine gridLine in referenceGrid.GridLines)
			{
				if (gridLine.ElementType == GridElementType.Tick)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsAddMenuEnabled
		{
			get
			{
				return _isAddMenuEnabled;
			}
		}

		public bool CanAddIntersectionPoints
		{
			get
			{
				return _canAddIntPoints;
			}
		}

		/// <summary>
		/// True when any line of a reference grid is an intersection point; other grid types give
		/// false.
		/// </summary>
		public bool RefGridContainsIntersectionPoints(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			CIMReferenceGrid referenceGrid = mapGrid as CIMReferenceGrid;
			if (referenceGrid == null || referenceGrid.GridLines == null)
			{
				return false;
			}
			foreach (CIMGridLine gridLine in referenceGrid.GridLines)
			{
				if (gridLine.ElementType == GridElementType.IntersectionPoint)
				{
					return true;
				}
			}
			return false;
		}

		public bool CanAddCustomGridComponent
		{
			get
			{
				return _canAddCustomGridComponent;
			}
		}

		/// <summary>
		/// A plain type test; any custom grid qualifies.
		/// </summary>
		public bool IsCustomGridCompatible(CIMMapGrid mapGrid)
		{
			if (mapGrid == null)
			{
				return false;
			}
			return mapGrid is CIMCustomGrid;
		}

		public bool CanAddCustomGridTabs
		{
			get
			{
				return _canAddCustomGridTabs;
			}
		}
	}
}
