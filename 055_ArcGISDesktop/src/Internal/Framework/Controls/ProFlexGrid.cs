using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using C1.WPF.Core;
using C1.WPF.Grid;
using System.Windows.Automation.Peers;
using System.Diagnostics;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
    // see the Framework's active theme for it's use of the following controls
    // FlexGridColumnHeader
    // FlexGridBorder
    // FlexGridApex
    // FlexGridSingleCellMark
    // C1FlexGridCell

    public class ProFlexGrid : FlexGrid
    {
        internal const double SingleRowPixels = 25.0;
        internal const double DoubleRowPixels = 50.0;
        internal const double TripleRowPixels = 75.0;

        public static readonly DependencyProperty UseAutomationPeerProperty = DependencyProperty.Register("UseAutomationPeer", typeof(bool), typeof(ProFlexGrid),
           new PropertyMetadata(true, OnUseAutomationPeerChanged));

        public static readonly DependencyProperty ProColumnHeaderRowHeightProperty = DependencyProperty.Register(nameof(ProColumnHeaderRowHeight),
            typeof(TableRowHeightType),
            typeof(ProFlexGrid),
            new PropertyMetadata(TableRowHeightType.SingleLine, null, OnCoerceProColumnHeaderRowHeight));

        public static readonly DependencyProperty ProRowHeightProperty = DependencyProperty.Register(nameof(ProRowHeight),
            typeof(TableRowHeightType),
            typeof(ProFlexGrid),
            new PropertyMetadata(TableRowHeightType.SingleLine, null, OnCoerceProRowHeight));

        public static readonly DependencyProperty AllowShortcutsWithoutModifiersCallbackProperty = DependencyProperty.Register(
            nameof(AllowShortcutsWithoutModifiersCallback),
            typeof(Func<KeyEventArgs, bool>),
            typeof(ProFlexGrid),
            new PropertyMetadata(null));

		private bool _marqueeRepaired = false;
		private bool _fontHandlersAttached = true;
		public bool GridClipboardCopyEnabled = true;
        /// <summary>
        /// Font family, font size and both height settings all schedule UpdateAppearanceChanges
        /// through this invoker.
        /// </summary>
        private DelayedInvoker _appearanceInvoker = new DelayedInvoker(100);

		public ProFlexGrid() : base()
        {
            Loaded += OnProFlexGrid_Loaded;
            Unloaded += OnProFlexGrid_Unloaded;

			DependencyPropertyDescriptor
			.FromProperty(Control.FontFamilyProperty, typeof(Control))
			.AddValueChanged(this, OnFontChanged);

			DependencyPropertyDescriptor
			.FromProperty(Control.FontSizeProperty, typeof(Control))
			.AddValueChanged(this, OnFontChanged);

			this.AutomationEnabled = true; // set this to trigger the change so the automation peer is not null.
            this.MergeManager = new ProFlexGridMergeManager();
		}

		/// <summary>
		/// Indicates if the UI Root Automation element should be used i.e. "Config" in Test Studio or Ranorex.
		/// The default is true
		/// <remarks>Note
		/// This must be done BEFORE the grid is loaded (dynamic changes are not supported)
		/// </remarks>
		/// </summary>
		public bool UseAutomationPeer
        {
            get { return (bool)GetValue(UseAutomationPeerProperty); }
            set { SetValue(UseAutomationPeerProperty, value); }
        }
        /// <summary>
        /// Mirrors the value into AutomationEnabled. Per the remarks, this has effect only before
        /// the grid loads.
        /// </summary>
        private static void OnUseAutomationPeerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as ProFlexGrid;
            if (grid != null)
                grid.AutomationEnabled = (bool)e.NewValue;
        }

        public TableRowHeightType ProColumnHeaderRowHeight
        {
            get
            {
                return (TableRowHeightType)GetValue(ProColumnHeaderRowHeightProperty);
            }
            set
            {
                SetValue(ProColumnHeaderRowHeightProperty, value);
            }
        }

        /// <summary>
        /// Used as a change hook, it runs whenever the value is set or coerced and returns the
        /// value unchanged. The recompute goes through the 100 delayed invoker.
        /// </summary>
        private static object OnCoerceProColumnHeaderRowHeight(DependencyObject d, object baseValue)
        {
            // ReSharper disable once RedundantNameQualifier
            // ReSharper disable once PossibleNullReferenceException
            (d as ProFlexGrid)?.DelayedUpdateAppearanceChanges();
            return baseValue;
        }

        public TableRowHeightType ProRowHeight
        {
            get
            {
                return (TableRowHeightType)GetValue(ProRowHeightProperty);
            }
            set
            {
                SetValue(ProRowHeightProperty, value);
            }
        }

        private static object OnCoerceProRowHeight(DependencyObject d, object baseValue)
        {
            (d as ProFlexGrid)?.DelayedUpdateAppearanceChanges();
            return baseValue;
        }

        public Func<KeyEventArgs, bool> AllowShortcutsWithoutModifiersCallback
        {
            get
            {
                return (Func<KeyEventArgs, bool>)GetValue(AllowShortcutsWithoutModifiersCallbackProperty);
            }
            set
            {
                SetValue(AllowShortcutsWithoutModifiersCallbackProperty, value);
            }
        }

        /// <summary>
        /// Creates the type specific automation peer (element tree decendent) for controls like buttons etc.
        /// </summary>
        /// <returns>Peer if UseAutomationPeer is true.</returns>
        /// <remarks>See the Pro Accessibility Guidelines for details on how this supports different scenarios
        /// such as Control Actions, Custom Dependency Properties such as 'Color' with blank value
        /// </remarks>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // When false the grid exposes no automation peer of its own.
            if (!this.UseAutomationPeer) return null;
            return base.OnCreateAutomationPeer();
        }

        //to prevent users from copy-pasting data from a table
        //this is disabled for DA attribute views for CR 2456345
        //to prevent this (disabling Ctrl-C copy, or not) depends on the cover data security
        public sealed override void Copy(bool includeColumnHeaders = false, bool includeRowHeaders = false)
        {
            // When false, Copy does nothing, so Ctrl+C and any direct caller put nothing on the
            // clipboard. Sealing stops subclasses from getting round the check.
            if (GridClipboardCopyEnabled)
            {
#pragma warning disable S4487
				base.Copy(includeColumnHeaders, includeRowHeaders);
#pragma warning restore S4487
			}
        }

        /// <summary>
        /// On failure it returns the unsnapped offset, so scrolling still proceeds.
        /// </summary>
        protected override double GetSnapVerticalOffset(double verticalOffset, bool floor)
        {
            try
            {
                return base.GetSnapVerticalOffset(verticalOffset, floor);
            }
            catch (Exception ex)
            {
                //Calling GetSnapVerticalOffset() may result in an exception '_table._visibleCount < 1' or 'Index was out of range. Must be non-negative and less than the size of the collection.'
                Trace.WriteLine($"====>ProFlexGrid.GetSnapVerticalOffset() - Exception.\nEx: {ex.Message}");
                return verticalOffset;
            }
        }

        private void OnProFlexGrid_Loaded(object sender, RoutedEventArgs e)
        {
            SetBottomRightBorderColor();  //Set the background colour for the bottom right border

            if (!_fontHandlersAttached)
            {
                _fontHandlersAttached = true;
                DependencyPropertyDescriptor
                    .FromProperty(Control.FontFamilyProperty, typeof(Control))
                    .AddValueChanged(this, OnFontChanged);
                DependencyPropertyDescriptor
                    .FromProperty(Control.FontSizeProperty, typeof(Control))
                    .AddValueChanged(this, OnFontChanged);
                DelayedUpdateAppearanceChanges();
            }
        }

        private void OnProFlexGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!_fontHandlersAttached)
                return;
            _fontHandlersAttached = false;
            DependencyPropertyDescriptor
                .FromProperty(Control.FontFamilyProperty, typeof(Control))
                .RemoveValueChanged(this, OnFontChanged);
            DependencyPropertyDescriptor
                .FromProperty(Control.FontSizeProperty, typeof(Control))
                .RemoveValueChanged(this, OnFontChanged);
        }

        private void OnFontChanged(object sender, EventArgs e)
        {
            DelayedUpdateAppearanceChanges();
        }

		public override void OnApplyTemplate()
		{
			// A new template brings new visuals, so the marquee border has to be removed again.
			_marqueeRepaired = false; // so we can set the initial colors
			base.OnApplyTemplate();
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
        {
			// Searches on every arrange until the SelectionLayer border is found and zeroed. After
			// that the flag skips the search.
			RepairSelectionLayerMarquee();
            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// A missing template part or resource leaves the default background.
        /// </summary>
        private void SetBottomRightBorderColor()
        {
            // this needs to get set after the C1FlexGrid has loaded (please leave here, see Issue 15953)
            var border = this.FindBottomRightBorder();
            if (border == null) return;

            var b = GetEsriColor("Esri_ScrollbarBackgroundBrush");
            if (b != null)
                border.Background = b; //C1FlexGrid's XAML does not support setting wtih PART_ template part names.
        }

        private Border FindBottomRightBorder()
        {
            // Takes the first Border found under the ScrollViewer as the bottom-right corner.
            if (!(Template.FindName("ScrollViewer", this) is C1ScrollViewer sv)) return null;

            return UIHelper.FindChild<Border>(sv);
        }

        private static SolidColorBrush GetEsriColor(string colorName)
        {
            if (string.IsNullOrEmpty(colorName))
                return null;

            var resources = Application.Current?.Resources;
            return resources?.Contains(colorName) == true ? resources[colorName] as SolidColorBrush : null;
        }

        private void RepairSelectionLayerMarquee()
        {
            // disable the active cells bold border. Tried to do this in code but it never changed the colors.
            if (_marqueeRepaired)
                return;

            var fe = UIHelper.FindChildInVisualTreeByName(this, "SelectionLayer");
            if (fe != null)
            {
                var b = UIHelper.FindChild<C1Border>(fe, null, true);
                if (b != null)
                {
                    b.BorderThickness = new Thickness(0.0);
                    _marqueeRepaired = true;
                }
            }
        }

		/// <summary>
		/// Measures "XYZxyz" in normal and bold weight at the grid's font. If measuring throws,
		/// both heights stay at SingleRowPixels.
		/// </summary>
		private (double SingleLine, double Bold, double TableHeaderPadding) GetFontHeights(System.Windows.Media.FontFamily fontFamily, double fontSize)
        {
            var height = SingleRowPixels;
            var boldHeight = SingleRowPixels;
            var dpi = GetDPI();
            var tableHeaderPadding = 9.04;  // keep this, other algorithms may use it (see git history).
			try
            {
                var typeFace = new Typeface(fontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
                var formattedText = new FormattedText("XYZxyz", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeFace, fontSize, Brushes.Black, dpi);

                height = formattedText.Height;

                typeFace = new Typeface(fontFamily, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
                formattedText = new FormattedText("XYZxyz", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeFace, fontSize, Brushes.Black, dpi);

                boldHeight = formattedText.Height;
            }
            catch
            {
                // ignored
            }

            return (height, boldHeight, tableHeaderPadding);
        }

        private static double GetDPI()
        {
            var dpi = 96.0;
            try
            {
                // 15923 - the Core Object Browser's table page's table has row heights beings cut off when on a 125% dpi machine with large screen resolution.
                if (!FrameworkApplication.TestMode)
                    dpi = VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerDip;
            }
            catch
            {
                // ignored
            }
            return dpi;
        }

        private void DelayedUpdateAppearanceChanges()
        {
            _appearanceInvoker.Invoke(() => UpdateAppearanceChanges());
        }

        private void UpdateAppearanceChanges()
        {
            // Measuring fonts is skipped when neither height needs a fixed value.
            if (ProRowHeight == TableRowHeightType.Automatic && ProColumnHeaderRowHeight == TableRowHeightType.Automatic)
                return;

            var (singleLine, bold, padding) = GetFontHeights(this.FontFamily, this.FontSize);

            // Data rows use the bold height and headers the normal height. A setting of Automatic
            // leaves that grid default untouched.
            if (this.ProRowHeight != TableRowHeightType.Automatic)
                this.DefaultRowHeight = this.ProRowHeight.ToGridLength(bold, padding);

            if (this.ProColumnHeaderRowHeight != TableRowHeightType.Automatic)
                this.DefaultColumnHeaderRowHeight = this.ProColumnHeaderRowHeight.ToGridLength(singleLine, padding);
        }

        internal bool AllowShortcutsWithoutModifiers(KeyEventArgs keyArgs)
        {
            // With no callback it returns false.
            return AllowShortcutsWithoutModifiersCallback?.Invoke(keyArgs) ?? false;
        }
    }

    public static class FlexGridExtensions
    {
        /// <summary>
        /// Padding is added once whatever the line count. With a line height of 16 and padding
        /// 9.04, one line is 25.04, DoubleLine 41.04 and TripleLine 57.04. Automatic and any other
        /// value fall to a single line.
        /// </summary>
        public static GridLength ToGridLength(this TableRowHeightType heightType, double singleLineHeight, double padding)
        {
            var height = heightType switch
            {
                TableRowHeightType.DoubleLine => singleLineHeight * 2d + padding,
                TableRowHeightType.TripleLine => singleLineHeight * 3d + padding,
                _ => singleLineHeight + padding
            };
            return new GridLength(height, GridUnitType.Pixel);
        }
    }
}
