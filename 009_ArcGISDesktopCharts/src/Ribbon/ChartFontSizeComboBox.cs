/*
 * Combo boxes for the ribbon and property panels that read and write one numeric format style
 * (text size, symbol size or line width) of the element chosen in the active chart. QueryAsync
 * loads the chart's CIM definition, asks ChartUtils for the style string and reduces it to one
 * number, and InitText formats that number for display. ApplyAsync writes a typed value back,
 * commits the chart and publishes a style-changed event. Ribbon instances share
 * ChartUtils.CurrentFormatElement and refresh on style, selection and symbol-unit events. Other
 * instances edit their own SelectedElement and subscribe to nothing.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Charts.Ribbon
{
    /// <summary>
    /// Base for the size combo boxes. The FormatStyleType given to the constructor fixes which
    /// style both QueryAsync and ApplyAsync touch.
    /// </summary>
    public abstract class ChartStyleComboBox : DoubleComboBoxBase, IDisposable
    {
        /// <summary>
        /// Unit code passed to GetDisplayUnit both at construction and when the symbol unit
        /// changes, so the display unit is rebuilt the same way each time.
        /// </summary>
        private const int PointsUnitCode = 109016;

        protected bool _isText;
        protected FormatStyleType _styleType;
        /// <summary>
        /// Set by QueryAsync when the style string holds more than one ';'-separated value.
        /// InitText reads it to add a plus sign to the shown text.
        /// </summary>
        private bool multiValue;
        private FormatElement _selectedElement = null;
        /// <summary>
        /// Fixed at construction. It decides whether events are subscribed and whether the shared
        /// current element or the box's own SelectedElement is formatted.
        /// </summary>
        protected readonly bool _isInRibbon = true;

        /// <summary>
        /// Initializes a new instance of <see cref="ChartStyleComboBox"/>.
        /// </summary>
        public ChartStyleComboBox(FormatStyleType styleType, bool isInRibbon = true)
            : base(DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(PointsUnitCode, DisplayUnitType.Measurement),
            DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit)
        {
            this._styleType = styleType;
            this._isInRibbon = isInRibbon;
            // Only ribbon instances subscribe. Dispose unsubscribes under the same readonly flag,
            // so subscribe and unsubscribe calls always pair up.
            if (_isInRibbon)
            {
                DefaultSymbol2DUnitChangedEvent.Subscribe(OnSymbolUnitsChanged);
                ChartElementStyleChangedEvent.Subscribe(OnChartElementStyleChanged);
                ChartElementSelectionChangedEvent.Subscribe(OnChartElementSelectionChanged);
            }
        }

        public virtual void Dispose()
        {
            if (_isInRibbon)
            {
                DefaultSymbol2DUnitChangedEvent.Unsubscribe(OnSymbolUnitsChanged);
                ChartElementStyleChangedEvent.Unsubscribe(OnChartElementStyleChanged);
                ChartElementSelectionChangedEvent.Unsubscribe(OnChartElementSelectionChanged);
            }
        }

        /// <summary>
        /// A style change for all elements always refreshes. Any other change refreshes only when
        /// it targets the element this box edits, so edits to unrelated elements leave the shown
        /// value alone.
        /// </summary>
        private async void OnChartElementStyleChanged(ChartElementStyleChangedEventArgs args)
        {
            if (args.FormatStyle == FormatStyleType.enumStyleType_All)
            {
                await RefreshAsync();
            }
            else if (args.FormatElement == (_isInRibbon ? ChartUtils.CurrentFormatElement : SelectedElement))
            {
                await RefreshAsync();
            }
        }

        private async void OnChartElementSelectionChanged(ChartElementSelectionChangedEventArgs args)
        {
            // Only selections made in the element combo box, which are marked ChangedFromUI,
            // trigger a refresh here.
            if (args.ChangedFromUI)
                await RefreshAsync();
        }
        protected override void Fill()
        {
            // Clears first so that repeated calls, such as the one after a unit change, do not
            // duplicate entries.
            this.Clear();

            foreach (string ds in FontSizeButtonBase.DefaultSizeStrings)
            { this.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(ds)); }
        }

        private void OnSymbolUnitsChanged(UnitChangedEventArgs args)
        {
            // Rebuilds the value/unit pair from the new default symbol unit, refills the list,
            // then copies DoubleTextVM.Text back into the box.
            DoubleTextVM.SetUnits(DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(PointsUnitCode, DisplayUnitType.Measurement),
                DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit);
            Fill();
            this.Text = DoubleTextVM.Text;
        }

        protected override void InitText(double val)
        {
            // In the ribbon an unchanged value is not redrawn. Other instances always reformat.
            if (DoubleTextVM.Value == val && _isInRibbon)
                return;
            // _ignoreApply stays true only while this method rewrites Value, SelectedIndex and
            // Text, and is cleared at the end.
            _ignoreApply = true;
            if (double.IsNaN(val))
            {
                // NaN is the result when nothing could be read or a value did not parse. It shows
                // a single space and no selected item.
                DoubleTextVM.Value = double.NaN;
                SelectedIndex = -1;
                this.Text = " ";
            }
            else
            {
                SelectedIndex = -1;
                DoubleTextVM.Value = val;
                // With several values, the plus sign goes right after the last digit: a text of "8
                // pt" becomes "8+ pt", and "8" becomes "8+".
                this.Text = multiValue ? DoubleTextVM.Text.Insert(DoubleTextVM.Text.LastIndexOfAny("0123456789".ToCharArray()) + 1, "+") : DoubleTextVM.Text;
            }
            // Non-ribbon instances also raise a change notice for ValueText, whose getter returns
            // Text.
            if (!_isInRibbon)
                NotifyPropertyChanged("ValueText");
            _ignoreApply = false;
        }

        /// <summary>
        /// Returns the smallest of the values stored for the element's style. It returns NaN when
        /// there is no element, no active chart, no CIM chart, an empty style string, or a part
        /// that fails to parse.
        /// </summary>
        public override async System.Threading.Tasks.Task<double> QueryAsync()
        {
            double val = double.NaN;
            double minVal = double.NaN;
            // A non-ribbon instance uses its own SelectedElement when it is set; otherwise the
            // shared current element is used.
            FormatElement selElements = (!_isInRibbon && SelectedElement != null) ? SelectedElement : ChartUtils.CurrentFormatElement;
            if (selElements == null || ChartUtils.GetActiveChart() == null)
                return val;
            CIMChart chart = await ChartUtils.GetActiveChart().getCIMChartAsync();

            if (chart != null)
            {
                try
                {
                    string chartStyle = await ChartUtils.QueryFormatStyle(chart, selElements.ElementType, this._styleType);
                    if (!string.IsNullOrEmpty(chartStyle))
                    {
                        // For "8;10;12" the parts are 8, 10 and 12, multiValue becomes true and
                        // the loop leaves 8. For "8;x" the second part fails and the result is
                        // NaN. A failed first part also ends as NaN, because Math.Min with NaN
                        // returns NaN.
                        string[] sizes = chartStyle.Split(';');
                        multiValue = sizes.Length > 1;
                        // Parsing uses the current culture, matching the val.ToString() that
                        // ApplyAsync writes.
                        if (!double.TryParse(sizes.First(), NumberStyles.Any, CultureInfo.CurrentCulture, out val))
                        {
                            val = double.NaN;
                        }
                        minVal = val;
                        for (int i = 1; i < sizes.Length; i++)
                        {
                            if (!double.TryParse(sizes[i], NumberStyles.Any, CultureInfo.CurrentCulture, out val))
                            {
                                minVal = double.NaN;
                                break;
                            }
                            minVal = Math.Min(val, minVal);
                        }
                        val = minVal;
                    }
                }
                catch (Exception)
                {
                    //just catches any problem and don't set the val
                }
            }
            // If the style query throws, val is still NaN here.
            return val;
        }

        public async override Task ApplyAsync(double val)
        {
            // NaN, zero and negative sizes are ignored, so nothing is written for them.
            if (double.IsNaN(val) || val <= 0)
                return;
            FormatElement selElements = (!_isInRibbon && SelectedElement != null) ? SelectedElement : ChartUtils.CurrentFormatElement;
            if (selElements == null || ChartUtils.GetActiveChart() == null)
                return;

            var chart = ChartUtils.GetActiveChart();
            CIMChart cimChart = await chart.getCIMChartAsync();
            if (cimChart != null)
            {
                // The CIM definition is edited in memory, pushed back to the chart and committed,
                // in that order. The size is sent as a current-culture string.
                await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, _styleType, val.ToString());
                await chart.updateCIMChart(cimChart, false);
                await chart.CommitAsync(false);
                // Publishing on the UI dispatcher after the commit makes ribbon controls that edit
                // the same element re-query the new value.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ChartElementStyleChangedEvent.Publish(new ChartElementStyleChangedEventArgs(selElements, _styleType, chart, false));
                }
                ));
            }
            // Runs even when no CIM chart was returned, and clears the list selection.
            SelectedIndex = -1;
        }

        public FormatElement SelectedElement
        {
            get
            {
                return this._selectedElement;
            }
            set
            {
                this._selectedElement = value;
                // Raising Visible lets views re-read visibility, which for the width box depends
                // on IsEnabled and so on this element.
                NotifyPropertyChanged("Visible");
            }
        }

        public virtual bool Visible { get; set; }

        public string ValueText
        {
            get { return this.Text; }
            set
            {
                // Keeps everything up to the last digit, so "10 pt" parses as 10 with the
                // invariant culture. Text without any digit gives an empty string, and
                // double.Parse throws.
                int index = value.LastIndexOfAny("0123456789".ToCharArray());
                double sizeVal = double.Parse(value.Substring(0, index + 1), CultureInfo.InvariantCulture);
                DoubleTextVM.Value = sizeVal;
                // Value is set before InitText. As a result, a ribbon instance returns from
                // InitText at once, and only other instances reformat the text before the raw
                // string is applied.
                InitText(sizeVal);
                InternalApplyAsync(value);
            }
        }
    }

    /// <summary>
    /// Edits the text size style of the chosen element.
    /// </summary>
    public class ChartFontSizeComboBox : ChartStyleComboBox
    {
        public ChartFontSizeComboBox()
            : base(FormatStyleType.enumStyleType_TextSize)
        {
        }

        public ChartFontSizeComboBox(bool isInRibbon)
            : base(FormatStyleType.enumStyleType_TextSize, isInRibbon)
        {
        }

        public override bool IsEnabled()
        {
            // In the ribbon no element is passed to IsFormatStyleEnabled; otherwise the box's own
            // SelectedElement is checked. An active chart is required either way.
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_TextSize, _isInRibbon ? null : SelectedElement) && ChartUtils.GetActiveChart() != null;
        }
    }
    /// <summary>
    /// Edits the symbol size style and uses the inherited size list.
    /// </summary>
    public class ChartSymbolSizeComboBox : ChartStyleComboBox
    {
        public ChartSymbolSizeComboBox()
            : base(FormatStyleType.enumStyleType_Size)
        {
        }

        public ChartSymbolSizeComboBox(bool isInRibbon)
            : base(FormatStyleType.enumStyleType_Size, isInRibbon)
        {
        }

        public override bool IsEnabled()
        {
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_Size, _isInRibbon ? null : SelectedElement) && ChartUtils.GetActiveChart() != null;
        }
    }

    /// <summary>
    /// Edits the width style and offers its own list of widths, from 0 to 24.
    /// </summary>
    public class ChartSymbolWidthComboBox : ChartStyleComboBox
    {
        public ChartSymbolWidthComboBox()
            : base(FormatStyleType.enumStyleType_Width)
        {
        }

        public ChartSymbolWidthComboBox(bool isInRibbon)
            : base(FormatStyleType.enumStyleType_Width, isInRibbon)
        {
        }

        public override bool IsEnabled()
        {
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_Width, _isInRibbon ? null : SelectedElement) && ChartUtils.GetActiveChart() != null;
        }

        public override bool Visible
        {
            // Visibility follows IsEnabled rather than a stored value.
            get
            {
                return IsEnabled();
            }
            set
            {
                
            }
        }

        protected override void Fill()
        {
            // Replaces the inherited font size list with a fixed list of widths. Clearing first
            // keeps repeated fills from duplicating items.
            this.Clear();
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("0"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".1"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".2"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".25"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".3"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".4"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".5"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".6"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".7"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".75"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".8"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(".9"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("1"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("1.25"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("1.5"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("1.75"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("2"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("2.5"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("3"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("3.5"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("4"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("4.5"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("5"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("6"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("7"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("8"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("9"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("10"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("12"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("15"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("18"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("20"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("22"));
            base.Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem("24"));
        }
    }
}
