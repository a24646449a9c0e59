/*
 * Builds the view model behind a layout panel that edits the symbols and options of the selected
 * table frames. Create makes one command per sub-element button, and Dispose disconnects them;
 * Query must run after the inherited _view and _elements are set, and it refreshes every symbol,
 * heading and alternating-row value from the selection. Symbol buttons hand a sub-element key and
 * symbol type to SymbolButton. Setting ShowHeadings or an alternating-row count writes the value
 * through WriteValue and then commits it with CommitAsync under one shared operation caption.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    internal class TableFrameSymbologyPanelVM : FrameDecorationPanelVM
    {
        #region Create/Dispose/Query
        /// <summary>
        /// Calls base.Create first so the inherited state exists before the commands are added. All
        /// fourteen commands are built the same way, with `true` as their second argument.
        /// </summary>
        internal override void Create()
        {
            base.Create();

            // commands

            this.AllTextSymbolCmd = new RelayCommand(new Action(OnAllTextSymbol), true);
            this.CellBorderSymbolCmd = new RelayCommand(new Action(OnCellBorderSymbol), true);
            this.CellLineSymbolCmd = new RelayCommand(new Action(OnCellLineSymbol), true);
            this.ColumnBorderSymbolCmd = new RelayCommand(new Action(OnColumnBorderSymbol), true);
            this.ClearBackgroundsCmd = new RelayCommand(new Action(OnClearBackgrounds), true);
            this.ClearBordersCmd = new RelayCommand(new Action(OnClearBorders), true);

            this.HeadingTextSymbolCmd = new RelayCommand(new Action(OnHeadingTextSymbol), true);
            this.HeadingBackgroundSymbolCmd = new RelayCommand(new Action(OnHeadingBackgroundSymbol), true);
            this.HeadingBorderSymbolCmd = new RelayCommand(new Action(OnHeadingBorderSymbol), true);
            this.HeadingLineSymbolCmd = new RelayCommand(new Action(OnHeadingLineSymbol), true);

            this.RowTextSymbolCmd = new RelayCommand(new Action(OnRowTextSymbol), true);
            this.RowBorderSymbolCmd = new RelayCommand(new Action(OnRowBorderSymbol), true);

            this.Alternate1RowBackgroundSymbolCmd = new RelayCommand(new Action(OnAlternate1RowBackgroundSymbol), true);
            this.Alternate2RowBackgroundSymbolCmd = new RelayCommand(new Action(OnAlternate2RowBackgroundSymbol), true);
            
            this.ShowFieldOptionsCmd = new RelayCommand(new Action(OnShowFieldOptions), true);

            // state - collapse all

            this.IsBackgroundExpanded = this.IsBorderExpanded = this.IsShadowExpanded = false;
        }

        /// <summary>
        /// Each command is disconnected and then nulled. The null check means a second Dispose
        /// call, or a Dispose without a Create, skips that command. Any command added to Create
        /// needs a matching block here.
        /// </summary>
        internal override void Dispose()
        {
            // commands

            if (this.AllTextSymbolCmd != null)
            {
                this.AllTextSymbolCmd.Disconnect();
                this.AllTextSymbolCmd = null;
            }
            if (this.CellBorderSymbolCmd != null)
            {
                this.CellBorderSymbolCmd.Disconnect();
                this.CellBorderSymbolCmd = null;
            }
            if (this.CellLineSymbolCmd != null)
            {
                this.CellLineSymbolCmd.Disconnect();
                this.CellLineSymbolCmd = null;
            }
            if (this.ColumnBorderSymbolCmd != null)
            {
                this.ColumnBorderSymbolCmd.Disconnect();
                this.ColumnBorderSymbolCmd = null;
            }

            if (this.ClearBackgroundsCmd != null)
            {
                this.ClearBackgroundsCmd.Disconnect();
                this.ClearBackgroundsCmd = null;
            }
            if (this.ClearBordersCmd != null)
            {
                this.ClearBordersCmd.Disconnect();
                this.ClearBordersCmd = null;
            }

            if (this.HeadingTextSymbolCmd != null)
            {
                this.HeadingTextSymbolCmd.Disconnect();
                this.HeadingTextSymbolCmd = null;
            }
            if (this.HeadingBackgroundSymbolCmd != null)
            {
                this.HeadingBackgroundSymbolCmd.Disconnect();
                this.HeadingBackgroundSymbolCmd = null;
            }
            if (this.HeadingBorderSymbolCmd != null)
            {
                this.HeadingBorderSymbolCmd.Disconnect();
                this.HeadingBorderSymbolCmd = null;
            }
            if (this.HeadingLineSymbolCmd != null)
            {
                this.HeadingLineSymbolCmd.Disconnect();
                this.HeadingLineSymbolCmd = null;
            }

            if (this.RowTextSymbolCmd != null)
            {
                this.RowTextSymbolCmd.Disconnect();
                this.RowTextSymbolCmd = null;
            }
            if (this.RowBorderSymbolCmd != null)
            {
                this.RowBorderSymbolCmd.Disconnect();
                this.RowBorderSymbolCmd = null;
            }

            if (this.Alternate1RowBackgroundSymbolCmd != null)
            {
                this.Alternate1RowBackgroundSymbolCmd.Disconnect();
                this.Alternate1RowBackgroundSymbolCmd = null;
            }
            if (this.Alternate2RowBackgroundSymbolCmd != null)
            {
                this.Alternate2RowBackgroundSymbolCmd.Disconnect();
                this.Alternate2RowBackgroundSymbolCmd = null;
            }
            
            if (this.ShowFieldOptionsCmd != null)
            {
                this.ShowFieldOptionsCmd.Disconnect();
                this.ShowFieldOptionsCmd = null;
            }
        }

        internal override async Task Query()
        {
            // With no selection or no view there is nothing to read, so every property keeps its
            // previous value and base.Query is not reached either.
            if (_elements == null || _elements.Length < 1)
                return;

            if (_view == null)
                return;

            // show field options

            this.IsShowFieldOptionsEnabled = _elements.Length == 1 && (_elements[0].CIMElement as CIMTableFrame)?.Fields != null && (_elements[0].CIMElement as CIMTableFrame).Fields.Length > 0;

            // columns

            var o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, true, "text");
            this.AllTextSymbol = o as CIMSymbolReference;
            // The symbol properties are plain auto-properties that raise no change events, so
            // every assignment here is followed by a manual notification.
            NotifyPropertyChanged("AllTextSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "cellborder");
            this.CellBorderSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("CellBorderSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "cellline");
            this.CellLineSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("CellLineSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "columnborder");
            this.ColumnBorderSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("ColumnBorderSymbol");

            // The backing field is written directly so that the ShowHeadings setter, which would
            // commit the value back to the frames, is not triggered while loading.
            _showHeadings = InitialValue<bool?>("ShowHeadings");
            NotifyPropertyChanged("ShowHeadings");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, true, "headingtext");
            this.HeadingTextSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("HeadingTextSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "headingbackground");
            this.HeadingBackgroundSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("HeadingBackgroundSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "headingborder");
            this.HeadingBorderSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("HeadingBorderSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "headingline");
            this.HeadingLineSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("HeadingLineSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, true, "datatext");
            this.RowTextSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("RowTextSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "rowborder");
            this.RowBorderSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("RowBorderSymbol");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "alternate1rowbackground");
            this.Alternate1RowBackgroundSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("Alternate1RowBackgroundSymbol");

            // Writing the field directly bypasses SetAlternate1RowBackgroundCountAsync, so
            // Row1Format is raised here by hand.
            _alternate1RowBackgroundCount = InitialValue<int?>("Alternate1RowBackgroundCount");
            NotifyPropertyChanged("Alternate1RowBackgroundCount");
            NotifyPropertyChanged("Row1Format");

            o = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, "alternate2rowbackground");
            this.Alternate2RowBackgroundSymbol = o as CIMSymbolReference;
            NotifyPropertyChanged("Alternate2RowBackgroundSymbol");

            // As with the first alternate count, the field is assigned directly to avoid a commit,
            // and Row2Format is raised by hand.
            _alternate2RowBackgroundCount = InitialValue<int?>("Alternate2RowBackgroundCount");
            NotifyPropertyChanged("Alternate2RowBackgroundCount");
            NotifyPropertyChanged("Row2Format");

            // The inherited query runs last, after every table-specific value has been refreshed.
            await base.Query();
        }
        #endregion

        #region Base Class - FrameDecorationPanelVM
        internal override string Caption => Properties.Resources.Symbology;
        #endregion

        #region Columns

        public CIMSymbolReference AllTextSymbol { get; set; }

        public RelayCommand AllTextSymbolCmd { get; private set; }
        internal void OnAllTextSymbol()
        {
            // Picking a symbol is delegated to SymbolButton with the sub-element key and the kind
            // of symbol it accepts. For this button the key is "text" and the kind is a text
            // symbol.
            SymbolButton.SelectSubElement("text", StyleItemType.TextSymbol);
        }

        public CIMSymbolReference CellBorderSymbol { get; set; }

        public RelayCommand CellBorderSymbolCmd { get; private set; }
        internal void OnCellBorderSymbol()
        {
            SymbolButton.SelectSubElement("cellborder", StyleItemType.LineSymbol);
        }

        public CIMSymbolReference CellLineSymbol { get; set; }

        public RelayCommand CellLineSymbolCmd { get; private set; }
        internal void OnCellLineSymbol()
        {
            // This command selects "fieldverticalline", while Query reads the cell line symbol
            // under "cellline".
            SymbolButton.SelectSubElement("fieldverticalline", StyleItemType.LineSymbol);
        }

        public CIMSymbolReference ColumnBorderSymbol { get; set; }

        public RelayCommand ColumnBorderSymbolCmd { get; private set; }
        internal void OnColumnBorderSymbol()
        {
            SymbolButton.SelectSubElement("columnborder", StyleItemType.LineSymbol);
        }

        #endregion

        #region Column Options

        // Clear Backgrounds

        public RelayCommand ClearBackgroundsCmd { get; private set; }
        internal void OnClearBackgrounds()
        {
            // The task is not awaited, so the command returns before the two clear steps have
            // finished.
            OnClearBackgroundsAsync();
        }
        /// <summary>
        /// A null style is applied to both keys in turn. The "background" step comes first, then
        /// "polygon", and each step finishes before the next begins.
        /// </summary>
        internal async Task OnClearBackgroundsAsync()
        {
            await Element.ApplyStyleAsync(_view, _elements, null, ServiceContracts.SubStyle.All, false, "background");
            await Element.ApplyStyleAsync(_view, _elements, null, ServiceContracts.SubStyle.All, false, "polygon"); // for polygon elements
        }

        // Clear Borders

        public RelayCommand ClearBordersCmd { get; private set; }
        internal void OnClearBorders()
        {
            // As with clearing backgrounds, the task is started and not awaited.
            OnClearBordersAsync();
        }
        internal async Task OnClearBordersAsync()
        {
            // A null style is applied to "border" and then to "line", in that order.
            await Element.ApplyStyleAsync(_view, _elements, null, ServiceContracts.SubStyle.All, false, "border");
            await Element.ApplyStyleAsync(_view, _elements, null, ServiceContracts.SubStyle.All, false, "line"); // for line elements
        }

        #endregion

        #region Headings Options

        // Headings

        public bool? ShowHeadings
        {
            get => _showHeadings;
            set
            {
                // SetProperty returns true only when the value actually changes, so assigning the
                // current value again writes and commits nothing.
                if (SetProperty(ref _showHeadings, value, () => ShowHeadings))
                {
                    // The returned task is not awaited, so the setter returns while the commit is
                    // still running.
                    CommitShowHeadings(_showHeadings);
                }
            }
        }
        internal async Task CommitShowHeadings(bool? flag)
        {
            // A null value, such as a mixed state in the selection, is stored in the field but
            // never written to the frames.
            if (!flag.HasValue)
                return;

            // The value is staged with WriteValue first and then applied by CommitAsync under the
            // update-table-frames operation caption. Reversing these two steps would commit before
            // the value is staged.
            WriteValue("ShowHeadings", flag.Value);
            await CommitAsync(Properties.Resources.OperationUpdateTableFrames);
        }

        public CIMSymbolReference HeadingTextSymbol { get; set; }

        public RelayCommand HeadingTextSymbolCmd { get; private set; }
        internal void OnHeadingTextSymbol()
        {
            SymbolButton.SelectSubElement("headingtext", StyleItemType.TextSymbol);
        }

        public CIMSymbolReference HeadingBackgroundSymbol { get; set; }

        public RelayCommand HeadingBackgroundSymbolCmd { get; private set; }
        internal void OnHeadingBackgroundSymbol()
        {
            SymbolButton.SelectSubElement("headingbackground", StyleItemType.PolygonSymbol);
        }

        public CIMSymbolReference HeadingBorderSymbol { get; set; }

        public RelayCommand HeadingBorderSymbolCmd { get; private set; }
        internal void OnHeadingBorderSymbol()
        {
            SymbolButton.SelectSubElement("headingborder", StyleItemType.LineSymbol);
        }

        public CIMSymbolReference HeadingLineSymbol { get; set; }

        public RelayCommand HeadingLineSymbolCmd { get; private set; }
        internal void OnHeadingLineSymbol()
        {
            SymbolButton.SelectSubElement("headingline", StyleItemType.LineSymbol);
        }

        #endregion

        #region Rows

        public CIMSymbolReference RowTextSymbol { get; set; }

        public RelayCommand RowTextSymbolCmd { get; private set; }
        internal void OnRowTextSymbol()
        {
            SymbolButton.SelectSubElement("datatext", StyleItemType.TextSymbol);
        }

        public CIMSymbolReference RowBorderSymbol { get; set; }

        public RelayCommand RowBorderSymbolCmd { get; private set; }
        internal void OnRowBorderSymbol()
        {
            SymbolButton.SelectSubElement("rowborder", StyleItemType.LineSymbol);
        }

        /// <summary>
        /// Builds a .NET custom numeric format string: '#' is the digit placeholder and the quoted
        /// part is literal text. It uses the singular resource only when the count is exactly 1; 0,
        /// 2 and null all get the plural. A count of 3 shows as 3 followed by the plural word.
        /// </summary>
        public string Row1Format => $"#' {(_alternate1RowBackgroundCount == 1 ? Properties.Resources.RowLower : Properties.Resources.RowsLower)}'";

        /// <summary>
        /// This works the same as Row1Format, but it reads the second alternate count.
        /// </summary>
        public string Row2Format => $"#' {(_alternate2RowBackgroundCount == 1 ? Properties.Resources.RowLower : Properties.Resources.RowsLower)}'";

        public CIMSymbolReference Alternate1RowBackgroundSymbol { get; set; }

        public RelayCommand Alternate1RowBackgroundSymbolCmd { get; private set; }
        internal void OnAlternate1RowBackgroundSymbol()
        {
            SymbolButton.SelectSubElement("alternate1rowbackground", StyleItemType.PolygonSymbol);
        }

        public int? Alternate1RowBackgroundCount
        {
            get => _alternate1RowBackgroundCount;
            set
            {
                // The value is committed only if it changed and is not null. Clearing it to null
                // updates the field and raises its own change event, but Row1Format is not
                // refreshed and nothing is written to the frames.
                if (SetProperty(ref _alternate1RowBackgroundCount, value, () => Alternate1RowBackgroundCount) && value.HasValue)
                {
                    // The returned task is discarded, so the setter does not wait for the commit.
                    SetAlternate1RowBackgroundCountAsync(value.Value);
                }
            }
        }
        /// <summary>
        /// Row1Format is raised before the write because the backing field already holds the new
        /// count when the setter calls this. The commit task is returned so callers other than the
        /// setter can await it.
        /// </summary>
        internal Task SetAlternate1RowBackgroundCountAsync(int count)
        {
            NotifyPropertyChanged("Row1Format");

            WriteValue("Alternate1RowBackgroundCount", count);

            return CommitAsync(Properties.Resources.OperationUpdateTableFrames);
        }

        public CIMSymbolReference Alternate2RowBackgroundSymbol { get; set; }

        public RelayCommand Alternate2RowBackgroundSymbolCmd { get; private set; }
        internal void OnAlternate2RowBackgroundSymbol()
        {
            SymbolButton.SelectSubElement("alternate2rowbackground", StyleItemType.PolygonSymbol);
        }

        public int? Alternate2RowBackgroundCount
        {
            get => _alternate2RowBackgroundCount;
            set
            {
                // This follows the same rule as the first alternate count: only a changed,
                // non-null value is committed.
                if (SetProperty(ref _alternate2RowBackgroundCount, value, () => Alternate2RowBackgroundCount) && value.HasValue)
                {
                    SetAlternate2RowBackgroundCountAsync(value.Value);
                }
            }
        }
        internal Task SetAlternate2RowBackgroundCountAsync(int count)
        {
            // Because the setter has already stored the count, this notification lets Row2Format
            // pick up the new singular or plural choice.
            NotifyPropertyChanged("Row2Format");

            WriteValue("Alternate2RowBackgroundCount", count);

            return CommitAsync(Properties.Resources.OperationUpdateTableFrames);
        }

        public bool IsShowFieldOptionsEnabled
        {
            get => _isShowFieldOptionsEnabled;
            // The value is computed in Query and exposed through SetProperty, so a binding can
            // update when the selection changes.
            set => SetProperty(ref _isShowFieldOptionsEnabled, value, () => IsShowFieldOptionsEnabled);
        }

        public RelayCommand ShowFieldOptionsCmd { get; private set; }
        internal void OnShowFieldOptions()
        {
            // This acts only on a single selected element, which matches the condition Query uses
            // to enable field options.
            if (_elements != null && _elements.Length == 1)
            {
                // The `as` cast gives null if the lone element is not a table frame. Query's
                // enabled check requires that it is a table frame with fields.
                var cim = (_elements[0].CIMElement as CIMTableFrame);

                // The table's fields can be selected only when the inherited container is a
                // Layout. In any other container the command does nothing.
                var layout = _container as Layout;
                if (layout == null)
                    return;

                // Selects the frame's Fields as parts of that element, so the user moves on to
                // per-field editing.
                layout.SelectElementParts(_elements[0], cim.Fields, true, true); // select the table's fields
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// This starts as true, but Query replaces it with the selection's value before the panel
        /// shows real data.
        /// </summary>
        private bool? _showHeadings = true;

        /// <summary>
        /// These stay null until Query loads them. While a count is null, Row1Format and Row2Format
        /// use the plural wording.
        /// </summary>
        private int? _alternate1RowBackgroundCount;
        private int? _alternate2RowBackgroundCount;

        /// <summary>
        /// This stays false until Query finds exactly one table frame that has fields.
        /// </summary>
        private bool _isShowFieldOptionsEnabled;

        #endregion
    }
}
