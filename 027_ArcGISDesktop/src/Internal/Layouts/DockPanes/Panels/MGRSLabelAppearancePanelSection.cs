/*
 * Shows and edits the label appearance of the selected MGRS grid lines: symbol, X and Y offsets
 * and a Corner or Center position. It follows the same Reset, per-component Set, Finalize sequence
 * with an _initializing flag, keeping a merged value only while all components agree. The position
 * is held as a zero-based index into _positionStrings and converted to MGRSLabelPosition by adding
 * one. When a line has no symbol, the from-tick endpoint's simple label template supplies it.
 * Offsets are editable only at Corner.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    internal class MGRSLabelAppearancePanelSection : PanelSection
    {
        public MGRSLabelAppearancePanelSection(GridPanelVMBase vm)
            : base($@"{Properties.Resources.Appearance}", vm)
        {
            LabelSymbolCmd = new RelayCommand(() => OnLabelSymbol(), true);
        }

        #region Data-Bound Properties
        private CIMSymbolReference _labelSymbol;
        public CIMSymbolReference LabelSymbol
        {
            get { return _labelSymbol; }
            set
            {
                if (SetProperty(ref _labelSymbol, value, () => LabelSymbol))
                {
                    if (!_initializing)
                        _vm?.SetLabelSymbolAsync(_labelSymbol);
                }
            }
        }

        /// <summary>
        /// Starts at zero; null means the selected lines disagree and is never sent.
        /// </summary>
        private double? _xOffset = 0;
        public double? XOffset
        {
            get { return _xOffset; }
            set
            {
                if (SetProperty(ref _xOffset, value, () => XOffset))
                {
                    if (!_initializing && value.HasValue)
                        _vm?.SetMGRSLabelXOffsetAsync(_xOffset.Value);
                }
                // Raised even when the value did not change, so a bound editor re-reads the stored
                // value.
                this.NotifyPropertyChanged("XOffset");
            }
        }
        /// <summary>
        /// Sets the offset and notifies without calling the view model, whatever _initializing is;
        /// FinalizeSectionValues uses it for known offsets.
        /// </summary>
        public void InitXOffset(double offset)
        {
            SetProperty(ref _xOffset, offset, () => XOffset);
            this.NotifyPropertyChanged("XOffset");
        }

        private double? _yOffset = 0;
        public double? YOffset
        {
            get { return _yOffset; }
            set
            {
                if (SetProperty(ref _yOffset, value, () => YOffset))
                {
                    if (!_initializing && value.HasValue)
                        _vm?.SetMGRSLabelYOffsetAsync(_yOffset.Value);
                }
                this.NotifyPropertyChanged("YOffset");
            }
        }
        public void InitYOffset(double offset)
        {
            SetProperty(ref _yOffset, offset, () => YOffset);
            this.NotifyPropertyChanged("YOffset");
        }

        /// <summary>
        /// Index 0 is Corner and 1 is Center; this order must match the one-step shift to and from
        /// MGRSLabelPosition.
        /// </summary>
        private string[] _positionStrings = { Properties.Resources.Corner, Properties.Resources.Center };
        private string _labelPositionString = Properties.Resources.Corner;
        private int _labelPositionIndex = 0;
        public int LabelPositionIndex
        {
            get { return _labelPositionIndex; }
            set
            {
                if (SetProperty(ref _labelPositionIndex, value, () => LabelPositionIndex))
                {
                    if (!_initializing)
                    {
                        // Example: index 1 (Center) becomes the MGRSLabelPosition with underlying
                        // value 2.
                        MGRSLabelPosition pos = (MGRSLabelPosition)(value + 1);
                        _vm?.SetMGRSLabelPositionAsync(pos);
                    }
                }
                // Raised after every assignment so the position text and offset enablement follow
                // the index.
                NotifyPropertyChanged("LabelPositionString");
                NotifyPropertyChanged("IsOffsetEnabled");
                NotifyPropertyChanged("LabelPositionIndex");
            }
        }

        public string LabelPositionString
        {
            get { return _positionStrings[_labelPositionIndex]; }
        }

        public bool IsOffsetEnabled
        {
            get { return _positionStrings[_labelPositionIndex] == Properties.Resources.Corner; }
        }

        #endregion

        #region Override

        bool _initializing = false;
        internal override void ResetSectionValues(GridComponentManager mgr)
        {
            _initializing = true;
            this.Visible = mgr.GetSelectedComponentTypes().Contains(GridElementType.GridLabels)
                && mgr.GetSelectedComponentTypes().Count == 1;
            bool bVisible = true;
            var lines = mgr.GridLines.ToArray();
            foreach (int index in mgr.SelectedGridLines())
                bVisible = bVisible && lines[index] is CIMMGRSGridLine;
            if (!bVisible)
                this.Visible = false;
            _labelSymbolVal = null;
            _xOffsetVal = null;
            _yOffsetVal = null;
            // Set through the property while _initializing is true, so it returns to Corner
            // without calling the view model.
            LabelPositionIndex = 0;
            _firstComponent = true;
        }

        private CIMSymbolReference _labelSymbolVal = null;
        private double? _xOffsetVal = null;
        private double? _yOffsetVal = null;
        private bool _firstComponent = true;
        private System.Object _lockObj = new System.Object();
        internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
        {
            if (!this.Visible)
                return;
            if (elementType != GridElementType.GridLabels)
                return;
            // Both lines must be MGRS lines, though only the northing line's values are read.
            if (!(northing is CIMMGRSGridLine))
                return;
            if (!(easting is CIMMGRSGridLine))
                return;

            double xOffset = (northing as CIMMGRSGridLine).XOffset;
            double yOffset = (northing as CIMMGRSGridLine).YOffset;
            // Subtracting one turns the enum into an index into _positionStrings, the inverse of
            // LabelPositionIndex's setter.
            int position = (int)(northing as CIMMGRSGridLine).LabelPosition - 1;
            CIMSymbolReference symbol = northing.Symbol;
            // Falls back to the from-tick endpoint's label symbol; it stays null if that template
            // is not a CIMSimpleGridLabelTemplate.
            if (symbol == null)
            {
                if (northing.FromTick?.GridEndpoint != null)
                {
                    var toTemplate = northing.FromTick?.GridEndpoint?.GridLabelTemplate as CIMSimpleGridLabelTemplate;
                    symbol = toTemplate?.Symbol;
                }
            }

            if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
            {
                _labelSymbolVal = symbol;
                // Backing fields are written directly, so no change notification is raised until
                // finalizing.
                _xOffset = xOffset;
                _yOffset = yOffset;
                _xOffsetVal = xOffset;
                _yOffsetVal = yOffset;
                _labelPositionIndex = position;
                _firstComponent = false;
                return;
            }

            // A null symbol from a later component keeps the merged symbol; only a differing
            // non-null symbol clears it.
            if (symbol != null && !symbol.Equals(_labelSymbolVal))
                _labelSymbolVal = null;
            if (!xOffset.Equals(_xOffsetVal))
                _xOffsetVal = null;
            if (!yOffset.Equals(_yOffsetVal))
                _yOffsetVal = null;
            // Disagreeing positions fall back to index 0 (Corner), and later components are
            // compared with that index.
            if (!position.Equals(_labelPositionIndex))
                _labelPositionIndex = 0;
        }

        internal override void FinalizeSectionValues()
        {
            // When hidden, nothing is applied and _initializing stays true.
            if (!this.Visible)
                return;
            lock (_lockObj)
            {
                if (_xOffsetVal == null)
                    XOffset = null;
                else
                    InitXOffset(_xOffsetVal.Value);
                if (_yOffsetVal == null)
                    YOffset = null;
                else
                    InitYOffset(_yOffsetVal.Value);
            }
            LabelSymbol = _labelSymbolVal;
            // Re-assigning the index from its own text keeps the value but raises the position
            // notifications while still initializing.
            if (this.LabelPositionString == Properties.Resources.Corner)
                LabelPositionIndex = 0;
            else if (this.LabelPositionString == Properties.Resources.Center)
                LabelPositionIndex = 1;
            _initializing = false;
        }
        #endregion

        #region Commands
        public RelayCommand LabelSymbolCmd { get; private set; }
        internal void OnLabelSymbol()
        {
            // Same sequence as the ladder section: symbol handling with an empty argument, then
            // the current symbol is published.
            _vm?.OnSymbolClicked("");
            RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(LabelSymbol));
        }
        #endregion
    }
}
