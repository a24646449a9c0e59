/*
 * Acts as the view model for a placement panel that edits the selected layout elements together:
 * position, size, rotation, anchor, locked aspect ratio, scale-bar zero alignment and corner
 * rounding. Query reads one combined placement into the shared _placement and fills the enable and
 * visibility flags, setting _initialized only at the end. The setters check that flag (corner
 * rounding excepted), write _placement, notify and call CommitAsync. DoUpdateOperation then merges
 * the panel values into fresh per-element placements and applies them in one operation through the
 * container's operation manager, first pushing pending CIM edits through the base class when
 * _updateCIM is set.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Reports;
using Application = System.Windows.Application;
using ArcGIS.Core.Geometry;
using System.Windows.Controls;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using Color = System.Drawing.Color;
using Colors = System.Windows.Media.Colors;
using ComboBox = System.Windows.Controls.ComboBox;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using IOperation = ArcGIS.Desktop.Framework.Contracts.Operation;
using ListBox = System.Windows.Controls.ListBox;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class PlacementPanelVM : ElementPanelVMBase
  {
	#region Private Fields
	/// <summary>
	/// Stays false while Query runs, so values echoed back by bindings during a refresh do not
	/// trigger commits; it becomes true only after base.Query completes.
	/// </summary>
	private bool _initialized = false;
	private bool _isWidthEnabled = true;
	private bool _isHeightEnabled = true;
	/// <summary>
	/// Width divided by height, held while the aspect lock is on; -1 means no ratio, and
	/// UpdateHeight and UpdateWidth then leave the other dimension alone.
	/// </summary>
	private double _aspectRatio = -1;
	/// <summary>
	/// Null is the indeterminate state, used when the selected elements disagree on the aspect
	/// lock.
	/// </summary>
	private bool? _aspectRatioChecked = false;
	private bool _aspectRatioEnabled = true;
	private bool _isRotationVisible = true;
	private string _unitAbbr;
	private double? _cornerRounding;
	private double _originalRotation;
	#endregion

	public PlacementPanelVM() : base() { }

	private ServiceContracts.Placement _placement;	
	/// <summary>
	/// Blocks re-entry into DoUpdateOperation while an apply operation is still being awaited.
	/// </summary>
	private bool _updating;
	/// <summary>
	/// Set by the zero-alignment and rounding setters so that the next DoUpdateOperation first runs
	/// the base update to write the changed CIM; it is cleared before that call.
	/// </summary>
	private bool _updateCIM = false;

	internal async override Task Query()
	{
	  if (_elements == null || _elements.Length < 1)
		return;

	  // Cleared before the active-view check, so an early return below leaves every guarded setter
	  // inert until a later Query succeeds.
	  _initialized = false;

	  if (LayoutsModule.ActiveElementView == null)
		return;

	  // The selection is checked again after the await because the element arrays may change while
	  // the query runs.
	  _placement = await ElementUtil.QueryElementPlacementAsync(_elements);
	  if (_elements == null || _cimElements == null || _elements.Length < 1 || _cimElements.Count() < 1)
		return;

      _anchor = _placement.anchor;
      NotifyPropertyChanged(nameof(Anchor));

      NotifyPropertyChanged(nameof(X));
	  NotifyPropertyChanged(nameof(Y));
	  NotifyPropertyChanged(nameof(Width));
	  NotifyPropertyChanged(nameof(Height));

      // Calculate the IsWidth/HeightEnabled values for binding to the UI Control Enable properties
      _isWidthEnabled = _isHeightEnabled = _elements?.All(e => e.HasFixedFrame) == false;
	  _aspectRatioEnabled = true;

	  // When any element cannot change its aspect ratio, through its own flag or a map frame
	  // locked to scale and extent, the lock is forced on and the checkbox disabled. The ratio
	  // comes from the current size, for example 4 by 2 gives 2, and unit-ratio elements force it
	  // to 1.
	  if (_elements.Any(item => IsAspectRatioDisabled(item)))
	  {
		_aspectRatioChecked = true;
		_aspectRatioEnabled = false;
		_aspectRatio = Width.Value / Height.Value;
		if (_elements.Any(item => (item.IsUnitAspectRatio)))
		{
		  _aspectRatio = 1;
		}
	  }
	  else
	  {
		// A set lockedAspectChanged on the combined placement means the elements disagree, so the
		// checkbox shows indeterminate.
		_aspectRatioChecked = !_placement.lockedAspectChanged ? (bool?)_placement.lockedAspect : null;

		// A ratio is captured only for a single element, since a combined width and height does
		// not describe each member's ratio.
		if (_elements.Count() == 1 && _aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
		{
		  _aspectRatio = Width.Value / Height.Value;
		}
	  }


	  // Adjust the IsWidth/HeightEnabled values for text elements with special fitting strategies
	  if (_elements?.Any(e => (e as TextElement)?.FittingStrategy == ParagraphFittingStrategy.AdjustWidth) == true)
	  {
		_isWidthEnabled = false;
		_aspectRatioChecked = false;
		_aspectRatioEnabled = false;
	  }
	  if (_elements?.Any(e => (e as TextElement)?.FittingStrategy == ParagraphFittingStrategy.AdjustHeight) == true)
	  {
		_isHeightEnabled = false;
		_aspectRatioChecked = false;
		_aspectRatioEnabled = false;
	  }
	  NotifyPropertyChanged(nameof(IsWidthEnabled));
	  NotifyPropertyChanged(nameof(IsHeightEnabled));

      NotifyPropertyChanged(nameof(AspectRatioChecked));
	  NotifyPropertyChanged(nameof(AspectRatioEnabled));

      NotifyPropertyChanged(nameof(Rotation));
      IsRotationVisible = true;
      if (_cimElements.Count() == 1)
      {
          if (_cimElements[0] is CIMMarkerNorthArrow cimarrow)
          {
              Rotation = ((CIMNorthArrow)cimarrow).CalibrationAngle;
              IsRotationVisible = false;
          }
          if (_elements.Any(item => item.IsRotationDisabled))
          {
              IsRotationVisible = false;
          }
      }

	  // A null queried rotation, as with mixed rotations, keeps the previous value.
	  if (Rotation.HasValue)
		_originalRotation = Rotation.Value;

	  // Zero alignment is offered only when every selected element is a scale bar and none is a
	  // dual scale bar.
	  if (_cimElements.Count() == 1)
	  {
		IsAlignToZeroVisible = _cimElements[0] is CIMScaleBar && !(_cimElements[0] is CIMDualScaleBar);
	  }
	  else
	  {
		IsAlignToZeroVisible = _cimElements.All(item => item is CIMScaleBar && !(item is CIMDualScaleBar));
	  }
	  // All aligned gives true, none aligned gives false, and a mix gives null with IsThreeState
	  // set so the checkbox can show indeterminate.
	  if (IsAlignToZeroVisible)
	  {
		_isThreeState = false;
		if (_cimElements.All(item => (item as CIMScaleBar).AlignToZeroPoint))
		{
		  _alignToZero = true;
		}
		else if (_cimElements.All(item => !((item as CIMScaleBar).AlignToZeroPoint)))
		{
		  _alignToZero = false;
		}
		else
		{
		  _alignToZero = null;
		  _isThreeState = true;
		}
	  }
	  NotifyPropertyChanged(nameof(IsThreeState));
	  NotifyPropertyChanged(nameof(AlignToZero));

	  // True when no selected scale bar is aligned to its zero point.
	  _zeroPtScalebar = !_cimElements.Any(item => (item is CIMScaleBar) && (item as CIMScaleBar).AlignToZeroPoint);
	  NotifyPropertyChanged(nameof(ZeroPtScalebar));

	  InitCornerRounding();
	  await base.Query();
	  _initialized = true;
	}

	internal override string Caption => Resources.PlacementOptions;

	public ImageSource LockedImage => Application.Current.Resources[@"ElementAspectLocked16"] as ImageSource;

	public ImageSource UnlockedImage => Application.Current.Resources[@"ElementAspectUnlocked16"] as ImageSource;

	internal static Tuple<double, double> _pictureDimension = null;

	public string UnitAbbr
	{
	  get
	  {
		return _unitAbbr;
	  }
	  set
	  {
		_unitAbbr = value;
		NotifyPropertyChanged(nameof(UnitAbbr));
	  }
	}

	public double? X
	{
	  get
	  {
		return _placement.x;
	  }
	  set
	  {
		SetXAsync(value);
	  }
	}

	/// <summary>
	/// Null, NaN and values that Util.IsAboutEqual reports as equal to the current X at precision 6
	/// are ignored, as are all values before Query has finished.
	/// </summary>
	internal Task SetXAsync(double? value)
	{
	  if (_initialized && value.HasValue && !double.IsNaN(value.Value) &&
		!Util.IsAboutEqual(value, X, 6))
	  {
		_placement.x = value.Value;
		NotifyPropertyChanged(nameof(X));
		return CommitAsync(Resources.OperationUpdatePosition);
	  }
	  return Task.FromResult(0);
	}

	public double? Y
	{
	  get
	  {
		return _placement.y;
	  }
	  set
	  {
		SetYAsync(value);
	  }
	}

	internal Task SetYAsync(double? value)
	{
	  if (_initialized && value.HasValue && !double.IsNaN(value.Value) &&
		!Util.IsAboutEqual(value, Y, 6))
	  {
		_placement.y = value.Value;
		NotifyPropertyChanged(nameof(Y));
		return CommitAsync(Resources.OperationUpdatePosition);
	  }
	  return Task.FromResult(0);
	}

	/// <summary>
	/// Static, so the anchor value is shared by every instance of this panel.
	/// </summary>
	internal static Anchor _anchor = Anchor.TopRightCorner;


	/// <summary>
	/// Enabled only when inline editing is off and at least one selected element lacks a fixed
	/// frame.
	/// </summary>
	public bool IsWidthEnabled
	{
	  get { return IsNotInlineEditing && _isWidthEnabled; }
	}

	public bool IsHeightEnabled
	{
	  get { return IsNotInlineEditing && _isHeightEnabled; }
	}

	public bool IsNotInlineEditing
	{
	  get { return !LayoutsModule.IsInlineEditing; }
	}

	public double? Width
	{
	  get
	  {
		return _placement.width;
	  }
	  set
	  {
		SetWidthAsync(value);
	  }
	}

	/// <summary>
	/// The exact-equality check runs before the tolerance check. UpdateHeight adjusts _placement
	/// before the notification, so a locked height change travels in the same commit as the new
	/// width.
	/// </summary>
	internal Task SetWidthAsync(double? value)
	{
	  if (value == Width) return Task.FromResult(0);

	  if (_initialized && value.HasValue && !double.IsNaN(value.Value) &&
		!Util.IsAboutEqual(value, Width, 6))
	  {
		_placement.width = value.Value;
		// With a locked ratio of 2, setting width to 6 changes height to 3.
		UpdateHeight();
		NotifyPropertyChanged(nameof(Width));
		return CommitAsync(Resources.OperationUpdateSize);
	  }
	  return Task.FromResult(0);
	}

	public double? Height
	{
	  get
	  {
		return _placement.height;
	  }
	  set
	  {
		SetHeightAsync(value);
	  }
	}

	internal Task SetHeightAsync(double? value)
	{
	  if (value == Height) return Task.FromResult(0);

	  if (_initialized && value.HasValue && !double.IsNaN(value.Value) &&
		!Util.IsAboutEqual(value, Height, 6))
	  {
		_placement.height = value.Value;
		UpdateWidth();
		NotifyPropertyChanged(nameof(Height));
		return CommitAsync(Resources.OperationUpdateSize);
	  }
	  return Task.FromResult(0);
	}

	public double? Rotation
	{
	  get
	  {
		return _placement.rotation;
	  }
	  set
	  {
		SetRotationAsync(value);
	  }
	}

	/// <summary>
	/// Unlike the position and size setters, rotation uses exact inequality rather than a
	/// tolerance.
	/// </summary>
	internal Task SetRotationAsync(double? value)
	{
	  if (!_initialized)
		return Task.FromResult(0);

	  if (value != Rotation && value.HasValue && !double.IsNaN(value.Value))
	  {
		_placement.rotation = value.Value;
		NotifyPropertyChanged(nameof(Rotation));
		return CommitAsync(Resources.OperationUpdateRotation);
	  }
	  return Task.FromResult(0);
	}

	public bool? AspectRatioChecked
	{
	  get { return _aspectRatioChecked; }

	  set
	  {
		SetAspectRatioCheckedAsync(value);
	  }
	}

	/// <summary>
	/// Turning the lock on captures the current ratio unless height is about zero at precision 2,
	/// which leaves -1. Turning it off or to indeterminate resets the ratio to -1. Both cases
	/// commit so that each element's lockedAspect flag is updated.
	/// </summary>
	internal Task SetAspectRatioCheckedAsync(bool? value)
	{
	  if (!_initialized)
		return Task.FromResult(0);

	  if (_aspectRatioChecked == value)
		return Task.FromResult(0);

	  _aspectRatioChecked = value;
	  NotifyPropertyChanged(nameof(AspectRatioChecked));
	  _aspectRatio = -1;
	  if (_aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
	  {
		if (Width.HasValue && Height.HasValue)
		{
		  {
			if (!Util.IsAboutEqual(Height.Value, 0, 2))
			  _aspectRatio = Width.Value / Height.Value;
		  }
		}
	  }
	  return CommitAsync(Resources.OperationUpdateFixedAspectRatio);
	}

	public bool AspectRatioEnabled
	{
	  get
	  {
		return _aspectRatioEnabled;
	  }

	  set
	  {
		_aspectRatioEnabled = value;
		NotifyPropertyChanged(nameof(AspectRatioEnabled));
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
          SetAnchorAsync(value);
	  }
	}

    internal Task SetAnchorAsync(Anchor value)
    {
      // Because of short-circuiting, the value is not stored at all before initialization. After
      // that, a commit runs only when SetProperty reports a real change.
      if (!_initialized || !SetProperty(ref _anchor, value, () => Anchor))
        return Task.FromResult(0);
      return CommitAsync(Resources.OperationUpdateAnchor);
    }

    public bool IsRotationVisible
	{
	  get
	  {
		return _isRotationVisible;
	  }
	  set
	  {
		_isRotationVisible = value;
		NotifyPropertyChanged(nameof(IsRotationVisible));
	  }
	}

	bool _isAlignToZeroEnabled = false;

	public bool IsAlignToZeroVisible
	{
	  get { return _isAlignToZeroEnabled; }
	  set
	  {
		_isAlignToZeroEnabled = value;
        NotifyPropertyChanged(nameof(IsAlignToZeroVisible));
	  }
	}

	bool? _alignToZero;
	public bool? AlignToZero
	{
	  get
	  {
		return _alignToZero;
	  }
	  set
	  {
		SetAlignToZeroAsync(value);
	  }
	}

	internal Task SetAlignToZeroAsync(bool? value)
	{
	  // Cleared first so that, once the user picks a value, the checkbox stops cycling through the
	  // indeterminate state.
	  IsThreeState = false;

	  if (!_initialized)
		return Task.FromResult(0);

	  if (_alignToZero == value)
		return Task.FromResult(0);

	  _alignToZero = value;
	  NotifyPropertyChanged(nameof(AlignToZero));
	  // A hidden option or an indeterminate value is stored and shown but not committed.
	  if (!_isAlignToZeroEnabled || !_alignToZero.HasValue)
		return Task.FromResult(0);

	  // AlignToZeroPoint is written straight onto each element's CIM. All serves as a loop here,
	  // and the lambda returns true so that every item is visited.
	  var items = _elements.Select(item => item.CIMElement).ToArray();
	  items.All(item =>
	  {
		(item as CIMScaleBar).AlignToZeroPoint = (bool)_alignToZero;
		return true;
	  });

	  _updateCIM = true;

	  return CommitAsync(Resources.OperationUpdateScaleBars);

	}

	bool _isThreeState = false;
	public bool IsThreeState
	{
	  get { return _isThreeState; }
	  set
	  {
		_isThreeState = value;
		NotifyPropertyChanged(nameof(IsThreeState));
	  }
	}

	bool _zeroPtScalebar;
	public bool ZeroPtScalebar
	{
	  get
	  {
		return _zeroPtScalebar;
	  }
	  set
	  {
		_zeroPtScalebar = value;
		NotifyPropertyChanged(nameof(ZeroPtScalebar));
	  }
	}

	#region Corner Rounding

	/// <summary>
	/// Corner rounding is enabled only when every element supports it. A value is shown only when
	/// every element's "Rounding" attribute string matches, with a missing attribute counted as
	/// "0". For example, "5" and "5" give 5, while "5" and a missing attribute give null.
	/// </summary>
	private void InitCornerRounding()
	{
	  if (_elements is null || _elements.Any() == false)
		return;

	  CornerRoundingEnabled = _elements.All(e => Element.SupportsCornerRounding(e));
	  NotifyPropertyChanged(nameof(CornerRoundingEnabled));
	  if (CornerRoundingEnabled == false)
		return;

	  var val = (_elements[0].CIMElement as CIMGraphicElement)?.Graphic?.Attributes?.FirstOrDefault(i => i.Key == "Rounding").Value?.ToString();
	  if (val is null)
		val = "0";
	  for (int i = 0; i < _elements.Length; i++)
	  {
		var exVal = (_elements[i].CIMElement as CIMGraphicElement)?.Graphic?.Attributes?.FirstOrDefault(g => g.Key == "Rounding").Value?.ToString();
		if (exVal is null)
		  exVal = "0";
		if (exVal != val)
		{
		  val = null;
		  break;
		}
	  }

	  _cornerRounding = null;
	  if (val != null)
		_cornerRounding = double.Parse(val);

	  NotifyPropertyChanged(nameof(CornerRounding));
	}

	public bool CornerRoundingEnabled { get; set; }

	public double? CornerRounding
	{
	  get => _cornerRounding;
	  set => SetRoundingAsync(value);
	}

	internal async Task SetRoundingAsync(double? value)
	{
	  // No setter guard on _initialized here: the value is stored and applied as soon as it
	  // differs. A cleared field keeps the current value.
	  if (!value.HasValue)
	  {
		NotifyPropertyChanged(nameof(CornerRounding));
		return;
	  }
	  if (!SetProperty(ref _cornerRounding, value, () => CornerRounding))
		return;
	  var elements = _elements?.ToArray();
	  if (elements == null)
		return;

	  // The attribute writes and commits run on the QueuedTask worker thread.
	  await QueuedTask.Run(async () =>
	  {
		foreach (var element in elements)
		{
		  if (element is GraphicElement elem)
		  {
			// The value is never null here. A commit runs for each graphic element.
			elem.SetDoubleAttribute("Rounding", (double)value);
			_updateCIM = true;
			await CommitAsync(Resources.OperationUpdateGraphicElements);
		  }
		}
	  });
	}

	#endregion

	/// <summary>
	/// Returns true for an element whose own flag disables aspect changes, or for a map frame whose
	/// map view in the active layout view is locked with LockScaleGeo.
	/// </summary>
	private bool IsAspectRatioDisabled(Element element)
	{
	  if (element == null)
		return false;

	  if (element.IsAspectRatioDisabled)
	  {
		return true;
	  }

	  if (element is MapFrame)
	  {
		if (!(LayoutsModule.ActiveElementView is LayoutViewInternal layoutView))
		  return false;

		var mapView = layoutView.GetMapView(element as MapFrame);
		if (mapView != null && mapView.Locking.HasFlag(ViewLocking.LockScaleGeo))
		{
		  return true;
		}
	  }

	  return false;
	}

	internal override void Create() { }

	internal override void Dispose() { }

	/// <summary>
	/// Guards a missing container or an empty selection, then runs at most once at a time through
	/// _updating.
	/// </summary>
	protected async override Task DoUpdateOperation(IElementContainer container, string description = null)
	{
	  var elements = _elements?.ToArray();

	  if (container is null || elements is null || !elements.Any())
		return;

	  if (_updating)
		return;
	  _updating = true;

	  #region Update Related Properties
	  // update CIM if needed
	  if (_updateCIM)
	  {
		_updateCIM = false;
		await base.DoUpdateOperation(container, description);
	  }


	  var layoutPath = (container as IElementContainerInternal)?.URI;
	  _isWidthEnabled = _isHeightEnabled = elements?.All(e => e.HasFixedFrame) == false;
	  // Fresh per-element placements are read so that panel fields left null, where the elements'
	  // values are mixed, keep each element's own value.
	  var placements = await Element.QueryPlacementsAsync(elements);
	  for (int i = 0; i < elements.Length; i++)
	  {
		if (X.HasValue)
		{
		  // The same shift moves the edge, so the offset is kept. For example, x 2 and left 1 with
		  // a panel X of 5 give a delta of 3, then x 5 and left 4.
		  var deltaX = X.Value - placements[i].x;
		  placements[i].x += deltaX;
		  placements[i].left += deltaX;
		}

		if (Y.HasValue)
		{
		  var deltaY = Y.Value - placements[i].y;
		  placements[i].y += deltaY;
		  placements[i].bottom += deltaY;
		}

        // Computed before width and height are overwritten, so it records whether the panel size
        // differs from the element's current size.
        placements[i].sizeChanged = !Util.IsAboutEqual(placements[i].width, Width, 6)
          || !Util.IsAboutEqual(placements[i].height, Height, 6);

        if (Width.HasValue)
        {
          placements[i].width = (double)Width;
        }

        if (Height.HasValue)
        {
          placements[i].height = (double)Height;
        }

        // An anchor of None never overrides an element's own anchor.
        if (placements[i].anchor != _anchor && _anchor != Anchor.None)
        {
          placements[i].anchorChanged = true;
          placements[i].anchor = _anchor;
        }

        if (_aspectRatioChecked.HasValue && placements[i].lockedAspect != _aspectRatioChecked.Value)
        {
          placements[i].lockedAspectChanged = true;
          placements[i].lockedAspect = _aspectRatioChecked.Value;
        }

        if (Rotation.HasValue)
        {
          if (placements[i].rotation != Rotation.Value)
          {
            placements[i].rotationChanged = true;
            placements[i].rotation = Rotation.Value;
          }
        }
      }

      NotifyPropertyChanged(nameof(IsWidthEnabled));
	  NotifyPropertyChanged(nameof(IsHeightEnabled));

	  //Apply placements.
	  var ids = new string[elements.Length];
	  for (int i = 0; i < elements.Length; i++)
	  {
		ids[i] = elements[i].Name;
	  }
	  this.Committing = false;
	  IOperation operation;
	  // A report host gets the report variant of the apply operation; otherwise the layout variant
	  // is used.
	  if (LayoutsModule.ReportHook != null)
	  {
		operation = new ReportApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), layoutPath, ids, placements, -1);
	  }
	  else
	  {
		operation = new ApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), layoutPath, ids, placements, -1, 0);
	  }
	  await (container as IElementContainerInternal).OperationManager.DoAsync(operation);
	  // Cleared only after the operation completes, so updates requested while it runs are
	  // dropped.
	  _updating = false;
	  #endregion
	}

	/// <summary>
	/// Derives height as width divided by the ratio, but only while the lock is checked and the
	/// ratio is positive. It writes _placement directly, so no separate commit is made, and only
	/// when the new height differs at precision 2.
	/// </summary>
	private void UpdateHeight()
	{
	  if (!Width.HasValue || !Height.HasValue)
		return;

	  if (_aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
	  {
		{
		  // A ratio of -1 leaves height as it is.
		  if (_aspectRatio <= 0)
			return;
		  var height = _aspectRatio > 0 ? Width.Value / _aspectRatio : Double.NaN;
		  if (!Util.IsAboutEqual(height, Height.Value, 2))
		  {
			_placement.height = height;
			NotifyPropertyChanged(nameof(Height));
		  }
		}
	  }
	}

	/// <summary>
	/// Mirrors UpdateHeight. For example, a ratio of 2 and a height of 3 give a width of 6, which
	/// is stored only when it differs from the current width at precision 2.
	/// </summary>
	private void UpdateWidth()
	{
	  if (!Width.HasValue || !Height.HasValue)
		return;

	  if (_aspectRatioChecked.HasValue && _aspectRatioChecked.Value)
	  {
		{
		  if (_aspectRatio <= 0)
			return;
		  double width = _aspectRatio > 0 ? Height.Value * _aspectRatio : Double.NaN;
		  if (!Util.IsAboutEqual(width, Width.Value, 2))
		  {
			_placement.width = width;
			NotifyPropertyChanged(nameof(Width));
		  }
		}
	  }
	}
  }
}
