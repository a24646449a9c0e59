/*
 * Backs a dialog that lists the task files in one folder, by name without extension, and returns
 * the chosen file's full path. The folder is read once, in the constructor. Choosing an entry sets
 * SelectedFile, which enables OK. OK or Cancel sets DialogResult, which the caller checks before
 * reading FullSelectedFilePath.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.TaskAssistant;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	internal class ImportFileListViewModel : ViewModelBase
	{
		private string _folder;
		private List<string> _files;

		private bool? _dialogResult;
		private RelayCommand _okCommand;
		private RelayCommand _cancelCommand;
		private string _selectedFile;
		public ImportFileListViewModel(string folder)
		{
			// OK can run only while OKEnabled holds, so a file must be selected first.
			_okCommand = new RelayCommand(() => OnOK(), () => OKEnabled, true, true);
			_cancelCommand = new RelayCommand(() => OnCancel(), true);

			_folder = folder;
			_files = new List<string>();
			// A missing or unreadable folder, or a bad single entry, gives a shorter or empty list
			// instead of an error.
			if(Directory.Exists(folder))
			{
				try
				{
					var dirs = Directory.GetFiles(folder, TaskConstants.TaskFileFilter).ToList();
					foreach(var dir in dirs)
					{
						try
						{
							var name = Path.GetFileNameWithoutExtension(Path.GetFileName(dir));
							if(!string.IsNullOrEmpty(name))
								_files.Add(name);
						}
						catch { }
					}
				}
				catch { }
			}
		}

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, nameof(DialogResult));
			}
		}

		public bool OKEnabled
		{
			get
			{
				return SelectedFile != null;
			}
		}

		#region Commands
		public ICommand OkCommand
		{
			get
			{
				return _okCommand;
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				return _cancelCommand;
			}
		}
		#endregion

		/// <summary>
		/// list of tasks in the seleted folder
		/// viewmodel returns the selected task
		/// </summary>
		public List<string> FileList => _files;
		public string SelectedFile
		{
			get => _selectedFile;
			set
			{
				SetProperty(ref _selectedFile, value, nameof(SelectedFile));
				// OKEnabled is computed from SelectedFile, so its change is raised here to refresh
				// the OK command.
				NotifyPropertyChanged(nameof(OKEnabled));
			}
		}

		public string FullSelectedFilePath
		{
			get
			{
				// The extension stripped when listing is added back. For the selection Roads, the
				// result is the folder joined with Roads plus TaskFileExtWithDot.
				if(!string.IsNullOrEmpty(SelectedFile))
					return Path.Combine(_folder, SelectedFile + TaskConstants.TaskFileExtWithDot);
				else
					return "";
			}
		}

		/// <summary>
		/// Cancel the edit and close the dialog
		/// </summary>
		private void OnCancel()
		{
			DialogResult = false;
		}

		/// <summary>
		/// Dialog OK
		/// </summary>
		private void OnOK()
		{
			DialogResult = true;
		}

	}
}
