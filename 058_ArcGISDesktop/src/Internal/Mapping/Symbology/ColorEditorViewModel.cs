using System;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Backs the color editor dialog. The dialog closes when DialogResult is set, and OK holds it
	/// open while a flushing action is still pending.
	/// </summary>
	internal class ColorEditorViewModel : ViewModelBase, IFlushBindingActionCustomer
	{
		private bool? _dialogResult;
		private CIMColor _color;
		private RelayCommand _saveAsCommand;
		private RelayCommand _okCommand;
		private RelayCommand _cancelCommand;
		private bool _showSaveColorToStyles = true;
		private string _colorEditorTitle;
		private bool _spotColorAlternativeColorEditionMode;
		#region Constructors

		public ColorEditorViewModel(CIMColor cimColor)
		{
			if (cimColor == null)
			{
				// default
				cimColor = new CIMRGBColor();
			}
			Color = cimColor;
			// Later Color changes do not update the title. Only the mode setter recomputes it.
			ColorEditorTitle = GetColorEditorTitle(cimColor);
			_saveAsCommand = new RelayCommand(OnSaveAs, () => true);
			_okCommand = new RelayCommand(OnOk, () => true);
			_cancelCommand = new RelayCommand(OnCancel, () => true);
			_flushBindingAction = new FlushBindingAction(this);
		}

		#endregion
		#region DialogResult

		// use this - bound to the dialog result on the dialog - for setting ok/cancel..close
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, "DialogResult"); }
		}
		#endregion

		#region Properties

		#region Color

		public CIMColor Color
		{
			get
			{
				return _color;
			}
			set
			{
				// Stored before the notification and the flushing action run, so both see the new
				// value.
				_color = value;
				// always notify ( for RGB slider drag )
				NotifyPropertyChanged("Color");

				// do we have a flushing Action
				if (_FlushingAction != null)
				{
					// take a copy of the action
					// and set it to null
					// just incase it 're-assigns' itself
					var temp = _FlushingAction;
					_FlushingAction = null;
					//execute the flushing action
					temp();
				}
			}
		}
		#endregion

		#region Dialog properties

		public string ColorEditorTitle
		{
			get { return _colorEditorTitle; }
			set
			{
				_colorEditorTitle = value;
				NotifyPropertyChanged("ColorEditorTitle");
			}
		}

		public bool SpotColorAlternativeColorEditionMode
		{
			get { return _spotColorAlternativeColorEditionMode; }
			set
			{
				_spotColorAlternativeColorEditionMode = value;
				NotifyPropertyChanged("SpotColorAlternativeColorEditionMode");
				// Turning the mode off rebuilds the title from the current Color, which may not be
				// the color passed to the constructor.
				ColorEditorTitle = value ? SymbolRes.SpotColorAlternativeColorEditor_DialogTitle : GetColorEditorTitle(Color);
				ShowSaveColorToStyles = !value;
			}
		}
		#endregion
		#region Commands

		public bool ShowSaveColorToStyles
		{
			get { return _showSaveColorToStyles; }
			set
			{
				_showSaveColorToStyles = value;
				NotifyPropertyChanged("ShowSaveColorToStyles");
			}
		}

		public ICommand SaveAsCommand
		{
			get { return _saveAsCommand; }
		}

		public ICommand OkCommand
		{
			get { return _okCommand; }
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand; }
		}
		#endregion

		#endregion

		private void OnOk()
		{
			//there could be a flushing action that needs to fire before closing
			//only close the dialog
			//if there is no flushing action to fire

			if (_FlushingAction != null)
				return;

			// Reached only once a Color set has used up the pending flushing action. Until then,
			// OK leaves the dialog open.
			DialogResult = true;
		}

		private void OnCancel()
		{
			DialogResult = false;
		}

		private void OnSaveAs()
		{
			StyleItemInternal item = new StyleItemInternal(StyleItemType.Color, Color, null);
			// Only spot colors give the style item a name here. Other color kinds get no name.
			CIMSpotColor spotColor = Color as CIMSpotColor;
			if (spotColor != null)
			{
				item.Name = spotColor.Name;
			}
			DialogManager.ShowDialog(new SaveSymbolAsViewModel(item, this), null);
		}

		private String GetColorEditorTitle(CIMColor color)
		{
			return color is CIMSpotColor ? Internal.Mapping.LocalResources.SymbolRes.SpotColorEditor_DialogTitle : Internal.Mapping.LocalResources.SymbolRes.ColorEditor_DialogTitle;
		}

		public bool IsApplyCommand(ICommand command)
		{
			// Only OK counts as the apply command. Save As and Cancel do not.
			return command == _okCommand;
		}
		#region IFlushBindingActionCustomer implementation - for supporting post property setter flushing actions
		/* 
		 * 
		 * Pattern
		 * 1. Create a FlushBindingAction
		 * 2. Set the action to be executed via SetFlushingAction(Action)
		 * 3. The action will be invoked in the Setter of the Color whenever the Bound Value is push to the view model
		 */
		private FlushBindingAction _flushBindingAction;
		private Action _FlushingAction;
		#endregion
		#region IFlushBindingActionCustomer Implementation
		// Flush binding action support
		//=======================
		// This is for execution of a flush binding action
		public void SetFlushingAction(Action action)
		{
			// Replaces any earlier pending action. It runs at most once, on the next Color set.
			_FlushingAction = action;
		}
		#endregion
	}
}
