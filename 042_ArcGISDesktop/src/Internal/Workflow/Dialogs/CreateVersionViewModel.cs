/*
 * Holds a version name for a create-version dialog and tracks whether it was edited. Initialize
 * must be called before use: it loads the starting name, resets JobVersionUpdated and builds the
 * OK and Cancel commands, which stay null until then. OK is enabled only for a name with
 * non-whitespace text and sets DialogResult to that same check, while Cancel sets it to false.
 * Dispose disconnects the commands and marks the object, so a later Initialize throws.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
	class CreateVersionViewModel : ViewModelBase,
		IDisposable
	{
		#region Fields

		bool disposed;
		private string jobVersion;
		private bool jobVersionUpdated;

		private bool? dialogResult;

		#endregion

		#region Properties

		public string JobVersion
		{
			get => jobVersion;
			set
			{
				SetProperty(ref jobVersion, value, () => JobVersion);
				JobVersionUpdated = true;
			}
		}

		public bool JobVersionUpdated
		{
			get => jobVersionUpdated;
			set => SetProperty(ref jobVersionUpdated, value, () => JobVersionUpdated);
		}

		public bool? DialogResult
		{
			get => dialogResult;
			set => SetProperty(ref dialogResult, value, () => DialogResult);
		}

		#endregion

		#region Dialog Commands

		public RelayCommand OKCommand { get;set; }
		public RelayCommand CancelCommand { get;set; }

		public void Initialize(string versionName)
		{
			if (disposed)
				throw new ObjectDisposedException("CreateVersionViewModel");

			JobVersion = versionName;
			// Assigning JobVersion just above sets the flag to true, so it is cleared here; only
			// edits made after Initialize count as updates.
			JobVersionUpdated = false;

			OKCommand = new RelayCommand(
				() =>
				{
					DialogResult = !string.IsNullOrWhiteSpace(JobVersion);
				},
				() =>
				{
					return !string.IsNullOrWhiteSpace(JobVersion);
				}, true);

			CancelCommand = new RelayCommand(
				() =>
				{
					DialogResult = false;
				},
				() =>
				{
					return true;
				});
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			if (OKCommand != null)
			{
				OKCommand.Disconnect();
				OKCommand = null;
			}

			if (CancelCommand != null)
			{
				CancelCommand.Disconnect();
				CancelCommand = null;
			}

			disposed = true;
		}

		#endregion
	}
}
