/*
 * Backs a dialog that lists Values under Title and Caption and keeps the chosen string in
 * SelectedValue, which defaults to the first value; OnOk and OnCancel record the outcome in
 * DialogResult.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class StringPickerDialogViewModel : ViewModelBase
	{
		private bool? _dialogResult;

		public string Title { get; set; }

		public string Caption { get; set; }

		public string SelectedValue { get; set; }

		public string[] Values { get; set; }

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public StringPickerDialogViewModel(string title, string caption, string[] values)
		{
			Title = title;
			Caption = caption;
			Values = values;
			// An empty array leaves SelectedValue null; a null array throws here when Length is
			// read.
			if (values.Length != 0)
			{
				SelectedValue = values[0];
			}
		}

		public void OnOk()
		{
			DialogResult = true;
		}

		public void OnCancel()
		{
			DialogResult = false;
		}
	}
}
