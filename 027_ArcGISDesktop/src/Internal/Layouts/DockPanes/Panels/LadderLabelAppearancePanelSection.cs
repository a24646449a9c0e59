/*
 * Shows and edits the label appearance of the selected ladder grid lines: symbol, text template, X
 * and Y gaps and position. ResetSectionValues sets _initializing and clears the merge fields,
 * SetComponentValuesAsync folds in one component per call, and FinalizeSectionValues copies the
 * merged values to the bound properties and then clears _initializing, so the calls must come in
 * that order. A merged field keeps its value only while every component agrees; otherwise it
 * becomes null or empty. After finalizing, setter changes go to the view model's async setters.
 * Template edits are held and flagged until the template command sends them.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    internal class LadderLabelAppearancePanelSection : PanelSection
    {
        public LadderLabelAppearancePanelSection(GridPanelVMBase vm)
            : base($@"{Properties.Resources.Appearance}", vm)
        {
            LabelSymbolCmd = new RelayCommand(() => OnLabelSymbol(), true);
            LabelTemplateCmd = new RelayCommand(() => OnLabelTemplate(), true);
        }

        #region Data-Bound Properties
        private bool _wrapText = true;
        public bool WrapText
        {
            get { return _wrapText; }
            set { SetProperty(ref _wrapText, value, () => WrapText); }
        }


        private CIMSymbolReference _labelSymbol;
        public CIMSymbolReference LabelSymbol
        {
            get { return _labelSymbol; }
            set
            {
                // The view model is told only when SetProperty reports a change and the value is
                // not being loaded during the merge pass.
                if (SetProperty(ref _labelSymbol, value, () => LabelSymbol))
                {
                    if (!_initializing)
                        _vm?.SetLabelSymbolAsync(_labelSymbol);
                }
            }
        }

        private bool _hasLabelChanged = false;
        public bool HasLabelChanged
        {
            get { return _hasLabelChanged; }
            set { SetProperty(ref _hasLabelChanged, value, () => HasLabelChanged); }
        }

        private string _labelTemplate = "";
        public string LabelTemplate
        {
            get { return _labelTemplate; }
            set
            {
                // A template edit is only flagged here; OnLabelTemplate sends it and clears the
                // flag.
                if (SetProperty(ref _labelTemplate, value, () => LabelTemplate))
                {
                    if (!_initializing)
                        HasLabelChanged = true;
                }
            }
        }

        private double? _gapX;
        public double? GapX
        {
            get { return _gapX; }
            set
            {
                if (SetProperty(ref _gapX, value, () => GapX))
                {
                    // A null gap means the selected lines disagree; it is shown as blank but never
                    // sent to the view model.
                    if (!_initializing && value.HasValue)
                        _vm?.SetLadderLabelGapXAsync(_gapX.Value);
                }
            }
        }

        private double? _gapY;
        public double? GapY
        {
            get { return _gapY; }
            set
            {
                if (SetProperty(ref _gapY, value, () => GapY))
                {
                    if (!_initializing && value.HasValue)
                        _vm?.SetLadderLabelGapYAsync(_gapY.Value);
                }
            }
        }

        private GridLadderLabelPosition? _position;
        public GridLadderLabelPosition? Position
        {
            get { return _position; }
            set
            {
                if (SetProperty(ref _position, value, () => Position))
                {
                    if (!_initializing && value.HasValue)
                        _vm?.SetLadderLabelPositionAsync(_position.Value);
                }
            }
        }

        /// <summary>
        /// Assigning any value, true or false, selects this position, and change is raised for all
        /// three flags so the other two clear.
        /// </summary>
        public bool IsHalfChecked
        {
            get { return _position == GridLadderLabelPosition.Half; }
            set
            {
                Position = GridLadderLabelPosition.Half;
                NotifyPropertyChanged("IsHalfChecked");
                NotifyPropertyChanged("IsThirdChecked");
                NotifyPropertyChanged("IsQuarterChecked");
            }
        }

        public bool IsThirdChecked
        {
            // A null (mixed) position is treated as Half here, so Third reads unchecked;
            // IsHalfChecked compares directly and reads false on null.
            get { return (_position ?? GridLadderLabelPosition.Half) == GridLadderLabelPosition.Third; }
            set
            {
                Position = GridLadderLabelPosition.Third;
                NotifyPropertyChanged("IsHalfChecked");
                NotifyPropertyChanged("IsThirdChecked");
                NotifyPropertyChanged("IsQuarterChecked");
            }
        }

        public bool IsQuarterChecked
        {
            get { return (_position ?? GridLadderLabelPosition.Half) == GridLadderLabelPosition.Quarter; }
            set
            {
                Position = GridLadderLabelPosition.Quarter;
                NotifyPropertyChanged("IsHalfChecked");
                NotifyPropertyChanged("IsThirdChecked");
                NotifyPropertyChanged("IsQuarterChecked");
            }
        }

        #endregion

        #region Override

        /// <summary>
        /// While true, setters only update bound state, so loading merged values does not write
        /// them back to the grid.
        /// </summary>
        bool _initializing = false;
        internal override void ResetSectionValues(GridComponentManager mgr)
        {
            _initializing = true;
            // Shown only when grid labels are the only selected component type.
            this.Visible = mgr.GetSelectedComponentTypes().Contains(GridElementType.GridLabels)
                && mgr.GetSelectedComponentTypes().Count == 1;
            bool bVisible = true;
            var lines = mgr.GridLines.ToArray();
            // Each selected index is looked up in the GridLines array; one line that is not a
            // CIMLadderGridLine hides the section.
            foreach (int index in mgr.SelectedGridLines())
                bVisible = bVisible && lines[index] is CIMLadderGridLine;
            if (!bVisible)
                this.Visible = false;
            // Clearing these and setting _firstComponent makes the next component seed the merge.
            _gapXVal = null;
            _gapYVal = null;
            _positionVal = null;
            _labelSymbolVal = null;
            _labelTemplateVal = "";
            _firstComponent = true;
        }

        /// <summary>
        /// Merge accumulators; null, or an empty template, means the components differ.
        /// </summary>
        private double? _gapXVal = null;
        private double? _gapYVal = null;
        private GridLadderLabelPosition? _positionVal = null;
        private CIMSymbolReference _labelSymbolVal = null;
        private string _labelTemplateVal = "";
        private bool _firstComponent = true;
        private System.Object _lockObj = new System.Object();
        internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
        {
            if (!this.Visible)
                return;
            if (elementType != GridElementType.GridLabels)
                return;
            // Only the northing line supplies values; easting is not read here.
            CIMLadderGridLine ladder = northing as CIMLadderGridLine;
            if (ladder == null)
                return;

            string labelTemplate = ladder.DynamicStringTemplate;
            CIMSymbolReference symbol = northing.Symbol;

            double gapX = ladder.GapX;
            double gapY = ladder.GapY;
            GridLadderLabelPosition position = ladder.Position;

            // The first component, or the only one when one is selected, seeds every value and
            // skips comparison.
            if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
            {
                _gapXVal = gapX;
                _gapYVal = gapY;
                _labelSymbolVal = symbol;
                _positionVal = position;
                _labelTemplateVal = labelTemplate;
                _firstComponent = false;
                return;
            }

            // Once null, a value stays null because a double never equals null. Example: gaps 2,
            // 2, 3 give 2, then 2, then null.
            if (!gapX.Equals(_gapXVal))
                _gapXVal = null;
            if (!gapY.Equals(_gapYVal))
                _gapYVal = null;
            if (!position.Equals(_positionVal))
                _positionVal = null;
            // Static Equals treats two null symbols as equal and otherwise uses the symbol's own
            // equality.
            if (!Equals(symbol, _labelSymbolVal))
                _labelSymbolVal = null;
            // A differing template resets to empty, the same value used for no template.
            if (String.Compare(labelTemplate, _labelTemplateVal) != 0)
                _labelTemplateVal = "";
        }

        /// <summary>
        /// Runs with _initializing still true, so these assignments update the UI without calling
        /// the view model.
        /// </summary>
        internal override void FinalizeSectionValues()
        {
            LabelSymbol = _labelSymbolVal;
            LabelTemplate = _labelTemplateVal;
            Position = _positionVal;
            // Known gaps are written through SetProperty on the field; null goes through the
            // property, whose setter skips null anyway.
            lock (_lockObj)
            {
                if (_gapXVal == null)
                    GapX = null;
                else
                    SetProperty(ref _gapX, _gapXVal, () => GapX);
                if (_gapYVal == null)
                    GapY = null;
                else
                    SetProperty(ref _gapY, _gapYVal, () => GapY);
            }
            // From here on, property changes reach the view model.
            _initializing = false;
        }
        #endregion

        #region Commands
        public RelayCommand LabelSymbolCmd { get; private set; }
        internal void OnLabelSymbol()
        {
            // Opens symbol handling with an empty argument, then publishes the current symbol so
            // listeners can show it.
            _vm?.OnSymbolClicked("");
            RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(LabelSymbol));
        }

        public RelayCommand LabelTemplateCmd { get; private set; }
        internal void OnLabelTemplate()
        {
            // Sends the pending template and clears the flag that marks an unsent edit.
            _vm?.SetLabelTemplateAsync(LabelTemplate);
            HasLabelChanged = false;
        }
        #endregion
    }
}
