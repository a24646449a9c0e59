/*
 * Shows and edits the label appearance of selected map grid lines or grid corners: offset, text
 * symbol, label template, vertical orientation per side, and parallel drawing. The code expects
 * one pass per selection in a set order: ResetSectionValues decides visibility, clears the merged
 * values and raises _initializing; SetComponentValuesAsync then merges each selected component's
 * values, and a value that differs between components becomes null or empty to show a mixed state;
 * FinalizeSectionValues finally pushes the merged values into the bound properties and clears
 * _initializing. Property setters forward edits to the view model only while _initializing is
 * false, so loading values never writes them back.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;
using util = ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal partial class LabelAppearancePanelSection : PanelSection
    {
		public LabelAppearancePanelSection(GridPanelVMBase vm)
            : base(Properties.Resources.Appearance, vm)
        {
			LabelSymbolCmd = new RelayCommand(() =>
			{
				OnLabelSymbol();
			}, true);

			LabelTemplateCmd = new RelayCommand(() =>
			{
				OnLabelTemplate();
			}, true);

			ShowHelpCmd = new RelayCommand(() =>
			{
				OnShowHelp();
			}, true);
		}

		#region Members

		// private members used to hold property values defined by XAML bindings
		private bool _gridLabelVisibility;
        private bool _cornerLabelVisibility;
        private double? _labelOffset;
        private bool? _labelsParallelChecked;
        private bool _labelsParallelEnabled = true;
		private bool? _labelVerticalN;
		private bool? _labelVerticalS;
		private bool? _labelVerticalE;
		private bool? _labelVerticalW;
		private bool? _labelVerticalX;
		private bool? _labelVerticalY;
		private string _labelTemplate = "";
		private bool _wrapText = true;

		// store common values for selected components
		private double? _labelOffsetVal;
        private CIMSymbolReference _labelSymbol;
		private CIMSymbolReference _labelSymbolVal;
		private bool? _labelsParallelCheckedVal;
		private bool? _labelVerticalNVal;
		private bool? _labelVerticalSVal;
		private bool? _labelVerticalEVal;
		private bool? _labelVerticalWVal;
		private bool? _labelVerticalXVal;
		private bool? _labelVerticalYVal;
		private string _labelTemplateVal = "";
		/// <summary>
		/// Stays true until the first component of a pass has seeded the merged values; later
		/// components are only compared against them.
		/// </summary>
		private bool _firstComponent = true;
		private bool _hasLabelChanged = false;

		/// <summary>
		/// Set for the whole span from ResetSectionValues to the end of FinalizeSectionValues;
		/// while set, the setters update the UI but send nothing to the view model.
		/// </summary>
		private bool _initializing = false;
		private object _lockObj = new object();

		#endregion Members

		#region Bindings

		public bool WrapText
		{
			get => _wrapText;
			set => SetProperty(ref _wrapText, value);
		}

		/// <summary>
		/// Null means the selected components disagree; a null value is shown but never sent, so
		/// the view model only receives concrete offsets.
		/// </summary>
		public double? LabelOffset
		{
			get => _labelOffset;
			set
			{
                if (SetProperty(ref _labelOffset, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelOffsetAsync(_labelOffset.Value);
                }
			}
		}

		/// <summary>
		/// Writes the backing field through SetProperty rather than the LabelOffset setter, so the
		/// value is displayed without a call to SetLabelOffsetAsync, whatever the state of
		/// _initializing.
		/// </summary>
		public void InitLabelOffset(double offset)
        {
			SetProperty(ref _labelOffset, offset);
        }

		public CIMSymbolReference LabelSymbol
        {
            get => _labelSymbol;
            set
            {
                if (SetProperty(ref _labelSymbol, value) && !_initializing)
                {
                    _vm?.SetLabelSymbolAsync(_labelSymbol);
                }
            }
        }

        public bool HasLabelChanged
        {
            get => _hasLabelChanged;
            set
            {
                SetProperty(ref _hasLabelChanged, value);
            }
        }

		/// <summary>
		/// Unlike the other properties, an edit is not sent at once; it only sets HasLabelChanged,
		/// and OnLabelTemplate commits it. When _labelTemplate is null, the ?. yields null, which
		/// is not 0, so the new value is still stored.
		/// </summary>
		public string LabelTemplate
        {
            get { return _labelTemplate; }
            set
            {
                if (_labelTemplate?.CompareTo(value) != 0)
                {
                    if (SetProperty(ref _labelTemplate, value) && !_initializing)
                    {
						HasLabelChanged = true;
                    }
                }
            }
        }

		/// <summary>
		/// A null backing value, meaning mixed values, reads as false because the bound value is a
		/// plain bool.
		/// </summary>
		public bool LabelsParallelChecked
		{
			get => _labelsParallelChecked.HasValue ? _labelsParallelChecked.Value : false;
			set
			{
                if (SetProperty(ref _labelsParallelChecked, value) && !_initializing)
                {
					_vm?.SetLabelsParallelAsync(_labelsParallelChecked.Value);
				}
			}
		}

		/// <summary>
		/// Has no setter; ResetSectionValues changes the field and raises the change notification
		/// itself, turning the option off when corners are selected.
		/// </summary>
		public bool LabelsParallelEnabled => _labelsParallelEnabled;

		/// <summary>
		/// Each vertical setter passes only its own named argument, so the view model changes that
		/// one side; a null value (mixed) is shown but not sent.
		/// </summary>
		public bool? LabelVerticalN
		{
			get => _labelVerticalN;
			set
			{
				if (SetProperty(ref _labelVerticalN, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelVerticalAsync(verticalN:_labelVerticalN.Value);
                }
			}
		}

		public bool? LabelVerticalS
		{
			get => _labelVerticalS;
			set
			{
				if (SetProperty(ref _labelVerticalS, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelVerticalAsync(verticalS:_labelVerticalS.Value);
                }
			}
		}

		public bool? LabelVerticalE
		{
			get => _labelVerticalE;
			set
			{
				if (SetProperty(ref _labelVerticalE, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelVerticalAsync(verticalE:_labelVerticalE.Value);
                }
			}
		}

		public bool? LabelVerticalW
		{
			get => _labelVerticalW;
			set
			{
				if (SetProperty(ref _labelVerticalW, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelVerticalAsync(verticalW:_labelVerticalW);
                }
			}
		}

		public bool? LabelVerticalX
		{
			get => _labelVerticalX;
			set
			{
				if (SetProperty(ref _labelVerticalX, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelVerticalAsync(verticalX:_labelVerticalX.Value);
                }
			}
		}

		public bool? LabelVerticalY
		{
			get => _labelVerticalY;
			set
			{
				if (SetProperty(ref _labelVerticalY, value) && !_initializing)
                {
                    if (value.HasValue)
                        _vm?.SetLabelVerticalAsync(verticalY:_labelVerticalY.Value);
                }
			}
		}

		public bool GridLabelVisibility
        {
            get => _gridLabelVisibility;
            set => SetProperty(ref _gridLabelVisibility, value);
        }

        public bool CornerLabelVisibility
        {
            get => _cornerLabelVisibility;
            set => SetProperty(ref _cornerLabelVisibility, value);
        }

		#endregion Bindings

		#region Events

		internal override void ResetSectionValues(GridComponentManager mgr)
		{
			// Remains true until FinalizeSectionValues ends, so every property assignment made
			// during the pass stays local.
			_initializing = true;

			// only label grid lines and corners
			Visible = (mgr.GetSelectedComponentTypes().Contains(GridElementType.GridLine)
				|| mgr.GetSelectedComponentTypes().Contains(GridElementType.GridCorner)) && mgr.GetSelectedComponentTypes().Count == 1;

			// A selection that passes the type check is hidden anyway when no selected line's
			// FromTick has a simple or custom label template, or when any selected line is a GZD
			// label component.
			if (Visible)
			{
				bool hasSimpleLabels = false;
				bool hasCustomLabels = false;
				bool hasGZDLabels = false;

				// Materialised once so the selected indexes can be used as positions into the grid
				// line sequence.
				var lines = mgr.GridLines.ToArray();
				foreach (var index in mgr.SelectedGridLines())
				{
					var line = lines[index];

					if (line.FromTick?.GridEndpoint?.GridLabelTemplate is CIMSimpleGridLabelTemplate)
						hasSimpleLabels = true;

					if (line.FromTick?.GridEndpoint?.GridLabelTemplate is CIMCustomGridLabelTemplate)
						hasCustomLabels = true;

					if (IsGZDLabelComponent(line))
						hasGZDLabels = true;
				}

				if ((!hasSimpleLabels && !hasCustomLabels) || hasGZDLabels)
					Visible = false;
			}

			// Like Visible, both flags require exactly one selected component type; for example a
			// selection of lines plus ticks gives Count 2, and both flags are false.
			GridLabelVisibility = mgr.GetSelectedComponentTypes().Contains(GridElementType.GridLine)
				&& mgr.GetSelectedComponentTypes().Count == 1;
            CornerLabelVisibility = mgr.GetSelectedComponentTypes().Contains(GridElementType.GridCorner)
				&& mgr.GetSelectedComponentTypes().Count == 1;
			_labelsParallelEnabled = !CornerLabelVisibility;
			NotifyPropertyChanged("LabelsParallelEnabled");

			// MGRS and ladder grid lines hide the section even when the earlier checks left it
			// visible.
			var comps = mgr.GridLines.ToArray();
			foreach (var index in mgr.SelectedGridLines())
			{
				var comp = comps[index];

				if (comp is CIMMGRSGridLine)
					Visible = false;

				if (comp is CIMLadderGridLine)
					Visible = false;
			}

			// Clears the merged values so the next pass starts from nothing instead of comparing
			// against the previous selection.
			_labelOffsetVal = null;
			_labelSymbolVal = null;
			_labelTemplateVal = "";
			_labelsParallelCheckedVal = null;
			_labelVerticalNVal = null;
			_labelVerticalSVal = null;
			_labelVerticalEVal = null;
			_labelVerticalWVal = null;
			_labelVerticalXVal = null;
			_labelVerticalYVal = null;

			_firstComponent = true;
		}

		/// <summary>
		/// Called once per selected component, after ResetSectionValues; returns without merging
		/// when the section is hidden, the type is not line or corner, or any of the four endpoints
		/// is missing.
		/// </summary>
		internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
		{
			if (!Visible)
				return;

			if (elementType != GridElementType.GridLine && elementType != GridElementType.GridCorner)
				return;

			if (northing?.FromTick?.GridEndpoint == null || northing.ToTick?.GridEndpoint == null ||
				easting?.FromTick?.GridEndpoint == null || easting.ToTick?.GridEndpoint == null)
				return;

			// Offset and template come from the northing line's FromTick; the template is null
			// when that endpoint uses a custom template, because only simple templates carry
			// DynamicStringTemplate.
			double offset = northing.FromTick.GridEndpoint.Offset;

			string template = (northing.FromTick.GridEndpoint.GridLabelTemplate as CIMSimpleGridLabelTemplate)?.DynamicStringTemplate;

			var labelSymbol = TextSymbolRef(northing.FromTick.GridEndpoint.GridLabelTemplate);

			var labelToN = northing.ToTick.GridEndpoint.LineSelection;
			var labelFromN = northing.FromTick.GridEndpoint.LineSelection;
			var labelToE = easting.ToTick.GridEndpoint.LineSelection;
			var labelFromE = easting.FromTick.GridEndpoint.LineSelection;

            // A side counts as vertical only when its text angle is exactly 90 or 270; for example
            // 89.9 is not vertical, and a template without a text symbol reads as 0. N uses the
            // northing ToTick, S the northing FromTick, E the easting ToTick and W the easting
            // FromTick.
            var labelVertN = TextSymbolAngle(northing.ToTick.GridEndpoint.GridLabelTemplate) ==  90.0 ||
                                TextSymbolAngle(northing.ToTick.GridEndpoint.GridLabelTemplate) == 270.0;
			
			var labelVertS = TextSymbolAngle(northing.FromTick.GridEndpoint.GridLabelTemplate) == 90.0 ||
								TextSymbolAngle(northing.FromTick.GridEndpoint.GridLabelTemplate) == 270.0;
			
			var labelVertE = TextSymbolAngle(easting.ToTick.GridEndpoint.GridLabelTemplate) == 90.0 ||
							    TextSymbolAngle(easting.ToTick.GridEndpoint.GridLabelTemplate) == 270.0;
			
			var labelVertW = TextSymbolAngle(easting.FromTick.GridEndpoint.GridLabelTemplate) == 90.0 ||
							    TextSymbolAngle(easting.FromTick.GridEndpoint.GridLabelTemplate) == 270.0;

			// X is vertical when either northing end is, Y when either easting end is; an angle of
			// 270 on the northing ToTick sets both N and X.
			var labelVertX = TextSymbolAngle(northing.ToTick.GridEndpoint.GridLabelTemplate) == 90.0   ||
							    TextSymbolAngle(northing.ToTick.GridEndpoint.GridLabelTemplate) == 270.0 ||
								TextSymbolAngle(northing.FromTick.GridEndpoint.GridLabelTemplate) == 90.0 ||
								TextSymbolAngle(northing.FromTick.GridEndpoint.GridLabelTemplate) == 270.0;
			
			var labelVertY = TextSymbolAngle(easting.ToTick.GridEndpoint.GridLabelTemplate) == 90.0 ||
							    TextSymbolAngle(easting.ToTick.GridEndpoint.GridLabelTemplate) == 270.0 ||
								TextSymbolAngle(easting.FromTick.GridEndpoint.GridLabelTemplate) == 90.0 ||
								TextSymbolAngle(easting.FromTick.GridEndpoint.GridLabelTemplate) == 270.0;

			var labelParallelChecked = northing.ToTick.GridEndpoint.DrawLabelsParallel;

			// With a single component selected, every pass overwrites the merged values, so no
			// mixed state can arise.
			if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
			{
				_labelSymbolVal = labelSymbol;
				_labelOffsetVal = offset;
				_labelTemplateVal = template;
				_labelVerticalNVal = labelVertN;
				_labelVerticalSVal = labelVertS;
				_labelVerticalEVal = labelVertE;
				_labelVerticalWVal = labelVertW;
				_labelVerticalXVal = labelVertX;
				_labelVerticalYVal = labelVertY;
				_labelsParallelCheckedVal = labelParallelChecked;
				_firstComponent = false;
			}
			else
			{
				// Each mismatch clears that one merged value; for example offsets 2 and 3 on two
				// lines leave _labelOffsetVal null, and the offset box shows blank.
				if (!object.Equals(labelSymbol, _labelSymbolVal))
					_labelSymbolVal = null;

				if (!offset.Equals(_labelOffsetVal))
					_labelOffsetVal = null;

				// A template mismatch becomes an empty string rather than null, which is the state
				// OnLabelTemplate and LabelTemplate compare against.
				if (string.Compare(template, _labelTemplateVal) != 0)
					_labelTemplateVal = "";

				if (!labelVertN.Equals(_labelVerticalNVal))
					_labelVerticalNVal = null;

				if (!labelVertS.Equals(_labelVerticalSVal))
					_labelVerticalSVal = null;

				if (!labelVertE.Equals(_labelVerticalEVal))
					_labelVerticalEVal = null;

				if (!labelVertW.Equals(_labelVerticalWVal))
					_labelVerticalWVal = null;

				if (!labelVertX.Equals(_labelVerticalXVal))
					_labelVerticalXVal = null;

				if (!labelVertY.Equals(_labelVerticalYVal))
					_labelVerticalYVal = null;

				if (!labelParallelChecked.Equals(_labelsParallelCheckedVal))
					_labelsParallelCheckedVal = null;
			}
		}

		/// <summary>
		/// Must run after all SetComponentValuesAsync calls of the pass; it is the only place that
		/// clears _initializing.
		/// </summary>
		internal override async void FinalizeSectionValues()
		{
			if (!Visible)
				return;

			lock (_lockObj)
			{
				// A known offset goes through InitLabelOffset, and a mixed one through the setter,
				// which does not forward null.
				if (_labelOffsetVal.HasValue)
					InitLabelOffset(_labelOffsetVal.Value);
				else
					LabelOffset = null;
			}

			// The assignments after this await still run with _initializing set, so none of them
			// reach the view model.
			LabelSymbol = (_labelSymbolVal == null) ? null : await util.Util.CloneCIMObjectAsync(_labelSymbolVal);

			LabelTemplate = _labelTemplateVal;
			LabelVerticalN = _labelVerticalNVal;
			LabelVerticalS = _labelVerticalSVal;
			LabelVerticalE = _labelVerticalEVal;
			LabelVerticalW = _labelVerticalWVal;
			LabelVerticalX = _labelVerticalXVal;
			LabelVerticalY = _labelVerticalYVal;
			LabelsParallelChecked = _labelsParallelCheckedVal.HasValue ? _labelsParallelCheckedVal.Value : false;

			// The displayed symbol has its angle reset to 0 after assignment, so a symbol taken
			// from a vertical side previews horizontally and the change is not forwarded.
			var symbol = (LabelSymbol as CIMSymbolReference)?.Symbol as CIMTextSymbol;
			if (symbol != null)
				symbol.Angle = 0.0;

			_initializing = false;
		}

		/// <summary>
		/// Returns the symbol of a simple or custom template, and null for any other template type
		/// or for null.
		/// </summary>
		internal CIMSymbolReference TextSymbolRef(CIMGridLabelTemplate labelTemplate)
		{
			var simple = labelTemplate as CIMSimpleGridLabelTemplate;
			var custom = labelTemplate as CIMCustomGridLabelTemplate;

			if (simple == null && custom == null)
				return null;

			if (simple != null)
				return simple.Symbol;
			else
				return custom.Symbol;
		}

		/// <summary>
		/// Templates without a text symbol yield 0, which SetComponentValuesAsync treats as
		/// horizontal.
		/// </summary>
		internal double TextSymbolAngle(CIMGridLabelTemplate labelTemplate)
		{
			var textSymbol = (TextSymbolRef(labelTemplate)?.Symbol as CIMTextSymbol);

			return (textSymbol != null) ? textSymbol.Angle : 0.0;
		}

		public RelayCommand LabelSymbolCmd { get; private set; }

		/// <summary>
		/// Calls the view model's symbol handler with an empty string, then publishes the current
		/// LabelSymbol so listeners can refresh their symbol display.
		/// </summary>
		internal void OnLabelSymbol()
		{
			_vm?.OnSymbolClicked("");

			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(LabelSymbol));
		}

		public RelayCommand LabelTemplateCmd { get; private set; }

		/// <summary>
		/// Commits the template only if it was edited since the last commit, then clears the flag
		/// so a repeated command does nothing.
		/// </summary>
		internal void OnLabelTemplate()
		{
			if (!HasLabelChanged)
				return;

			_vm?.SetLabelTemplateAsync(this.LabelTemplate);

			HasLabelChanged = false;
		}

		public RelayCommand ShowHelpCmd { get; private set; }

		internal void OnShowHelp()
		{
			FrameworkApplication.ShowHelpTopic("120001563");
		}

		#endregion Events

		#region Methods

		internal override void Refresh(CIMMapGrid mapGrid)
		{
			base.Refresh(mapGrid);

			if (mapGrid is CIMCustomGrid custGrid)
			{
				// Without a component manager or a selection there is nothing to match, so the
				// method stops after the base refresh.
				var selectedIndexes = _vm?.ComponentsPanelModel.ComponentManager?.SelectedGridLines();
				if (selectedIndexes is null)
					return;

				for (var index = 0; index < (custGrid.GridLines?.Length ?? 0); ++index)
				{
					if (!selectedIndexes.Contains(index))
						continue;

					CIMGridLine gridLine = custGrid.GridLines[index];
					if (gridLine.ElementType != GridElementType.GridLine || gridLine.GridLineOrientation != GridLineOrientation.Longitude)
						continue;

					CIMCustomGridLabelTemplate cgl = (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate as CIMCustomGridLabelTemplate);
					if (cgl is not null)
						LabelSymbol = cgl.Symbol;
				}
			}
		}

		#endregion Methods
	}
}
