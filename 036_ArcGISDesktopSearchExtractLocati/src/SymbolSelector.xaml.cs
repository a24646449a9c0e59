/*
 * A WPF control that shows a preview image of a CIM symbol given as XML, swaps to an embedded
 * symbol picker when the image is clicked, and offers the ArcGIS Pro color palette menu to recolor
 * the symbol. Every route to a new symbol ends in ApplySymbols, which stores the XML in
 * SymbolReferenceXML and renders a frozen bitmap. A recolor deserializes the XML on the QueuedTask
 * thread, applies the color, re-serializes the symbol and then calls ApplySymbols. Nothing renders
 * until Loaded has set _isLoaded. The commands and the color menu are created lazily and dropped
 * when the control is hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
	/// <summary>
	/// Interaction logic for SymbolSelector.xaml
	/// </summary>
	internal partial class SymbolSelector : System.Windows.Controls.UserControl, ISymbologyUpdateColorCallback, ISymbolApply
	{
		//The image shown in the control
		private static readonly DependencyProperty SymbolImageSourceProperty = DependencyProperty.Register(
													 nameof(SymbolImageSource),
													 typeof(ImageSource),
													 typeof(SymbolSelector),
													 new PropertyMetadata(null));
		/// <summary>
		/// Set only by ApplySymbols, which assigns a bitmap rendered from the current XML.
		/// </summary>
		private ImageSource SymbolImageSource {
			get { return (ImageSource)GetValue(SymbolImageSourceProperty); }
			set { SetValue(SymbolImageSourceProperty, value); }
		}

		//The symbol xml
		public static readonly DependencyProperty SymbolReferenceXMLProperty = DependencyProperty.Register(
													 nameof(SymbolReferenceXML),
													 typeof(string),
													 typeof(SymbolSelector),
													 new PropertyMetadata(null, new PropertyChangedCallback(SymbolReferenceXMLPropertyChanged)));
		/// <summary>
		/// A change calls SymbolReferenceXMLPropertyChanged, which re-renders once the control is
		/// loaded.
		/// </summary>
		public string SymbolReferenceXML {
			get { return (string)GetValue(SymbolReferenceXMLProperty); }
			set { SetValue(SymbolReferenceXMLProperty, value); }
		}

		//switch between image mode and picker mode
		public static readonly DependencyProperty ShowSymbolPickerProperty = DependencyProperty.Register(
													 nameof(ShowSymbolPicker),
													 typeof(bool),
													 typeof(SymbolSelector),
													 new PropertyMetadata(false));
		/// <summary>
		/// Set to true by SymbolImageClickedCmd and set back to false by BackCmd and by
		/// ApplySymbols.
		/// </summary>
		public bool ShowSymbolPicker {
			get { return (bool)GetValue(ShowSymbolPickerProperty); }
			set { SetValue(ShowSymbolPickerProperty, value); }
		}

		//Symbol picker content
		public static readonly DependencyProperty SymbolPickerContentProperty = DependencyProperty.Register(
													 nameof(SymbolPickerContent),
													 typeof(object),
													 typeof(SymbolSelector),
													 new PropertyMetadata(null));
		public object SymbolPickerContent {
			get { return GetValue(SymbolPickerContentProperty); }
			set { SetValue(SymbolPickerContentProperty, value); }
		}

		//Strongly typed symbol picker content
		private static readonly DependencyProperty RealSymbolPickerContentProperty = DependencyProperty.Register(
													 nameof(RealSymbolPickerContent),
													 typeof(SymbolPickerViewModel),
													 typeof(SymbolSelector),
													 new PropertyMetadata(null));
		/// <summary>
		/// The image-click command calls InitAsync on this value, so it must be non-null before the
		/// image is clicked.
		/// </summary>
		private SymbolPickerViewModel RealSymbolPickerContent {
			get { return (SymbolPickerViewModel)GetValue(RealSymbolPickerContentProperty); }
			set { SetValue(RealSymbolPickerContentProperty, value); }
		}

		//Symbol picker content template
		public static readonly DependencyProperty SymbolPickerContentTemplateProperty = DependencyProperty.Register(
													 nameof(SymbolPickerContentTemplate),
													 typeof(DataTemplate),
													 typeof(SymbolSelector),
													 new PropertyMetadata(null));
		public DataTemplate SymbolPickerContentTemplate {
			get { return (DataTemplate)GetValue(SymbolPickerContentTemplateProperty); }
			set { SetValue(SymbolPickerContentTemplateProperty, value); }
		}

		public static readonly DependencyProperty BackButtonTipProperty = DependencyProperty.Register(
													 nameof(BackButtonTip),
													 typeof(string),
													 typeof(SymbolSelector),
													 new PropertyMetadata(null));
		public string BackButtonTip {
			get { return (string)GetValue(BackButtonTipProperty); }
			set { SetValue(BackButtonTipProperty, value); }
		}

		public SymbolSelector()
		{
			InitializeComponent();

			IsVisibleChanged += On_IsVisibleChanged;
			Loaded += On_Loaded;
		}

		private bool _isLoaded = false;
		/// <summary>
		/// This is the first render, because ApplySymbols and the property callback both return
		/// early until _isLoaded is true; a value bound before load is drawn here.
		/// </summary>
		private async void On_Loaded(object sender, RoutedEventArgs e)
		{
			_isLoaded = true;
			await ApplySymbols(new List<string> { SymbolReferenceXML });
		}

		//get the color of the symbol
		private Task<CIMColor> getSymbolColor()
		{
			// Reads the dependency property on the calling thread, because the QueuedTask worker
			// cannot read it; only the captured string crosses over.
			var symbolRefXml = SymbolReferenceXML;
			return QueuedTask.Run(() => {
				var symbolRef = XmlUtil.DeserializeCIMObject(symbolRefXml) as CIMSymbolReference;
				return SymbolUtil.GetColor(symbolRef.Symbol, false);
			});
		}

		//set the color of the symbol
		private async void setSymbolColor(CIMColor color)
		{
			try {
			// Copied before QueuedTask for the same reason. The lambda reassigns this local, so
			// after the await it holds the re-serialized, recolored symbol.
			var symbolRefXml = SymbolReferenceXML;
			await QueuedTask.Run(() => {
				var symbolRef = XmlUtil.DeserializeCIMObject(symbolRefXml) as CIMSymbolReference;
				var symbol = symbolRef.Symbol;
				SymbolUtil.ApplySymbolColor(symbol, false, color);
				symbolRef.Symbol = symbol;
				symbolRefXml = XmlUtil.SerializeCartoXObject(symbolRef);
			});
			// The recolored XML takes the same path as any other applied symbol. Any exception is
			// swallowed below, because an exception escaping an async void method would be raised
			// on the dispatcher.
			await ApplySymbols(new List<string> { symbolRefXml });
			}
			catch {
				//did not work for some reason
			}
		}

		/// <summary>
		/// Only the first XML string is used. A call made before Loaded does nothing, and the
		/// Loaded handler re-renders whatever value is current at that time.
		/// </summary>
		public async Task ApplySymbols(List<string> symbolsXml)
		{
			if(!_isLoaded) return;

			ShowSymbolPicker = false;
			// If the value differs, this assignment raises the change callback, which calls
			// ApplySymbols again with the same string. Its reentry flag and the unchanged value
			// stop the chain there.
			SymbolReferenceXML = symbolsXml[0];
			//Generate the image to display
			int width = 20, height = 16;
			try {
				(width, height) = await SearchModule.MappingInternal?.QuerySymbolPatchSizeAsync( SymbolReferenceXML, false, Progressor.None, PatchShape.Default, null );
			}
			catch {
			}
			// Each dimension is padded by one pixel, so the default 20×16 renders a 21×17 patch.
			var sbi = SymbolUtil.GenerateStyleItemPreviewBuffer(SymbolReferenceXML, new PatchShapeArgs { patchWidth = width + 1, patchHeight = height + 1 }, null, false, 0);
			SymbolImageSource = BitmapUtil.CreateBitmapFromBuffer(sbi.GetBuffer(), sbi.GetSize());
			// A frozen ImageSource is immutable and can be used from threads other than the one
			// that created it.
			SymbolImageSource?.Freeze();
		}

		//Reload the image when the underlying value changes
		private bool _insideSymbolReferenceXMLPropertyChanged = false;
		/// <summary>
		/// This static callback serves every instance. It ignores changes before load, and while
		/// one of its own renders is in progress.
		/// </summary>
		private static async void SymbolReferenceXMLPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ss = d as SymbolSelector;
			if(!ss._isLoaded) return;

			// The flag stays set across the await, so a further change that arrives during that
			// render returns here without drawing.
			if(ss._insideSymbolReferenceXMLPropertyChanged) return;

			ss._insideSymbolReferenceXMLPropertyChanged = true;
			await ss.ApplySymbols(new List<string> { e.NewValue as string });
			ss._insideSymbolReferenceXMLPropertyChanged = false;
		}

		//drop the cached menu and commands when hidden
		private void On_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Clearing these caches makes the next property read build a new menu and new
			// commands.
			if(!IsVisible) {
				_colorPickerContextMenu = null;
				_symbolImageClickedCmd = null;
				_backCmd = null;
			}
		}

		private RelayCommand _symbolImageClickedCmd = null;
		public RelayCommand SymbolImageClickedCmd
		{
			get {
				if(_symbolImageClickedCmd == null) {
					// Built on the first read. The command loads the current symbol into the
					// picker and only then switches to picker mode.
					_symbolImageClickedCmd = new RelayCommand(async () =>
					{
						if(!_isLoaded) return;

						var symbolsXml = new List<string> { SymbolReferenceXML };

						// Passes this control, which implements ISymbolApply and
						// ISymbologyUpdateColorCallback, together with a one-item list holding the
						// current XML.
						await RealSymbolPickerContent.InitAsync(this, MapViewingMode.Map, symbolsXml);
						await RealSymbolPickerContent.InitializeAsync();
						ShowSymbolPicker = true;
					},
					() => {
						return true;
					}, true);
				}

				return _symbolImageClickedCmd;
			}
		}

		private RelayCommand _backCmd = null;
		public RelayCommand BackCmd
		{
			get {
				if(_backCmd == null) {
					// Returns to image mode without changing SymbolReferenceXML.
					_backCmd = new RelayCommand(() =>
					{
						ShowSymbolPicker = false;
					},
					() => {
						return true;
					}, true);
				}

				return _backCmd;
			}
		}

		//sets selectedColor on opening color picker, as palette palette doesn't initialize.
		public void SetSelectedColor(object sender, RoutedEventArgs e)
		{
			// Handles the menu's Opened event and preselects the palette with the symbol's current
			// color.
			var menu = sender as ContextMenu;
			if(menu == null) return;

			// The palette is expected to be the first menu item; any other layout leaves the
			// selection as it is.
			if(!menu.HasItems || menu.Items == null || menu.Items.Count < 1) return;

			var colorPalette = menu.Items[0] as ColorPalette;
			if(colorPalette == null) return;
			if(!colorPalette.IsLoaded) return;

			// Blocks the UI thread until the QueuedTask that reads the color completes.
			colorPalette.SelectedColor = getSymbolColor().Result;
		}

		//reset color when closed
		public void ResetSelectedColor(object sender, RoutedEventArgs e)
		{
			var menu = sender as ContextMenu;
			if(menu == null) return;

			if(!menu.HasItems || menu.Items == null || menu.Items.Count < 1) return;

			var colorPalette = menu.Items[0] as ColorPalette;
			if(colorPalette == null) return;

			// Clearing the selection on Closed means the next Opened starts from the symbol's
			// color. If this raises SelectedColorChanged, that handler's null check stops any
			// recolor.
			colorPalette.SelectedColor = null;
		}

		//when ColorPalette selectedColor changes, apply change to symbol
		public void SelectedColorChanged(object sender, RoutedEventArgs e)
		{
			try {
				e.Handled = true; //needed to prevent errors thrown when setting selectedcolor of colorpaletter

				var colorPalette = sender as ColorPalette;
				if(colorPalette == null) return;

				var contextMenu = colorPalette.Parent as ContextMenu;
				if(contextMenu == null) return;

				contextMenu.IsOpen = false; //close after clicking

				if(colorPalette.SelectedColor == null) return;

				// setSymbolColor is async void, so this returns before the new image is rendered.
				setSymbolColor(colorPalette.SelectedColor);
			}
			catch {
				//did not work for some reason
			}
		}

		#region Symbol color editor

		//async part of initialsation
		private async void makeColorPickerContextMenuAsync()
		{
			// The menu is built once per cache lifetime and rebuilt after the control has been
			// hidden.
			if(_colorPickerContextMenu == null) {
				//Use ArcGIS Pro's color picker context menu
				var resDictUri = new Uri("pack://application:,,,/ArcGIS.Desktop.Mapping;component\\TOC\\TOCResources.xaml", UriKind.RelativeOrAbsolute);
				var resDict = new ResourceDictionary { Source = resDictUri };
				// The menu resource is looked up by key in Pro's mapping TOC resource dictionary.
				_colorPickerContextMenu = resDict["ColorPaletteContextMenu"] as ContextMenu;
				//Set color with its open event, clear with its close event
				_colorPickerContextMenu.Opened += SetSelectedColor;
				_colorPickerContextMenu.Closed += ResetSelectedColor;

				var colorPalette = _colorPickerContextMenu.Items[0] as ColorPalette;
				if(colorPalette != null) {
					colorPalette.ColorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
					// The change handler is attached only after the colors load, so selection
					// changes made while loading never reach SelectedColorChanged.
					await colorPalette.LoadColors();
					colorPalette.SelectedColorChanged += SelectedColorChanged;
				}
			}
		}

		//palette for color editing
		private System.Windows.Controls.ContextMenu _colorPickerContextMenu = null;
		public System.Windows.Controls.ContextMenu ColorPickerContextMenu
		{
			get {
				// The builder runs synchronously up to its first await, and the field is set
				// before that point, so this getter returns the menu even while the palette is
				// still loading its colors.
				makeColorPickerContextMenuAsync();
				return _colorPickerContextMenu;
			}
		}
		#endregion
	} //SymbolSelector
} //ArcGIS.Desktop.Search.ExtractLocations
