/*
 * A WPF control that shows and edits a line symbol, its color and its width, in one of two modes.
 * When Symbol is bound, it works on that symbol reference: it reads color and size from it and
 * writes each edit back into Symbol. When Symbol is null, it works on the SubElement part of the
 * elements selected in the active layout view. It queries their style on the QueuedTask thread and
 * applies edits through style calls. Refreshes pass through a DelayedInvoker, and the _querying
 * flag stops values written by a refresh from being applied back as edits.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
	/// <summary>
	/// Interaction logic for LineSymbolGroup.xaml
	/// </summary>
	internal partial class LineSymbolGroup : UserControl
	{
		#region Private fields

		/// <summary>
		/// Captured by RefreshInternal in element mode and reused by ApplyColor and ApplyLineWidth,
		/// so edits go to the view and selection seen at the last successful refresh; both stay
		/// null until such a refresh runs.
		/// </summary>
		private ArcGIS.Desktop.Internal.Mapping.View _view;
		private ArcGIS.Desktop.Layouts.Element[] _elements;
		/// <summary>
		/// True only while RefreshInternal copies query results into InnerSymbol, Color and
		/// LineWidth. The change callbacks those assignments fire run synchronously, see the flag
		/// and return without applying anything.
		/// </summary>
		private bool _querying;

		#endregion

		#region SubElement Dependency Property

		/// <summary>
		/// SubElement Dependency Property
		/// </summary>
		public static readonly DependencyProperty SubElementProperty =
			DependencyProperty.Register(nameof(SubElement), typeof(string), typeof(LineSymbolGroup),
				new PropertyMetadata(OnSubElementChanged));

		/// <summary>
		/// Gets or sets the SubElement property.
		/// </summary>
		public string SubElement
		{
			get { return (string)GetValue(SubElementProperty); }
			set { SetCurrentValue(SubElementProperty, value); }
		}

		/// <summary>
		/// Refresh ignores the call while both SubElement and Symbol are null, so setting this is
		/// what starts element-mode queries.
		/// </summary>
		private static void OnSubElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LineSymbolGroup control))
				return;

			control.Refresh();
		}
		#endregion

		#region SubElementName Dependency Property

		/// <summary>
		/// SubElementName Dependency Property
		/// </summary>
		public static readonly DependencyProperty SubElementNameProperty =
			DependencyProperty.Register(nameof(SubElementName), typeof(string), typeof(LineSymbolGroup),
				new PropertyMetadata(OnSubElementNameChanged));

		/// <summary>
		/// Gets or sets the SubElementName property.
		/// </summary>
		public string SubElementName
		{
			get { return (string)GetValue(SubElementNameProperty); }
			set { SetCurrentValue(SubElementNameProperty, value); }
		}

		private static void OnSubElementNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LineSymbolGroup control))
				return;

			// Each header is the Spacer format filled with the sub-element name and a label
			// resource; OnLoaded puts the default line symbol name in its place when
			// SubElementName is still null.
			control.SymbolHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer,
			control.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Symbol);
			control.ColorHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer,
				control.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Color);
			control.LineWidthHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer,
				control.SubElementName, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LineWidth);
		}
		#endregion

		#region Description Dependency Property

		/// <summary>
		/// Description Dependency Property
		/// </summary>
		public static readonly DependencyProperty DescriptionProperty =
			DependencyProperty.Register(nameof(Description), typeof(string), typeof(LineSymbolGroup));

		/// <summary>
		/// Gets or sets the Description property.
		/// </summary>
		public string Description
		{
			get { return (string)GetValue(DescriptionProperty); }
			set { SetCurrentValue(DescriptionProperty, value); }
		}
		#endregion

		#region Symbol Dependency Property

		/// <summary>
		/// Symbol Dependency Property
		/// </summary>
		private static DependencyProperty SymbolProperty =
			DependencyProperty.RegisterAttached(nameof(Symbol), typeof(CIMSymbolReference), typeof(LineSymbolGroup),
				new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					OnSymbolChanged));

		/// <summary>
		/// Gets or sets the Symbol property.
		/// </summary>
		public CIMSymbolReference Symbol
		{
			get { return (CIMSymbolReference)GetValue(SymbolProperty); }
			set { SetValue(SymbolProperty, value); }
		}

		/// <summary>
		/// Every new Symbol schedules a refresh, including those set by ApplySymbol, ApplyColor and
		/// ApplyLineWidth, so InnerSymbol, Color and LineWidth are read again from the edited
		/// symbol.
		/// </summary>
		private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (!(d is LineSymbolGroup control))
				return;

			control.Refresh();
		}
		#endregion
		
		#region SymbolCmd Dependency Property

		private static readonly DependencyProperty SymbolCmdProperty =
			DependencyProperty.Register(nameof(SymbolCmd), typeof(RelayCommand), typeof(LineSymbolGroup));
		

		/// <summary>
		/// Created in OnLoaded to run ApplySymbol and disconnected and cleared in Dispose.
		/// </summary>
		private RelayCommand SymbolCmd
		{
			get { return (RelayCommand)GetValue(SymbolCmdProperty); }
			set { SetCurrentValue(SymbolCmdProperty, value); }
		}
		#endregion

		#region SymbolHeader Dependency Property

		private static readonly DependencyProperty SymbolHeaderProperty =
			DependencyProperty.Register(nameof(SymbolHeader), typeof(string), typeof(LineSymbolGroup));
		
		private string SymbolHeader
		{
			get { return (string)GetValue(SymbolHeaderProperty); }
			set { SetCurrentValue(SymbolHeaderProperty, value); }
		}
		#endregion

		#region ColorHeader Dependency Property

		private static readonly DependencyProperty ColorHeaderProperty =
			DependencyProperty.Register(nameof(ColorHeader), typeof(string), typeof(LineSymbolGroup));
		
		private string ColorHeader
		{
			get { return (string)GetValue(ColorHeaderProperty); }
			set { SetCurrentValue(ColorHeaderProperty, value); }
		}
		#endregion

		#region LineWidthHeader Dependency Property

		private static readonly DependencyProperty LineWidthHeaderProperty =
			DependencyProperty.Register(nameof(LineWidthHeader), typeof(string), typeof(LineSymbolGroup));
		
		private string LineWidthHeader
		{
			get { return (string)GetValue(LineWidthHeaderProperty); }
			set { SetCurrentValue(LineWidthHeaderProperty, value); }
		}
		#endregion

		#region InnerSymbol Dependency Property

		private static readonly DependencyProperty InnerSymbolProperty =
			DependencyProperty.RegisterAttached(nameof(InnerSymbol), typeof(CIMSymbolReference), typeof(LineSymbolGroup));
		
		/// <summary>
		/// The symbol on display: in Symbol mode it follows Symbol, in element mode it holds the
		/// symbol queried for the sub-element.
		/// </summary>
		internal CIMSymbolReference InnerSymbol
		{
			get { return (CIMSymbolReference)GetValue(InnerSymbolProperty); }
			private set { SetValue(InnerSymbolProperty, value); }
		}
		#endregion

		#region Color Dependency Property

		private static readonly DependencyProperty ColorProperty =
			DependencyProperty.RegisterAttached(nameof(Color), typeof(CIMColor), typeof(LineSymbolGroup),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					OnColorChanged));
		
		/// <summary>
		/// Binds two-way by default, so an edit from the UI reaches OnColorChanged and is applied
		/// unless a refresh is writing the value.
		/// </summary>
		internal CIMColor Color
		{
			get { return (CIMColor)GetValue(ColorProperty); }
			private set { SetValue(ColorProperty, value); }
		}

		/// <summary>
		/// The callback returns void, so the apply task is awaited here with no caller to observe
		/// it.
		/// </summary>
		private static async void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (!(d is LineSymbolGroup control))
				return;

			await control.ApplyColor();
		}
		#endregion

		#region LineWidth Dependency Property

		private static readonly DependencyProperty LineWidthProperty =
			DependencyProperty.RegisterAttached(nameof(LineWidth), typeof(double?), typeof(LineSymbolGroup),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					OnLineWidthChanged));
		

		/// <summary>
		/// Null when the query or GetSymbolSize gives no width; in Symbol mode a null width is not
		/// applied.
		/// </summary>
		internal double? LineWidth
		{
			get { return (double?)GetValue(LineWidthProperty); }
			private set { SetValue(LineWidthProperty, value); }
		}

		private static async void OnLineWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (!(d is LineSymbolGroup control))
				return;

			await control.ApplyLineWidth();
		}
		#endregion

		public LineSymbolGroup()
		{
			InitializeComponent();

			Loaded += OnLoaded;
		}


		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Removing the handler makes this setup run once, even if the control is loaded again.
			Loaded -= OnLoaded;

			// Event subscriptions depend on whether Symbol is null at load time; a Symbol bound
			// later does not add or remove them.
			if (Symbol == null)
			{
				ElementEvent.Subscribe(OnElementEvent, false);
				ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
			}

			SymbolCmd = new RelayCommand(() => ApplySymbol(), true);

			if (SubElementName == null)
			{
				SymbolHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultLineSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Symbol);
				ColorHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultLineSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Color);
				LineWidthHeader = string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Spacer, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultLineSymbol, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LineWidth);
			}

			Refresh();
		}

		/// <summary>
		/// The unsubscribe test matches the subscribe test in OnLoaded, but both read Symbol at the
		/// moment of the call.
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
			// Only style changes count; a null args makes the comparison false and is ignored.
			if (args?.Hint == ElementEventHint.StyleChanged)
			{
				Refresh();
			}
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			Refresh();
		}

		private DelayedInvoker _invoker = new DelayedInvoker(500); //delay refreshes by 500ms.
		private void Refresh()
		{
			// Calls with neither a sub-element nor a symbol are dropped before reaching the
			// invoker.
			if (SubElement != null || Symbol != null)
				_invoker.InvokeTask(() => RefreshInternal());
		}

		private async Task RefreshInternal()
		{
			// In element mode the method stops early when there is no active element view, no
			// SubElement, or no selection, and the values on display stay as they were.
			if (Symbol == null)
			{
				_view = LayoutsModule.ActiveElementView;
				if (_view == null || string.IsNullOrEmpty(SubElement))
					return;

				_elements = ElementUtil.SelectedElements?.ToArray();
				if (_elements == null || !_elements.Any())
					return;
			}

			CIMSymbolReference symbol = null;
			CIMColor color = null;
			double? lineWidth = null;
			// Copied to a local because dependency properties can only be read on the control's
			// own thread, not inside QueuedTask.Run.
			var subElement = SubElement;

			if (Symbol != null)
			{
				symbol = Symbol;
				color = SymbolUtil.GetColor(symbol?.Symbol, false);
				lineWidth = SymbolUtil.GetSymbolSize(symbol?.Symbol);
			}
			else
			{
				// The three queries run in turn on the worker thread, each blocking on Result. All
				// use the key SubElement plus ElementPart.GetToken() and ask about the whole
				// symbol, the line color and the width.
				await QueuedTask.Run(() =>
				{
					symbol = Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, subElement + ElementPart.GetToken()).Result as CIMSymbolReference;
					color = Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.LineColor, false, subElement + ElementPart.GetToken()).Result as CIMColor;
					lineWidth = Element.QueryStyleAsDoubleAsync(_view, _elements, ServiceContracts.SubStyle.Width, false, subElement + ElementPart.GetToken()).Result;
				});
			}

			// The flag wraps the three assignments so their change callbacks do not write the
			// queried values back to the elements or the symbol.
			_querying = true;
			InnerSymbol = symbol;
			Color = color;
			LineWidth = lineWidth;
			_querying = false;
		}

		/// <summary>
		/// In Symbol mode a null result from the gallery, as on cancel, leaves Symbol unchanged. In
		/// element mode the sub-element key is handed to SymbolButton.SelectSubElement.
		/// </summary>
		private async void ApplySymbol()
		{
			if (_querying)
				return;
			if (Symbol != null)
			{
				var symRef = await SymbolButton.ShowSymbolGalleryAsync(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.DefaultLineSymbolTitle, ArcGIS.Desktop.Mapping.StyleItemType.LineSymbol);
				if (symRef != null)
				{
					Symbol = symRef;
					Refresh();
				}
			}
			else
			{
				SymbolButton.SelectSubElement(SubElement + ElementPart.GetToken(), ArcGIS.Desktop.Mapping.StyleItemType.LineSymbol);
			}
		}

		private async Task ApplyColor()
		{
			if (_querying)
				return;
			if (Symbol != null)
			{
				var symRef = await SymbolButton.ApplySymbolColor(Symbol, Color);
				// The returned reference replaces both Symbol and InnerSymbol; setting Symbol also
				// schedules a refresh through OnSymbolChanged.
				if (symRef != null)
					Symbol = InnerSymbol = symRef;
			}
			else
			{
				// Uses the view and elements captured by the last element-mode refresh, not the
				// current selection.
				await SymbolButton.ApplyStyleAsync(_view, _elements, Color, ServiceContracts.SubStyle.LineColor, SubElement + ElementPart.GetToken());
			}
		}

		private async Task ApplyLineWidth()
		{
			if (_querying)
				return;
			if (Symbol != null)
			{
				// Only a width with a value is applied to a bound symbol.
				if(LineWidth.HasValue)
				{
					var symRef = await SymbolButton.ApplySymbolSize(Symbol, LineWidth.Value);
					if (symRef != null)
						Symbol = InnerSymbol = symRef;
				}
			}
			else
			{
				// The width is passed as text, formatted by double.ToString with the current
				// culture.
				await SymbolButton.ApplyStyleAsync(_view, _elements, LineWidth.ToString(), ServiceContracts.SubStyle.Width, SubElement + ElementPart.GetToken());
			}
		}
	}
}
