/*
 * Lets one editor change the callout settings of several selected labels at once, for balloon
 * callouts (background shape, dart, text margins) and for simple leader-line callouts. Each
 * property getter reports the value shared by the selected callouts, or null when they differ, and
 * each setter writes the value into every callout, raises change notifications and calls
 * UpdateParent. Constructors only create the child symbol view models; InitializeAsync must run
 * afterwards to fill missing symbols with defaults and give each child one symbol reference per
 * callout. Children send edited symbols back through UpdateSymbols, which copies entry i into
 * callout i.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
    /// <summary>
    /// Edits balloon callouts. Margins are reached through _margins, and the background and dart
    /// symbols through two child symbol view models.
    /// </summary>
    internal class BalloonCalloutViewModel : CalloutViewModel<CIMBalloonCallout>
    {
        private TextSymbolBackgroundSymbolViewModel _backgroundSymbolVM;
        /// <summary>
        /// Typed as the base PolygonSymbolViewModel but built as a
        /// TextSymbolBackgroundDartSymbolViewModel in the constructor.
        /// </summary>
        private PolygonSymbolViewModel _dartSymbolVM;
        /// <summary>
        /// Holds the same CIMTextMargin objects the callouts reference, in the same order as
        /// _callouts, so the margin setters change the callouts themselves without copying back.
        /// </summary>
        private List<CIMTextMargin> _margins;

        internal BalloonCalloutViewModel(ISymbologyCalloutUpdated parent,
                                        List<CIMCallout> callouts)
                : base(parent, callouts)
        {
            _margins = new List<CIMTextMargin>();
            // A callout without a margin gets a new one before it is added. This way every callout
            // supplies exactly one entry and _margins[i] always belongs to _callouts[i].
            foreach (var bscallout in _callouts)
            {
                if (bscallout.Margin == null)
                    bscallout.Margin = new CIMTextMargin();
                _margins.Add(bscallout.Margin);
            }
            // The null-conditional lets a null parent pass a null symbol picker instead of
            // throwing.
            _backgroundSymbolVM = new TextSymbolBackgroundSymbolViewModel(parent?.SymbolPicker, LabelClassTextSymbolRes.BalloonSymbolLabel,
                                (int)StyleItemType.PolygonSymbol);
            _dartSymbolVM = new TextSymbolBackgroundDartSymbolViewModel(parent?.SymbolPicker, LabelClassTextSymbolRes.DartSymbolLabel,
                                (int)StyleItemType.PolygonSymbol);
        }

        public async override Task InitializeAsync()
        {
            // With no callouts the child view models are never initialized.
            if (!HasCallout)
                return;

            List<CIMSymbolReference> backgroundSymbols = new List<CIMSymbolReference>();
            List<CIMSymbolReference> dartSymbols = new List<CIMSymbolReference>();
            // Missing symbols are replaced with defaults on the callouts themselves, so the
            // defaults are kept even if the user changes nothing. References are added in
            // _callouts order, which UpdateSymbols relies on when it matches entries by index.
            foreach (var callout in _callouts)
            {
                if (callout.BackgroundSymbol == null)
                    callout.BackgroundSymbol = await _backgroundSymbolVM.DefaultSymbol();
                backgroundSymbols.Add(new CIMSymbolReference() { Symbol = callout.BackgroundSymbol });

                if (callout.DartSymbol == null)
                    callout.DartSymbol = await _dartSymbolVM.DefaultSymbol();
                dartSymbols.Add(new CIMSymbolReference() { Symbol = callout.DartSymbol });
            }

            // Runs after the loop so the children receive the filled-in defaults rather than null
            // symbols.
            await _backgroundSymbolVM.Init(this, backgroundSymbols);
            await _dartSymbolVM.Init(this, dartSymbols);
        }

        #region Properties

        /// <summary>
        /// Null means either no callout or mixed styles among the selection; a null assignment is
        /// ignored, so a mixed value can't be written back.
        /// </summary>
        public BalloonCalloutStyle? BalloonStyle
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<BalloonCalloutStyle, CIMBalloonCallout>(_callouts, x => x.BalloonStyle))
                    return null;
                else
                    return _callouts[0].BalloonStyle;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;

                foreach (var callout in _callouts)
                {
                    callout.BalloonStyle = value.Value;
                }


                NotifyPropertyChanged(() => BalloonStyle);
                // DartStyleTabIndex is derived from BalloonStyle, so it has no setter of its own
                // and must be notified here.
                NotifyPropertyChanged(() => DartStyleTabIndex);
                UpdateParent();
            }
        }

        
        public TextSymbolBackgroundSymbolViewModel BackgroundSymbolVM
        {
            get { return _backgroundSymbolVM; }
        }

        public PolygonSymbolViewModel DartSymbolVM
        {
            get { return _dartSymbolVM; }
        }

        /// <summary>
        /// Unlike most properties here, this returns false rather than null when there is no
        /// callout, so null only ever means the selection disagrees.
        /// </summary>
        public bool? UseFixedDartWidth
        {
            get
            {
                if (!HasCallout)
                    return false;
                if (MultiSelect.IsDifferent<bool, CIMBalloonCallout>(_callouts, x => x.UseFixedDartWidth))
                    return null;
                else
                    return _callouts[0].UseFixedDartWidth;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;

                foreach (var callout in _callouts)
                {
                    callout.UseFixedDartWidth = value.Value;
                }


                NotifyPropertyChanged(() => UseFixedDartWidth);
                NotifyPropertyChanged(() => UseFixedDartWidthIsMultiValue);
                UpdateParent();
            }
        }

        /// <summary>
        /// True only when the selected callouts disagree; with no callout it is false because
        /// UseFixedDartWidth returns false then.
        /// </summary>
        public bool UseFixedDartWidthIsMultiValue
        {
            get { return UseFixedDartWidth == null; }
        }

        /// <summary>
        /// For example, two callouts with widths 2 and 2 read as 2, widths 2 and 3 read as null,
        /// and setting 4 writes 4 to both.
        /// </summary>
        public double? FixedDartWidth
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<double, CIMBalloonCallout>(_callouts, x => x.FixedDartWidth))
                    return null;
                else
                    return _callouts[0].FixedDartWidth;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;

                foreach (var callout in _callouts)
                {
                    callout.FixedDartWidth = value.Value;
                }

                NotifyPropertyChanged(() => FixedDartWidth);
                UpdateParent();
            }
        }

        /// <summary>
        /// Show separate, or attached dart. Only set by editor
        /// </summary>
        public bool? UseDartSymbol //i.e. separate dart
        {
            // Has no setter; it changes only through the DartStyle setter, which is why that
            // setter raises this property's notification.
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<bool, CIMBalloonCallout>(_callouts, x => x.UseDartSymbol))
                    return null;
                return _callouts[0].UseDartSymbol;
            }
        }

        /// <summary>
        /// Casts the shared BalloonStyle value to an int. When styles are mixed or there is no
        /// callout, BalloonStyle is null and the index falls back to 0.
        /// </summary>
        public int DartStyleTabIndex
        {
            get
            {
                if (BalloonStyle.HasValue)
                    return (int)BalloonStyle.Value;
                return 0;
            }
        }

        /// <summary>
        /// Converts the boolean flag into the enum. True maps to enum value 1 and false to value 0;
        /// mixed selections give null.
        /// </summary>
        public TextSymbolCalloutUtils.BalloonDartStyle? DartStyle
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<bool, CIMBalloonCallout>(_callouts, x => x.UseDartSymbol))
                    return null;

                return (TextSymbolCalloutUtils.BalloonDartStyle)(_callouts[0].UseDartSymbol ? 1 : 0);
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;

                foreach (var callout in _callouts)
                {
                    // Only SeparateDart sets the flag; any other enum value clears it.
                    callout.UseDartSymbol = (value.Value == TextSymbolCalloutUtils.BalloonDartStyle.SeparateDart);
                }

                NotifyPropertyChanged(() => DartStyle);
                NotifyPropertyChanged(() => UseDartSymbol);

                UpdateParent();
            }
        }

        /// <summary>
        /// Reads and writes go through _margins rather than _callouts. Example: tops of 1 and 1
        /// read as 1, tops of 1 and 5 read as null, and setting 3 writes 3 into both margin
        /// objects.
        /// </summary>
        public double? MarginTop
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<double, CIMTextMargin>(_margins, x => x.Top))
                    return null;
                return _margins[0].Top;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;
                foreach (var margin in _margins)
                {
                    margin.Top = value.Value;
                }
                NotifyPropertyChanged(() => MarginTop);
                UpdateParent();
            }
        }

        /// <summary>
        /// Same pattern as MarginTop, applied to the bottom margin.
        /// </summary>
        public double? MarginBottom
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<double, CIMTextMargin>(_margins, x => x.Bottom))
                    return null;
                return _margins[0].Bottom;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;
                foreach (var margin in _margins)
                {
                    margin.Bottom = value.Value;
                }
                NotifyPropertyChanged(() => MarginBottom);
                UpdateParent();
            }
        }

        /// <summary>
        /// Same pattern as MarginTop, applied to the left margin.
        /// </summary>
        public double? MarginLeft
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<double, CIMTextMargin>(_margins, x => x.Left))
                    return null;
                return _margins[0].Left;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;
                foreach (var margin in _margins)
                {
                    margin.Left = value.Value;
                }
                NotifyPropertyChanged(() => MarginLeft);
                UpdateParent();
            }
        }

        /// <summary>
        /// Same pattern as MarginTop, applied to the right margin.
        /// </summary>
        public double? MarginRight
        {
            get
            {
                if (!HasCallout)
                    return null;
                if (MultiSelect.IsDifferent<double, CIMTextMargin>(_margins, x => x.Right))
                    return null;
                return _margins[0].Right;
            }
            set
            {
                if (!HasCallout || !value.HasValue)
                    return;
                foreach (var margin in _margins)
                {
                    margin.Right = value.Value;
                }
                NotifyPropertyChanged(() => MarginRight);
                UpdateParent();
            }
        }
        #endregion

        #region Symbol updates
        /// <summary>
        /// Does nothing for balloon callouts; symbol edits only arrive through UpdateSymbols.
        /// </summary>
        public override void DelayUpdateSymbols()
        {
            //do nothing
        }

        public override void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
        {
            // The lists are matched by index, so on a count mismatch nothing is changed and
            // UpdateParent is not called.
            if (_callouts == null || symbols == null || _callouts.Count != symbols.Count)
                return;

            for (int i = 0; i < _callouts.Count; i++)
            {
                // The identity of the caller decides which symbol slot is written. A caller that
                // is neither child leaves every callout unchanged but still triggers UpdateParent.
                if (caller == _backgroundSymbolVM)
                { //Background symbol callouts
                    // A null entry, or a symbol that is not a polygon, leaves that callout's
                    // current symbol in place.
                    var polygonSymbol = symbols[i]?.Symbol as CIMPolygonSymbol;
                    if (polygonSymbol != null)
                        //switch symbols on all callouts, so that older symbols dont have a chance to be shared with newer symbols
                        _callouts[i].BackgroundSymbol = polygonSymbol;
                }
                else if (caller == _dartSymbolVM)
                { //Dart symbol callouts
                    var symbol = symbols[i]?.Symbol as CIMPolygonSymbol;
                    if (symbol != null)
                        _callouts[i].DartSymbol = symbol;
                }
            }

            UpdateParent();
        }

        #endregion
    }

    /// <summary>
    /// Edits simple leader-line callouts through a single child line-symbol view model and the
    /// AutoSnap flag.
    /// </summary>
    internal class SimpleLineCalloutViewModel : CalloutViewModel<CIMSimpleLineCallout>
    {
        private LineSymbolViewModel _lineSymbolVM;

        internal SimpleLineCalloutViewModel(ISymbologyCalloutUpdated parent,
                                            List<CIMCallout> callouts)
                : base(parent, callouts)
        {
            _lineSymbolVM = new LineSymbolViewModel(parent?.SymbolPicker, LabelClassTextSymbolRes.LeaderLineSymbolLabel,
                                (int)StyleItemType.PolygonSymbol);
        }

        public async override Task InitializeAsync()
        {
            // With no callouts the line symbol view model is never initialized.
            if (!HasCallout)
                return;

            List<CIMSymbolReference> lineSymbols = new List<CIMSymbolReference>();
            // Fills in a default line symbol where one is missing and builds references in
            // _callouts order for index matching in UpdateSymbols.
            foreach (var callout in _callouts)
            {
                if (callout.LineSymbol == null)
                    callout.LineSymbol = await _lineSymbolVM.DefaultSymbol();
                lineSymbols.Add(new CIMSymbolReference() { Symbol = callout.LineSymbol });
            }

            await _lineSymbolVM.Init(this, lineSymbols);
        }

        #region Properties

        /// <summary>
        /// Automatically align callout line to the hull of the label shape
        /// </summary>
        public bool? AutoSnap
        {
            get
            {
                // Returns false rather than null when there is no callout, so null means only that
                // the selection disagrees.
                if (!HasCallout)
                    return false;
                if (MultiSelect.IsDifferent<bool, CIMSimpleLineCallout>(_callouts, x => x.AutoSnap))
                    return null;
                else
                    return _callouts[0].AutoSnap;
            }
            set
            {
                // A null assignment (the mixed state) is ignored, so the callouts keep their own
                // values.
                if (!HasCallout || !value.HasValue)
                    return;

                foreach (var callout in _callouts)
                {
                    callout.AutoSnap = value.Value;
                }

                NotifyPropertyChanged(() => AutoSnap);
                UpdateParent();
            }
        }

        public LineSymbolViewModel LineSymbolVM
        {
            get { return _lineSymbolVM; }
        }

        #endregion

        #region Symbol updates

        /// <summary>
        /// Does nothing for simple line callouts; edits are applied through UpdateSymbols.
        /// </summary>
        public override void DelayUpdateSymbols()
        {
            //do nothing
        }

        public override void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
        {
            // On a count mismatch the method returns before UpdateParent, leaving the callouts
            // unchanged.
            if (_callouts == null || symbols == null || _callouts.Count != symbols.Count)
                return;

            for (int i = 0; i < _callouts.Count; i++)
            {
                // Only edits from the line symbol child are applied; any other caller changes
                // nothing but still triggers UpdateParent.
                if (caller == _lineSymbolVM)
                { //Leader line symbol callouts
                    // A null entry, or a symbol that is not a line symbol, keeps that callout's
                    // existing leader symbol.
                    var symbol = symbols[i] != null ? symbols[i].Symbol as CIMLineSymbol : null;
                    if (symbol != null)
                        _callouts[i].LineSymbol = symbol;
                }
            }

            UpdateParent();
        }
        #endregion
    }
}
