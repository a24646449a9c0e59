using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow.Client.Dialogs
{
	internal class WorkflowServerConnectionViewModel : ViewModelBase
	{
		private bool _okEnabled = false;

		public WorkflowServerConnectionViewModel()
		{

		}

		private string _url = "https://";

		private bool? _dialogResult;
		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				base.SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public string Url
		{
			get { return _url; }
			set
			{
				// Remove leading and trailing whitespace
				string url = (string)value;
				url = url.Trim();

				// The trimmed text is stored, and OKEnabled is recalculated only when that text
				// changes, so it stays false until the first real edit.
				if (base.SetProperty(ref _url, url, () => Url))
				{
					OKEnabled = !String.IsNullOrWhiteSpace((string)value);
				}
			}
		}

		public bool OKEnabled
		{
			get { return _okEnabled; }
			set
			{
				base.SetProperty(ref _okEnabled, value, () => OKEnabled);
			}
		}

		public ICommand OnOK => new RelayCommand(() =>
		{
			DialogResult = true;
		}, true);
	}
}
