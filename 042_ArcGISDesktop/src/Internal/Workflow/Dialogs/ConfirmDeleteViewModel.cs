/*
 * Backs a yes/no delete confirmation: OK sets DialogResult to true and Cancel sets it to false,
 * and both can always run. DeleteVersion carries the choice of also deleting a version, and
 * DeleteVersionEnabled controls whether that choice may stay on. Dispose disconnects both commands
 * and drops them.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
	class ConfirmDeleteViewModel : ViewModelBase,
		IDisposable
	{
		#region Constructor

		public ConfirmDeleteViewModel()
		{
			OKCommand = new RelayCommand(
				() =>
				{
					DialogResult = true;
				},
				() =>
				{
					return true;
				}, true, true);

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

		#region Properties

		private bool deleteVersionEnabled = true;
		public bool DeleteVersionEnabled
		{
			get => deleteVersionEnabled;
			// SetProperty runs first, so the check below reads the new value; turning the option
			// off assigns false to DeleteVersion, which also clears any earlier choice to delete
			// the version.
			set {
				SetProperty(ref deleteVersionEnabled, value, () => DeleteVersionEnabled);

				if (!DeleteVersionEnabled)
				{
					// Set this to be what it was initialized as if we can't delete it since it's set in the database
					DeleteVersion = DeleteVersionEnabled;
				}
			}
		}

		private bool? dialogResult;
		public bool? DialogResult
		{
			get => dialogResult;
			set => SetProperty(ref dialogResult, value, () => DialogResult);
		}

		#endregion

		#region Delete Version

		/// <summary>
		/// Starts true, so deleting the version is the default until the user or
		/// DeleteVersionEnabled changes it.
		/// </summary>
		private bool? deleteVersion = true;
		public bool? DeleteVersion
		{
			get => deleteVersion;
			set => SetProperty(ref deleteVersion, value, () => DeleteVersion);
		}

		#endregion

		#region Dialog Commands

		public RelayCommand OKCommand { get;set; }
		public RelayCommand CancelCommand { get;set; }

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
		}

		#endregion
	}
}
