/*
 * Edits the line symbols in a list of symbol references. Init walks the list once to find the
 * largest width, whether all line symbols match and whether they share one width, then raises
 * change notifications and redraws the preview. Setting Width writes the new size into every line
 * symbol on the queued task and then hands the list to the symbol updater. ColorVM reads and
 * writes color and transparency through SymbolUtil callbacks. The seven preset line symbols are
 * built into a static list shared by every instance, and each is rendered as a 40 by 40 preview.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    public class LineSymbolViewModel : MultiSymbolViewModel<CIMLineSymbol>
    {
        /// <summary>
        /// Largest width Init finds among the line symbols. It is reset to 0 on every Init, so an
        /// empty or null list leaves it at 0.
        /// </summary>
        protected double _maxWidth;
        /// <summary>
        /// Static, so it is shared by every instance. It stays null until BuildSymbolPreviews fills
        /// it, and that method returns at once after the first build.
        /// </summary>
        private static List<StyleItemInternal> _styleItems;

        /// <summary>
        /// A unitPECode of -1 gives a ValueWithUnits with no fixed unit. Any other value is passed
        /// on to ValueWithStaticUnits.
        /// </summary>
        public LineSymbolViewModel(StyleItemPickerViewModelBase styleItemPickerVM, string label, int unitPECode) : base(styleItemPickerVM, StyleItemType.LineSymbol)
        {
            Label = label;
            MoreString = SymbolRes.MoreLineSymbols;
            FormatString = SymbolRes.FormatLineSymbolMenuItem;
            ChooseString = SymbolRes.ChooseLineSymbol;
            NoSymbolString = SymbolRes.NoLineSymbolString;
            SymbolsString = SymbolRes.LineSymbolsString;
           
            // The three callbacks are the getter, the color setter and the transparency setter.
            // Each casts the reference to CIMLineSymbol, and the setters do nothing for null
            // references or other symbol types.
            ColorVM = new ColorViewModel(SymbolRes.LineSymbolBasicColor, false, (symbolRef) =>
            {
                var symbol = symbolRef?.Symbol as CIMLineSymbol;
                var list = new List<CIMColor>();
                SymbolUtil.GetSymbolColor(symbol, false, list);
                return list;
            },
            (symbolRef, color) =>
            {
                if (symbolRef != null)
                {
                    var symbol = symbolRef.Symbol as CIMLineSymbol;
                    if (symbol != null)
                        SymbolUtil.ApplySymbolColor(symbol, false, color);
                }
            },
            (symbolRef, transparency) =>
            {
                if (symbolRef != null)
                {
                    var symbol = symbolRef.Symbol as CIMLineSymbol;
                    if (symbol != null)
                        SymbolUtil.ApplySymbolTransparency(symbol, false, transparency);
                }
            });

            if (unitPECode == -1)             
                WidthWithUnits = new ValueWithUnits(this, nameof(Width), null);
            else
                WidthWithUnits = new ValueWithStaticUnits(this, nameof(Width), unitPECode);
        }

        /// <summary>
        /// The setLineSymbol callback is wrapped in a DummySymbolUpdate. WidthWithUnits is then
        /// replaced by a ValueWithUnits, so any unitPECode passed here does not survive
        /// construction.
        /// </summary>
        public LineSymbolViewModel(SymbolPickerViewModel symbolPickerVM, Action<CIMLineSymbol> setLineSymbol, string label, int unitPECode = -1) :
            this(symbolPickerVM as StyleItemPickerViewModelBase, label, unitPECode)
        {
            _symbolUpdate = new DummySymbolUpdate<CIMLineSymbol>(setLineSymbol);
            WidthWithUnits = new ValueWithUnits(this, nameof(Width), null);
        }

        /// <summary>
        /// Example: for widths 1, 1 and 2, _width goes 1, 1, then null, and _maxWidth ends at 2. A
        /// non-line entry switches _symbol to _mixedSymbol only if _symbol is already set. It also
        /// clears first, so later line symbols are compared against _symbol rather than adopted as
        /// it.
        /// </summary>
        public override async Task Init(ISymbolUpdate symbolUpdate, List<CIMSymbolReference> symbols)
        {
            _symbolUpdate = symbolUpdate;
            _symbols = symbols;

            // Reset before the early return, so the maximum never carries over from an earlier
            // Init.
            _maxWidth = 0;
            if (symbols == null || symbols.Count == 0)
                return; //nothing to init...

            bool first = true;
            foreach (var symbolRef in _symbols)
            {
                var lineSymbol = symbolRef?.Symbol as CIMLineSymbol;
                if (lineSymbol == null)
                {
                    //in case of mixed state... so we don't do all the work below...
                    if (_symbol != null)
                        _symbol = _mixedSymbol;
                    first = false;
                    continue;
                }

                // Every line symbol counts toward _maxWidth, including those after the state has
                // become mixed.
                double width = SymbolUtil.GetSymbolSize(lineSymbol);
                if (width > _maxWidth)
                    _maxWidth = width;//should be the max.

                if (first)
                {
                    _symbol = lineSymbol;
                    _width = width;
                    first = false;
                }
                else
                {
                    // SymbolAreEqualAsync is awaited only while IsNotMixedSymbol holds. The first
                    // mismatch replaces _symbol with _mixedSymbol.
                    if (IsNotMixedSymbol) //could be changed in loop
                    {
                        if (!await SymbolAreEqualAsync(_symbol, lineSymbol))
                            _symbol = _mixedSymbol;
                    }

                    // Once widths differ, _width stays null for the rest of the loop. Width then
                    // reports no common value.
                    if (_width.HasValue)
                    {
                        if (width != _width)
                            _width = null;
                    }
                }
            }

            // Notifications come after the loop, so bindings read the final state rather than a
            // partial one.
            ColorVM.Init(this, symbols);

            NotifyPropertyChanged(nameof(ColorVM));
            NotifyPropertyChanged(nameof(Width));
            NotifyPropertyChanged(nameof(IsSymbolNull));
            NotifyPropertyChanged(nameof(IsNotMixedSymbol));
            NotifyPropertyChanged(nameof(IsColorEnabled));
            await UpdatePreviewImage();
        }
        public ColorViewModel ColorVM { get; private set; }
       
        public IValueWithUnits WidthWithUnits { get; private set; }       

        private double? _width = null;
        public double? Width
        {
            get => _width;
            set
            {
                // Init assigns _width directly, which keeps this setter and SetWidth from running
                // during initialization. Here only a changed, non-null value is applied. Null, the
                // mixed state, changes no symbols.
                if (SetProperty(ref _width, value, (() => Width)))
                {
                    if (_symbols == null || !_width.HasValue)
                        return;

                    SetWidth(_width.Value);
                }
            }
        }


        /// <summary>
        /// DelayUpdateSymbols is called before any symbol is modified. After the sizes are applied
        /// on the queued task, UpdateSymbols receives the same list with this view model as the
        /// second argument. Entries that are not line symbols are left untouched.
        /// </summary>
        internal async void SetWidth(double value)
        {                   
            _symbolUpdate?.DelayUpdateSymbols();
            await QueuedTask.Run(() =>
            {
                foreach (var symbolRef in _symbols)
                {
                    var lineSymbol = symbolRef?.Symbol as CIMLineSymbol;
                    if (lineSymbol != null)
                    {
                        SymbolUtil.ApplySymbolSize(lineSymbol, value);
                    }
                }
            });
            _symbolUpdate?.UpdateSymbols(_symbols, this);

            await UpdatePreviewImage();
        }

        #region Style items

        public override List<StyleItemInternal> StyleItems => _styleItems;

        protected override async Task BuildSymbolPreviews()
        {
            if (_styleItems != null)
                return;

            // Every preset uses this black color with alpha 100.
            CIMColor color = new CIMRGBColor()
            {
                R = 0,
                G = 0,
                B = 0,
                Alpha = (float)100
            };
            // Pattern is 3 on and 3 off. The dot pattern below is 0.1 on and 2 off, and both
            // repeat the full pattern at line ends.
            var dashEffect = new CIMGeometricEffectDashes()
            {
                DashTemplate = new double[] { 3, 3 },
                LineDashEnding = LineDashEnding.FullPattern
            };
            var dashEffectDot = new CIMGeometricEffectDashes()
            {
                DashTemplate = new double[] { 0.1, 2 },
                LineDashEnding = LineDashEnding.FullPattern
            };
            // Two mitered offsets of +2 and -2, used by presets F and G.
            var offsetEffectPos = new CIMGeometricEffectOffset()
            {
                Offset = 2,
                Method = GeometricEffectOffsetMethod.Mitered,
                Option = GeometricEffectOffsetOption.Accurate
            };
            var offsetEffectNeg = new CIMGeometricEffectOffset()
            {
                Offset = -2,
                Method = GeometricEffectOffsetMethod.Mitered,
                Option = GeometricEffectOffsetOption.Accurate
            };

            // Presets A to C differ only in width: 0.5, 1 and 2. D to G keep the DefaultStroke
            // width and add a dash, dot or offset effect.
            var slA = SymbolUtil.DefaultStroke(color);
            slA.Width = 0.5;
            var slB = SymbolUtil.DefaultStroke(color);
            slB.Width = 1;
            var slC = SymbolUtil.DefaultStroke(color);
            slC.Width = 2;
            var slD = SymbolUtil.DefaultStroke(color);
            slD.Effects = new CIMGeometricEffect[] { dashEffect };
            var slE = SymbolUtil.DefaultStroke(color);
            slE.Effects = new CIMGeometricEffect[] { dashEffectDot };
            var slF = SymbolUtil.DefaultStroke(color);
            slF.Effects = new CIMGeometricEffect[] { offsetEffectPos };
            var slG = SymbolUtil.DefaultStroke(color);
            slG.Effects = new CIMGeometricEffect[] { offsetEffectNeg };

            CIMSymbol symbolA = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slA } };
            CIMSymbol symbolB = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slB } };
            CIMSymbol symbolC = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slC } };
            CIMSymbol symbolD = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slD } };
            CIMSymbol symbolE = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slE } };
            CIMSymbol symbolF = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slF } };
            CIMSymbol symbolG = new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { slG } };

            // Names for A, B, C, F and G combine the resource text with the value and the point
            // abbreviation, with G given -2.0 to match its offset. D and E use their resource
            // strings unchanged.
            string lineSymbolAName = FormatSymbolName(SymbolRes.HardCodedLineSymbolA, 0.5, LabelClassTextSymbolRes.UnitAbbrevPoint);
            string lineSymbolBName = FormatSymbolName(SymbolRes.HardCodedLineSymbolB, 1.0, LabelClassTextSymbolRes.UnitAbbrevPoint);
            string lineSymbolCName = FormatSymbolName(SymbolRes.HardCodedLineSymbolC, 2.0, LabelClassTextSymbolRes.UnitAbbrevPoint);
            string lineSymbolFName = FormatSymbolName(SymbolRes.HardCodedLineSymbolF, 2.0, LabelClassTextSymbolRes.UnitAbbrevPoint);
            string lineSymbolGName = FormatSymbolName(SymbolRes.HardCodedLineSymbolG, -2.0, LabelClassTextSymbolRes.UnitAbbrevPoint);

            var styleItems = new List<StyleItemInternal>();
            // The StyleItemInternal objects are created inside QueuedTask.Run, and the list is
            // assigned to the static field only after this completes.
            await QueuedTask.Run(() =>
            {
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolA, lineSymbolAName));
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolB, lineSymbolBName));
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolC, lineSymbolCName));
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolD, SymbolRes.HardCodedLineSymbolD));
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolE, SymbolRes.HardCodedLineSymbolE));
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolF, lineSymbolFName));
                styleItems.Add(new StyleItemInternal(StyleItemType.LineSymbol, symbolG, lineSymbolGName));
            });

            _styleItems = styleItems;

            // Previews are built after the list is published to _styleItems.
            await SymbolUtil.BuildPreviews(_styleItems, 40, 40);
        }

        /// <summary>
        /// Black stroke 0.5 wide, the same look as preset A, returned as an already completed task.
        /// </summary>
        internal override Task<CIMLineSymbol> DefaultSymbol()
        {
            var stroke = SymbolUtil.DefaultStroke(CIMColor.CreateRGBColor(0, 0, 0, 100));
            stroke.Width = 0.5;
            return Task.FromResult(new CIMLineSymbol() { SymbolLayers = new CIMSymbolLayer[] { stroke } } as CIMLineSymbol);
        }
        #endregion
        public override void UnitChanged()
        {
            // WidthWithUnits is re-notified so the width display refreshes in the new unit.
            base.UnitChanged();
            NotifyPropertyChanged(nameof(WidthWithUnits));
        }
    }
}
