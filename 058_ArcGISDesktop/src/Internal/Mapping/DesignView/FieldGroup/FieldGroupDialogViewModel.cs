using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
	/// <summary>
	/// Referencing the "Custom Dialog" project item framework
	/// Class for editing field groups
	/// </summary>
	internal class FieldGroupDialogViewModel : ViewModelBase
	{
		#region Private Fields

		private bool? _dialogResult;

		#endregion

		#region Constructor

		/// <summary>
		/// Wraps the control view model. OK closes the dialog only once every group passes
		/// validation.
		/// </summary>
		internal FieldGroupDialogViewModel(CIMDataConnection DataConnection, IEnumerable<FieldGroupViewModel> fieldGroups, IEnumerable<FieldViewModel> availableFields, string displayName)
		{
			_fieldGroupControlViewModel = new FieldGroupControlViewModel(DataConnection, fieldGroups, availableFields, displayName);
		}

		#endregion

		#region "public" Properties

		/// <summary>
		/// Hides the base member of the same name and forwards to the control view model, which
		/// pushes the flag to each group.
		/// </summary>
		public new bool ReadOnly
		{
			get
			{
				return _fieldGroupControlViewModel.ReadOnly;
			}
			set
			{
				_fieldGroupControlViewModel.ReadOnly = value;
			}
		}

		/// <summary>
		/// The Title of the dialog's view
		/// </summary>
		public string Title
		{
			get 
			{
				return _fieldGroupControlViewModel?.PageTitle;
			}
		}

		private FieldGroupControlViewModel _fieldGroupControlViewModel;

		/// <summary>
		/// Get or set whether the dialog result is OK
		/// </summary>
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		/// <summary>
		/// Gets the Field Group view/model control
		/// </summary>
		public FieldGroupControlViewModel FieldGroupControlViewModel
		{
			get { return _fieldGroupControlViewModel; }
		}

		/// <summary>
		/// Gets the field groups view control
		/// </summary>
		public UserControl FieldGroupsControl
		{
			get
			{
				// Each read builds a fresh FieldGroupControl over the same view model. Raising
				// Title here lets the window pick up the caption set in the constructor.
				NotifyPropertyChanged("Title");
				return new FieldGroupControl(_fieldGroupControlViewModel);
			}
		}

		/// <summary>
		/// Get the list of field groups that will be saved if and when the dialog returns OK
		/// </summary>
		public IEnumerable<FieldGroupViewModel> FieldGroups
		{
			// Includes New and Deleted groups; callers must check EditState to know what to save.
			get { return _fieldGroupControlViewModel.FieldGroupViews; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Executed when OK to the data element edit dialog is clicked
		/// </summary>
		public void OnOK()
		{
			// Must run first, since HasValidationErrors only reads the stored error text.
			this._fieldGroupControlViewModel.Validate();

			//If there are any field groups that have a validation error, do not close the dialog
			if (this._fieldGroupControlViewModel.HasValidationErrors())
			{
				return;
			}

			//Setting the dialog result closes the dialog with a value of true
			DialogResult = true;
		}

		/// <summary>
		/// Cancel when Cancel button is clicked
		/// </summary>
		public void OnCancel()
		{
			DialogResult = false;
		}

		#endregion
	}
}
