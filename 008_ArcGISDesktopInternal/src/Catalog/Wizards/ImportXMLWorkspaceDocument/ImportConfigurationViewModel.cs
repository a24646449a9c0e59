/*
 * Drives the wizard page where the user picks an XML workspace document (.xml, .zip or .z) and an
 * import option. Every value the page shows or edits lives in the shared ImportWizardData object,
 * so the page only forwards reads and writes to it. OnInitialize subscribes to that object's
 * notifications. Each handler then raises a property change for the bound view and, for error
 * notifications, recomputes validity. After a new file is browsed and the page is valid, name
 * mappings are loaded through the shared data. The finalizer detaches the same handlers.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
	internal class ImportConfigurationViewModel : ImportWizardPageBase
	{
		#region private variables

		/// <summary>
		/// This is a cached copy of ImportWizardData.HasValidXMLWorkspaceDocument. It starts false
		/// and is refreshed only by UpdateIsValid, which runs when the document path changes or an
		/// error notification arrives.
		/// </summary>
		private bool _isValid;
		private RelayCommand _browseXMLWorkspaceCommand;

		#endregion

		#region constructor

		internal ImportConfigurationViewModel()
		{
			_isValid = false;
		}

		/// <summary>
		/// This runs only when the object is collected. It removes the three handlers added in
		/// OnInitialize and disconnects the command if it was ever created.
		/// </summary>
		~ImportConfigurationViewModel()
		{
			_browseXMLWorkspaceCommand?.Disconnect();
			ImportWizardData.NotifyHasXMLFileErrors -= ImportWizardData_HasXMLFileErrors;
			ImportWizardData.NotifyErrorMessage -= ImportWizardData_ErrorMessage;
			ImportWizardData.NotifyLoadingNameMappings -= ImportWizardData_LoadingNameMappings;
		}

		#endregion

		#region public properties

		public override bool IsValid
		{
			get { return _isValid; }
		}

		public string ImportPath
		{
			get { return ImportWizardData.ImportPath; }
		}

		public string InformationalText
		{
			get
			{
				// retreive the informational text, and add the Import Path if it
				// is specified
				return string.Format(WizardsRes.ImportXMLWorkspaceDocumentInfo, ImportPath ?? string.Empty);
			}
		}

		public ImportOption SelectedImportOption
		{
			get
			{
				return ImportWizardData.ImportOption;
			}
			set
			{
				ImportWizardData.ImportOption = value;
			}
		}

		public string XMLWorkspaceDocument
		{
			get { return ImportWizardData.XMLWorkspaceDocument; }
			// The order matters: the path goes to the shared data first, so the view and
			// UpdateIsValid both read the new document.
			set
			{
				ImportWizardData.XMLWorkspaceDocument = value;
				NotifyPropertyChanged("XMLWorkspaceDocument");
				UpdateIsValid();
			}
		}

		public bool HasXMLFileErrors
		{
			get { return ImportWizardData.HasXMLFileErrors; }
		}

		public string ErrorMessage
		{
			get { return ImportWizardData.ErrorMessage; }
		}

		public bool LoadingNameMappings
		{
			get { return ImportWizardData.LoadingNameMappings; }
		}

		public bool IsBrowseDialogRunning
		{
			get { return ImportWizardData.IsBrowseDialogRunning; }
			set { ImportWizardData.IsBrowseDialogRunning = value; }
		}
		#endregion

		#region protected methods

		protected override void OnInitialize()
		{
			// register and initialize
			if (ImportWizardData != null)
			{
				ImportWizardData.NotifyHasXMLFileErrors += ImportWizardData_HasXMLFileErrors;
				ImportWizardData.NotifyErrorMessage += ImportWizardData_ErrorMessage;
				ImportWizardData.NotifyLoadingNameMappings += ImportWizardData_LoadingNameMappings;
			}

			base.OnInitialize();
		}

		#endregion

		#region commands

		/// <summary>
		/// The command is created lazily on first access and then reused, and its can-execute
		/// delegate always returns true.
		/// </summary>
		public ICommand BrowseXMLWorkspaceCommand
		{
			get
			{
				return _browseXMLWorkspaceCommand ?? (_browseXMLWorkspaceCommand =
						  new RelayCommand(BrowseXMLWorkspace, () => true, true, true));
			}
		}

		/// <summary>
		/// The flag is set before the dialog opens and reset in finally. It therefore stays true
		/// during both the dialog and any name-mapping load, and it is cleared on cancel, on an
		/// early return or on an exception.
		/// </summary>
		private async void BrowseXMLWorkspace()
		{
			try
			{
				this.IsBrowseDialogRunning = true;
				var openFileDialog = new OpenFileDialog()
				{
					Title = LocalResources.WizardsRes.Title_SelectXMLWorkspaceDocument,
					DefaultExt = String.Empty,
					Filter = $"XML Files|*.xml|Zip Files|*.zip|Z Files|*.z"
				};

				bool? result = Framework.DialogManager.ShowFileDialog(openFileDialog, FrameworkApplication.Current.MainWindow);
				// The method returns here when the dialog is cancelled or dismissed, or when no
				// file name came back.
				if (!result.HasValue || !result.Value || openFileDialog.FileName.Length == 0)
					return;

				// The comparison is ordinal and case-sensitive, so reselecting the exact same path
				// doesn't reload the mappings, but the same path in different letter case does.
				if (!string.Equals(XMLWorkspaceDocument, openFileDialog.FileName, StringComparison.Ordinal))
				{
					// update the XMLWorkspace
					XMLWorkspaceDocument = openFileDialog.FileName;

					// Only load the namemappings at this time if the page is considered valid
					if (IsValid)
						await ImportWizardData.LoadNameMappings(XMLWorkspaceDocument);
				}
			}
			finally
			{
				this.IsBrowseDialogRunning = false;
			}
		}

		#endregion


		/// <summary>
		/// The argument is ignored, and the getter reads the current flag again from the shared
		/// data.
		/// </summary>
		private void ImportWizardData_HasXMLFileErrors(bool hasInvalidXMLWorkspaceDocument)
		{
			NotifyPropertyChanged("HasXMLFileErrors");
			UpdateIsValid();
		}

		private void ImportWizardData_ErrorMessage(String errorMessage)
		{
			NotifyPropertyChanged("ErrorMessage");
			UpdateIsValid();
		}
		
		/// <summary>
		/// Loading state only affects what is displayed, so validity is not recomputed here.
		/// </summary>
		private void ImportWizardData_LoadingNameMappings()
		{
			NotifyPropertyChanged("LoadingNameMappings");
		}

		private void UpdateIsValid()
		{
			_isValid = ImportWizardData.HasValidXMLWorkspaceDocument;
		}
	}
}
