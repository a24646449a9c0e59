using System;
using System.ComponentModel;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
	/// <summary>
	/// View model for adding a job attachment as an embedded file, a linked file or a URL; path
	/// errors appear only after OK is tried.
	/// </summary>
	internal class AddAttachmentViewModel : ViewModelBase,
		IDataErrorInfo, IDisposable
    {
		#region Fields

		private bool hasTriedOK = false;

		private bool? dialogResult;
		private string attachmentPath;

		#endregion

		#region Constructor

		public AddAttachmentViewModel()
		{
			OKCommand = new RelayCommand(
				AddAttachment,
				() =>
				{
					return OKEnabled;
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

			BrowseCommand = new RelayCommand(
				() =>
				{
					var dlg = new OpenFileDialog
					{
						Title = Resources.AddAttachmentTitle,
						Multiselect = false,
						FileName = "",
						Filter = "*.*|*.*"
					};

					var result = DialogManager.ShowFileDialog(dlg);
					if (result != null && (bool) result)
					{
						AttachmentPath = dlg.FileName;
					}
				},
				() =>
				{
					// Browsing is off for URLs. This throws if Url is null.
					return !Url.Value;
				}, true, true);
		}

		#endregion

		#region Properties

		public bool? DialogResult
		{
			get => dialogResult;
			set => SetProperty(ref dialogResult, value, () => DialogResult);
		}

		#endregion

		#region Attachment Settings

		public string AttachmentPath
		{
			get => attachmentPath;
			set => SetProperty(ref attachmentPath, value, () => AttachmentPath);
		}

		public string GetValidatedAttachmentPath()
		{
			var returnString = AttachmentPath;

			if (AttachmentType == JobAttachmentType.Url)
			{
				// Urls require http:// at the beginning of a path
				if (!Uri.TryCreate(returnString, UriKind.Absolute, out var uri))
				{
					returnString = "http://" + returnString;
					if (!Uri.TryCreate(returnString, UriKind.Absolute, out uri))
					{
						returnString = null;
					}
				}
			}

			return returnString;
		}

		private bool? linked = false;
		public bool? Linked
		{
			get => linked;
			set {
				if (value == true && url == true)
				{
					// Only one radio item can be enabled at a time. Clear the string if the other is already true.
					AttachmentPath = null;
				}
				SetProperty(ref linked, value, () => Linked);
			}
		}

		private bool? embedded = true;
		public bool? Embedded
		{
			get => embedded;
			set
			{
				if (value == true && url == true)
				{
					// Only one radio item can be enabled at a time. Clear the string if the other is already true.
					AttachmentPath = null;
				}
				SetProperty(ref embedded, value, () => Embedded);
			}
		}

		private bool? url = false;
		public bool? Url
		{
			get => url;
			set
			{
				if (value == true)
				{
					// Only one radio item can be enabled at a time. Clear the string if the other is already true.
					if (linked == true || embedded == true)
					{
						AttachmentPath = null;
					}
				}

				SetProperty(ref url, value, () => Url);
			}
		}

		public JobAttachmentType AttachmentType
		{
			// Set flags mask in reverse order (True for both = Embedded)
			get
			{
				// Embedded is checked first, so it wins if both flags are true. A null flag throws
				// here.
				if (embedded.Value)
					return JobAttachmentType.InDB;

				if (url.Value)
					return JobAttachmentType.Url;

				return JobAttachmentType.Link;
			}
		}
		#endregion


		#region Dialog Commands

		public RelayCommand OKCommand { get; set; }
		public RelayCommand CancelCommand { get; set; }
		public RelayCommand BrowseCommand { get; set; }

		internal void AddAttachment()
		{
			hasTriedOK = true;
			// A null property name refreshes every binding, so validation now reports errors that
			// were hidden before the first OK.
			NotifyPropertyChanged(new PropertyChangedEventArgs(null));

			// error holds only what the indexer last computed; the refresh above is meant to have
			// run it first.
			if (OKEnabled && string.IsNullOrEmpty(error))
			{
				DialogResult = true;
			}
		}

		internal bool OKEnabled
		{
			get
			{
				return !string.IsNullOrEmpty(AttachmentPath);
			}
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

			if (BrowseCommand != null)
			{
				BrowseCommand.Disconnect();
				BrowseCommand = null;
			}
		}

		#endregion

		#region IDataErrorInfo Members
		private string error;
		public string Error => error;

		public string this[string columnName]
		{
			get
			{
				if (columnName == "AttachmentPath")
				{
					// Reset on every query, so a corrected path clears the old message.
					error = null;

					if (!hasTriedOK)
					{
						return error;
					}

					// Validate the entered string is a valid URL
					if (AttachmentType == JobAttachmentType.Url && AttachmentPath != null)
					{
						try
						{
							// Url must have the 'http' prefix
							new Uri(AttachmentPath);

						}
						catch (UriFormatException exc)
						{
							// The Url didn't have the 'http' prefix, see if it will work if we add it.
							if (!Uri.TryCreate("http://" + AttachmentPath, UriKind.Absolute, out var uri))
							{
								error = exc.Message;
							}
						}
					}
				}

				return error;
			}
		}

		#endregion
	}
}
