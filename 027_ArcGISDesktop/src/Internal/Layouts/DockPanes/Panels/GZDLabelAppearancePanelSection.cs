/*
 * Shows and edits the label symbol, the label template and six labelled positions (vertical top,
 * center and bottom; horizontal left, center and right), each with a visibility flag and X and Y
 * offsets, for the selected grid lines of a layout grid. A refresh runs in a fixed order:
 * ResetSectionValues decides visibility and clears the merge state, SetComponentValuesAsync is
 * called once per selected component to fold its values together, and FinalizeSectionValues
 * publishes the result through the bound properties. The _initializing flag spans that whole pass,
 * so loading values from the selection never writes them back to the view model. Outside that
 * pass, a setter forwards the edited value to the view model at once, except the template, which
 * waits for LabelTemplateCmd.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class GZDLabelAppearancePanelSection : PanelSection
	{

		public GZDLabelAppearancePanelSection(GridPanelVMBase vm)
			: base(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Appearance, vm)
		{
			// Both commands only forward to the handlers at the end of the class; the work happens
			// there and in the view model.
			LabelSymbolCmd = new RelayCommand(() => OnLabelSymbol(), true);
			LabelTemplateCmd = new RelayCommand(() => OnLabelTemplate(), true);
		}

		#region Properties

		private bool _wrapText = true;
		public bool WrapText
		{
			get => _wrapText;
			set => SetProperty(ref _wrapText, value, () => WrapText);
		}

		private CIMSymbolReference _labelSymbol;
		public CIMSymbolReference LabelSymbol
		{
			get => _labelSymbol;
			set
			{
				// SetProperty returns false when the value is unchanged, so re-assigning the same
				// symbol sends nothing to the view model.
				if (SetProperty(ref _labelSymbol, value, () => LabelSymbol) && !_initializing)
				{
					_vm?.SetLabelSymbolAsync(_labelSymbol);
				}
			}
		}

		/// <summary>
		/// Marks a template edit that has not been applied yet; the setter of LabelTemplate raises
		/// it and OnLabelTemplate clears it.
		/// </summary>
		private bool _hasLabelChanged;
		public bool HasLabelChanged
		{
			get => _hasLabelChanged;
			set => SetProperty(ref _hasLabelChanged, value, () => HasLabelChanged);
		}


		private string _labelTemplate = "";
		public string LabelTemplate
		{
			get => _labelTemplate;
			set
			{
				// Unlike the other setters, a template edit is not sent on each keystroke; it only
				// raises the pending flag until LabelTemplateCmd applies it.
				if (SetProperty(ref _labelTemplate, value, () => LabelTemplate) && !_initializing)
				{
					HasLabelChanged = true;
				}
			}
		}

		/// <summary>
		/// Each position property is a nullable pair of field and setter, where null is the mixed
		/// value the multi-selection merge produces.
		/// </summary>
		private bool? _vertTopVisible = true;
		public bool? VerticalTopVisible
		{
			get => _vertTopVisible;
			set
			{
				if (SetProperty(ref _vertTopVisible, value, () => VerticalTopVisible) && !_initializing)
				{
					// Only the edited part is passed; the other two arguments are null, so a
					// visibility change carries no offsets.
					_vm?.SetGZDVertTopPropertiesAsync(_vertTopVisible, null, null);
				}
			}
		}

		private double? _vertTopXOffset = 0;
		public double? VerticalTopXOffset
		{
			get => _vertTopXOffset;
			set
			{
				if (SetProperty(ref _vertTopXOffset, value, () => VerticalTopXOffset) && !_initializing)
				{
					// The same pattern holds for every offset setter below: one value in its own
					// slot and null in the other two.
					_vm?.SetGZDVertTopPropertiesAsync(null, _vertTopXOffset, null);
				}
			}
		}

		private double? _vertTopYOffset = 0;
		public double? VerticalTopYOffset
		{
			get => _vertTopYOffset;
			set
			{
				if (SetProperty(ref _vertTopYOffset, value, () => VerticalTopYOffset) && !_initializing)
				{
					_vm?.SetGZDVertTopPropertiesAsync(null, null, _vertTopYOffset);
				}
			}
		}

		private bool? _vertCenterVisible = false;
		public bool? VerticalCenterVisible
		{
			get => _vertCenterVisible;
			set
			{
				if (SetProperty(ref _vertCenterVisible, value, () => VerticalCenterVisible) && !_initializing)
				{
					_vm?.SetGZDVertCenterPropertiesAsync(_vertCenterVisible, null, null);
				}
			}
		}

		private double? _vertCenterXOffset = 0;
		public double? VerticalCenterXOffset
		{
			get => _vertCenterXOffset;
			set
			{
				if (SetProperty(ref _vertCenterXOffset, value, () => VerticalCenterXOffset) && !_initializing)
				{
					_vm?.SetGZDVertCenterPropertiesAsync(null, _vertCenterXOffset, null);
				}
			}
		}

		private double? _vertCenterYOffset = 0;
		public double? VerticalCenterYOffset
		{
			get => _vertCenterYOffset;
			set
			{
				if (SetProperty(ref _vertCenterYOffset, value, () => VerticalCenterYOffset) && !_initializing)
				{
					_vm?.SetGZDVertCenterPropertiesAsync(null, null, _vertCenterYOffset);
				}
			}
		}

		private bool? _vertBottomVisible = true;
		public bool? VerticalBottomVisible
		{
			get => _vertBottomVisible;
			set
			{
				if (SetProperty(ref _vertBottomVisible, value, () => VerticalBottomVisible) && !_initializing)
				{
					_vm?.SetGZDVertBottomPropertiesAsync(_vertBottomVisible, null, null);
				}
			}
		}

		private double? _vertBottomXOffset = 0;
		public double? VerticalBottomXOffset
		{
			get => _vertBottomXOffset;
			set
			{
				if (SetProperty(ref _vertBottomXOffset, value, () => VerticalBottomXOffset) && !_initializing)
				{
					_vm?.SetGZDVertBottomPropertiesAsync(null, _vertBottomXOffset, null);
				}
			}
		}

		private double? _vertBottomYOffset = 0;
		public double? VerticalBottomYOffset
		{
			get => _vertBottomYOffset;
			set
			{
				if (SetProperty(ref _vertBottomYOffset, value, () => VerticalBottomYOffset) && !_initializing)
				{
					_vm?.SetGZDVertBottomPropertiesAsync(null, null, _vertBottomYOffset);
				}
			}
		}

		private bool? _horzLeftVisible = true;
		public bool? HorizontalLeftVisible
		{
			get => _horzLeftVisible;
			set
			{
				if (SetProperty(ref _horzLeftVisible, value, () => HorizontalLeftVisible) && !_initializing)
				{
					_vm?.SetGZDHorzLeftPropertiesAsync(_horzLeftVisible, null, null);
				}
			}
		}

		private double? _horzLeftXOffset = 0;
		public double? HorizontalLeftXOffset
		{
			get => _horzLeftXOffset;
			set
			{
				if (SetProperty(ref _horzLeftXOffset, value, () => HorizontalLeftXOffset) && !_initializing)
				{
					_vm?.SetGZDHorzLeftPropertiesAsync(null, _horzLeftXOffset, null);
				}
			}
		}

		private double? _horzLeftYOffset = 0;
		public double? HorizontalLeftYOffset
		{
			get => _horzLeftYOffset;
			set
			{
				if (SetProperty(ref _horzLeftYOffset, value, () => HorizontalLeftYOffset) && !_initializing)
				{
					_vm?.SetGZDHorzLeftPropertiesAsync(null, null, _horzLeftYOffset);
				}
			}
		}

		private bool? _horzCenterVisible = true;
		public bool? HorizontalCenterVisible
		{
			get => _horzCenterVisible;
			set
			{
				if (SetProperty(ref _horzCenterVisible, value, () => HorizontalCenterVisible) && !_initializing)
				{
					_vm?.SetGZDHorzCenterPropertiesAsync(_horzCenterVisible, null, null);
				}
			}
		}

		private double? _horzCenterXOffset = 0;
		public double? HorizontalCenterXOffset
		{
			get => _horzCenterXOffset;
			set
			{
				if (SetProperty(ref _horzCenterXOffset, value, () => HorizontalCenterXOffset) && !_initializing)
				{
					_vm?.SetGZDHorzCenterPropertiesAsync(null, _horzCenterXOffset, null);
				}
			}
		}

		private double? _horzCenterYOffset = 0;
		public double? HorizontalCenterYOffset
		{
			get => _horzCenterYOffset;
			set
			{
				if (SetProperty(ref _horzCenterYOffset, value, () => HorizontalCenterYOffset) && !_initializing)
				{
					_vm?.SetGZDHorzCenterPropertiesAsync(null, null, _horzCenterYOffset);
				}
			}
		}

		private bool? _horzRightVisible = true;
		public bool? HorizontalRightVisible
		{
			get => _horzRightVisible;
			set
			{
				if (SetProperty(ref _horzRightVisible, value, () => HorizontalRightVisible) && !_initializing)
				{
					_vm?.SetGZDHorzRightPropertiesAsync(_horzRightVisible, null, null);
				}
			}
		}

		private double? _horzRightXOffset = 0;
		public double? HorizontalRightXOffset
		{
			get => _horzRightXOffset;
			set
			{
				if (SetProperty(ref _horzRightXOffset, value, () => HorizontalRightXOffset) && !_initializing)
				{
					_vm?.SetGZDHorzRightPropertiesAsync(null, _horzRightXOffset, null);
				}
			}
		}

		private double? _horzRightYOffset = 0;
		public double? HorizontalRightYOffset
		{
			get => _horzRightYOffset;
			set
			{
				if (SetProperty(ref _horzRightYOffset, value, () => HorizontalRightYOffset) && !_initializing)
				{
					_vm?.SetGZDHorzRightPropertiesAsync(null, null, _horzRightYOffset);
				}
			}
		}
		#endregion

		/// <summary>
		/// True from ResetSectionValues until the end of FinalizeSectionValues; while it is set,
		/// setters raise change notifications but make no view model calls.
		/// </summary>
		bool _initializing;
		internal override void ResetSectionValues(GridComponentManager mgr)
		{
			_initializing = true;
			// The section shows only when exactly one component type is selected and that type is
			// Grid; selecting grid plus another type hides it.
			Visible = mgr.GetSelectedComponentTypes().Contains(GridElementType.Grid) && mgr.GetSelectedComponentTypes().Count == 1;

			// set to false if any of the selected grid lines is not a GZD grid line.
			bool isAllGZD = true;
			// Selected indices point into this array, so each one must lie inside GridLines. With
			// no selected lines the loop does not run and isAllGZD stays true.
			var gridLinesArray = mgr.GridLines.ToArray();
			foreach (var idx in mgr.SelectedGridLines())
				isAllGZD = isAllGZD && gridLinesArray[idx] is CIMGZDLabelGridLine;
			if (!isAllGZD)
				Visible = false;

			// Clears the merge state so the first SetComponentValuesAsync call after this seeds
			// every field afresh.
			_labelSymbolVal = null;
			_labelTemplateVal = "";
			_firstComponent = true;
		}

		/// <summary>
		/// Working values for the symbol and template during a pass; they are kept apart from the
		/// backing fields so the setters see a real change in FinalizeSectionValues.
		/// </summary>
		ArcGIS.Core.CIM.CIMSymbolReference _labelSymbolVal;
		string _labelTemplateVal = "";

		bool _firstComponent = true;

		/// <summary>
		/// Only the northing line is read, and only when it is of the GZD label type; any other
		/// line or element type leaves the merge state untouched.
		/// </summary>
		internal override void SetComponentValuesAsync(
			CIMGridLine northing,
			CIMGridLine easting,
			GridElementType elementType)
		{
			// Visible was settled by ResetSectionValues, so a hidden section skips all merging.
			if (!Visible)
				return;

			if (elementType != GridElementType.Grid)
				return;

			var gzdLabel = northing as CIMGZDLabelGridLine;
			if (gzdLabel == null)
				return;

			string dynamicStringTemplate = gzdLabel.DynamicStringTemplate;
			var symRef = northing.Symbol;

			// A missing position object yields null for all three of its values, which then merges
			// like a mixed value.
			bool? vertTopVisible = gzdLabel.VerticalTopPosition?.Visible;
			double? vertTopXOffset = gzdLabel.VerticalTopPosition?.OffsetX;
			double? vertTopYOffset = gzdLabel.VerticalTopPosition?.OffsetY;

			bool? vertCenterVisible = gzdLabel.VerticalCenterPosition?.Visible;
			double? vertCenterXOffset = gzdLabel.VerticalCenterPosition?.OffsetX;
			double? vertCenterYOffset = gzdLabel.VerticalCenterPosition?.OffsetY;

			bool? vertBottomVisible = gzdLabel.VerticalBottomPosition?.Visible;
			double? vertBottomXOffset = gzdLabel.VerticalBottomPosition?.OffsetX;
			double? vertBottomYOffset = gzdLabel.VerticalBottomPosition?.OffsetY;

			bool? horzLeftVisible = gzdLabel.HorizontalLeftPosition?.Visible;
			double? horzLeftXOffset = gzdLabel.HorizontalLeftPosition?.OffsetX;
			double? horzLeftYOffset = gzdLabel.HorizontalLeftPosition?.OffsetY;

			bool? horzCenterVisible = gzdLabel.HorizontalCenterPosition?.Visible;
			double? horzCenterXOffset = gzdLabel.HorizontalCenterPosition?.OffsetX;
			double? horzCenterYOffset = gzdLabel.HorizontalCenterPosition?.OffsetY;

			bool? horzRightVisible = gzdLabel.HorizontalRightPosition?.Visible;
			double? horzRightXOffset = gzdLabel.HorizontalRightPosition?.OffsetX;
			double? horzRightYOffset = gzdLabel.HorizontalRightPosition?.OffsetY;

			// The first component seeds every field. When the view model reports a single selected
			// component, every call overwrites instead of merging, so the last call wins.
			if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
			{
				_labelSymbolVal = symRef;
				_labelTemplateVal = dynamicStringTemplate;

				// The position values go straight into the backing fields, bypassing the setters,
				// so no notification or view model call happens here.
				_vertTopVisible = vertTopVisible;
				_vertTopXOffset = vertTopXOffset;
				_vertTopYOffset = vertTopYOffset;

				_vertCenterVisible = vertCenterVisible;
				_vertCenterXOffset = vertCenterXOffset;
				_vertCenterYOffset = vertCenterYOffset;

				_vertBottomVisible = vertBottomVisible;
				_vertBottomXOffset = vertBottomXOffset;
				_vertBottomYOffset = vertBottomYOffset;

				_horzLeftVisible = horzLeftVisible;
				_horzLeftXOffset = horzLeftXOffset;
				_horzLeftYOffset = horzLeftYOffset;

				_horzCenterVisible = horzCenterVisible;
				_horzCenterXOffset = horzCenterXOffset;
				_horzCenterYOffset = horzCenterYOffset;

				_horzRightVisible = horzRightVisible;
				_horzRightXOffset = horzRightXOffset;
				_horzRightYOffset = horzRightYOffset;

				_firstComponent = false;
				return;
			}

			// Blank-out rule for multi-selection: once a later grid line differs from the first,
			// the field becomes null or empty and stays so for the rest of this pass. For example,
			// offsets 2, 2, 5 end as null, so the box shows blank instead of 2. The symbol compare
			// uses the static Equals, so a grid line whose Symbol is null merges like a mixed
			// value.
			if (!Equals(symRef, _labelSymbolVal))
				_labelSymbolVal = null;

			// string.Compare with two arguments is culture-sensitive; templates "A" and "B" give a
			// nonzero result and the template blanks to "".
			if (string.Compare(dynamicStringTemplate, _labelTemplateVal) != 0)
				_labelTemplateVal = "";

			// Lifted nullable comparison: true and false differ, so the flag becomes null; null
			// compared with null is equal, so a null field stays null.
			if (_vertTopVisible != vertTopVisible)
				_vertTopVisible = null;
			if (_vertTopXOffset != vertTopXOffset)
				_vertTopXOffset = null;
			if (_vertTopYOffset != vertTopYOffset)
				_vertTopYOffset = null;

			if (_vertCenterVisible != vertCenterVisible)
				_vertCenterVisible = null;
			if (_vertCenterXOffset != vertCenterXOffset)
				_vertCenterXOffset = null;
			if (_vertCenterYOffset != vertCenterYOffset)
				_vertCenterYOffset = null;

			if (_vertBottomVisible != vertBottomVisible)
				_vertBottomVisible = null;
			if (_vertBottomXOffset != vertBottomXOffset)
				_vertBottomXOffset = null;
			if (_vertBottomYOffset != vertBottomYOffset)
				_vertBottomYOffset = null;

			if (_horzLeftVisible != horzLeftVisible)
				_horzLeftVisible = null;
			if (_horzLeftXOffset != horzLeftXOffset)
				_horzLeftXOffset = null;
			if (_horzLeftYOffset != horzLeftYOffset)
				_horzLeftYOffset = null;

			if (_horzCenterVisible != horzCenterVisible)
				_horzCenterVisible = null;
			if (_horzCenterXOffset != horzCenterXOffset)
				_horzCenterXOffset = null;
			if (_horzCenterYOffset != horzCenterYOffset)
				_horzCenterYOffset = null;

			if (_horzRightVisible != horzRightVisible)
				_horzRightVisible = null;
			if (_horzRightXOffset != horzRightXOffset)
				_horzRightXOffset = null;
			if (_horzRightYOffset != horzRightYOffset)
				_horzRightYOffset = null;
		}

		/// <summary>
		/// Runs after all components are merged and pushes the results through the public setters
		/// while _initializing is still true.
		/// </summary>
		internal override void FinalizeSectionValues()
		{
			// The symbol and template come from the separate working values, so their setters see
			// a change and raise their own notifications.
			LabelSymbol = _labelSymbolVal;
			LabelTemplate = _labelTemplateVal;

			// These backing fields already hold the merged values, so SetProperty finds no change
			// here and raises nothing for them.
			VerticalTopVisible = _vertTopVisible;
			VerticalTopXOffset = _vertTopXOffset;
			VerticalTopYOffset = _vertTopYOffset;

			VerticalCenterVisible = _vertCenterVisible;
			VerticalCenterXOffset = _vertCenterXOffset;
			VerticalCenterYOffset = _vertCenterYOffset;

			VerticalBottomVisible = _vertBottomVisible;
			VerticalBottomXOffset = _vertBottomXOffset;
			VerticalBottomYOffset = _vertBottomYOffset;

			HorizontalLeftVisible = _horzLeftVisible;
			HorizontalLeftXOffset = _horzLeftXOffset;
			HorizontalLeftYOffset = _horzLeftYOffset;

			HorizontalCenterVisible = _horzCenterVisible;
			HorizontalCenterXOffset = _horzCenterXOffset;
			HorizontalCenterYOffset = _horzCenterYOffset;

			HorizontalRightVisible = _horzRightVisible;
			HorizontalRightXOffset = _horzRightXOffset;
			HorizontalRightYOffset = _horzRightYOffset;

			// An empty property name tells bound views to re-read every property, which covers the
			// position values whose setters stayed silent above.
			NotifyPropertyChanged(string.Empty);

			// Cleared only after the refresh, so edits made by the user from here on reach the
			// view model again.
			_initializing = false;
		}

		#region Command members
		public RelayCommand LabelSymbolCmd { get; private set; }
		/// <summary>
		/// Hands the symbol click to the view model, then publishes the current symbol so listeners
		/// of RefreshSymbolEvent can update.
		/// </summary>
		internal void OnLabelSymbol()
		{
			_vm?.OnSymbolClicked("");
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(LabelSymbol));
		}

		public RelayCommand LabelTemplateCmd { get; private set; }
		/// <summary>
		/// Applies the pending template in one call and clears the flag that LabelTemplate raised;
		/// without this command a template edit stays local to the section.
		/// </summary>
		internal void OnLabelTemplate()
		{
			_vm?.SetLabelTemplateAsync(LabelTemplate);
			HasLabelChanged = false;
		}
		#endregion
	}
}
