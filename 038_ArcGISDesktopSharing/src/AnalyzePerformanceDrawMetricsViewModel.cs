/*
 * Backs a WPF pane that shows per-layer drawing metrics for the active map or scene in three
 * grids: 2D layers, 3D layers and elevation surfaces. RefreshDrawingMetrics clears the state and
 * queries metrics for one viewer on the QueuedTask thread. It then builds one row view model per
 * eligible layer, puts a computed total row in front of each non-empty grid and decides which
 * optional columns to show. Each grid is bound through a filtered default collection view, which
 * is rebuilt whenever a sort replaces its collection. A camera-changed subscription compares the
 * view extent with the one saved at refresh and raises an outdated warning when they differ.
 * Lazily built relay commands cover clipboard copy, clearing the selection, text filtering, table
 * of contents selection and column sorting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Internal.Sharing.AnalyzePerformanceDrawMetrics;
using ArcGIS.Desktop.Internal.Framework.Utilities;


namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Every bindable setter goes through the base SetProperty. The selected-row setters use its
	/// boolean result so they only act when a change was reported.
	/// </summary>
	internal sealed class AnalyzePerformanceDrawMetricsViewModel : PropertyChangedBase
	{
		/// <summary>
		/// Token returned when the constructor subscribes to MapViewCameraChangedEvent. The
		/// finalizer uses it to unsubscribe and then clears it.
		/// </summary>
		private SubscriptionToken _mapViewCameraChangedToken = null;
		/// <summary>
		/// Extent of the active view, captured right after a successful metrics query.
		/// OnMapViewCameraChanged compares later extents with it to decide whether the shown
		/// metrics still match the view. Reset sets it back to null.
		/// </summary>
		private Envelope _currentEnvelope = null;

		/// <summary>
		/// Map URI and viewer ID that the current metrics were generated for. Reset and
		/// UnInitialize restore the empty string and -1, and camera events from any other map or
		/// viewer are ignored.
		/// </summary>
		private string _mapURI = string.Empty;
		private int _viewerID = -1;
		/// <summary>
		/// 0 when idle and 1 while RefreshDrawingMetrics runs. It is changed only through
		/// Interlocked in the begin and end helpers, and read through Volatile.Read, so every
		/// thread sees the current value.
		/// </summary>
		private int _refreshDrawingMetricsInProgress;

		/// <summary>
		/// Each of the three lock objects below pairs with one metric collection. The collection
		/// getters hand the lock to this helper together with its collection.
		/// </summary>
		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
		private object _twoDMetricsCollectionLock = new object();
		private object _threeDMetricsCollectionLock = new object();
		private object _elevationSurfaceMetricsCollectionLock = new object();

		/// <summary>
		/// Starting values for the messages and availability flags. UnInitialize puts the same
		/// values back.
		/// </summary>
		private string _drawingMetricsWarningMessage = SharingPaneViewRes.DrawMetricsOutdated;
		private string _drawingMetricsUnavailableMessage = SharingPaneViewRes.GenerateMetricsPaneMessage;
		private bool _showDrawingMetricsWarningMessage = false;
		private bool _areDrawingMetricsAvailable = false;
		private bool _twoDMetricsAvailable = false;
		private bool _threeDMetricsAvailable = false;
		private bool _elevationSurfacesMetricsAvailable = false;
		private bool _isScene = false;

		/// <summary>
		/// Summary shown above the grids. RefreshDrawingMetrics fills it through Init from the
		/// metrics object, and its own Reset empties it.
		/// </summary>
		private TotalDrawMetricsViewModel _totalDrawMetrics = new TotalDrawMetricsViewModel();

		/// <summary>
		/// Each grid keeps the same set of state: an expander flag, a selected row that drives the
		/// copy tooltip, the backing collection, the filtered view built from it and one
		/// OverridableShowColumn per optional column.
		/// </summary>
		private bool _twoDMetricsExpanded = false;
		private TwoDMetricsViewModel _selectedTwoDMetricRow = null;
		private ObservableCollection<TwoDMetricsViewModel> _twoDMetrics = new ObservableCollection<TwoDMetricsViewModel>();
		public ICollectionView TwoDMetricsCollectionView { get; set; }
		/// <summary>
		/// During refresh each column's Value is computed from the totals. When the column's
		/// Override is set, Override is used instead.
		/// </summary>
		public OverridableShowColumn TwoDShowGeographyColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn TwoDShowAnnotationColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn TwoDShowSelectionColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn TwoDShowLabelingColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn TwoDShowMaskingColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn TwoDShowDataAccessColumn { get; } = new OverridableShowColumn();

		private bool _threeDMetricsExpanded = false;
		private ThreeDMetricViewModel _selectedThreeDMetricRow = null;
		private ObservableCollection<ThreeDMetricViewModel> _threeDMetrics = new ObservableCollection<ThreeDMetricViewModel>();
		public ICollectionView ThreeDMetricsCollectionView { get; set; }
		public OverridableShowColumn ThreeDShowDataAccessColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ThreeDShowFeatureCountColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ThreeDShowComplexityIndexColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ThreeDShowVertexCountColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ThreeDShowMemoryUsageColumn { get; } = new OverridableShowColumn();

		private bool _elevationSurfacesMetricsExpanded = false;
		private ElevationSurfaceMetricsViewModel _selectedElevationSurfaceMetricRow = null;
		private ObservableCollection<ElevationSurfaceMetricsViewModel> _elevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>();
		public ICollectionView ElevationSurfaceMetricsCollectionView { get; set; }
		public OverridableShowColumn ElevationSurfacesShowDataAccessColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ElevationSurfacesShowElevationTileCountColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ElevationSurfacesShowTINCountColumn { get; } = new OverridableShowColumn();
		public OverridableShowColumn ElevationSurfacesShowTriangleCountColumn { get; } = new OverridableShowColumn();

		/// <summary>
		/// Case-insensitive substring that FilterMetrics matches against row layer names.
		/// FilterByItem sets it and then refreshes the views.
		/// </summary>
		public string FilterText { get; set; } = string.Empty;

		/// <summary>
		/// Looked up once, when the instance is created. The as cast yields null when the resource
		/// is missing or is not an ImageSource.
		/// </summary>
		private ImageSource _genericExclamation = System.Windows.Application.Current.Resources["GenericExclamation16"] as ImageSource;
		public ImageSource GenericExclamation
		{
			get
			{
				return _genericExclamation;
			}
		}

		/// <summary>
		/// Each copy tooltip starts with the all-rows wording. It switches when a selected row is
		/// set or cleared in that grid.
		/// </summary>
		private string _twoDMetricsCopyButtonTooltip = SharingPaneViewRes.CopyAllRowsToClipboard;
		private string _threeDMetricsCopyButtonTooltip = SharingPaneViewRes.CopyAllRowsToClipboard;
		private string _elevationSurfacesMetricsCopyButtonTooltip = SharingPaneViewRes.CopyAllRowsToClipboard;

		/// <summary>
		/// Compared against the Name that GetElementName extracts from the header a sort was
		/// invoked on. Each sort branch maps one of these names to one column. A value here must
		/// equal the Name of the matching header element in the view, or that column does not sort.
		/// </summary>
		private readonly string TwoDLayerNameHeaderTextBlock = "TwoDLayerNameHeaderTextBlock";
		private readonly string TwoDDataAccessTextBlock = "TwoDDataAccessTextBlock";
		private readonly string TwoDGeographyTimeTextBlock = "TwoDGeographyTimeTextBlock";
		private readonly string TwoDGeographyFeatureCountTextBlock = "TwoDGeographyFeatureCountTextBlock";
		private readonly string TwoDAnnotationTimeTextBlock = "TwoDAnnotationTimeTextBlock";
		private readonly string TwoDAnnotationFeatureCountTextBlock = "TwoDAnnotationFeatureCountTextBlock";
		private readonly string TwoDSelectionTimeTextBlock = "TwoDSelectionTimeTextBlock";
		private readonly string TwoDSelectionFeatureCountTextBlock = "TwoDSelectionFeatureCountTextBlock";
		private readonly string TwoDLabelingTimeTextBlock = "TwoDLabelingTimeTextBlock";
		private readonly string TwoDLabelingFeatureCountTextBlock = "TwoDLabelingFeatureCountTextBlock";
		private readonly string TwoDMaskingTimeTextBlock = "TwoDMaskingTimeTextBlock";
		private readonly string TwoDMaskingFeatureCountTextBlock = "TwoDMaskingFeatureCountTextBlock";

		/// <summary>
		/// The 3D memory column is matched by this template-column name instead of a text block
		/// name.
		/// </summary>
		private readonly string ThreeDLayerNameHeaderTextBlock = "ThreeDLayerNameHeaderTextBlock";
		private readonly string ThreeDDataAccessTextBlock = "ThreeDDataAccessTextBlock";
		private readonly string ThreeDFeatureCountTextBlock = "ThreeDFeatureCountTextBlock";
		private readonly string ThreeDComplexityIndexTextBlock = "ThreeDComplexityIndexTextBlock";
		private readonly string ThreeDVertexCountTextBlock = "ThreeDVertexCountTextBlock";
		private readonly string ThreeDMemoryUsageTemplateColumn = "ThreeDMemoryUsageTemplateColumn";

		/// <summary>
		/// Names for the elevation surface headers, used the same way by the elevation surface sort
		/// methods.
		/// </summary>
		private readonly string ElevationSurfacesLayerNameHeaderTextBlock = "ElevationSurfacesLayerNameHeaderTextBlock";
		private readonly string ElevationSurfacesDataAccessTextBlock = "ElevationSurfacesDataAccessTextBlock";
		private readonly string ElevationSurfacesTileCountTextBlock = "ElevationSurfacesTileCountTextBlock";
		private readonly string ElevationSurfacesTinCountTextBlock = "ElevationSurfacesTinCountTextBlock";
		private readonly string ElevationSurfacesTriangleCountTextBlock = "ElevationSurfacesTriangleCountTextBlock";

		#region ctor

		/// <summary>
		/// Subscribes to camera changes once, for the lifetime of the instance. The handler ignores
		/// events until metrics are available.
		/// </summary>
		public AnalyzePerformanceDrawMetricsViewModel()
		{
			_mapViewCameraChangedToken = MapViewCameraChangedEvent.Subscribe(OnMapViewCameraChanged, false);
		}
		/// <summary>
		/// Unsubscribes only when the garbage collector finalizes the instance; UnInitialize does
		/// not unsubscribe.
		/// </summary>
		~AnalyzePerformanceDrawMetricsViewModel()
		{
			if (_mapViewCameraChangedToken != null)
			{
				MapViewCameraChangedEvent.Unsubscribe(_mapViewCameraChangedToken);
				_mapViewCameraChangedToken = null;
			}
		}

		#endregion

		#region Drawing Metrics UI

		/// <summary>
		/// Column header text. Each of these properties joins two localized resource strings with
		/// Environment.NewLine, so the header breaks onto two lines. The text is rebuilt on every
		/// read.
		/// </summary>
		public string DataAccessMultiLine
		{
			get
			{
				return SharingPaneViewRes.Data + System.Environment.NewLine + SharingPaneViewRes.AccessInSeconds;
			}
		}
		public string FeaturesProcessedMultiLine
		{
			get
			{
				return SharingPaneViewRes.Features + System.Environment.NewLine + SharingPaneViewRes.Processed;
			}
		}
		public string ComplexityIndexMultiLine
		{
			get
			{
				return SharingPaneViewRes.Complexity + System.Environment.NewLine + SharingPaneViewRes.Index;
			}
		}
		public string VertexCountMultiLine
		{
			get
			{
				return SharingPaneViewRes.Vertex + System.Environment.NewLine + SharingPaneViewRes.Count;
			}
		}
		public string MemoryUsageMultiLine
		{
			get
			{
				return SharingPaneViewRes.Memory + System.Environment.NewLine + SharingPaneViewRes.UsageInMegaBytes;
			}
		}
		public string ElevationTileCountMultiLine
		{
			get
			{
				return SharingPaneViewRes.Elevation + System.Environment.NewLine + SharingPaneViewRes.TileCount;
			}
		}
		public string TinCountMultiLine
		{
			get
			{
				return SharingPaneViewRes.Tin + System.Environment.NewLine + SharingPaneViewRes.Count;
			}
		}
		public string TriangleCountMultiLine
		{
			get
			{
				return SharingPaneViewRes.Triangle + System.Environment.NewLine + SharingPaneViewRes.Count;
			}
		}

		/// <summary>
		/// Text of the outdated-metrics banner. UnInitialize restores the default text; Reset does
		/// not change it.
		/// </summary>
		public string DrawingMetricsWarningMessage
		{
			get => _drawingMetricsWarningMessage;
			set => SetProperty(ref _drawingMetricsWarningMessage, value, () => DrawingMetricsWarningMessage);
		}
		/// <summary>
		/// Shown in place of the grids when no metrics are available. RefreshDrawingMetrics
		/// switches it to the failure text on every failed path, and back to the generate prompt on
		/// cancellation.
		/// </summary>
		public string DrawingMetricsUnavailableMessage
		{
			get => _drawingMetricsUnavailableMessage;
			set => SetProperty(ref _drawingMetricsUnavailableMessage, value, () => DrawingMetricsUnavailableMessage);
		}
		/// <summary>
		/// OnMapViewCameraChanged sets this to true when the view extent moves away from the saved
		/// one. Only Reset and UnInitialize set it back to false.
		/// </summary>
		public bool ShowDrawingMetricsWarningMessage
		{
			get => _showDrawingMetricsWarningMessage;
			set => SetProperty(ref _showDrawingMetricsWarningMessage, value, () => ShowDrawingMetricsWarningMessage);
		}
		/// <summary>
		/// Acts as the gate for most of the pane. While it is false, FilterMetrics hides every row
		/// and the CanExecute of every command returns false. Only RefreshDrawingMetrics sets it to
		/// true, after a metrics query succeeds; Reset leaves it as it is.
		/// </summary>
		public bool AreDrawingMetricsAvailable
		{
			get => _areDrawingMetricsAvailable;
			set => SetProperty(ref _areDrawingMetricsAvailable, value, () => AreDrawingMetricsAvailable);
		}
		/// <summary>
		/// Per-grid flags. Each is set to true only after its grid received rows and a total row,
		/// and Reset sets all three back to false.
		/// </summary>
		public bool TwoDMetricsAvailable
		{
			get => _twoDMetricsAvailable;
			set => SetProperty(ref _twoDMetricsAvailable, value, () => TwoDMetricsAvailable);
		}
		public bool ThreeDMetricsAvailable
		{
			get => _threeDMetricsAvailable;
			set => SetProperty(ref _threeDMetricsAvailable, value, () => ThreeDMetricsAvailable);
		}
		public bool ElevationSurfacesMetricsAvailable
		{
			get => _elevationSurfacesMetricsAvailable;
			set => SetProperty(ref _elevationSurfacesMetricsAvailable, value, () => ElevationSurfacesMetricsAvailable);
		}
		/// <summary>
		/// Decides whether 3D and elevation surface rows are built, and which layers feed the 2D
		/// grid. It also enables the 3D and elevation surface copy commands.
		/// </summary>
		public bool IsScene
		{
			get => _isScene;
			set => SetProperty(ref _isScene, value, () => IsScene);
		}

		/// <summary>
		/// The setter replaces the summary object and notifies. Refresh and both resets work on the
		/// existing instance instead.
		/// </summary>
		public TotalDrawMetricsViewModel TotalDrawMetrics
		{
			get => _totalDrawMetrics;
			set => SetProperty(ref _totalDrawMetrics, value, () => TotalDrawMetrics);
		}

		/// <summary>
		/// Refresh expands a grid's section whenever that grid received rows. UnInitialize
		/// collapses all three sections; Reset does not.
		/// </summary>
		public bool TwoDMetricsExpanded
		{
			get => _twoDMetricsExpanded;
			set => SetProperty(ref _twoDMetricsExpanded, value, () => TwoDMetricsExpanded);
		}

		/// <summary>
		/// Switches the copy tooltip between the selected-rows and all-rows wording, but only when
		/// SetProperty reports a change. The CanExecute of the 2D clear command also requires this
		/// value to be non-null.
		/// </summary>
		public TwoDMetricsViewModel SelectedTwoDMetricRow
		{
			get => _selectedTwoDMetricRow;
			set
			{
				if (SetProperty(ref _selectedTwoDMetricRow, value, () => SelectedTwoDMetricRow))
				{
					if (_selectedTwoDMetricRow is not null)
					{
						TwoDMetricsCopyButtonTooltip = SharingPaneViewRes.CopySelectedRowsToClipboard;
					}
					else
					{
						TwoDMetricsCopyButtonTooltip = SharingPaneViewRes.CopyAllRowsToClipboard;
					}
				}
			}
		}

		/// <summary>
		/// Every read passes the current collection and its lock to the helper, so a collection
		/// assigned by a sort is registered on its next read. The setter only swaps the reference
		/// and notifies. Code that replaces the collection must also call Rebuild2DMetrics so the
		/// bound view covers the new instance.
		/// </summary>
		public ObservableCollection<TwoDMetricsViewModel> TwoDMetrics
		{
			get
			{
				if (_twoDMetrics != null)
				{
					_collectionBindingHelper.EnableCollectionSynchronization(_twoDMetrics, _twoDMetricsCollectionLock);
				}
				return _twoDMetrics;
			}
			set => SetProperty(ref _twoDMetrics, value, () => TwoDMetrics);
		}

		public bool ThreeDMetricsExpanded
		{
			get => _threeDMetricsExpanded;
			set => SetProperty(ref _threeDMetricsExpanded, value, () => ThreeDMetricsExpanded);
		}

		/// <summary>
		/// Same tooltip switching as the 2D row, for the 3D copy button.
		/// </summary>
		public ThreeDMetricViewModel SelectedThreeDMetricRow
		{
			get => _selectedThreeDMetricRow;
			set
			{
				if (SetProperty(ref _selectedThreeDMetricRow, value, () => SelectedThreeDMetricRow))
				{
					if (_selectedThreeDMetricRow is not null)
					{
						ThreeDMetricsCopyButtonTooltip = SharingPaneViewRes.CopySelectedRowsToClipboard;
					}
					else
					{
						ThreeDMetricsCopyButtonTooltip = SharingPaneViewRes.CopyAllRowsToClipboard;
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as TwoDMetrics, with its own lock object. The 3D sort methods replace it,
		/// and Rebuild3DMetrics builds the view for the new instance.
		/// </summary>
		public ObservableCollection<ThreeDMetricViewModel> ThreeDMetrics
		{
			get
			{
				if (_threeDMetrics != null)
				{
					_collectionBindingHelper.EnableCollectionSynchronization(_threeDMetrics, _threeDMetricsCollectionLock);
				}
				return _threeDMetrics;
			}
			set => SetProperty(ref _threeDMetrics, value, () => ThreeDMetrics);
		}

		public bool ElevationSurfacesMetricsExpanded
		{
			get => _elevationSurfacesMetricsExpanded;
			set => SetProperty(ref _elevationSurfacesMetricsExpanded, value, () => ElevationSurfacesMetricsExpanded);
		}

		/// <summary>
		/// Same tooltip switching as the 2D row, for the elevation surface copy button.
		/// </summary>
		public ElevationSurfaceMetricsViewModel SelectedElevationSurfaceMetricRow
		{
			get => _selectedElevationSurfaceMetricRow;
			set
			{
				if(SetProperty(ref _selectedElevationSurfaceMetricRow, value, () => SelectedElevationSurfaceMetricRow))
				{
					if (_selectedElevationSurfaceMetricRow is not null)
					{
						ElevationSurfacesMetricsCopyButtonTooltip = SharingPaneViewRes.CopySelectedRowsToClipboard;
					}
					else
					{
						ElevationSurfacesMetricsCopyButtonTooltip = SharingPaneViewRes.CopyAllRowsToClipboard;
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as TwoDMetrics, with the elevation surface lock object and
		/// RebuildElevationSurfaceMetrics.
		/// </summary>
		public ObservableCollection<ElevationSurfaceMetricsViewModel> ElevationSurfacesMetrics
		{
			get
			{
				if (_elevationSurfacesMetrics != null)
				{
					_collectionBindingHelper.EnableCollectionSynchronization(_elevationSurfacesMetrics, _elevationSurfaceMetricsCollectionLock);
				}
				return _elevationSurfacesMetrics;
			}
			set => SetProperty(ref _elevationSurfacesMetrics, value, () => ElevationSurfacesMetrics);
		}

		/// <summary>
		/// The three tooltip properties are written only by the selected-row setters, apart from
		/// their initial values.
		/// </summary>
		public string TwoDMetricsCopyButtonTooltip
		{
			get => _twoDMetricsCopyButtonTooltip;
			set => SetProperty(ref _twoDMetricsCopyButtonTooltip, value, () => TwoDMetricsCopyButtonTooltip);
		}

		public string ThreeDMetricsCopyButtonTooltip
		{
			get => _threeDMetricsCopyButtonTooltip;
			set => SetProperty(ref _threeDMetricsCopyButtonTooltip, value, () => ThreeDMetricsCopyButtonTooltip);
		}

		public string ElevationSurfacesMetricsCopyButtonTooltip
		{
			get => _elevationSurfacesMetricsCopyButtonTooltip;
			set => SetProperty(ref _elevationSurfacesMetricsCopyButtonTooltip, value, () => ElevationSurfacesMetricsCopyButtonTooltip);
		}

		/// <summary>
		/// True while a refresh holds the flag. OnMapViewCameraChanged reads it to skip extent
		/// checks during a refresh.
		/// </summary>
		public bool RefreshDrawingMetricsInProgress
		{
			get
			{
				return Volatile.Read(ref _refreshDrawingMetricsInProgress) != 0;
			}
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Sums nullable counts and skips missing values. It returns null when the input is null or
		/// holds no value at all, so a column with no data totals to null rather than zero.
		/// Example: {3, null, 5} gives 8, while {null, null} and an empty sequence both give null.
		/// </summary>
		private static ulong? SumULong(IEnumerable<ulong?> values)
		{
			if (values == null)
			{ 
				return null;
			}
			if (!values.Any(v => v.HasValue))
			{
				return null;
			}
			// In an unchecked context this addition wraps past ulong.MaxValue instead of throwing.
			ulong sum = 0;
			foreach (var v in values)
			{
				if (v.HasValue)
				{
					sum += v.Value;
				}
			}
			return sum;
		}

		/// <summary>
		/// Divides by 1024 twice, so 1,048,576 bytes gives 1.0 and 1,572,864 gives 1.5. The cast to
		/// double happens first, so the fraction is kept.
		/// </summary>
		public static double ConvertBytesToMegaBytes(ulong bytes)
		{
			return (double)bytes / 1024 / 1024;
		}

		/// <summary>
		/// Example: 2500 ms gives 2.5 s. Dividing by 1000.0 keeps the fraction.
		/// </summary>
		public static double ConvertMillisecondsToSeconds(double milliseconds)
		{
			return milliseconds / 1000.0;
		}

		#endregion

		#region Helper methods - sorting metrics
		/// <summary>
		/// Does nothing unless the sender is a DataGrid with at least one selected item. After the
		/// selection is cleared, focus returns to the grid.
		/// </summary>
		private static void ClearDataGridSelection(object sender)
		{
			var dg = sender as DataGrid;
			if (dg is not null)
			{
				if (dg.SelectedItems != null && dg.SelectedItems.Count > 0)
				{
					dg.SelectedItems.Clear();
					dg.Focus();
				}
			}
		}

		/// <summary>
		/// Resolves the Name of the header element a sort command was invoked with. A column header
		/// gives the Name of its TextBlock content, and a TextBlock gives its own Name. A Border
		/// gives the Name of the first TextBlock found beneath it, which can be null. Any other
		/// sender gives the empty string, and the sort methods return early on both.
		/// </summary>
		private string GetElementName(object sender)
		{
			string elementName = string.Empty;

			if (sender is DataGridColumnHeader header && header.Content is TextBlock headerText)
			{
				elementName = headerText.Name;
			}
			else if (sender is TextBlock clickedText)
			{
				elementName = clickedText.Name;
			}
			else if (sender is Border border)
			{
				var childText = FindChildOfType<TextBlock>(border);
				elementName = childText?.Name;
			}

			return elementName;
		}

		/// <summary>
		/// Depth-first search of the visual tree. Each child is tested, then its own subtree is
		/// searched before the next sibling, and the first match in that order is returned. A null
		/// parent or no match gives null.
		/// </summary>
		private static T FindChildOfType<T>(DependencyObject parent) where T : DependencyObject
		{
			if (parent == null)
			{
				return null;
			}

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
			{
				var child = VisualTreeHelper.GetChild(parent, i);
				if (child is T found)
				{
					return found;
				}
				var result = FindChildOfType<T>(child);
				if (result is not null)
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Takes the default collection view of whatever TwoDMetrics holds now, reattaches
		/// FilterMetrics and raises the change notification by hand, because the view property's
		/// setter does not notify. Sorting replaces the collection; without this step the bound
		/// grid would keep the old collection's view.
		/// </summary>
		private void Rebuild2DMetrics()
		{
			TwoDMetricsCollectionView = CollectionViewSource.GetDefaultView(TwoDMetrics);
			TwoDMetricsCollectionView.Filter = FilterMetrics;
			NotifyPropertyChanged(() => TwoDMetricsCollectionView);
		}
		/// <summary>
		/// 3D counterpart of Rebuild2DMetrics, called after refresh and after every 3D sort.
		/// </summary>
		private void Rebuild3DMetrics()
		{
			ThreeDMetricsCollectionView = CollectionViewSource.GetDefaultView(ThreeDMetrics);
			ThreeDMetricsCollectionView.Filter = FilterMetrics;
			NotifyPropertyChanged(() => ThreeDMetricsCollectionView);
		}
		/// <summary>
		/// Elevation surface counterpart of Rebuild2DMetrics, called after refresh and after every
		/// elevation surface sort.
		/// </summary>
		private void RebuildElevationSurfaceMetrics()
		{
			ElevationSurfaceMetricsCollectionView = CollectionViewSource.GetDefaultView(ElevationSurfacesMetrics);
			ElevationSurfaceMetricsCollectionView.Filter = FilterMetrics;
			NotifyPropertyChanged(() => ElevationSurfaceMetricsCollectionView);
		}
		/// <summary>
		/// Row predicate shared by all three views. It hides every row while metrics are
		/// unavailable and shows every row when FilterText is null or empty. Otherwise it keeps
		/// only LayerMetricsBaseViewModel rows whose LayerName contains FilterText, ignoring case,
		/// so "road" keeps "Main Roads". Items of any other type are hidden while a filter is set.
		/// </summary>
		private bool FilterMetrics(object obj)
		{
			if (!AreDrawingMetricsAvailable)
			{
				return false;
			}

			if (string.IsNullOrEmpty(FilterText))
			{
				return true;
			}

			if (obj is LayerMetricsBaseViewModel vm &&
				vm.LayerName.Contains(FilterText, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Only performs Reset, so filter text, expanders and column settings carry over.
		/// </summary>
		public void Init()
		{
			Reset();
		}
		/// <summary>
		/// Full teardown. Besides what Reset clears, it turns availability off and restores both
		/// messages. It also empties the filter text, collapses all three expanders and calls Reset
		/// on every OverridableShowColumn. Finally it disconnects every command created so far. It
		/// leaves the saved extent as it is.
		/// </summary>
		public void UnInitialize()
		{
			ShowDrawingMetricsWarningMessage = false;

			AreDrawingMetricsAvailable = false;
			IsScene = false;

			DrawingMetricsWarningMessage = SharingPaneViewRes.DrawMetricsOutdated;
			DrawingMetricsUnavailableMessage = SharingPaneViewRes.GenerateMetricsPaneMessage;

			_mapURI = string.Empty;
			_viewerID = -1;

			this.FilterText = string.Empty;

			this.TotalDrawMetrics.Reset();
			this.TwoDMetrics.Clear();
			this.ThreeDMetrics.Clear();
			this.ElevationSurfacesMetrics.Clear();

			this.TwoDMetricsExpanded = false;
			this.ThreeDMetricsExpanded = false;
			this.ElevationSurfacesMetricsExpanded = false;

			this.TwoDMetricsAvailable = false;
			this.TwoDShowDataAccessColumn.Reset();
			this.TwoDShowGeographyColumn.Reset();
			this.TwoDShowAnnotationColumn.Reset();
			this.TwoDShowSelectionColumn.Reset();
			this.TwoDShowLabelingColumn.Reset();
			this.TwoDShowMaskingColumn.Reset();

			this.ThreeDMetricsAvailable = false;
			this.ThreeDShowDataAccessColumn.Reset();
			this.ThreeDShowFeatureCountColumn.Reset();
			this.ThreeDShowComplexityIndexColumn.Reset();
			this.ThreeDShowVertexCountColumn.Reset();
			this.ThreeDShowMemoryUsageColumn.Reset();

			this.ElevationSurfacesMetricsAvailable = false;
			this.ElevationSurfacesShowDataAccessColumn.Reset();
			this.ElevationSurfacesShowElevationTileCountColumn.Reset();
			this.ElevationSurfacesShowTINCountColumn.Reset();
			this.ElevationSurfacesShowTriangleCountColumn.Reset();

			// The null-conditional calls skip commands whose property was never read.
			_clearTwoMetricsCmd?.Disconnect();
			_copyTwoDMetricsCmd?.Disconnect();
			_clearThreeMetricsCmd?.Disconnect();
			_copyThreeDMetricsCmd?.Disconnect();
			_clearElevationSurfaceMetricsCmd?.Disconnect();
			_copyElevationSurfaceMetricsCmd?.Disconnect();
			_searchCmd?.Disconnect();
			_selectLayerInTOCCmd?.Disconnect();
			_twoDMetricsSortAscendingCmd?.Disconnect();
			_twoDMetricsSortDescendingCmd?.Disconnect();
			_threeDMetricsSortAscendingCmd?.Disconnect();
			_threeDMetricsSortDescendingCmd?.Disconnect();
			_elevationSurfacesMetricsSortAscendingCmd?.Disconnect();
			_elevationSurfacesMetricsSortDescendingCmd?.Disconnect();
		}

		/// <summary>
		/// Clears the state of one refresh: the warning flag, the unavailable message, per-grid
		/// availability, totals, all three collections, the map and viewer identity, IsScene and
		/// the saved extent. AreDrawingMetricsAvailable, FilterText, the expanders and the column
		/// settings are left unchanged. RefreshDrawingMetrics calls this before it fills anything.
		/// </summary>
		public void Reset()
		{
			ShowDrawingMetricsWarningMessage = false;
			DrawingMetricsUnavailableMessage = SharingPaneViewRes.GenerateMetricsPaneMessage;

			TwoDMetricsAvailable = false;
			ThreeDMetricsAvailable = false;
			ElevationSurfacesMetricsAvailable = false;

			TotalDrawMetrics.Reset();
			TwoDMetrics.Clear();
			ThreeDMetrics.Clear();
			ElevationSurfacesMetrics.Clear();

			_mapURI = string.Empty;
			_viewerID = -1;
			IsScene = false;

			_currentEnvelope = null;
		}

		#region Metrics refresh

		/// <summary>
		/// Truncates to two decimal places
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static double? Truncate2(double? value)
		{
			// A null input stays null, which makes the later "> 0" column checks false.
			if (value == null)
			{
				return null;
			}
			// Cuts toward zero instead of rounding: 1.239 gives 1.23, 0.004 gives 0 and -1.239
			// gives -1.23. The column checks use this, so a total below 0.01 counts as zero.
			return Math.Truncate(value.Value * 100) / 100.0;
		}

		/// <summary>
		/// Claims the refresh flag atomically, so only one caller at a time runs
		/// RefreshDrawingMetrics. A second caller gets false and returns without touching any
		/// state.
		/// </summary>
		private bool TryBeginRefreshDrawingMetrics()
		{
			// returns True if _refreshDrawingMetricsInProgress is zero
			if (Interlocked.CompareExchange(ref _refreshDrawingMetricsInProgress, 1, 0) != 0)
				return false; 

			// notify only if _refreshDrawingMetricsInProgress is initially zero and then set to 1
			NotifyPropertyChanged(() => RefreshDrawingMetricsInProgress);
			return true;
		}

		/// <summary>
		/// Releases the flag. It notifies only when the flag was actually set, so a repeated call
		/// raises no extra change.
		/// </summary>
		private void EndRefreshDrawingMetrics()
		{
			if (Interlocked.Exchange(ref _refreshDrawingMetricsInProgress, 0) != 0)
			{
				NotifyPropertyChanged(() => RefreshDrawingMetricsInProgress);
			}
		}

		/// <summary>
		/// Rebuilds all three grids for one viewer. The viewer must still be the active map view,
		/// and the map found by mapURI supplies the candidate layers. Metrics come from a query on
		/// the QueuedTask thread, and the view extent is saved so later camera changes can be
		/// compared with it. Every exit goes through the finally block that releases the refresh
		/// flag, including early returns and exceptions.
		/// </summary>
		public async Task RefreshDrawingMetrics(int viewerID, string mapURI, bool isScene, Progressor prog)
		{
			if (!TryBeginRefreshDrawingMetrics())
				return; // only one thread can update stuff in this method

			try
			{
				// Reset runs first, so a refresh that fails or returns early leaves empty grids
				// rather than stale rows. The identity fields are stored even when the checks
				// below fail.
				Reset();
				_mapURI = mapURI;
				_viewerID = viewerID;
				IsScene = isScene;

				var activeMapView = SharingModule.MappingInternal.ActiveMapView;
				// The query is made by viewer ID, so metrics are only generated when the caller's
				// viewer is the one currently active.
				if (activeMapView is null || activeMapView.ViewerID != viewerID)
				{
					AreDrawingMetricsAvailable = false;
					DrawingMetricsUnavailableMessage = SharingPaneViewRes.UnableGenerateMetrics;
					return;
				}

				// get all layers in active map view that are shown in the draw metrics
				var map = SharingModule.MappingInternal.FindMap(_mapURI);
				// This is a lazy query: the ShowLayerInDrawMetrics predicate runs again each time
				// it is enumerated by the Any, Where and ToList calls below. A null map or a null
				// layer list leaves it null.
				var layers = map?.GetLayersAsFlattenedList()?.Where(x => Utilities.ShowLayerInDrawMetrics(x, activeMapView));

				if (layers == null || !layers.Any())
				{
					AreDrawingMetricsAvailable = false;
					DrawingMetricsUnavailableMessage = SharingPaneViewRes.UnableGenerateMetrics;
					return;
				}

				// A progressor that is not a CancelableProgressor provides no token, so the
				// drawing wait falls back to CancellationToken.None.
				var cancelableProgressor = (prog as CancelableProgressor);
				var cancelationToken = cancelableProgressor?.CancellationToken ?? System.Threading.CancellationToken.None;

				// Any drawing in progress is cancelled and awaited before the query. If the wait
				// ends with an OperationCanceledException, the catch turns it back into the
				// generate prompt.
				if(activeMapView.IsDrawing)
				{
					SharingModule.MappingInternal.ActiveMapView.CancelDrawing();
					await activeMapView.WaitForDrawingToStopAsync(cancelationToken);
				}

				// get the metrics, or null if it fails
				var metrics = await QueuedTask.Run(() =>
				{
					// Runs on the QueuedTask thread with the same progressor that QueuedTask.Run
					// receives.
					return SharingModule.MappingInternal.QueryDrawingMetrics(viewerID, prog);
				}, prog);

				// A null result ends the refresh with the failure message and availability turned
				// off.
				if(metrics == null)
				{
					AreDrawingMetricsAvailable = false;
					DrawingMetricsUnavailableMessage = SharingPaneViewRes.UnableGenerateMetrics;
					return;
				}

				// The extent is read after the query, on the QueuedTask thread, so it matches the
				// view the metrics were measured against.
				await QueuedTask.Run(() =>
				{
					_currentEnvelope = SharingModule.MappingInternal.ActiveMapView.GetExtent();
				});

				// Set before rows are added, so FilterMetrics admits rows once the views are
				// built.
				AreDrawingMetricsAvailable = true;
				this.TotalDrawMetrics.Init(metrics);

				// process 2D metrics
				var layers2DMetrics = metrics.GetLayers2DMetrics();

				// In a scene only point cloud and KML layers go to the 2D grid. In a map, every
				// layer that passed the first filter does. KML layers are also picked up by the 3D
				// loop below.
				IList<Layer> metricsLayers = null;
				if (this.IsScene)
				{
					metricsLayers = layers.Where(l => (l.SceneLayerType == SceneLayerType.PointCloud)
						|| (l as KMLLayer) is not null).ToList();
				}
				else
				{
					metricsLayers = layers.ToList();
				}

				if (metricsLayers is not null && metricsLayers.Count > 0)
				{
					// Catalog dynamic group layers are skipped, and so is an elevation surface
					// layer whose flattened child list is empty. For any other layer the
					// null-conditional chain yields null, "null <= 0" is false, and the layer is
					// kept.
					foreach (var layer in metricsLayers)
					{
						// get 2D metrics, is null if not found
						if (((IInternalLayer)layer).LayerType != nameof(ArcGIS.Core.CIM.CIMCatalogDynamicGroupLayer) &&
							!((layer as ElevationSurfaceLayer)?.GetLayersAsFlattenedList()?.Count <= 0))
						{
							// Metrics are matched by layer URI. A layer without metrics still gets
							// a row through InitNoMetrics, so every eligible layer appears.
							var layer2DMetrics = layers2DMetrics?.FirstOrDefault(m => m.GetLayerURI() == layer.URI);
							var vm = new TwoDMetricsViewModel();
							if (layer2DMetrics is not null)
							{
								vm.Init(layer2DMetrics);
							}
							else
							{
								vm.InitNoMetrics(layer.URI);
							}

							TwoDMetrics.Add(vm);
						}
					}
				}

				// The totals are summed before the total row is inserted, so the total row is not
				// counted in its own sums. Times use LINQ Sum and counts use SumULong, so a count
				// column in which no row has a value totals to null.
				if (TwoDMetrics.Count > 0)
				{
					TwoDMetricsAvailable = true;

					// calculate total 2D metrics
					var twoDTotalDataAccess = this.TwoDMetrics.Sum(x => x.DataAccessTime);
					var twoDTotalGeographyTime = this.TwoDMetrics.Sum(x => x.GeographyTime);
					var twoDTotalGeographyFeatureCount = SumULong(this.TwoDMetrics.Select(x => x.GeographyFeatureCount));
					var twoDTotalAnnotationTime = this.TwoDMetrics.Sum(x => x.AnnotationTime);
					var twoDTotalAnnotationFeatureCount = SumULong(this.TwoDMetrics.Select(x => x.AnnotationFeatureCount));
					var twoDTotalSelectionTime = this.TwoDMetrics.Sum(x => x.SelectionTime);
					var twoDTotalSelectionFeatureCount = SumULong(this.TwoDMetrics.Select(x => x.SelectionFeatureCount));
					var twoDTotalLabelingTime = this.TwoDMetrics.Sum(x => x.LabelingTime);
					var twoDTotalLabelingFeatureCount = SumULong(this.TwoDMetrics.Select(x => x.LabelingFeatureCount));
					var twoDTotalMaskingTime = this.TwoDMetrics.Sum(x => x.MaskingTime);
					var twoDTotalMaskingFeatureCount = SumULong(this.TwoDMetrics.Select(x => x.MaskingFeatureCount));

					var twoDTotal = new TwoDMetricsViewModel();
					twoDTotal.InitTotals(
						twoDTotalDataAccess,
						twoDTotalGeographyTime, twoDTotalGeographyFeatureCount,
						twoDTotalAnnotationTime, twoDTotalAnnotationFeatureCount,
						twoDTotalSelectionTime, twoDTotalSelectionFeatureCount,
						twoDTotalLabelingTime, twoDTotalLabelingFeatureCount,
						twoDTotalMaskingTime, twoDTotalMaskingFeatureCount);
					// The total row is inserted at index 0, and the sort methods put it back in
					// front.
					TwoDMetrics.Insert(0, twoDTotal);

					Rebuild2DMetrics();

					// figure out which columns should be shown 2D
					TwoDShowDataAccessColumn.Value =
						TwoDShowDataAccessColumn.Override ?? true; // explicitly show this one

					// Each optional column is shown when its truncated total time is at least 0.01
					// or its feature count total is above zero, unless Override is set. Example: a
					// geography time of 0.004 with a null count gives Truncate2 0 and "null > 0"
					// false, so the column is hidden.
					TwoDShowGeographyColumn.Value =
						TwoDShowGeographyColumn.Override ?? ((Truncate2(twoDTotalGeographyTime) > 0) || (twoDTotalGeographyFeatureCount > 0));

					TwoDShowAnnotationColumn.Value =
						TwoDShowAnnotationColumn.Override ?? ((Truncate2(twoDTotalAnnotationTime) > 0) || (twoDTotalAnnotationFeatureCount > 0));

					TwoDShowSelectionColumn.Value =
						TwoDShowSelectionColumn.Override ?? ((Truncate2(twoDTotalSelectionTime) > 0) || (twoDTotalSelectionFeatureCount > 0));

					TwoDShowLabelingColumn.Value =
						TwoDShowLabelingColumn.Override ?? ((Truncate2(twoDTotalLabelingTime) > 0) || (twoDTotalLabelingFeatureCount > 0));

					TwoDShowMaskingColumn.Value =
						TwoDShowMaskingColumn.Override ?? ((Truncate2(twoDTotalMaskingTime) > 0) || (twoDTotalMaskingFeatureCount > 0));

					TwoDMetricsExpanded = this.TwoDMetrics.Any();
				}

				// only process 3D metrics if we are in a scene
				if (this.IsScene)
				{
					// process 3D metrics
					var layers3DMetrics = metrics.GetLayers3DMetrics();

					// 3D rows come from layers of scene layer type Other plus KML layers. The loop
					// applies the same catalog-group and empty-elevation-surface exclusions as the
					// 2D loop.
					var threeDLayers = layers.Where(l => (l.SceneLayerType == SceneLayerType.Other)
						|| (l as KMLLayer) is not null);

					if (threeDLayers is not null && threeDLayers.Any())
					{
						foreach (var layer in threeDLayers)
						{
							if (((IInternalLayer)layer).LayerType != nameof(ArcGIS.Core.CIM.CIMCatalogDynamicGroupLayer) &&
								!((layer as ElevationSurfaceLayer)?.GetLayersAsFlattenedList()?.Count <= 0))
							{
								// get 3D metrics, is null if not found
								var layer3DMetrics = layers3DMetrics?.FirstOrDefault(m => m.GetLayerURI() == layer.URI);
								var vm = new ThreeDMetricViewModel();
								if (layer3DMetrics is not null)
								{
									vm.Init(layer3DMetrics);
								}
								else
								{
									vm.InitNoMetrics(layer.URI);
								}

								ThreeDMetrics.Add(vm);
							}
						}
					}

					// Memory usage is summed from each row's MemoryUsageMB. Only the feature and
					// vertex counts go through SumULong.
					if (ThreeDMetrics.Count > 0)
					{
						// calculate total 3D metrics
						var threeDTotalDataAccess = this.ThreeDMetrics.Sum(x => x.DataAccessTime);
						var threeDTotalFeatureCount = SumULong(this.ThreeDMetrics.Select(x => x.FeatureCount));
						var threeDTotalVertexCount = SumULong(this.ThreeDMetrics.Select(x => x.VertexCount));
						var threeDTotalMemoryUsage = this.ThreeDMetrics.Sum(x => x.MemoryUsageMB);

						var threeDTotal = new ThreeDMetricViewModel();
						threeDTotal.InitTotals(
							threeDTotalDataAccess, threeDTotalFeatureCount, threeDTotalVertexCount, threeDTotalMemoryUsage);
						ThreeDMetrics.Insert(0, threeDTotal);

						Rebuild3DMetrics();

						// figure out which columns should be shown 3D
						ThreeDShowDataAccessColumn.Value =
							ThreeDShowDataAccessColumn.Override ?? true; // explicitly show this one

						ThreeDShowFeatureCountColumn.Value =
							ThreeDShowFeatureCountColumn.Override ?? (Truncate2(threeDTotalFeatureCount) > 0);

						// This column is decided from individual rows instead of a total: it shows
						// when any row has a truncated complexity index above zero. The total row
						// is already in the collection at this point, so it is checked as well.
						ThreeDShowComplexityIndexColumn.Value =
							ThreeDShowComplexityIndexColumn.Override ?? this.ThreeDMetrics.Any(x => (Truncate2(x.ComplexityIndex) > 0));

						ThreeDShowVertexCountColumn.Value =
							ThreeDShowVertexCountColumn.Override ?? (Truncate2(threeDTotalVertexCount) > 0);

						ThreeDShowMemoryUsageColumn.Value =
							ThreeDShowMemoryUsageColumn.Override ?? (Truncate2(threeDTotalMemoryUsage) > 0);

						ThreeDMetricsExpanded = this.ThreeDMetrics.Any();
						ThreeDMetricsAvailable = true;
					}



					// process elevation surface metrics
					var eleSurfaceLayers = layers.Where(x => x is ElevationSurfaceLayer);
					// Every elevation surface layer among the candidate layers gets a row here,
					// without the empty-child check used by the 2D and 3D loops.
					var layerElevationSurfaceMetrics = metrics.GetElevationSurfaceMetrics();

					if (eleSurfaceLayers is not null && eleSurfaceLayers.Any())
					{
						foreach (var surface in eleSurfaceLayers)
						{
							// get surface metrics, is null if not found
							var layerEleMetrics = layerElevationSurfaceMetrics?.FirstOrDefault(m => m.GetLayerURI() == surface.URI);
							var vm = new ElevationSurfaceMetricsViewModel();
							if (layerEleMetrics is not null)
							{
								vm.Init(layerEleMetrics);
							}
							else
							{
								vm.InitNoMetrics(surface.URI);
							}

							ElevationSurfacesMetrics.Add(vm);
						}
					}

					// Same steps as the other grids: sum the rows, insert the total row at index
					// 0, rebuild the view, then choose the columns.
					if (ElevationSurfacesMetrics.Count > 0)
					{
						// calculate total metrics
						var eleTotalDataAccess = ElevationSurfacesMetrics.Sum(x => x.DataAccessTime);
						var eleTotalTileCount = SumULong(ElevationSurfacesMetrics.Select(x => x.ElevationTileCount));
						var eleTotalTinCount = SumULong(ElevationSurfacesMetrics.Select(x => x.TinCount));
						var eleTotalTriangleCount = SumULong(ElevationSurfacesMetrics.Select(x => x.TriangleCount));

						var eleTotal = new ElevationSurfaceMetricsViewModel();
						eleTotal.InitTotals(
							eleTotalDataAccess, eleTotalTileCount, eleTotalTinCount, eleTotalTriangleCount);
						ElevationSurfacesMetrics.Insert(0, eleTotal);

						RebuildElevationSurfaceMetrics();

						// figure out which columns should be shown for elevation surfaces
						ElevationSurfacesShowDataAccessColumn.Value =
							ElevationSurfacesShowDataAccessColumn.Override ?? true; // explicitly show this one

						ElevationSurfacesShowElevationTileCountColumn.Value =
							ElevationSurfacesShowElevationTileCountColumn.Override ?? (Truncate2(eleTotalTileCount) > 0);

						ElevationSurfacesShowTINCountColumn.Value =
							ElevationSurfacesShowTINCountColumn.Override ?? (Truncate2(eleTotalTinCount) > 0);

						ElevationSurfacesShowTriangleCountColumn.Value =
							ElevationSurfacesShowTriangleCountColumn.Override ?? (Truncate2(eleTotalTriangleCount) > 0);

						ElevationSurfacesMetricsExpanded = this.ElevationSurfacesMetrics.Any();
						ElevationSurfacesMetricsAvailable = true;
					}
				}

				// done with this object, bye!
				layers = null;
				// Clearing the locals drops the references to the layer query and the metrics
				// object.
				metrics = null;
			}
			catch (Exception ex)
			{
				// Cancellation restores the generate prompt so the user can start again, and any
				// other exception shows the failure message. Rows already added are not removed
				// here.
				AreDrawingMetricsAvailable = false;
				if (ex is OperationCanceledException)
				{
					DrawingMetricsUnavailableMessage = SharingPaneViewRes.GenerateMetricsPaneMessage;
				}
				else
				{
					DrawingMetricsUnavailableMessage = SharingPaneViewRes.UnableGenerateMetrics;
				}
			}
			finally
			{
				EndRefreshDrawingMetrics();
			}
		}

		#region OnMapViewCameraChanged

		/// <summary>
		/// Marks the metrics as outdated once the view moves. It acts only for the map and viewer
		/// the metrics were generated for, while that viewer is active and no refresh is running.
		/// The extent is read on the QueuedTask thread; if it is null or differs from the saved
		/// one, it replaces the saved extent and the warning is shown. The warning stays until
		/// Reset or UnInitialize clears it, even if the view returns to where it was.
		/// </summary>
		private async void OnMapViewCameraChanged(MapViewCameraChangedEventArgs args)
		{
			// Since map exploration is active, narrow down metric generation permission
			// bounds check so that a warning can be displayed if a drawn layer is being shown outside the screen envelope.
			if (!AreDrawingMetricsAvailable || RefreshDrawingMetricsInProgress)
				return;

			if (args.MapView is null || args.MapView.Map is null)
				return;

			// if the TOC active map pane has changed since the last metric genererate/refresh
			if (string.Compare(_mapURI, args.MapView.Map.URI) != 0)
				return;

			if (SharingModule.MappingInternal.ActiveMapView is null)
				return;

			// Both the event's view and the currently active view must carry the viewer ID saved
			// at refresh.
			if (args.MapView is IMapViewInternal mapView &&
				mapView.ViewerID == _viewerID &&
				SharingModule.MappingInternal.ActiveMapView.ViewerID == _viewerID)
			{
				await QueuedTask.Run(() =>
				{
					var vf = SharingModule.MappingInternal.ActiveMapView.GetExtent();
					if (vf is null || !vf.IsEqual(_currentEnvelope))
					{
						_currentEnvelope = vf;
						ShowDrawingMetricsWarningMessage = true;
					}
				});
			}
		}

		#endregion OnMapViewCameraChanged

		#endregion

		#region Button click handlers

		/// <summary>
		/// Each command is created the first time its property is read. It is registered with
		/// CommandManager, and CanExecute changes are raised on the UI thread.
		/// </summary>
		private RelayCommand _clearTwoMetricsCmd;
		public ICommand ClearTwoDMetricsCmd
		{
			get
			{
				if (_clearTwoMetricsCmd == null)
				{
					// Offered only when a 2D row is selected.
					_clearTwoMetricsCmd = new RelayCommand((sender) => Clear2DDataGridContents(sender),
						() => { return AreDrawingMetricsAvailable && TwoDMetricsAvailable && SelectedTwoDMetricRow is not null; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _clearTwoMetricsCmd;
			}
		}
		/// <summary>
		/// Clears only the grid's selection; the metric rows stay.
		/// </summary>
		private void Clear2DDataGridContents(object sender)
		{
			ClearDataGridSelection(sender);
		}

		private RelayCommand _copyTwoDMetricsCmd;
		public ICommand CopyTwoDMetricsCmd
		{
			get
			{
				if (_copyTwoDMetricsCmd == null)
				{
					// Enabled whenever the 2D grid has rows, whether or not any row is selected.
					_copyTwoDMetricsCmd = new RelayCommand((sender) => Copy2DDataGridContents(sender),
						() => { return AreDrawingMetricsAvailable && TwoDMetricsAvailable; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _copyTwoDMetricsCmd;
			}
		}
		/// <summary>
		/// Builds a tab-separated text table for the 2D grid and puts it on VirtualClipboard. If
		/// the grid has selected rows, only those are copied. Otherwise every row of the backing
		/// collection is copied in collection order, including the total row and any rows the
		/// filter currently hides. The output is a title line, then the header row, then the data
		/// rows.
		/// </summary>
		private void Copy2DDataGridContents(object sender)
		{
			// 2D header columns to text table
			var headers = new[]
			{
				SharingPaneViewRes.Layer,
				SharingPaneViewRes.DataAccessTime,
				SharingPaneViewRes.GeographyTime,
				SharingPaneViewRes.GeographyFeaturesProcessed,
				SharingPaneViewRes.GeopraphyOverlayTime,
				SharingPaneViewRes.GeographyOverlayFeaturesProcessed,
				SharingPaneViewRes.SelectionTime,
				SharingPaneViewRes.SelectionFeaturesProcessed,
				SharingPaneViewRes.LabelingTime,
				SharingPaneViewRes.LabelingFeaturesProcessed,
				SharingPaneViewRes.MaskingTime,
				SharingPaneViewRes.MaskingFeaturesProcessed
			};

			// collect rows for highlighted 2D rows
			var rows = new List<string[]> { headers };

			var dataGrid = sender as DataGrid;
			if (dataGrid is not null &&
				dataGrid.SelectedItems is not null &&
				dataGrid.SelectedItems.Count > 0)
			{
				foreach (var obj in dataGrid.SelectedItems)
				{
					if (obj is TwoDMetricsViewModel dataRow)
					{
						// The total row is labeled with the Total resource text instead of a layer
						// name. Nullable values without a value print as empty text.
						rows.Add(new[]
						{
							dataRow.IsTotalRow ? SharingPaneViewRes.Total : dataRow.LayerName,
							dataRow.DataAccessTime.ToString(),
							dataRow.GeographyTime.ToString(),			   
							dataRow.GeographyFeatureCount.ToString(),
							dataRow.AnnotationTime.ToString(),
							dataRow.AnnotationFeatureCount.ToString(),
							dataRow.SelectionTime.ToString(),
							dataRow.SelectionFeatureCount.ToString(),
							dataRow.LabelingTime.ToString(),						 
							dataRow.LabelingFeatureCount.ToString(),
							dataRow.MaskingTime.ToString(),
							dataRow.MaskingFeatureCount.ToString()
						});
					}
				}
			}
			else // collect rows for all 2D rows
			{
				foreach (var dataRow in _twoDMetrics)
				{
					rows.Add(new[]
					{
						dataRow.IsTotalRow ? SharingPaneViewRes.Total : dataRow.LayerName,
						dataRow.DataAccessTime.ToString(),
						dataRow.GeographyTime.ToString(),				
						dataRow.GeographyFeatureCount.ToString(),
						dataRow.AnnotationTime.ToString(),
						dataRow.AnnotationFeatureCount.ToString(),
						dataRow.SelectionTime.ToString(),
						dataRow.SelectionFeatureCount.ToString(),
						dataRow.LabelingTime.ToString(),
						dataRow.LabelingFeatureCount.ToString(),
						dataRow.MaskingTime.ToString(),
						dataRow.MaskingFeatureCount.ToString()
					});
				}
			}

			// Calculate max width per column yo!
			int columnCount = headers.Length;
			// A column's width is the longest text in that column across the header and data rows.
			// Example: the header "Layer" (5) with names "Roads" and "Parcels" gives 7, so "Layer"
			// is padded to 7 characters.
			var maxWidths = new int[columnCount];
			for (int col = 0; col < columnCount; col++)
			{
				maxWidths[col] = rows.Max(row => row[col]?.Length ?? 0);
			}

			// Build the lines, padding each column to match the max width
			var lines = new List<string> { SharingPaneViewRes.TwoDLayers };
			// Cells are padded with spaces on the right and joined with tabs. The title line is
			// not padded.
			foreach (var row in rows)
			{
				var paddedCells = row.Select((cell, idx) => cell.PadRight(maxWidths[idx]));
				lines.Add(string.Join("\t", paddedCells));
			}

			// Prepare copy string
			var copyString = string.Join(Environment.NewLine, lines) + Environment.NewLine;

			// The copied text ends with a trailing newline.
			VirtualClipboard.Clear();
			VirtualClipboard.SetText(copyString);
		}

		private RelayCommand _clearThreeMetricsCmd;
		public ICommand ClearThreeDMetricsCmd
		{
			get
			{
				if (_clearThreeMetricsCmd == null)
				{
					// Offered only when a 3D row is selected.
					_clearThreeMetricsCmd = new RelayCommand((sender) => Clear3DDataGridContents(sender),
						() => { return AreDrawingMetricsAvailable && ThreeDMetricsAvailable && SelectedThreeDMetricRow is not null; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _clearThreeMetricsCmd;
			}
		}
		private void Clear3DDataGridContents(object sender)
		{
			ClearDataGridSelection(sender);
		}

		private RelayCommand _copyThreeDMetricsCmd;
		public ICommand CopyThreeDMetricsCmd
		{
			get
			{
				if (_copyThreeDMetricsCmd == null)
				{
					// This command is enabled by IsScene instead of the 3D availability flag, so
					// in a scene it is enabled even when the 3D grid is empty.
					_copyThreeDMetricsCmd = new RelayCommand((sender) => Copy3DDataGridContents(sender),
						() => { return AreDrawingMetricsAvailable && IsScene; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _copyThreeDMetricsCmd;
			}
		}
		/// <summary>
		/// Same table layout as the 2D copy, with six columns under the 3D title line.
		/// </summary>
		private void Copy3DDataGridContents(object sender)
		{
			// 3D header columns to text table
			var headers = new[]
			{
				SharingPaneViewRes.Layer,
				SharingPaneViewRes.DataAccessTime,
				SharingPaneViewRes.FeatureCount,
				SharingPaneViewRes.ComplexityIndex,
				SharingPaneViewRes.VertexCount,
				SharingPaneViewRes.MemoryUsageMB
			};

			// collect rows for highlighted 3D rows
			var rows = new List<string[]> { headers };

			var dataGrid = sender as DataGrid;
			if (dataGrid is not null &&
				dataGrid.SelectedItems is not null &&
				dataGrid.SelectedItems.Count > 0)
			{
				foreach (var obj in dataGrid.SelectedItems)
				{
					if (obj is ThreeDMetricViewModel dataRow)
					{
						// A missing complexity index is written as empty text through the
						// null-conditional call. The other values rely on their own ToString.
						rows.Add(new[]
						{
							dataRow.IsTotalRow ? SharingPaneViewRes.Total : dataRow.LayerName,
							dataRow.DataAccessTime.ToString(),			  
							dataRow.FeatureCount.ToString(),
							dataRow.ComplexityIndex?.ToString() ?? "",	   
							dataRow.VertexCount.ToString(),
							dataRow.MemoryUsageMB.ToString()
						});
					}
				}
			}
			else // collect rows for all 3D rows
			{
				foreach (var dataRow in _threeDMetrics)
				{
					rows.Add(new[]
					{
						dataRow.IsTotalRow ? SharingPaneViewRes.Total : dataRow.LayerName,
						dataRow.DataAccessTime.ToString(),			 
						dataRow.FeatureCount.ToString(),
						dataRow.ComplexityIndex?.ToString() ?? "",		  
						dataRow.VertexCount.ToString(),
						dataRow.MemoryUsageMB.ToString()
					});
				}
			}

			// Calculate max width per column yo!
			int columnCount = headers.Length;
			var maxWidths = new int[columnCount];
			for (int col = 0; col < columnCount; col++)
			{
				maxWidths[col] = rows.Max(row => row[col]?.Length ?? 0);
			}

			// Build the lines, padding each column to match the max width
			var lines = new List<string> { SharingPaneViewRes.ThreeDLayers };
			foreach (var row in rows)
			{
				var paddedCells = row.Select((cell, idx) => cell.PadRight(maxWidths[idx]));
				lines.Add(string.Join("\t", paddedCells));
			}

			// Prepare copy string
			var copyString = string.Join(Environment.NewLine, lines) + Environment.NewLine;

			VirtualClipboard.Clear();
			VirtualClipboard.SetText(copyString);
		}

		private RelayCommand _clearElevationSurfaceMetricsCmd;
		public ICommand ClearElevationSurfaceMetricsCmd
		{
			get
			{
				if (_clearElevationSurfaceMetricsCmd == null)
				{
					// Offered only when an elevation surface row is selected.
					_clearElevationSurfaceMetricsCmd = new RelayCommand((sender) => ClearElevationSurfaceDataGridContents(sender),
						() => { return AreDrawingMetricsAvailable && ElevationSurfacesMetricsAvailable && SelectedElevationSurfaceMetricRow is not null; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _clearElevationSurfaceMetricsCmd;
			}
		}
		private void ClearElevationSurfaceDataGridContents(object sender)
		{
			ClearDataGridSelection(sender);
		}

		private RelayCommand _copyElevationSurfaceMetricsCmd;
		public ICommand CopyElevationSurfaceMetricsCmd
		{
			get
			{
				if (_copyElevationSurfaceMetricsCmd == null)
				{
					// Enabled by IsScene, like the 3D copy command.
					_copyElevationSurfaceMetricsCmd = new RelayCommand((sender) => CopyElevationSurfaceDataGridContents(sender),
						() => { return AreDrawingMetricsAvailable && IsScene; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _copyElevationSurfaceMetricsCmd;
			}
		}
		/// <summary>
		/// Same table layout as the 2D copy, with five columns under the elevation surfaces title
		/// line.
		/// </summary>
		private void CopyElevationSurfaceDataGridContents(object sender)
		{
			// elevation surface header columns to text table
			var headers = new[]
			{
				SharingPaneViewRes.Layer,
				SharingPaneViewRes.DataAccessTime,
				SharingPaneViewRes.ElevationTileCount,
				SharingPaneViewRes.TinCount,
				SharingPaneViewRes.TriangleCount
			};

			// collect rows for highlighted elevation surface rows
			var rows = new List<string[]> { headers };

			var dataGrid = sender as DataGrid;
			if (dataGrid is not null &&
				dataGrid.SelectedItems is not null &&
				dataGrid.SelectedItems.Count > 0)
			{
				foreach (var obj in dataGrid.SelectedItems)
				{
					if (obj is ElevationSurfaceMetricsViewModel dataRow)
					{
						rows.Add(new[]
						{
							dataRow.IsTotalRow ? SharingPaneViewRes.Total : dataRow.LayerName,
							dataRow.DataAccessTime.ToString(),			 
							dataRow.ElevationTileCount.ToString(),
							dataRow.TinCount.ToString(),
							dataRow.TriangleCount.ToString()
						});
					}
				}
			}
			else // collect rows for all elevation surface rows
			{
				foreach (var dataRow in _elevationSurfacesMetrics)
				{
					rows.Add(new[]
					{
						dataRow.IsTotalRow ? SharingPaneViewRes.Total : dataRow.LayerName,
						dataRow.DataAccessTime.ToString(),			  
						dataRow.ElevationTileCount.ToString(),
						dataRow.TinCount.ToString(),
						dataRow.TriangleCount.ToString()
					});
				}
			}

			// Calculate max width per column yo!
			int columnCount = headers.Length;
			var maxWidths = new int[columnCount];
			for (int col = 0; col < columnCount; col++)
			{
				maxWidths[col] = rows.Max(row => row[col]?.Length ?? 0);
			}

			// Build the lines, padding each column to match the max width
			var lines = new List<string> { SharingPaneViewRes.ElevationSurfaces };
			foreach (var row in rows)
			{
				var paddedCells = row.Select((cell, idx) => cell.PadRight(maxWidths[idx]));
				lines.Add(string.Join("\t", paddedCells));
			}

			// Prepare copy string
			var copyString = string.Join(Environment.NewLine, lines) + Environment.NewLine;

			VirtualClipboard.Clear();
			VirtualClipboard.SetText(copyString);
		}

		private RelayCommand _searchCmd;
		public ICommand SearchCmd
		{
			get
			{
				if (_searchCmd == null)
				{
					// The command parameter is passed as the sender, so the search text is
					// expected to arrive as the parameter.
					_searchCmd = new RelayCommand((sender) => FilterByItem(sender),
						() => { return AreDrawingMetricsAvailable; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _searchCmd;
			}
		}
		/// <summary>
		/// Any parameter that is not a string, null included, clears the filter. Views that have
		/// not been built yet are skipped by the null-conditional calls.
		/// </summary>
		public void FilterByItem(object sender)
		{
			if (sender is string s)
			{
				FilterText = s;
			}
			else
			{
				FilterText = string.Empty;
			}

			TwoDMetricsCollectionView?.Refresh();
			ThreeDMetricsCollectionView?.Refresh();
			ElevationSurfaceMetricsCollectionView?.Refresh();
		}


		private RelayCommand _selectLayerInTOCCmd;
		public ICommand SelectlayerInTOCCmd
		{
			get
			{
				if (_selectLayerInTOCCmd == null)
				{
					// The execute lambda starts the returned task without awaiting it.
					_selectLayerInTOCCmd = new RelayCommand((sender) => SelectLayerInTOC(sender),
						() => { return AreDrawingMetricsAvailable; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _selectLayerInTOCCmd;
			}
		}
		/// <summary>
		/// Accepts a DataGridRow whose item is one of the three row types and reads that row's
		/// LayerURI. Any other sender, an empty URI, no active table of contents or a URI that
		/// resolves to no layer ends the call without changing the selection. Otherwise the current
		/// selection is cleared and the layer's ancestors are expanded and awaited. The layer is
		/// then selected and the selected item is brought into view.
		/// </summary>
		public async Task SelectLayerInTOC(object sender)
		{
			string layerUri = string.Empty;
			{
				if (sender is DataGridRow row && row.Item is TwoDMetricsViewModel twoDVM)
				{
					layerUri = twoDVM.LayerURI;
				}
				else if (sender is DataGridRow row2 && row2.Item is ThreeDMetricViewModel threeDVM)
				{
					layerUri = threeDVM.LayerURI;
				}
				else if (sender is DataGridRow row3 && row3.Item is ElevationSurfaceMetricsViewModel eleVM)
				{
					layerUri = eleVM.LayerURI;
				}
			}

			if (string.IsNullOrEmpty(layerUri))
			{
				return;
			}

			var mapProject = SharingModule.MappingInternal;
			var mapTOC = mapProject.ActiveTOC;
			if (mapTOC is null)
			{
				return;
			}

			var layer = mapProject.GetLayer(layerUri);
			if (layer is null)
			{
				return;
			}

			mapTOC.ClearSelection();

			await mapTOC.ExpandAncestors(layer);
			mapTOC.SelectLayers(new[] { layer }, false);

			SharingUtilities.BringSelectedTOCItemIntoView();
		}

		private RelayCommand _twoDMetricsSortAscendingCmd;
		public ICommand TwoDMetricsSortAscendingCmd
		{
			get
			{
				if (_twoDMetricsSortAscendingCmd == null)
				{
					// Sorting is offered once metrics exist and the grid has at least one row; the
					// total row counts as a row.
					_twoDMetricsSortAscendingCmd = new RelayCommand((sender) => TwoDMetricsSortAscending(sender),
						() => { return AreDrawingMetricsAvailable && TwoDMetrics.Count > 0; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _twoDMetricsSortAscendingCmd;
			}
		}
		/// <summary>
		/// Sorts the 2D grid ascending by the column whose header name matches. The non-total rows
		/// are ordered, the total row (if present) is put back in front, the collection is replaced
		/// and the view is rebuilt. If there are no non-total rows, the collection is left alone.
		/// </summary>
		public void TwoDMetricsSortAscending(object sender)
		{
			var elementName = GetElementName(sender);
			if (string.IsNullOrEmpty(elementName))
			{
				return;
			}

			TwoDMetricsViewModel totalRow = TwoDMetrics.FirstOrDefault(x => x.IsTotalRow);

			if (string.Compare(elementName, TwoDLayerNameHeaderTextBlock) == 0)
			{
				// OrderBy is stable and puts rows whose nullable key has no value first; layer
				// names use the default, culture-sensitive string comparer. Example: times {2.0,
				// null, 0.5} sort to null, 0.5, 2.0.
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.LayerName);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					// The constructor enumerates the query, which reads the old collection, before
					// the property is assigned.
					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDDataAccessTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.DataAccessTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDGeographyTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.GeographyTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDGeographyFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.GeographyFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDAnnotationTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.AnnotationTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDAnnotationFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.AnnotationFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDSelectionTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.SelectionTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDSelectionFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.SelectionFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDLabelingTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.LabelingTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDLabelingFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.LabelingFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDMaskingTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.MaskingTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDMaskingFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.MaskingFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}

			// Runs for every call that passed the name check, including names that matched no
			// column.
			Rebuild2DMetrics();
		}

		private RelayCommand _twoDMetricsSortDescendingCmd;
		public ICommand TwoDMetricsSortDescendingCmd
		{
			get
			{
				if (_twoDMetricsSortDescendingCmd == null)
				{
					_twoDMetricsSortDescendingCmd = new RelayCommand((sender) => TwoDMetricsSortDescending(sender),
						() => { return AreDrawingMetricsAvailable && TwoDMetrics.Count > 0; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _twoDMetricsSortDescendingCmd;
			}
		}
		/// <summary>
		/// Mirror of the ascending 2D sort, using OrderByDescending, which puts rows without a
		/// value last.
		/// </summary>
		public void TwoDMetricsSortDescending(object sender)
		{
			var elementName = GetElementName(sender);
			if (string.IsNullOrEmpty(elementName))
			{
				return;
			}

			TwoDMetricsViewModel totalRow = TwoDMetrics.FirstOrDefault(x => x.IsTotalRow);

			if (string.Compare(elementName, TwoDLayerNameHeaderTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.LayerName);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDDataAccessTextBlock) == 0)
			{
				// This branch materializes with ToList. The result matches the lazy branches,
				// because the collection constructor enumerates either form.
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.DataAccessTime)
					.ToList();

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDGeographyTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.GeographyTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDGeographyFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.GeographyFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDAnnotationTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.AnnotationTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDAnnotationFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.AnnotationFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDSelectionTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.SelectionTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDSelectionFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.SelectionFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDLabelingTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.LabelingTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDLabelingFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.LabelingFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDMaskingTimeTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.MaskingTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, TwoDMaskingFeatureCountTextBlock) == 0)
			{
				var sorted = TwoDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.MaskingFeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					TwoDMetrics = new ObservableCollection<TwoDMetricsViewModel>(result);
				}
			}

			Rebuild2DMetrics();
		}

		private RelayCommand _threeDMetricsSortAscendingCmd;
		public ICommand ThreeDMetricsSortAscendingCmd
		{
			get
			{
				if (_threeDMetricsSortAscendingCmd == null)
				{
					_threeDMetricsSortAscendingCmd = new RelayCommand((sender) => ThreeDMetricsSortAscending(sender),
						() => { return AreDrawingMetricsAvailable && ThreeDMetrics.Count > 0; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _threeDMetricsSortAscendingCmd;
			}
		}
		/// <summary>
		/// Ascending sort for the 3D grid over its six columns. It follows the same steps as the 2D
		/// version and ends with Rebuild3DMetrics.
		/// </summary>
		public void ThreeDMetricsSortAscending(object sender)
		{
			var elementName = GetElementName(sender);
			if (string.IsNullOrEmpty(elementName))
			{
				return;
			}

			ThreeDMetricViewModel totalRow = ThreeDMetrics.FirstOrDefault(x => x.IsTotalRow);

			if (string.Compare(elementName, ThreeDLayerNameHeaderTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.LayerName);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDDataAccessTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.DataAccessTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDFeatureCountTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.FeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDComplexityIndexTextBlock) == 0)
			{
				// ComplexityIndex is nullable, so rows without an index come first here.
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.ComplexityIndex);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDVertexCountTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.VertexCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDMemoryUsageTemplateColumn) == 0)
			{
				// The memory column is identified by its template column name.
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.MemoryUsageMB);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}

			Rebuild3DMetrics();
		}

		private RelayCommand _threeDMetricsSortDescendingCmd;
		public ICommand ThreeDMetricsSortDescendingCmd
		{
			get
			{
				if (_threeDMetricsSortDescendingCmd == null)
				{
					_threeDMetricsSortDescendingCmd = new RelayCommand((sender) => ThreeDMetricsSortDescending(sender),
						() => { return AreDrawingMetricsAvailable && ThreeDMetrics.Count > 0; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _threeDMetricsSortDescendingCmd;
			}
		}
		/// <summary>
		/// Descending sort for the 3D grid, with the same branches as the ascending version. Rows
		/// without a value go last.
		/// </summary>
		public void ThreeDMetricsSortDescending(object sender)
		{
			var elementName = GetElementName(sender);
			if (string.IsNullOrEmpty(elementName))
			{
				return;
			}

			ThreeDMetricViewModel totalRow = ThreeDMetrics.FirstOrDefault(x => x.IsTotalRow);

			if (string.Compare(elementName, ThreeDLayerNameHeaderTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.LayerName);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDDataAccessTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.DataAccessTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDFeatureCountTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.FeatureCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDComplexityIndexTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.ComplexityIndex);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDVertexCountTextBlock) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.VertexCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ThreeDMemoryUsageTemplateColumn) == 0)
			{
				var sorted = ThreeDMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.MemoryUsageMB);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ThreeDMetrics = new ObservableCollection<ThreeDMetricViewModel>(result);
				}
			}

			Rebuild3DMetrics();
		}

		private RelayCommand _elevationSurfacesMetricsSortAscendingCmd;
		public ICommand ElevationSurfacesMetricsSortAscendingCmd
		{
			get
			{
				if (_elevationSurfacesMetricsSortAscendingCmd == null)
				{
					_elevationSurfacesMetricsSortAscendingCmd = new RelayCommand((sender) => ElevationSurfacesMetricsSortAscending(sender),
						() => { return AreDrawingMetricsAvailable && ElevationSurfacesMetrics.Count > 0; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _elevationSurfacesMetricsSortAscendingCmd;
			}
		}
		/// <summary>
		/// Ascending sort for the elevation surface grid over its five columns. The total row stays
		/// in front, and the method ends with RebuildElevationSurfaceMetrics.
		/// </summary>
		public void ElevationSurfacesMetricsSortAscending(object sender)
		{
			var elementName = GetElementName(sender);
			if (string.IsNullOrEmpty(elementName))
			{
				return;
			}

			ElevationSurfaceMetricsViewModel totalRow = ElevationSurfacesMetrics.FirstOrDefault(x => x.IsTotalRow);

			if (string.Compare(elementName, ElevationSurfacesLayerNameHeaderTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.LayerName);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesDataAccessTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.DataAccessTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesTileCountTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.ElevationTileCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesTinCountTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.TinCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesTriangleCountTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderBy(x => x.TriangleCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}

			RebuildElevationSurfaceMetrics();
		}

		private RelayCommand _elevationSurfacesMetricsSortDescendingCmd;
		public ICommand ElevationSurfacesMetricsSortDescendingCmd
		{
			get
			{
				if (_elevationSurfacesMetricsSortDescendingCmd == null)
				{
					_elevationSurfacesMetricsSortDescendingCmd = new RelayCommand((sender) => ElevationSurfacesMetricsSortDescending(sender),
						() => { return AreDrawingMetricsAvailable && ElevationSurfacesMetrics.Count > 0; },
						autoRegisterWithCommandManager: true, raiseCanExecuteOnUIThread: true);
				}
				return _elevationSurfacesMetricsSortDescendingCmd;
			}
		}
		/// <summary>
		/// Descending sort for the elevation surface grid, with the same branches as the ascending
		/// version. Rows without a value go last.
		/// </summary>
		public void ElevationSurfacesMetricsSortDescending(object sender)
		{
			var elementName = GetElementName(sender);
			if (string.IsNullOrEmpty(elementName))
			{
				return;
			}

			ElevationSurfaceMetricsViewModel totalRow = ElevationSurfacesMetrics.FirstOrDefault(x => x.IsTotalRow);

			if (string.Compare(elementName, ElevationSurfacesLayerNameHeaderTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.LayerName);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesDataAccessTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.DataAccessTime);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesTileCountTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.ElevationTileCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesTinCountTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.TinCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}
			else if (string.Compare(elementName, ElevationSurfacesTriangleCountTextBlock) == 0)
			{
				var sorted = ElevationSurfacesMetrics
					.Where(x => !x.IsTotalRow)
					.OrderByDescending(x => x.TriangleCount);

				if (sorted.Any())
				{
					var result = (totalRow is null) ? sorted
						: new[] { totalRow }.Concat(sorted);

					ElevationSurfacesMetrics = new ObservableCollection<ElevationSurfaceMetricsViewModel>(result);
				}
			}

			RebuildElevationSurfaceMetrics();
		}

		#endregion Button click handlers
	}
}
