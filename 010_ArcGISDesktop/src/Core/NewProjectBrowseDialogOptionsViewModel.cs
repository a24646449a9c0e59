/*
 * Supplies the custom options panel shown inside the new-project browse dialog and decides whether
 * its action button is enabled. Each call to IsActionButtonEnabled copies the current location,
 * typed name and CreateFolder choice into the shared EditProjectViewModel and runs its checks,
 * setting ErrorMessage for the first failure. Locations that are portal folders or My Content
 * count as enterprise projects, which skip the local file checks and label the button Next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using Properties = ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
	internal class NewProjectBrowseDialogOptionsViewModel : ViewModelBase, ICustomBrowseDialog
	{
		private System.Windows.FrameworkElement _control;
		private EditProjectViewModel _editProjectViewModel;
		private bool _createFolder = true;
		private string _errorMessage = "";

		public NewProjectBrowseDialogOptionsViewModel(EditProjectViewModel editProjectViewModel)
		{
			_editProjectViewModel = editProjectViewModel;
		}

		/// <summary>
		/// Changing this asks the browse dialog to recompute which items can be selected.
		/// </summary>
		public bool CreateFolder
		{
			get
			{
				return _createFolder;
			}
			set
			{
				SetProperty(ref _createFolder, value, "CreateFolder");
				var browseDialogVM = BrowseDialog.Current as BrowseDialogVM;
				if (browseDialogVM != null)
					browseDialogVM.UpdateIsSelectable();
			}
		}

		public string ErrorMessage
		{
			get { return _errorMessage; }
			set
			{
				SetProperty(ref _errorMessage, value, "ErrorMessage");
			}
		}

		public bool IsEnterpriseProject
		{
			get
			{
				bool isEntProject = false;
				var browseDialogVM = BrowseDialog.Current as BrowseDialogVM;
				if (browseDialogVM != null)
				{
					var item = browseDialogVM.CurrentItem;
					if (item != null)
						isEntProject = (item.TypeID == @"portal_folder" || item.TypeID == @"esri_browsePlaces_Online_UserContent");
				}
				return isEntProject;
			}
		}

		/// <summary>
		/// The view is created once and reused, with this object as its data context.
		/// </summary>
		private System.Windows.FrameworkElement GetControl()
		{
			if (_control == null)
			{
				_control = new NewProjectBrowseDialogOptionsView();
				_control.DataContext = this;
			}
			return _control;
		}

		#region ICustomBrowseDialog
		public System.Windows.FrameworkElement CustomContent
		{
			get { return GetControl(); }
		}

		public Internal.DesktopService.ImportParameters ImportParameters
		{
			get { return null; }
		}

		/// <summary>
		/// Requires exactly one selected entry, treated as the project name; a name containing a
		/// directory separator is rejected. ErrorMessage is cleared first so a message from an
		/// earlier call does not linger after the problem is gone.
		/// </summary>
		public bool IsActionButtonEnabled(string[] selectedPaths)
		{
			ErrorMessage = "";
			bool isActionButtonEnabled = false;
			if (selectedPaths == null || selectedPaths.Length != 1)
				return false;

			string location = "";
			string name = selectedPaths[0];
			if (name.Contains(System.IO.Path.DirectorySeparatorChar))
				return false;

			var browseDialogVM = BrowseDialog.Current as BrowseDialogVM;
			if (browseDialogVM != null)
			{
				var item = browseDialogVM.CurrentItem;
				if (item != null)
				{
					bool isEntProject = (item.TypeID == @"portal_folder" || item.TypeID == @"esri_browsePlaces_Online_UserContent");
					if (isEntProject)
					{
						// Enterprise locations are identified by their title, local ones by their
						// file path.
						location = item.Title;
					}
					else
					{
						location = item.Path;
					}

					_editProjectViewModel.Location = location;
					_editProjectViewModel.ProjectName = name;
					_editProjectViewModel.IsEnterpriseProject = isEntProject;
					_editProjectViewModel.CreateProjectFolder = CreateFolder;
					isActionButtonEnabled = _editProjectViewModel.CreateProjectCmd.CanExecute(null);
					// Local projects are checked in order for location, name, project file,
					// geodatabase and toolbox; only the first failure is reported.
					if (isActionButtonEnabled && !isEntProject)
					{
						if (!_editProjectViewModel.IsLocationValid())
						{
							ErrorMessage = Properties.Resources.CreateProjectDialog_InvalidLocationMessage;
							isActionButtonEnabled = false;
						}
						else if (!_editProjectViewModel.IsNameValid())
						{
							ErrorMessage = Properties.Resources.CreateProjectDialog_InvalidNameMessage;
							isActionButtonEnabled = false;
						}
						else if (!_editProjectViewModel.IsNameAvailable())
						{
							ErrorMessage = Properties.Resources.CreateProjectDialog_FilenameExistsMessage;
							isActionButtonEnabled = false;
						}
						else if (!_editProjectViewModel.IsGdbNameAvailable())
						{
							ErrorMessage = String.Format(Properties.Resources.CreateProjectDialog_GdbFilenameExistsMessage, _editProjectViewModel.GetGdbPath());
							isActionButtonEnabled = false;
						}
						else if (!_editProjectViewModel.IsTbxNameAvailable())
						{
							ErrorMessage = String.Format(Properties.Resources.CreateProjectDialog_TbxFilenameExistsMessage, _editProjectViewModel.GetTbxPath());
							isActionButtonEnabled = false;
						}
					}
				}
				// Applied even when the current item is null, so the label follows whatever
				// IsEnterpriseProject the shared model last held.
				browseDialogVM.ActionButtonAltText = _editProjectViewModel.IsEnterpriseProject ? Properties.Resources.Next : "";
				browseDialogVM.UpdateActionButtonText();
			}

			return isActionButtonEnabled;
		}

		public void OnFilterChanged(BrowseProjectFilter filter)
		{
		}

		public void OnSelectionChanged(IEnumerable<Item> SelectedItems)
		{
		}

		public void OnNavigationComplete()
		{
			// IsEnterpriseProject is computed from the dialog's current item, so it is
			// re-announced after each navigation.
			NotifyPropertyChanged(()=> IsEnterpriseProject);
		}
		#endregion ICustomBrowseDialog
	}
}
