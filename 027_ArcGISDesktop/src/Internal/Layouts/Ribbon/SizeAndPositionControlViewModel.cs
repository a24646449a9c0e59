/*
 * Backs the ribbon control that edits the position, size, anchor and aspect-ratio lock of the
 * selected layout elements. Selection changes and element property, style or placement events call
 * InitializeAsync, which reads the combined placement into the X, Y, Width and Height fields and
 * decides which inputs are enabled. Any property change raised outside that read goes to
 * ApplyAsync, which keeps width and height in proportion when the lock is on. ApplyAsync then
 * copies the edited values onto each selected element's placement and submits one apply-placement
 * operation to the container's operation manager. Dispose removes the event subscriptions that the
 * constructor adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class SizeAndPositionControlViewModel : CustomControl, IControlParent, IDataErrorInfo, IDisposable
	{
		private bool _isWidthEnabled = true;

		private bool _isHeightEnabled = true;

		private string _unitAbbr = "";

		private Anchor _anchor = Anchor.CenterPoint;

		/// <summary>
		/// Null when the queried placement reports lockedAspectChanged. The toggle command leaves
		/// null unchanged.
		/// </summary>
		private bool? _aspectRatioChecked;

		/// <summary>
		/// Width divided by height, captured when the lock turns on. -1 means no ratio, and
		/// ApplyAsync then sets the other dimension to NaN.
		/// </summary>
		private double _aspectRatio = -1.0;

		private RelayCommand _aspectRatioCmd;

		private bool _aspectRatioEnabled = true;

		/// <summary>
		/// False while a read is in progress. Validation reports nothing until it is true.
		/// </summary>
		private bool _readFinished;

		private Dictionary<string, string> _errors = new Dictionary<string, string>();

		private Placement _placement;

		private DisplayUnit _units;

		/// <summary>
		/// Set during InitializeAsync so that its own change notifications are not written back,
		/// and so that an overlapping read is skipped.
		/// </summary>
		private bool _ignoreUpdate;

		/// <summary>
		/// Set when any selected element already has a zero width or height, which lets validation
		/// accept zero.
		/// </summary>
		private bool _isZeroWidthOrHeight;

		public ImageSource LockedImage => System.Windows.Application.Current.Resources["ElementAspectLocked16"] as ImageSource;

		public ImageSource UnlockedImage => System.Windows.Application.Current.Resources["ElementAspectUnlocked16"] as ImageSource;

		public DoubleTextVM X { get; set; }

		public DoubleTextVM Y { get; set; }

		public DoubleTextVM Width { get; set; }

		public DoubleTextVM Height { get; set; }

		/// <summary>
		/// Both dimension inputs are disabled while inline editing is active.
		/// </summary>
		public bool IsWidthEnabled => IsNotInlineEditing && _isWidthEnabled;

		public bool IsHeightEnabled => IsNotInlineEditing && _isHeightEnabled;

		public bool IsNotInlineEditing => !LayoutsModule.IsInlineEditing;

		public string UnitAbbr
		{
			get
			{
				return _unitAbbr;
			}
			set
			{
				_unitAbbr = value;
				NotifyPropertyChanged("UnitAbbr");
			}
		}

		public Anchor Anchor
		{
			get
			{
				return _anchor;
			}
			set
			{
				SetProperty(ref _anchor, value, () => Anchor);
			}
		}

		public bool? AspectRatioChecked
		{
			get
			{
				return _aspectRatioChecked;
			}
			set
			{
				// An unchanged value returns here and keeps the ratio already captured.
				if (!SetProperty(ref _aspectRatioChecked, value, () => AspectRatioChecked))
				{
					return;
				}
				// For example, checking the lock with Width 4 and Height 2 stores 2. A zero
				// height, or unchecking the lock, leaves -1.
				_aspectRatio = -1.0;
				if (_aspectRatioChecked.HasValue && _aspectRatioChecked.Value && Height.HasValue && Width.HasValue && !Util.IsAboutEqual(Height.Value.Value, 0.0))
				{
					_aspectRatio = Width.Value.Value / Height.Value.Value;
				}
			}
		}

		public ICommand AspectRatioCmd
		{
			get
			{
				RelayCommand aspectRatioCmd;
				if ((aspectRatioCmd = _aspectRatioCmd) == null)
				{
					// Created on first access and reused after that.
					aspectRatioCmd = (_aspectRatioCmd = new RelayCommand((Action)delegate
					{
						InvokeAspectRatioCmd();
					}, false));
				}
				return aspectRatioCmd;
			}
		}

		public bool AspectRatioEnabled
		{
			get
			{
				return _aspectRatioEnabled;
			}
			set
			{
				SetProperty(ref _aspectRatioEnabled, value, () => AspectRatioEnabled);
			}
		}

		internal Placement Placement => _placement;

		private void InvokeAspectRatioCmd()
		{
			bool? aspectRatioChecked = AspectRatioChecked;
			// Flips true and false. A null (mixed) state stays null.
			AspectRatioChecked = (aspectRatioChecked.HasValue ? new bool?(!aspectRatioChecked.GetValueOrDefault()) : ((bool?)null));
		}

		private SizeAndPositionControlViewModel()
		{
			// Fields start in the current page unit. _units stays null until CheckPage, so the
			// first CheckPage call always sets the units.
			int currentPageUnitID = PageUtil.CurrentPageUnitID;
			DisplayUnit displayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(currentPageUnitID, DisplayUnitType.Any);
			X = new DoubleTextVM(this, "X", displayUnit);
			Y = new DoubleTextVM(this, "Y", displayUnit);
			Width = new DoubleTextVM(this, "Width", displayUnit);
			Height = new DoubleTextVM(this, "Height", displayUnit);
			_isWidthEnabled = true;
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			// Fills the fields once from the current selection before element events are observed.
			OnElementSelectionChanged(null);
			ElementEvent.Subscribe(OnElementEvent);
			base.PropertyChanged += OnPropertyChanged;
		}

		public void Dispose()
		{
			ElementEvent.Unsubscribe(OnElementEvent);
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			base.PropertyChanged -= OnPropertyChanged;
		}

		public void CheckPage()
		{
			if (LayoutsModule.ActiveElementView?.ElementContainer != null)
			{
				int currentPageUnitID = PageUtil.CurrentPageUnitID;
				// Units are rebuilt only when the page unit code differs from the cached one.
				if (_units?.PECode != currentPageUnitID)
				{
					_units = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(currentPageUnitID, DisplayUnitType.Any);
					X.SetUnits(_units);
					Y.SetUnits(_units);
					Width.SetUnits(_units);
					Height.SetUnits(_units);
				}
			}
		}

		internal async Task InitializeAsync()
		{
			if (LayoutsModule.ActiveElementView?.ElementContainer == null)
			{
				return;
			}
			Element[] selectedElements = ElementUtil.SelectedElements;
			if (selectedElements != null && selectedElements.Any() && !_ignoreUpdate)
			{
				// Set before any field is assigned, so that the notifications below do not reach
				// ApplyAsync.
				_ignoreUpdate = true;
				_readFinished = false;
				CheckPage();
				_placement = await ElementUtil.QueryElementPlacementAsync(selectedElements);
				// Backing fields are written directly so that the property setters (for example,
				// the ratio recalculation in AspectRatioChecked) do not run.
				_anchor = _placement.anchor;
				NotifyPropertyChanged("Anchor");
				X.Value = _placement.x;
				Y.Value = _placement.y;
				NotifyPropertyChanged("X");
				NotifyPropertyChanged("Y");
				Width.Value = _placement.width;
				Height.Value = _placement.height;
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Height");
				// Width and height are disabled only when every selected element has a fixed
				// frame.
				_isWidthEnabled = (_isHeightEnabled = !selectedElements.All((Element e) => e.HasFixedFrame));
				_aspectRatioEnabled = true;
				// When any element forces its aspect, the lock is shown checked and cannot be
				// changed. The ratio comes from the placement (for example, 6 by 3 gives 2), or is
				// 1 if any element needs a unit ratio.
				if (selectedElements.Any((Element item) => IsAspectRatioDisabled(item)))
				{
					_aspectRatioChecked = true;
					_aspectRatioEnabled = false;
					_aspectRatio = Width.Value.Value / Height.Value.Value;
					if (selectedElements.Any((Element item) => item.IsUnitAspectRatio))
					{
						_aspectRatio = 1.0;
					}
				}
				else
				{
					_aspectRatioChecked = (_placement.lockedAspectChanged ? ((bool?)null) : _placement.lockedAspect);
					// A ratio is captured here only when exactly one element is selected.
					if (selectedElements.Count() == 1 && _aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
					{
						_aspectRatio = Width.Value.Value / Height.Value.Value;
					}
				}
				// Text that grows its width to fit its content cannot have its width typed in or
				// locked to the height. The next block does the same for height.
				if ((selectedElements?.Any((Element e) => (e as TextElement)?.FittingStrategy == ParagraphFittingStrategy.AdjustWidth)).GetValueOrDefault())
				{
					_isWidthEnabled = false;
					_aspectRatioChecked = false;
					_aspectRatioEnabled = false;
				}
				if ((selectedElements?.Any((Element e) => (e as TextElement)?.FittingStrategy == ParagraphFittingStrategy.AdjustHeight)).GetValueOrDefault())
				{
					_isHeightEnabled = false;
					_aspectRatioChecked = false;
					_aspectRatioEnabled = false;
				}
				NotifyPropertyChanged("IsWidthEnabled");
				NotifyPropertyChanged("IsHeightEnabled");
				NotifyPropertyChanged("AspectRatioChecked");
				NotifyPropertyChanged("AspectRatioEnabled");
				NotifyPropertyChanged("IsWidthEnabled");
				NotifyPropertyChanged("IsNotInlineEditing");
				_isZeroWidthOrHeight = selectedElements.Any((Element e) => e.IsZeroWidthOrHeight);
				_ignoreUpdate = false;
				_readFinished = true;
			}
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			if (!FrameworkApplication.TestMode)
			{
				// Not awaited, and skipped entirely in test mode.
				InitializeAsync();
			}
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			ElementEventHint? hint = args?.Hint;
			if (hint.HasValue)
			{
				ElementEventHint valueOrDefault = hint.GetValueOrDefault();
				// Only these three hints cause a re-read of the selection.
				if (valueOrDefault == ElementEventHint.PropertyChanged || valueOrDefault == ElementEventHint.StyleChanged || valueOrDefault == ElementEventHint.PlacementChanged)
				{
					OnElementSelectionChanged(null);
				}
			}
		}

		bool IControlParent.Initialized()
		{
			// Returns true until the first read finishes, and again while any later read is in
			// progress.
			return !_readFinished;
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!_ignoreUpdate)
			{
				// Not awaited. ApplyAsync ignores names it does not handle.
				ApplyAsync(e.PropertyName);
			}
		}

		internal async Task ApplyAsync(string propertyName)
		{
			IElementContainer container = LayoutsModule.ActiveElementView?.ElementContainer;
			if (container == null)
			{
				return;
			}
			Element[] selectedElements = ElementUtil.SelectedElements;
			if (selectedElements == null || !selectedElements.Any())
			{
				return;
			}
			switch (propertyName)
			{
			// These names fall through to the placement update unchanged. Any other name, such as
			// the IsWidthEnabled notifications raised below, returns without applying anything.
			case "Anchor":
			case "AspectRatioChecked":
			case "X":
			case "Y":
				break;
			case "Width":
				if (_aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
				{
					// With the lock on and a ratio of 2, typing a width of 10 sets the height to
					// 5.
					Height.Value = ((!(0.0 < _aspectRatio)) ? new double?(double.NaN) : (Width.Value / _aspectRatio));
				}
				break;
			case "Height":
				if (_aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
				{
					Width.Value = ((!(0.0 < _aspectRatio)) ? new double?(double.NaN) : (_aspectRatio * Height.Value));
				}
				break;
			default:
				return;
			}
			// Recomputed from fixed frames only.
			_isHeightEnabled = (_isWidthEnabled = !selectedElements.All((Element e) => e.HasFixedFrame));
			// Placements are queried per element, so the loop below moves each one to the shared X
			// and Y.
			Placement[] placements = await Element.QueryPlacementsAsync(selectedElements);
			for (int i = 0; i < selectedElements.Length; i++)
			{
				if (X.HasValue)
				{
					// The left edge shifts by the same delta, for example x 3 to X 5 moves left
					// from 1 to 3.
					double deltaX = X.Value.Value - placements[i].x;
					placements[i].x += deltaX;
					placements[i].left += deltaX;
				}
				if (Y.HasValue)
				{
					double deltaY = Y.Value.Value - placements[i].y;
					placements[i].y += deltaY;
					placements[i].bottom += deltaY;
				}
				// Compared before width and height are overwritten, so the flag reflects the old
				// size.
				placements[i].sizeChanged = ((placements[i].width != Width?.Value || placements[i].height != Height?.Value) ? true : false);
				if (Width.HasValue)
				{
					placements[i].width = Width.Value.Value;
				}
				if (Height.HasValue)
				{
					placements[i].height = Height.Value.Value;
				}
				// An anchor with value 0 is never written to the elements.
				if (placements[i].anchor != _anchor && _anchor != 0)
				{
					placements[i].anchorChanged = true;
					placements[i].anchor = _anchor;
				}
				// A null (mixed) lock leaves each element's own lock unchanged.
				if (_aspectRatioChecked.HasValue && placements[i].lockedAspect != _aspectRatioChecked.Value)
				{
					placements[i].lockedAspectChanged = true;
					placements[i].lockedAspect = _aspectRatioChecked.Value;
				}
			}
			NotifyPropertyChanged("IsWidthEnabled");
			NotifyPropertyChanged("IsHeightEnabled");
			// Nothing is submitted when no project is open.
			if (ArcGIS.Desktop.Core.Project.Current != null)
			{
				// The report variant is chosen whenever a report hook is set. Elements are
				// identified by name, in the same order as placements.
				Operation op = ((LayoutsModule.ReportHook != null) ? ((Operation)new ReportApplyPlacementOperation(InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current), (container as IElementContainerInternal)?.URI, selectedElements.Select((Element e) => e.Name).ToArray(), placements, -1)) : ((Operation)new ApplyPlacementOperation(InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current), (container as IElementContainerInternal)?.URI, selectedElements.Select((Element e) => e.Name).ToArray(), placements, -1, 0.0)));
				await (container as IElementContainerInternal).OperationManager.DoAsync(op);
			}
		}

		void IControlParent.NotifyChanged(string propName, bool setModified)
		{
			// The child DoubleTextVM fields report their changes through this method. setModified
			// is not used.
			NotifyPropertyChanged(new PropertyChangedEventArgs(propName));
		}

		public string Error
		{
			get
			{
				// Each stored message is followed by a newline. The result is empty when there are
				// no errors.
				string text = "";
				foreach (string value in _errors.Values)
				{
					text += value;
					text += Environment.NewLine;
				}
				return text;
			}
		}

		public string this[string propertyName]
		{
			get
			{
				// A disabled control reports no errors and leaves _errors as it is.
				if (!base.Enabled)
				{
					return null;
				}
				// The stored entry is replaced. It is removed when the property is now valid.
				string text = ValidateProperty(propertyName);
				if (_errors.ContainsKey(propertyName))
				{
					_errors.Remove(propertyName);
				}
				if (text != null)
				{
					_errors.Add(propertyName, text);
				}
				return text;
			}
		}

		protected virtual string ValidateProperty(string propertyName)
		{
			if (!_readFinished)
			{
				return null;
			}
			switch (propertyName)
			{
			case "X":
				if (!X.ValidateProperty())
				{
					return Properties.Resources.InvalidXCoordinate;
				}
				break;
			case "Y":
				if (!Y.ValidateProperty())
				{
					return Properties.Resources.InvalidYCoordinate;
				}
				break;
			case "Width":
				// Negative widths are always rejected. Zero is rejected too, unless a selected
				// element already had a zero width or height.
				if (!Width.ValidateProperty() || (!_isZeroWidthOrHeight && Width.Value <= 0.0) || (_isZeroWidthOrHeight && Width.Value < 0.0))
				{
					return Properties.Resources.InvalidWidth;
				}
				break;
			case "Height":
				if (!Height.ValidateProperty() || (!_isZeroWidthOrHeight && Height.Value <= 0.0) || (_isZeroWidthOrHeight && Height.Value < 0.0))
				{
					return Properties.Resources.InvalidHeight;
				}
				break;
			}
			return null;
		}

		/// <summary>
		/// True when the element itself disables aspect changes, or when it is a map frame whose
		/// view in the active layout locks its aspect.
		/// </summary>
		private bool IsAspectRatioDisabled(Element element)
		{
			if (element == null)
			{
				return false;
			}
			if (element.IsAspectRatioDisabled)
			{
				return true;
			}
			if (element is MapFrame && LayoutsModule.ActiveLayoutView != null)
			{
				View mapView = LayoutsModule.ActiveLayoutView.GetMapView(element as MapFrame);
				if (mapView != null && mapView.Locking.HasFlag(ViewLocking.LockAspect))
				{
					return true;
				}
			}
			return false;
		}
	}
}
