/*
 * Holds the choices made in a report template auto-fill fields dialog: a field count starting at
 * 1, an orientation picked from a fixed two-entry list and defaulting to its horizontal entry, and
 * an add-label flag. OnOk and OnCancel set DialogResult to true or false for the view to act on.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
	internal class ReportTemplateAutoFillFieldsDialogViewModel : ViewModelBase
	{
		#region Private Fields
		private bool? _dialogResult;
		private bool _addLabel;
		private int _fieldNumber = 1;
		/// <summary>
		/// OrientationList has only a getter, so the offered choices are fixed. SelectedOrientation
		/// starts as the first entry's resource string.
		/// </summary>
		private string[] _orientationList = {ReportRes.ReportTemplateAutoFillFieldsHorizontal, ReportRes.ReportTemplateAutoFillFieldsVertical};
		private string _selectedOrientation = ReportRes.ReportTemplateAutoFillFieldsHorizontal;
		#endregion

		#region Constructor
		public ReportTemplateAutoFillFieldsDialogViewModel()
		{
		}

		internal void Dispose()
		{
		}
		#endregion

		#region ViewModelBase members
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}
		#endregion

		#region View Properties
		public int FieldNumber
		{
			get { return _fieldNumber; }
			set { SetProperty(ref _fieldNumber, value, () => FieldNumber); }
		}

		public string[] OrientationList
		{
			get { return _orientationList; }
		}

		public string SelectedOrientation
		{
			get { return _selectedOrientation; }
			set { SetProperty(ref _selectedOrientation, value, () => SelectedOrientation); }
		}

		public bool AddLabel
		{
			get { return _addLabel; }
			set { SetProperty(ref _addLabel, value, () => AddLabel); }
		}
		#endregion

		#region Commands
		public void OnOk()
		{
			DialogResult = true;
		}

		public void OnCancel()
		{
			DialogResult = false;
		}
		#endregion
	}
}
