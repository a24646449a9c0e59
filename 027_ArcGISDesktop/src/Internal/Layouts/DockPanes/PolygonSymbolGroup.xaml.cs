/*
 * Provides an editor for a polygon symbol's symbol, fill color, outline color and outline width,
 * and it works in one of two modes depending on whether Symbol is set. With Symbol set, it edits
 * that symbol reference directly and writes each change back into Symbol. With Symbol null, it
 * reads and writes the style of the selected layout elements in the active element view, for the
 * part named by SubElement. Load, changes to SubElement or Symbol, and (in element mode) selection
 * and style-changed events all call Refresh, which runs RefreshInternal through a delayed invoker
 * to fill the two-way bound properties.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.Symbology;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
	/// <summary>
	/// Interaction logic for PolygonSymbolGroup.xaml
	/// </summary>
	internal partial class PolygonSymbolGroup : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Every refresh request goes through this invoker instead of calling RefreshInternal
		/// directly.
		/// </summary>
		private DelayedInvoker _invoker = new DelayedInvoker(500);
		/// <summary>
		/// View and selected elements captured by the last element-mode refresh; the element-mode
		/// Apply methods write style to these, so edits go to the selection as it was at that
		/// refresh.
		/// </summary>
		private Mapping.View _view;
		private ArcGIS.Desktop.Layouts.Element[] _elements;
		/// <summary>
		/// True only while RefreshInternal copies queried values into the bound properties; each
		/// Apply method returns early while it is set, so loading values never writes them back to
		/// the symbol or the elements.
		/// </summary>
		private bool _querying;

		public PolygonSymbolGroup()
		{
			InitializeComponent();
			this.Loaded += OnLoaded;
		}

		private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Unhooked at once so the setup below runs a single time even if the control is loaded
			// again after being removed from the tree.
			this.Loaded -= OnLoaded;

			// Element events matter only in element mode; if Symbol is already set when loaded,
			// the control follows only its own Symbol property, and Dispose checks the same
			// condition to unsubscribe.
			if (Symbol == null)
			{
				ElementEvent.Subscribe(OnElementEvent);
				ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			}

			SymbolCmd = new RelayCommand(() => { ApplySymbol(); }, true);

			// Without a sub-element name the headers use the default polygon symbol label; once a
			// name is set, OnSubElementNameChanged rebuilds them from it.
			if (string.IsNullOrEmpty(SubElementName))
			{
				SymbolHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultPolygonSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Symbol);
				ColorHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultPolygonSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Color);
				OutlineColorHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultPolygonSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OutlineColor);
				OutlineWidthHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultPolygonSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OutlineWidth);
			}

			Refresh();
		}

		/// <summary>
		/// Releases the command and, in element mode, the event subscriptions made in OnLoaded.
		/// </summary>
		private void Dispose()
		{
			if (SymbolCmd != null)
			{
				SymbolCmd.Disconnect();
				SymbolCmd = null;
			}

			if (Symbol == null)
			{
				ElementEvent.Unsubscribe(OnElementEvent);
				ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			}
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			// Only style changes affect the values shown, so other element events, and a null
			// args, are ignored.
			if (args?.Hint == ElementEventHint.StyleChanged)
			{
				Refresh();
			}
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			Refresh();
		}

		/// <summary>
		/// A non-null SubElement lets Refresh queue work; with the part token appended it names the
		/// element part that is queried and styled.
		/// </summary>
		public static readonly System.Windows.DependencyProperty SubElementProperty = System.Windows.DependencyProperty.Register(
				"SubElement", typeof(System.String),
				typeof(PolygonSymbolGroup), new System.Windows.PropertyMetadata(OnSubElementChanged));
		public string SubElement
		{
			get
			{
				return (string)GetValue(SubElementProperty);
			}
			set
			{
				this.SetCurrentValue(SubElementProperty, value);
			}
		}
		private static void OnSubElementChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var p = d as PolygonSymbolGroup;
			if (p == null)
				return;

			p.Refresh();
		}

		public static readonly System.Windows.DependencyProperty SubElementNameProperty = System.Windows.DependencyProperty.Register(
				"SubElementName", typeof(System.String),
				typeof(PolygonSymbolGroup), new System.Windows.PropertyMetadata(OnSubElementNameChanged));
		public string SubElementName
		{
			get
			{
				return (string)GetValue(SubElementNameProperty);
			}
			set
			{
				this.SetCurrentValue(SubElementNameProperty, value);
			}
		}
		private static void OnSubElementNameChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var p = d as PolygonSymbolGroup;
			if (p == null)
				return;

			// Each header is the Spacer format filled with the sub-element name and a field label,
			// so the color header pairs the name with the Color label.
			p.SymbolHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, p.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Symbol);
			p.ColorHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, p.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Color);
			p.OutlineColorHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, p.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OutlineColor);
			p.OutlineWidthHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, p.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OutlineWidth);
		}

		public static readonly System.Windows.DependencyProperty DescriptionProperty = System.Windows.DependencyProperty.Register(
				nameof(Description), typeof(System.String),
				typeof(PolygonSymbolGroup));
		public string Description
		{
			get
			{
				return (string)GetValue(DescriptionProperty);
			}
			set
			{
				this.SetCurrentValue(DescriptionProperty, value);
			}
		}

		public static readonly System.Windows.DependencyProperty DisabledDescriptionProperty = System.Windows.DependencyProperty.Register(
				nameof(DisabledDescription), typeof(System.String),
				typeof(PolygonSymbolGroup));
		public string DisabledDescription
		{
			get
			{
				return (string)GetValue(DisabledDescriptionProperty);
			}
			set
			{
				this.SetCurrentValue(DisabledDescriptionProperty, value);
			}
		}

		private static readonly System.Windows.DependencyProperty SymbolCmdProperty = System.Windows.DependencyProperty.Register(
			nameof(SymbolCmd), typeof(ArcGIS.Desktop.Framework.RelayCommand),
			typeof(PolygonSymbolGroup));
		private RelayCommand SymbolCmd
		{
			get
			{
				return (RelayCommand)GetValue(SymbolCmdProperty);
			}
			set
			{
				this.SetCurrentValue(SymbolCmdProperty, value);
			}
		}

		private static readonly System.Windows.DependencyProperty SymbolHeaderProperty = System.Windows.DependencyProperty.Register(
				nameof(SymbolHeader), typeof(System.String),
				typeof(PolygonSymbolGroup));
		private string SymbolHeader
		{
			get
			{
				return (string)GetValue(SymbolHeaderProperty);
			}
			set
			{
				this.SetCurrentValue(SymbolHeaderProperty, value);
			}
		}

		private static readonly System.Windows.DependencyProperty ColorHeaderProperty = System.Windows.DependencyProperty.Register(
				nameof(ColorHeader), typeof(System.String),
				typeof(PolygonSymbolGroup));
		private string ColorHeader
		{
			get
			{
				return (string)GetValue(ColorHeaderProperty);
			}
			set
			{
				this.SetCurrentValue(ColorHeaderProperty, value);
			}
		}

		private static readonly System.Windows.DependencyProperty OutlineColorHeaderProperty = System.Windows.DependencyProperty.Register(
				nameof(OutlineColorHeader), typeof(System.String),
				typeof(PolygonSymbolGroup));
		private string OutlineColorHeader
		{
			get
			{
				return (string)GetValue(OutlineColorHeaderProperty);
			}
			set
			{
				this.SetCurrentValue(OutlineColorHeaderProperty, value);
			}
		}

		private static readonly System.Windows.DependencyProperty OutlineWidthHeaderProperty = System.Windows.DependencyProperty.Register(
				nameof(OutlineWidthHeader), typeof(System.String),
				typeof(PolygonSymbolGroup));
		private string OutlineWidthHeader
		{
			get
			{
				return (string)GetValue(OutlineWidthHeaderProperty);
			}
			set
			{
				this.SetCurrentValue(OutlineWidthHeaderProperty, value);
			}
		}

		private static readonly System.Windows.DependencyProperty InnerSymbolProperty = System.Windows.DependencyProperty.RegisterAttached(
			nameof(InnerSymbol), typeof(CIMSymbolReference),
			typeof(PolygonSymbolGroup));
		internal CIMSymbolReference InnerSymbol
		{
			get
			{
				return (CIMSymbolReference)GetValue(InnerSymbolProperty);
			}
			private set
			{
				this.SetValue(InnerSymbolProperty, value);
			}
		}

		/// <summary>
		/// Two-way by default so the bound color editor writes user edits here; the change callback
		/// then applies them unless a refresh is writing the value.
		/// </summary>
		private static readonly System.Windows.DependencyProperty ColorProperty = System.Windows.DependencyProperty.RegisterAttached(
			nameof(Color), typeof(CIMColor),
			typeof(PolygonSymbolGroup),
			new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorChanged));
		internal CIMColor Color
		{
			get
			{
				return (CIMColor)GetValue(ColorProperty);
			}
			private set
			{
				this.SetValue(ColorProperty, value);
			}
		}
		/// <summary>
		/// The callback signature returns void, so the apply is awaited inside an async void method
		/// and nothing waits for it to finish.
		/// </summary>
		private static async void OnColorChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var s = d as PolygonSymbolGroup;
			if (s == null)
				return;

			await s.ApplyColor();
		}

		private static readonly System.Windows.DependencyProperty OutlineColorProperty = System.Windows.DependencyProperty.RegisterAttached(
			nameof(OutlineColor), typeof(CIMColor),
			typeof(PolygonSymbolGroup),
			new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnOutlineColorChanged));
		internal CIMColor OutlineColor
		{
			get
			{
				return (CIMColor)GetValue(OutlineColorProperty);
			}
			private set
			{
				this.SetValue(OutlineColorProperty, value);
			}
		}
		private static async void OnOutlineColorChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var s = d as PolygonSymbolGroup;
			if (s == null)
				return;

			await s.ApplyOutlineColor();
		}

		/// <summary>
		/// Nullable so a width that could not be read can be shown as empty; ApplyOutlineWidth
		/// ignores a null width in symbol mode.
		/// </summary>
		private static readonly System.Windows.DependencyProperty OutlineWidthProperty = System.Windows.DependencyProperty.RegisterAttached(
			nameof(OutlineWidth), typeof(double?),
			typeof(PolygonSymbolGroup),
			new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnOutlineWidthChanged));
		internal double? OutlineWidth
		{
			get
			{
				return (double?)GetValue(OutlineWidthProperty);
			}
			private set
			{
				this.SetValue(OutlineWidthProperty, value);
			}
		}
		private static async void OnOutlineWidthChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var s = d as PolygonSymbolGroup;
			if (s == null)
				return;

			await s.ApplyOutlineWidth();
		}

		private static System.Windows.DependencyProperty SymbolProperty = System.Windows.DependencyProperty.RegisterAttached(
			nameof(Symbol), typeof(CIMSymbolReference),
			typeof(PolygonSymbolGroup),
			new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSymbolChanged));

		/// <summary>
		/// A non-null value puts the control in symbol mode; OnSymbolChanged refreshes the
		/// displayed values from it, and the Apply methods assign their results here, which queues
		/// that same refresh.
		/// </summary>
		public CIMSymbolReference Symbol
		{
			get
			{
				return (CIMSymbolReference)GetValue(SymbolProperty);
			}
			set
			{
				this.SetValue(SymbolProperty, value);
			}
		}
		private static void OnSymbolChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var s = d as PolygonSymbolGroup;
			if (s == null)
				return;

			s.Refresh();
		}

		private void Refresh()
		{
			// With neither a sub-element nor a symbol there is nothing to read, so no refresh is
			// queued.
			if ((SubElement != null) || (Symbol != null))
			{
				_invoker.InvokeTask(() => { return RefreshInternal(); });
			}
		}
		private async Task RefreshInternal()
		{
			// Element mode needs an active element view, a sub-element and a non-empty selection;
			// if any is missing the method returns and the values already shown stay as they are.
			if (Symbol == null)
			{
				_view = LayoutsModule.ActiveElementView;
				if (_view == null || string.IsNullOrEmpty(SubElement))
					return;

				_elements = ElementUtil.SelectedElements
					?.ToArray();
				if (_elements == null ||
					(!_elements.Any()))
					return;
			}

			CIMSymbolReference symbol = null;
			CIMColor color = null;
			CIMColor outlineColor = null;
			double? outlineWidth = null;

			// Copied before QueuedTask.Run so the background lambda does not read the dependency
			// property, which can only be read on the UI thread.
			var subElement = SubElement;
			if (Symbol != null)
			{
				symbol = Symbol;

				// Outline color is read only from a CIMPolygonSymbol, so any other symbol type
				// leaves it null; the symbol size is shown as the outline width.
				color = SymbolUtil.GetColor(symbol?.Symbol, false);
				outlineColor = (symbol?.Symbol as CIMPolygonSymbol)?.GetOutlineColor();
				outlineWidth = SymbolUtil.GetSymbolSize(symbol?.Symbol);
			}
			else
			{
				// The four style queries run inside one queued task and block on each result
				// there, so the UI thread awaits only the task as a whole; each result is cast
				// with as, so a value of another type becomes null.
				await QueuedTask.Run(() =>
				{
					symbol = ArcGIS.Desktop.Layouts.Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false,
						subElement + ElementPart.GetToken()).Result as CIMSymbolReference;
					color = ArcGIS.Desktop.Layouts.Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.Color, false,
						subElement + ElementPart.GetToken()).Result as CIMColor;
					outlineColor = ArcGIS.Desktop.Layouts.Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.LineColor, false,
						subElement + ElementPart.GetToken()).Result as CIMColor;
					outlineWidth = ArcGIS.Desktop.Layouts.Element.QueryStyleAsDoubleAsync(_view, _elements, ServiceContracts.SubStyle.Width, false,
						subElement + ElementPart.GetToken()).Result;
				});
			}

			// The flag must be cleared after the four assignments; if it stayed set, every later
			// user edit would be ignored.
			_querying = true;
			InnerSymbol = symbol;
			Color = color;
			OutlineColor = outlineColor;
			OutlineWidth = outlineWidth;
			_querying = false;
		}

		/// <summary>
		/// Run by SymbolCmd. In symbol mode it opens the polygon symbol gallery, and a null result
		/// leaves Symbol untouched; in element mode it passes the sub-element token to
		/// SelectSubElement rather than choosing a symbol here.
		/// </summary>
		private async void ApplySymbol()
		{
			if (_querying)
				return;

			if (Symbol != null)
			{
				var result = await SymbolButton.ShowSymbolGalleryAsync(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultPolygonSymbolTitle, StyleItemType.PolygonSymbol);

				if (result != null)
				{
					Symbol = result;

					Refresh();
				}
			}
			else
			{
				SymbolButton.SelectSubElement(SubElement + ElementPart.GetToken(), StyleItemType.PolygonSymbol);
			}
		}

		/// <summary>
		/// In symbol mode ApplySymbolColor returns a new reference with the color applied;
		/// assigning it to Symbol and InnerSymbol updates the display and queues a refresh through
		/// OnSymbolChanged. In element mode the color is applied as the Color sub-style to the
		/// elements captured by the last refresh.
		/// </summary>
		private async Task ApplyColor()
		{
			if (_querying)
				return;

			if (Symbol != null)
			{
				var result = await SymbolButton.ApplySymbolColor(Symbol, Color);
				if (result != null)
				{
					Symbol = InnerSymbol = result;
				}
			}
			else
			{
				await SymbolButton.ApplyStyleAsync(_view, _elements, Color, ServiceContracts.SubStyle.Color, SubElement + ElementPart.GetToken());
			}
		}

		/// <summary>
		/// Same flow as ApplyColor, using OutlineColor, and in element mode the LineColor
		/// sub-style.
		/// </summary>
		private async Task ApplyOutlineColor()
		{
			if (_querying)
				return;

			if (Symbol != null)
			{
				var result = await SymbolButton.ApplySymbolColor(Symbol, OutlineColor, true);
				if (result != null)
				{
					Symbol = InnerSymbol = result;
				}
			}
			else
			{
				await SymbolButton.ApplyStyleAsync(_view, _elements, OutlineColor, ServiceContracts.SubStyle.LineColor, SubElement + ElementPart.GetToken());
			}
		}

		private async Task ApplyOutlineWidth()
		{
			if (_querying)
				return;

			if (Symbol != null)
			{
				// A null width has nothing to apply to the symbol, so it is skipped.
				if (OutlineWidth.HasValue)
				{
					var result = await SymbolButton.ApplySymbolSize(Symbol, OutlineWidth.Value);
					if (result != null)
					{
						Symbol = InnerSymbol = result;
					}
				}
			}
			else
			{
				// Element mode passes the width in its string form as the Width sub-style, with no
				// null check.
				await SymbolButton.ApplyStyleAsync(_view, _elements, OutlineWidth.ToString(), ServiceContracts.SubStyle.Width, SubElement + ElementPart.GetToken());
			}
		}

	}
}
