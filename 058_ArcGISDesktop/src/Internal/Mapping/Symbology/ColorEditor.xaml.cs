/*
 * Edits a CIMColor in a window that is its own DataContext, raising PropertyChanged by name for
 * each bindable property. A flushing delegate passed in through SetFlushingAction runs at most
 * once, on the next Color assignment. While that delegate is still pending, OK leaves the dialog
 * open. Switching spot-color alternative mode swaps the title and hides saving to styles. Save As
 * serializes the current color into a color style item and opens the SaveSymbolAs dialog over the
 * main window.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Framework;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Color editor window.
	/// </summary>
	public partial class ColorEditor : MetroWindow, INotifyPropertyChanged, IFlushBindingActionCustomer
	{
		#region Private Members
		private CIMColor _Color;
		private bool _spotColorAlternativeColorEditionMode;
		private bool _showSaveColorToStyles;
		private string _colorEditorTitle;

		RelayCommand _saveAsCmd;
		RelayCommand _okCmd;
		#endregion

		#region INotifyPropertyChanged events
		/// <summary>
		/// Notifies when a property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies a property changed.
		/// </summary>
		/// <param name="propName">Property name</param>
		private void OnNotifyPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a color editor for the given color.
		/// </summary>
		public ColorEditor(CIMColor cimColor)
		{
			// Saving to styles is shown by default; only the spot-color alternative mode hides it.
			_showSaveColorToStyles = true;
			_FlushBindingAction = new FlushBindingAction(this);

			InitializeComponent();

			// A null color is replaced by a new CIMRGBColor, so Color is not null right after
			// construction.
			if (cimColor == null)
			{
				cimColor = new CIMRGBColor();
			}
			this.Color = cimColor;
			this.DataContext = this;

			this.ColorEditorTitle = this.GetColorEditorTitle(cimColor);
			// Spot colors get a narrower minimum width, 300 instead of 510.
			this.MinWidth = cimColor is CIMSpotColor ? 300 : 510;

			// Both commands can always execute; the OK method checks its own condition instead.
			_saveAsCmd = new RelayCommand(() => OnSaveAs(), () => { return true; }, true, false);
			_okCmd = new RelayCommand(() => OK(), () => { return true; }, true, false);
		}
		#endregion Constructors

		#region Destructor(s)
		/// <summary>
		/// Finalize an instance of ColorEditor class.
		/// </summary>
		~ColorEditor()
		{

		}
		#endregion Destructor(s)

		#region Public Methods //------------------------------------------------------------

		/// <summary>
		/// Returns true only for the OK command instance.
		/// </summary>
		public bool IsApplyCommand(ICommand command)
		{
			return command == _okCmd;
		}

		#region IFlushBindingActionCustomer
		/// <summary>
		/// Sets the delegate to call for flushing changes
		/// </summary>
		public void SetFlushingAction(Action action)
		{
			// Replaces any pending delegate; it stays pending until the next Color assignment or
			// another call here.
			_FlushingAction = action;
		}
		#endregion
		#endregion Public Methods

		#region Properties
		/// <summary>
		/// Gets/Sets the color in editing.
		/// </summary>
		public CIMColor Color
		{
			get { return this._Color; }
			set
			{
				this._Color = value;
				this.OnNotifyPropertyChanged("Color");

				if (_FlushingAction != null)
				{
					// The field is cleared before invoking, so the delegate runs once even if it
					// assigns Color again itself.
					Action action = _FlushingAction;
					_FlushingAction = null;
					action();
				}
			}
		}

		public string ColorEditorTitle
		{
			get { return this._colorEditorTitle; }
			set
			{
				this._colorEditorTitle = value;
				this.OnNotifyPropertyChanged("ColorEditorTitle");
			}
		}

		public bool SpotColorAlternativeColorEditionMode
		{
			get { return this._spotColorAlternativeColorEditionMode; }
			set
			{
				this._spotColorAlternativeColorEditionMode = value;
				OnNotifyPropertyChanged("SpotColorAlternativeColorEditionMode");
				// Leaving the mode restores the title chosen from the current color's type.
				ColorEditorTitle = value ? SymbolRes.SpotColorAlternativeColorEditor_DialogTitle : GetColorEditorTitle(Color);
				ShowSaveColorToStyles = !value;
			}
		}

		public bool ShowSaveColorToStyles
		{
			get { return this._showSaveColorToStyles; }
			set
			{
				this._showSaveColorToStyles = value;
				OnNotifyPropertyChanged("ShowSaveColorToStyles");
			}
		}

		public ICommand SaveAsCmd
		{
			get
			{
				return _saveAsCmd;
			}
		}
		public ICommand OkCmd
		{
			get
			{
				return _okCmd;
			}
		}
		#endregion Properties

		#region Private Methods
		/// <summary>
		/// Spot colors get the spot color title, and all other colors get the general one.
		/// </summary>
		private string GetColorEditorTitle(CIMColor color)
		{
			if (color is CIMSpotColor)
			{
				return SymbolRes.SpotColorEditor_DialogTitle;
			}
			return SymbolRes.ColorEditor_DialogTitle;
		}

		private void OnSaveAs()
		{
			var styleItem = new StyleItemInternal(StyleItemType.Color, XmlUtil.SerializeCartoXObject(Color));
			if (Color is CIMSpotColor)
			{
				//style name should be the same with the spot color name, but NOT its alternative CMYK name.
				CIMSpotColor spotColor = Color as CIMSpotColor;
				styleItem.Name = spotColor.Name;
			}
			SaveSymbolAs ss = new SaveSymbolAs(styleItem, this);
			// The owner is the application main window, not this editor.
			ss.Owner = Application.Current.MainWindow;
			ss.ShowDialog();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}

		private FlushBindingAction _FlushBindingAction;
		private Action _FlushingAction;

		private void OK()
		{
			// While a flushing delegate is pending, OK returns without setting DialogResult and
			// the window stays open.
			if (_FlushingAction != null)
			{
				return;
			}

			// save changes
			this.DialogResult = true;
		}

		/// <summary>
		/// Setting DialogResult to false closes a window shown with ShowDialog and reports
		/// cancellation.
		/// </summary>
		private void Close(object sender, RoutedEventArgs e)
		{
			// do not change anything
			this.DialogResult = false;
		}
		#endregion Private Methods
	}
}
