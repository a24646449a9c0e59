/*
 * Measures area, distance or height on the video overlay from user clicks and draws the measuring
 * graphic over the video. Clicks arrive through HandleClickAsyncImpl, are turned into map
 * coordinates and stored on the single Graphic, and UpdateAsyncImpl then recomputes the value with
 * the cursor point and redraws the overlay. Raw results are kept in the unit of the map spatial
 * reference (_measured) and converted into the unit picked by the user (_converted), which
 * FormattedMeasurement shows and which becomes the graphic label. InitializeGraphicsAsyncInternal
 * must run before a new measurement, because it resets the click state, the measure type, the unit
 * lists and the graphic together.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using Unit = ArcGIS.Core.Geometry.Unit;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Ribbon;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
	internal class MeasurementGraphicsManager : GraphicsManagerBase, IToolGraphicsManager, IGraphicsManager, IBurnableGraphicsManager
	{
		internal const string MeasureAreaTool = "esri_fullmotionvideo_measureAreaTool";

		internal const string MeasureHeightTool = "esri_fullmotionvideo_measureHeightTool";

		internal const string MeasureDistanceTool = "esri_fullmotionvideo_measureDistanceTool";

		/// <summary>
		/// True while no measurement is in progress; the next click then starts a new one.
		/// </summary>
		private bool _isMeasuringComplete = true;

		private bool _isMeasuringError;

		private string _infoMeasuringError = string.Empty;

		private bool _isMROverlayExpanded = true;

		/// <summary>
		/// Last raw value in the measured unit; unit changes reconvert it without measuring again.
		/// </summary>
		private double _measured;

		private AreaDisplayUnit _measuredAreaUnit;

		private LinearDisplayUnit _measuredLinearUnit;

		/// <summary>
		/// The value shown to the user, in the unit from the GetInteractive*DisplayUnit methods.
		/// </summary>
		private double _converted;

		private ObservableCollection<MeasureUnit> _measureUnits = new ObservableCollection<MeasureUnit>();

		private readonly ObservableCollection<AreaDisplayUnit> _areaUnits = new ObservableCollection<AreaDisplayUnit>();

		private readonly ObservableCollection<LinearDisplayUnit> _linearUnits = new ObservableCollection<LinearDisplayUnit>();

		private AreaDisplayUnit _selectedAreaUnit;

		private LinearDisplayUnit _selectedLinearUnit;

		/// <summary>
		/// Base point of a height measurement; null until the first height click.
		/// </summary>
		private WKSPointZ? HeightStartCoord;

		public RelayCommand CloseToolCmd { get; private set; }

		public RelayCommand CopyResultsCmd { get; private set; }

		public RelayCommand ClearResultsCmd { get; private set; }

		/// <summary>
		/// The tool works with one graphic at a time, which ResetGraphic creates.
		/// </summary>
		private Graphic Graphic => Graphics.FirstOrDefault();

		public override bool IsActive
		{
			get
			{
				return base.IsActive;
			}
			set
			{
				// The three Is*Active flags are derived from IsActive, so bindings must be told
				// they changed.
				base.IsActive = value;
				NotifyPropertyChanged("IsMeasureAreaActive");
				NotifyPropertyChanged("IsMeasureHeightActive");
				NotifyPropertyChanged("IsMeasureDistanceActive");
			}
		}

		public bool IsMeasuringError
		{
			get
			{
				return _isMeasuringError;
			}
			set
			{
				SetProperty(ref _isMeasuringError, value, () => IsMeasuringError);
			}
		}

		public string MeasuringErrorInfo
		{
			get
			{
				return _infoMeasuringError;
			}
			set
			{
				SetProperty(ref _infoMeasuringError, value, () => MeasuringErrorInfo);
			}
		}

		public MeasureType MeasureType
		{
			get
			{
				return FullMotionVideoModule.MeasureType;
			}
			set
			{
				// The value is kept in FullMotionVideoModule, not in this instance, and the
				// derived flags are notified with it.
				FullMotionVideoModule.MeasureType = value;
				NotifyPropertyChanged("MeasureType");
				NotifyPropertyChanged("IsMeasureAreaActive");
				NotifyPropertyChanged("IsMeasureHeightActive");
				NotifyPropertyChanged("IsMeasureDistanceActive");
			}
		}

		public bool IsMeasureAreaActive
		{
			get
			{
				return IsActive && MeasureType == MeasureType.Area;
			}
			// The setter ignores the value and only raises the notification; the flag is computed
			// from IsActive and MeasureType.
			set
			{
				NotifyPropertyChanged("IsMeasureAreaActive");
			}
		}

		public bool IsMeasureHeightActive
		{
			get
			{
				return IsActive && MeasureType == MeasureType.Height;
			}
			set
			{
				NotifyPropertyChanged("IsMeasureHeightActive");
			}
		}

		public bool IsMeasureDistanceActive
		{
			get
			{
				return IsActive && MeasureType == MeasureType.Distance;
			}
			set
			{
				NotifyPropertyChanged("IsMeasureDistanceActive");
			}
		}

		public bool IsMROverlayExpanded
		{
			get
			{
				return _isMROverlayExpanded;
			}
			set
			{
				SetProperty(ref _isMROverlayExpanded, value, "IsMROverlayExpanded");
			}
		}

		public string FormattedMeasurement
		{
			get
			{
				if (IsMeasuringError)
				{
					return string.Empty;
				}
				// Height and distance both use the linear unit; only area uses the area unit.
				string arg = ((MeasureType != MeasureType.Area) ? GetInteractiveLinearDisplayUnit().AbbreviationName : GetInteractiveAreaDisplayUnit().AbbreviationName);
				// "N2" formats with the current culture and two decimals, e.g. 1234.567 becomes
				// "1,234.57" under an English culture.
				return _converted.ToString("N2") + " " + arg;
			}
		}

		private AreaDisplayUnit MeasuredAreaUnit
		{
			get
			{
				// Derived and cached on first use from the linear unit; stays null when no linear
				// unit is known, which sends UpdateMeasurementResults to its conversion error
				// path.
				if (_measuredAreaUnit == null && MeasuredLinearUnit != null)
				{
					// Squares the linear factor; a linear unit of 0.3048 meters gives 0.09290304
					// square meters per unit.
					double computedSquareMetersPerUnit = Math.Pow(MeasuredLinearUnit.MetersPerUnit, 2.0);
					// Needs an exact floating point match; no match yields null, and more than one
					// match makes SingleOrDefault throw.
					_measuredAreaUnit = DisplayUnitEnvironment.GetEnvironment.MapAreaUnits.SingleOrDefault((AreaDisplayUnit mau) => mau.SquareMetersPerUnit == computedSquareMetersPerUnit);
				}
				return _measuredAreaUnit;
			}
		}

		private LinearDisplayUnit MeasuredLinearUnit
		{
			get
			{
				if (_measuredLinearUnit == null)
				{
					// Null when there is no map spatial reference; the field then stays null and
					// is looked up again on the next read.
					int? factoryCode = MapSR?.Unit.FactoryCode;
					if (factoryCode.HasValue)
					{
						int peCode = factoryCode ?? 0;
						_measuredLinearUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(peCode) as LinearDisplayUnit;
					}
				}
				return _measuredLinearUnit;
			}
		}

		public MeasureUnit SelectedMeasureUnit
		{
			get
			{
				if (_measureUnits == null || _measureUnits.Count == 0)
				{
					return null;
				}
				if (MeasureType == MeasureType.Area)
				{
					// Compares by reference, so the selected unit must be the same instance that
					// the MeasureUnits list wraps.
					return _measureUnits.SingleOrDefault((MeasureUnit mu) => mu.Unit == SelectedAreaUnit);
				}
				return _measureUnits.SingleOrDefault((MeasureUnit mu) => mu.Unit == SelectedLinearUnit);
			}
			set
			{
				// Units of any other type, or a null value, are ignored.
				if (value?.Unit is AreaDisplayUnit)
				{
					SelectedAreaUnit = value.Unit as AreaDisplayUnit;
				}
				else if (value?.Unit is LinearDisplayUnit)
				{
					SelectedLinearUnit = value.Unit as LinearDisplayUnit;
				}
			}
		}

		private AreaDisplayUnit SelectedAreaUnit
		{
			get
			{
				// Falls back to the environment default until the user or UpdateAreaUnits picks
				// one.
				if (_selectedAreaUnit == null)
				{
					_selectedAreaUnit = DisplayUnitEnvironment.GetEnvironment.DefaultMapAreaUnit;
				}
				return _selectedAreaUnit;
			}
			set
			{
				// The old unit is kept so that UpdateSelectedMeasureUnit can clear its Selected
				// flag.
				AreaDisplayUnit selectedAreaUnit = _selectedAreaUnit;
				if (SetProperty(ref _selectedAreaUnit, value, "SelectedAreaUnit"))
				{
					UpdateSelectedMeasureUnit(selectedAreaUnit, _selectedAreaUnit);
					// Reconverts only when the old and new units have the same runtime type;
					// coming from null the types differ, so the first assignment does not
					// reconvert.
					if (selectedAreaUnit?.GetType() == _selectedAreaUnit?.GetType())
					{
						UpdateMeasurementResults(_measured);
					}
				}
			}
		}

		private LinearDisplayUnit SelectedLinearUnit
		{
			get
			{
				if (_selectedLinearUnit == null)
				{
					_selectedLinearUnit = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
				}
				return _selectedLinearUnit;
			}
			set
			{
				LinearDisplayUnit selectedLinearUnit = _selectedLinearUnit;
				if (SetProperty(ref _selectedLinearUnit, value, "SelectedLinearUnit"))
				{
					UpdateSelectedMeasureUnit(selectedLinearUnit, _selectedLinearUnit);
					if (selectedLinearUnit?.GetType() == _selectedLinearUnit?.GetType())
					{
						UpdateMeasurementResults(_measured);
					}
				}
			}
		}

		public ObservableCollection<MeasureUnit> MeasureUnits
		{
			get
			{
				return _measureUnits;
			}
			set
			{
				SetProperty(ref _measureUnits, value, () => MeasureUnits);
			}
		}

		private ObservableCollection<AreaDisplayUnit> AreaUnits
		{
			get
			{
				// Built lazily; UpdateAreaUnits reads this property again after filling the list,
				// which no longer recurses because the count is then above zero.
				if (_areaUnits.Count == 0)
				{
					UpdateAreaUnits();
				}
				return _areaUnits;
			}
		}

		private ObservableCollection<LinearDisplayUnit> LinearUnits
		{
			get
			{
				if (_linearUnits.Count == 0)
				{
					UpdateLinearUnits();
				}
				return _linearUnits;
			}
		}

		public MeasurementGraphicsManager(VideoPaneViewModel videoPaneVM)
			: base(videoPaneVM)
		{
			CloseToolCmd = new RelayCommand(CloseMeasurementTool, () => true, true, true);
			// Copy is only offered while there is a valid result.
			CopyResultsCmd = new RelayCommand(CopyMeasurementResults, () => !IsMeasuringError, true, true);
			ClearResultsCmd = new RelayCommand(ClearMeasurementResults, () => true, true, true);
		}

		protected override async Task UpdateAsyncImpl(object? data)
		{
			// Does nothing until a graphic exists, so updates before initialization are dropped.
			if (IsActive && Graphic != null)
			{
				// Data that is not a Point becomes null, which measures without a cursor point.
				await UpdateMeasurement(data as Point?);
				await UpdateGraphicsOnVideoOverlay(Graphics);
			}
		}

		protected override Task UpdateColorAsyncImpl()
		{
			return UpdateGraphicsOnVideoOverlay(Graphics);
		}

		protected override Task RemoveAsyncImpl()
		{
			return ResetGraphic();
		}

		protected override Task UninitializeAsyncImpl()
		{
			CloseToolCmd?.Disconnect();
			CopyResultsCmd?.Disconnect();
			ClearResultsCmd?.Disconnect();
			// Commands are disconnected first; the graphic and overlay are then cleared as on
			// removal.
			return RemoveAsyncImpl();
		}

		Task IToolGraphicsManager.InitializeGraphicsAsync(bool active)
		{
			return Task.CompletedTask;
		}

		Task IToolGraphicsManager.InitializeGraphicsAsyncImpl()
		{
			// Switching the tool off clears the graphic instead of preparing a new one.
			if (!IsActive)
			{
				return RemoveAsyncImpl();
			}
			return InitializeGraphicsAsyncInternal();
		}

		Task IToolGraphicsManager.PauseAsync()
		{
			return Task.CompletedTask;
		}

		Task IToolGraphicsManager.PauseAsyncImpl()
		{
			if (!IsActive)
			{
				return Task.CompletedTask;
			}
			// Recomputes and redraws without a cursor position.
			return UpdateAsyncImpl(null);
		}

		Task IToolGraphicsManager.HandleKeyUpAsync(KeyEventArgs e)
		{
			return Task.CompletedTask;
		}

		Task IToolGraphicsManager.HandleKeyUpAsyncImpl(KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				// Escape drops the current measurement and leaves the tool in the completed state.
				return InitializeGraphicsAsyncInternal();
			}
			return Task.CompletedTask;
		}

		Task IToolGraphicsManager.HandleClickAsync(MouseButtonEventArgs e, Point videoPoint, WKSPointZ mapCoord)
		{
			return Task.CompletedTask;
		}

		async Task IToolGraphicsManager.HandleClickAsyncImpl(MouseButtonEventArgs e, Point videoPoint, WKSPointZ mapCoord)
		{
			// A click after a finished measurement starts a new one, with fresh graphic and state.
			if (_isMeasuringComplete)
			{
				await InitializeGraphicsAsyncInternal(isMeasurementComplete: false);
			}
			if (MeasureType != MeasureType.Height)
			{
				// An invalid coordinate sets the error state and the click is ignored, so no point
				// is added.
				if (IsInvalidCoord(mapCoord))
				{
					return;
				}
				await BackgroundTask.Run(() => Graphic.UpdateMapGeometry(mapCoord));
				await UpdateAsyncImpl(null);
				// A single click adds a vertex; a double click (ClickCount 2) adds its point and
				// ends the measurement.
				_isMeasuringComplete = e.ClickCount > 1;
			}
			else if (!HeightStartCoord.HasValue)
			{
				if (IsInvalidCoord(mapCoord))
				{
					return;
				}
				// First height click: only the base point is stored and drawn.
				HeightStartCoord = mapCoord;
				await BackgroundTask.Run(() => Graphic.UpdateMapGeometry(mapCoord));
			}
			else
			{
				// Second height click: the height is computed from the video point and the
				// measurement ends.
				await UpdateAsyncImpl(videoPoint);
				_isMeasuringComplete = true;
			}
		}

		Task IBurnableGraphicsManager.BurnInAsync(System.Drawing.Graphics gdiSurface)
		{
			return Task.CompletedTask;
		}

		Task IBurnableGraphicsManager.BurnInAsyncImpl(System.Drawing.Graphics gdiSurface, List<Graphic> graphics)
		{
			return BackgroundTask.Run(delegate
			{
				if (IsActive && graphics.Count != 0)
				{
					// The overlay is sized to the video frame and the view parameters are set to
					// the same size, so the graphics are drawn in video pixel space.
					WriteableBitmap writeableBitmap = CreateOverlay(VideoPaneVM.Video.Width, VideoPaneVM.Video.Height);
					VideoViewParams videoViewParams = VideoPaneVM.VideoPanZoomUtility.GetVideoViewParams();
					videoViewParams.ViewWidth = VideoPaneVM.Video.Width;
					videoViewParams.ViewHeight = VideoPaneVM.Video.Height;
					try
					{
						// The back buffer is written directly by native code and wrapped by the
						// Bitmap, so the buffer stays locked until the image has been drawn.
						writeableBitmap.Lock();
						IntPtr backBuffer = writeableBitmap.BackBuffer;
						Bitmap image;
						using (GeometryBagBuilder geometryBagBuilder = new GeometryBagBuilder(WGS84))
						{
							List<string> labels = new List<string>();
							List<GraphicType> graphicTypes = new List<GraphicType>();
							foreach (Graphic graphic in graphics)
							{
								graphicTypes.Add(graphic.GraphicType);
								graphic.GetGeometry(geometryBagBuilder);
								labels.Add(graphic.Label);
							}
							string[] burnedIn = Array.Empty<string>();
							IntPtr handle = Interop.GetHandle(geometryBagBuilder);
							// Renders every graphic type, geometry and label into the back buffer
							// through the camera transform.
							VideoPaneVM.Video.CameraTransform.UpdateGraphicsOnVideoOverlay(ProjectID, MapID, VideoID, videoViewParams, graphicTypes.ToArray(), handle, backBuffer, burnedIn, labels.ToArray());
						}
						// The Bitmap reads the locked back buffer as 32 bit ARGB pixels; it is
						// disposed before Unlock in the finally block runs.
						image = new Bitmap(writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, writeableBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format32bppArgb, backBuffer);
						using (image)
						{
							gdiSurface.DrawImage(image, new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
						}
					}
					finally
					{
						writeableBitmap.Unlock();
						writeableBitmap = null;
					}
				}
			});
		}

		private Task InitializeGraphicsAsyncInternal(bool isMeasurementComplete = true)
		{
			// Defaults to true, which leaves the tool idle; the click path passes false to begin
			// measuring at once.
			_isMeasuringComplete = isMeasurementComplete;
			HeightStartCoord = null;
			IsMeasuringError = false;
			MeasuringErrorInfo = string.Empty;
			// The measure type comes from the active MeasureTool; any other tool falls back to
			// distance.
			MeasureType = FrameworkApplication.ActiveTool is MeasureTool measureTool ? (MeasureType)measureTool.Type : MeasureType.Distance;
			// Must come before UpdateMeasurementResults, because it sets _measuredLinearUnit,
			// which the conversion reads.
			UpdateMeasureUnits();
			UpdateMeasurementResults(0.0);
			return ResetGraphic(addGraphic: true);
		}

		private async Task ResetGraphic(bool addGraphic = false)
		{
			// The overlay is reset before the graphics list is replaced, so nothing old stays
			// drawn.
			await ResetOverlay();
			await BackgroundTask.Run(delegate
			{
				Graphics.Clear();
				if (addGraphic)
				{
					// Height and distance both use the length graphic.
					GraphicType area = ((MeasureType != MeasureType.Area) ? GraphicType.MeasureLength : GraphicType.MeasureArea);
					Graphics.Add(new Graphic(area));
				}
			});
		}

		private Task UpdateMeasurement(Point? cursorPosition)
		{
			return BackgroundTask.Run(delegate
			{
				// Finished measurements are not recomputed, so the cursor no longer changes the
				// result.
				if (!_isMeasuringComplete)
				{
					double height = double.NaN;
					if (MeasureType == MeasureType.Height && HeightStartCoord is WKSPointZ hSC)
					{
						if (GetWKSPointFromVideoPoint(cursorPosition) is WKSPoint destCoord)
						{
							// VerticalMeasure returns the height and adjusts destCoord by
							// reference; the cursor is moved to the adjusted point so that the map
							// coordinate below is taken from it.
							height = VideoPaneVM.Video.CameraTransform.VerticalMeasure(hSC, ref destCoord);
							cursorPosition = VideoPaneVM.VideoPanZoomUtility.ConvertVideoCoordToVideoPoint(destCoord);
						}
					}
					WKSPointZ? mapCoordFromVideoPoint = GetMapCoordFromVideoPoint(cursorPosition);
					bool isError;
					if (mapCoordFromVideoPoint.HasValue && IsInvalid(mapCoordFromVideoPoint.Value))
					{
						// An invalid map point only counts as an error when no height was
						// computed, so a valid vertical result wins.
						isError = double.IsNaN(height);
					}
					else
					{
						isError = false;
					}
					// Assigns and tests in one step; a valid point clears an earlier error.
					if (IsMeasuringError = isError)
					{
						MeasuringErrorInfo = FMVToolResources.FMVMeasureResultsErrorInvalidPoint;
						NotifyPropertyChanged("FormattedMeasurement");
					}
					else
					{
						if (MeasureType == MeasureType.Area)
						{
							// The cursor map coordinate is passed along with the spatial
							// reference; UpdateMeasure treats a negative result as a failed
							// calculation.
							UpdateMeasure(Graphic.GetMapGeometryArea(MapSR, mapCoordFromVideoPoint), FMVToolResources.FMVMeasureResultsErrorCalculationArea);
						}
						else if (MeasureType == MeasureType.Distance)
						{
							UpdateMeasure(Graphic.GetMapGeometryLength(MapSR, mapCoordFromVideoPoint), FMVToolResources.FMVMeasureResultsErrorCalculationDistance);
						}
						else if (MeasureType == MeasureType.Height && HeightStartCoord is WKSPointZ mapHSC)
						{
							// A height that could not be computed is shown as 0 instead of NaN.
							height = (double.IsNaN(height) ? 0.0 : height);
							// The height graphic is a vertical segment from the base point to the
							// same X and Y raised by the height.
							Graphic.UpdateMapGeometry(new WKSPointZ[2]
							{
								mapHSC,
								new WKSPointZ
								{
									X = mapHSC.X,
									Y = mapHSC.Y,
									Z = mapHSC.Z + height
								}
							});
							UpdateMeasurementResults(height);
						}
						// The label takes the same text as the results panel, or an empty string
						// on error.
						Graphic.Label = FormattedMeasurement;
					}
				}
			});
		}

		private void UpdateMeasure(double measurement, string errorInfo)
		{
			// Assigns and tests; a negative value marks the calculation as failed and keeps the
			// previous conversion.
			if (IsMeasuringError = measurement < 0.0)
			{
				MeasuringErrorInfo = errorInfo;
				NotifyPropertyChanged("FormattedMeasurement");
			}
			else
			{
				UpdateMeasurementResults(measurement);
			}
		}

		private bool IsInvalidCoord(WKSPointZ coord)
		{
			// Sets or clears the error state as a side effect, so callers only need the return
			// value.
			if (IsMeasuringError = IsInvalid(coord))
			{
				MeasuringErrorInfo = FMVToolResources.FMVMeasureResultsErrorInvalidPoint;
				NotifyPropertyChanged("FormattedMeasurement");
			}
			return IsMeasuringError;
		}

		private WKSPoint? GetWKSPointFromVideoPoint(Point? videoPoint)
		{
			if (!(videoPoint is Point videoPoint2))
			{
				return null;
			}
			return new WKSPoint?(VideoPaneVM.VideoPanZoomUtility.ConvertVideoPointToVideoCoord(videoPoint2));
		}

		private WKSPointZ? GetMapCoordFromVideoPoint(Point? videoPoint)
		{
			if (!(GetWKSPointFromVideoPoint(videoPoint) is WKSPoint wksPointFromVideoPoint))
			{
				return null;
			}
			// Converts one video coordinate and takes the first map coordinate, or the default
			// when the result is empty.
			return VideoPaneVM.Video.CameraTransform.ConvertVideoCoordsToMapCoords(new WKSPoint[] { wksPointFromVideoPoint }).FirstOrDefault();
		}

		private void CopyMeasurementResults()
		{
			System.Windows.Clipboard.SetText(FormattedMeasurement);
		}

		internal Task ClearMeasurementResults()
		{
			// Reinitialization runs through RunOutsideUpdateInternal instead of being called
			// directly.
			return RunOutsideUpdateInternal(true, true, () => InitializeGraphicsAsyncInternal());
		}

		private Task CloseMeasurementTool()
		{
			return FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
		}

		private void UpdateAreaUnits()
		{
			// The metric and imperial entries are created anew on each call and placed first,
			// ahead of the map area units.
			_areaUnits.Clear();
			AreaDisplayUnit metricUnit = new AreaDisplayUnit(FMVToolResources.FMVMeasureResultsUnitMetric, FMVToolResources.FMVMeasureResultsUnitMetric, FMVToolResources.FMVMeasureResultsUnitMetric, 109404);
			AreaDisplayUnit imperialUnit = new AreaDisplayUnit(FMVToolResources.FMVMeasureResultsUnitImperial, FMVToolResources.FMVMeasureResultsUnitImperial, FMVToolResources.FMVMeasureResultsUnitImperial, 109405);
			_areaUnits.Add(metricUnit);
			_areaUnits.Add(imperialUnit);
			foreach (AreaDisplayUnit mapAreaUnit in DisplayUnitEnvironment.GetEnvironment.MapAreaUnits)
			{
				_areaUnits.Add(mapAreaUnit);
			}
			// Reselects by plural name, so the field points at the new list instance; that keeps
			// reference comparisons such as those in UpdateMeasureUnits working.
			if ((_selectedAreaUnit = AreaUnits.SingleOrDefault((AreaDisplayUnit au) => au.DisplayNamePlural == _selectedAreaUnit?.DisplayNamePlural)) == null)
			{
				bool? isGeographic = MapSR?.IsGeographic;
				// Geographic or unknown spatial references use the environment default area unit
				// to choose between metric and imperial; projected ones use their own unit code.
				if (isGeographic == true || isGeographic is null || MapSR?.Unit is not Unit unit)
				{
					SelectedAreaUnit = (IsMetricUnit(DisplayUnitEnvironment.GetEnvironment.DefaultMapAreaUnit.PECode) ? metricUnit : imperialUnit);
				}
				else
				{
					SelectedAreaUnit = (IsMetricUnit(unit.FactoryCode) ? metricUnit : imperialUnit);
				}
			}
		}

		private void UpdateLinearUnits()
		{
			_linearUnits.Clear();
			LinearDisplayUnit metricUnit = new LinearDisplayUnit(FMVToolResources.FMVMeasureResultsUnitMetric, FMVToolResources.FMVMeasureResultsUnitMetric, FMVToolResources.FMVMeasureResultsUnitMetric, 9001);
			LinearDisplayUnit imperialUnit = new LinearDisplayUnit(FMVToolResources.FMVMeasureResultsUnitImperial, FMVToolResources.FMVMeasureResultsUnitImperial, FMVToolResources.FMVMeasureResultsUnitImperial, 9002);
			_linearUnits.Add(metricUnit);
			_linearUnits.Add(imperialUnit);
			foreach (LinearDisplayUnit mapLinearUnit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
			{
				_linearUnits.Add(mapLinearUnit);
			}
			// Height always starts in the metric entry; the name match below keeps it selected.
			if (MeasureType == MeasureType.Height)
			{
				SelectedLinearUnit = metricUnit;
			}
			if ((_selectedLinearUnit = LinearUnits.SingleOrDefault((LinearDisplayUnit au) => au.DisplayNamePlural == _selectedLinearUnit?.DisplayNamePlural)) == null)
			{
				bool? isGeographic = MapSR?.IsGeographic;
				if (isGeographic == true || isGeographic is null || MapSR?.Unit is not Unit unit)
				{
					SelectedLinearUnit = (IsMetricUnit(DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit.PECode) ? metricUnit : imperialUnit);
				}
				else
				{
					SelectedLinearUnit = (IsMetricUnit(unit.FactoryCode) ? metricUnit : imperialUnit);
				}
			}
		}

		private void UpdateMeasureUnits()
		{
			switch (MeasureType)
			{
			case MeasureType.Area:
				// Clearing the cache makes MeasuredLinearUnit read the map unit again for the
				// current map.
				_measuredLinearUnit = null;
				MeasureUnits = new ObservableCollection<MeasureUnit>(AreaUnits.Select((AreaDisplayUnit au) => new MeasureUnit(au, au == SelectedAreaUnit)));
				break;
			case MeasureType.Distance:
				_measuredLinearUnit = null;
				MeasureUnits = new ObservableCollection<MeasureUnit>(LinearUnits.Select((LinearDisplayUnit lu) => new MeasureUnit(lu, lu == SelectedLinearUnit)));
				break;
			case MeasureType.Height:
				// Height results are produced in the unit with code 9001, so that unit is forced
				// in place of the map unit.
				_measuredLinearUnit = GetLinearDisplayUnit(9001);
				MeasureUnits = new ObservableCollection<MeasureUnit>(LinearUnits.Select((LinearDisplayUnit lu) => new MeasureUnit(lu, lu == SelectedLinearUnit)));
				break;
			}
		}

		/// <summary>
		/// Decides whether the metric or the imperial entry is preselected; every code not listed
		/// counts as non-metric.
		/// </summary>
		private static bool IsMetricUnit(int code)
		{
			switch (code)
			{
			case 109401:
			case 109404:
			case 109410:
			case 109414:
			case 109450:
			case 109451:
			case 109452:
			case 109460:
			case 109461:
			case 109463:
			case 109465:
			case 109466:
				return true;
			default:
				switch (code)
				{
				case 1025:
				case 1033:
				case 9001:
				case 9031:
				case 9036:
				case 109005:
				case 109006:
				case 109007:
				case 109017:
				case 109018:
				case 109030:
				case 109031:
					return true;
				default:
					return false;
				}
			}
		}

		private void UpdateMeasurementResults(double measured)
		{
			// The raw value is stored first, because the interactive unit choice reads _measured.
			_measured = measured;
			if (MeasureType == MeasureType.Area && MeasuredAreaUnit != null)
			{
				_converted = GeodesyUtilities.ConvertArea(measured, MeasuredAreaUnit, GetInteractiveAreaDisplayUnit());
			}
			else if (MeasureType == MeasureType.Distance && MeasuredLinearUnit != null)
			{
				_converted = GeodesyUtilities.ConvertDistance(measured, MeasuredLinearUnit, GetInteractiveLinearDisplayUnit());
			}
			else if (MeasureType == MeasureType.Height)
			{
				// Height converts from the unit with code 9001, matching the unit forced in
				// UpdateMeasureUnits.
				_converted = GeodesyUtilities.ConvertDistance(measured, GetLinearDisplayUnit(9001), GetInteractiveLinearDisplayUnit());
			}
			else
			{
				// No source unit is known, so the conversion fails; the error is shown and the
				// measurement ends.
				IsMeasuringError = true;
				MeasuringErrorInfo = FMVToolResources.FMVMeasureResultsErrorInvalidConversion;
				NotifyPropertyChanged("FormattedMeasurement");
				_isMeasuringComplete = true;
			}
			NotifyPropertyChanged("FormattedMeasurement");
		}

		private void UpdateSelectedMeasureUnit(DisplayUnit oldUnit, DisplayUnit newUnit)
		{
			if (_measureUnits == null || _measureUnits.Count == 0)
			{
				return;
			}
			foreach (MeasureUnit measureUnit in _measureUnits)
			{
				if (measureUnit != null)
				{
					// Only the old and new entries change, so any other entry keeps its flag.
					if (measureUnit.Unit == oldUnit)
					{
						measureUnit.Selected = false;
					}
					else if (measureUnit.Unit == newUnit)
					{
						measureUnit.Selected = true;
					}
				}
			}
		}

		private static AreaDisplayUnit GetAreaDisplayUnit(int peCode)
		{
			// The environment is tried first; if it does not know the code, a unit is built from
			// names queried from the geodesy service.
			AreaDisplayUnit areaDisplayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(peCode) as AreaDisplayUnit;
			if (areaDisplayUnit != null)
			{
				return areaDisplayUnit;
			}
			string displayName = string.Empty;
			string pluralName = string.Empty;
			string abbrevName = string.Empty;
			GeodesyUtilities.GeodesyService.QueryAreaUnitNameValues(peCode, ref displayName, ref pluralName, ref abbrevName);
			return new AreaDisplayUnit(displayName, pluralName, abbrevName, peCode);
		}

		private AreaDisplayUnit GetInteractiveAreaDisplayUnit()
		{
			// The metric and imperial entries are placeholders that pick a concrete unit by size,
			// measured in square meters.
			if (SelectedAreaUnit.DisplayNamePlural == FMVToolResources.FMVMeasureResultsUnitMetric)
			{
				// With 1 square meter per unit, 2000000 is above 1000000.0 and selects code
				// 109414; 500000 selects 109404.
				return GetAreaDisplayUnit((_measured * _measuredAreaUnit.SquareMetersPerUnit > 1000000.0) ? 109414 : 109404);
			}
			if (SelectedAreaUnit.DisplayNamePlural == FMVToolResources.FMVMeasureResultsUnitImperial)
			{
				// The same size choice with a threshold of 2590000.0, between codes 109439 and
				// 109405.
				return GetAreaDisplayUnit((_measured * _measuredAreaUnit.SquareMetersPerUnit > 2590000.0) ? 109439 : 109405);
			}
			return SelectedAreaUnit;
		}

		private static LinearDisplayUnit GetLinearDisplayUnit(int peCode)
		{
			LinearDisplayUnit linearDisplayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(peCode) as LinearDisplayUnit;
			if (linearDisplayUnit != null)
			{
				return linearDisplayUnit;
			}
			string displayName = string.Empty;
			string pluralName = string.Empty;
			string abbrevName = string.Empty;
			GeodesyUtilities.GeodesyService.QueryLinearUnitNameValues(peCode, ref displayName, ref pluralName, ref abbrevName);
			return new LinearDisplayUnit(displayName, pluralName, abbrevName, peCode);
		}

		private LinearDisplayUnit GetInteractiveLinearDisplayUnit()
		{
			if (SelectedLinearUnit.DisplayNamePlural == FMVToolResources.FMVMeasureResultsUnitMetric)
			{
				// With 1 meter per unit, 12000 is above 10000.0 and selects code 9036; 800 selects
				// 9001.
				return GetLinearDisplayUnit((_measured * _measuredLinearUnit.MetersPerUnit > 10000.0) ? 9036 : 9001);
			}
			if (SelectedLinearUnit.DisplayNamePlural == FMVToolResources.FMVMeasureResultsUnitImperial)
			{
				// The imperial entry switches from code 9002 to 9093 above 402 meters.
				return GetLinearDisplayUnit((_measured * _measuredLinearUnit.MetersPerUnit > 402.0) ? 9093 : 9002);
			}
			return SelectedLinearUnit;
		}

		/// <summary>
		/// Wraps a display unit with a selection flag for binding in the units list; changes are
		/// raised per instance.
		/// </summary>
		internal class MeasureUnit : INotifyPropertyChanged
		{
			private DisplayUnit _unit;

			public bool _selected;

			public DisplayUnit Unit
			{
				get
				{
					return _unit;
				}
				set
				{
					if (_unit != value)
					{
						_unit = value;
						NotifyPropertyChanged("Unit");
					}
				}
			}

			public bool Selected
			{
				get
				{
					return _selected;
				}
				set
				{
					if (_selected != value)
					{
						_selected = value;
						NotifyPropertyChanged("Selected");
					}
				}
			}

			public MeasureUnit(DisplayUnit unit, bool select)
			{
				_unit = unit;
				// Set through the fields, so creating an entry raises no notification.
				_selected = select;
			}

			public event PropertyChangedEventHandler? PropertyChanged;

			private void NotifyPropertyChanged([CallerMemberName] string? propertyName = null)
			{
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
