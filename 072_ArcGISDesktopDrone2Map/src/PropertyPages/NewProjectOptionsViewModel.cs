/*
 * Backs the new-project property page. Commands open folder and zip-file browse dialogs and a
 * coordinate system picker, and they write the chosen values into Options. The base
 * InitializeAsync creates and loads Options synchronously before the commands are built, so every
 * lambda can read it. The template list is one static list shared by all instances, and the
 * Templates getter adds or drops the custom entry to match Options.CustomTemplate. Coordinate
 * system changes call Options.Save straight away instead of waiting for the page commit.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Geometry;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using CustomTemplate = ArcGIS.Desktop.Drone2Map.Project.Templates.CustomTemplate;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
	internal class NewProjectOptionsViewModel : PropertyPageBase<NewProjectOptions>
	{
		public ICommand HelpCmd => new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001707"));
		public RelayCommand ClearSourceImageryFolderCommand { get; private set; }
		public RelayCommand ChooseNewProjectFolderCommand { get; private set; }
		public RelayCommand ChooseNewBatchProjectFolderCommand { get; private set; }
		public RelayCommand ChooseSourceImageryFolderCommand { get; private set; }
		public RelayCommand ChooseCustomTemplateCommand { get; private set; }
		public RelayCommand ClearCustomTemplateCommand { get; private set; }
		public RelayCommand ClearImageSRCommand { get; private set; }
		public RelayCommand ClearProjectSRCommand { get; private set; }
		public RelayCommand ChooseSpatialReferenceCommand { get; private set; }

		protected internal override Task InitializeAsync()
		{
			// InitializeOptions runs inside this call before the task is returned, so Options is
			// already set on the next line.
			var task = base.InitializeAsync();
			var projectTemplate = Project.Templates.Drone2MapTemplate.FromTemplateEnum(Drone2MapModule.Instance.WorkspaceEngineInterface.DefaultTemplate);
			// Replaces the list item made by LoadOptions with the matching instance from
			// Templates, found by Id, so the selection is an item of the bound list; it becomes
			// null if no Id matches.
			Options.ProjectTemplate = Templates.FirstOrDefault(x => x.Template.Id == projectTemplate.Id);

			ChooseNewProjectFolderCommand = new RelayCommand(() =>
			{
				// BrowseToFolder returns an empty string on cancel, and Directory.Exists of that
				// is false, so the option is left unchanged.
				var folder = BrowseToFolder(Options?.NewProjectFolder);
				if (Directory.Exists(folder))
				{
					Options.NewProjectFolder = folder;
				}
			});
			ChooseNewBatchProjectFolderCommand = new RelayCommand(() =>
			{
				var folder = BrowseToFolder(Options?.NewBatchProjectFolder);
				if (Directory.Exists(folder))
				{
					Options.NewBatchProjectFolder = folder;
				}
			});
			ChooseSourceImageryFolderCommand = new RelayCommand(() =>
			{
				var folder = BrowseToFolder(Options?.SourceImageLocation);
				if (Directory.Exists(folder))
				{
					Options.SourceImageLocation = folder;
				}
			});

			// Can execute only while a custom template path is set.
			ClearCustomTemplateCommand = new RelayCommand((args) =>
			{
				ClearCustomTemplate();
			}, () => !string.IsNullOrWhiteSpace(Options?.CustomTemplate));

			ClearSourceImageryFolderCommand = new RelayCommand((args) =>
			{
				ClearSourceImageLocation();
			}, () => !string.IsNullOrWhiteSpace(Options?.SourceImageLocation));

			ChooseCustomTemplateCommand = new RelayCommand(ChooseCustomTemplate);
			ClearImageSRCommand = new RelayCommand((args) => { ClearImageSR(); }, () => { return CanClearImageSR; });
			ClearProjectSRCommand = new RelayCommand((args) => { ClearProjectSR(); }, () => { return CanClearProjectSR; });
			// Always executable; the type of the command argument decides which picker opens.
			ChooseSpatialReferenceCommand = new RelayCommand(ChooseSpatialReference, () => { return true; });

			InitListeners();
			return task;
		}

		private void InitListeners()
		{
			_d2mSettingsResetToDefaultsSubscriptionToken = Drone2Map.Events.Drone2MapSettingsResetToDefaultsEvent.Subscribe((args) =>
			{
				var npo = Options;
				if (npo != null)
				{
					// Re-points the selection to the list instance with the same template Id; this
					// dereferences the current ProjectTemplate, so it expects a selection to
					// exist.
					npo.ProjectTemplate = Templates.FirstOrDefault(x => x.Template.Id == npo.ProjectTemplate.Template.Id);
				}
			}, false);
		}

		private void ClearListeners()
		{
			if (_d2mSettingsResetToDefaultsSubscriptionToken != null)
			{
				Drone2Map.Events.Drone2MapSettingsResetToDefaultsEvent.Unsubscribe(_d2mSettingsResetToDefaultsSubscriptionToken);
				_d2mSettingsResetToDefaultsSubscriptionToken = null;
			}
		}

		/// <summary>
		/// Empties the path before notifying Templates, so the re-read getter drops the custom
		/// entry and Full is selected in its place.
		/// </summary>
		private void ClearCustomTemplate()
		{
			if (Options != null)
			{
				Options.CustomTemplate = string.Empty;
				Options.ProjectTemplate = Templates.FirstOrDefault(x => x.Template.Id == Project.Templates.FullTemplate.Instance.Id);
			}
			NotifyPropertyChanged("Templates");
		}

		private void ClearSourceImageLocation()
		{
			if (Options != null)
			{
				Options.SourceImageLocation = string.Empty;
			}
		}

		/// <summary>
		/// Disconnects every command and removes this class's reset subscription before the base
		/// unsubscribes its own handler and detaches Options.
		/// </summary>
		protected internal override void Uninitialize()
		{
			ChooseNewProjectFolderCommand?.Disconnect();
			ChooseNewBatchProjectFolderCommand?.Disconnect();
			ChooseSourceImageryFolderCommand?.Disconnect();
			ChooseCustomTemplateCommand?.Disconnect();
			ClearSourceImageryFolderCommand?.Disconnect();
			ClearImageSRCommand?.Disconnect();
			ClearProjectSRCommand?.Disconnect();
			ClearCustomTemplateCommand?.Disconnect();
			ChooseSpatialReferenceCommand?.Disconnect();
			ClearListeners();
			base.Uninitialize();
		}

		/// <summary>
		/// Picks a zip file, starting in the current project's home folder when there is one. The
		/// file must exist, pass IsValidTemplate and load without a null result; otherwise an error
		/// box is shown and the options stay unchanged.
		/// </summary>
		private void ChooseCustomTemplate()
		{
			var benv = new BrowseEnvironment("esri_browseDialogFilters_zip_files")
			{
				Title = Properties.Strings.ChooseATemplate,
				IsSaveMode = false,
				IsMultipleSelect = false,
				SaveLocation = false,
				AlwaysUseInitialLocation = true
			};

			if (ArcGIS.Desktop.Core.Project.Current != null && !string.IsNullOrWhiteSpace(ArcGIS.Desktop.Core.Project.Current.HomeFolderPath))
			{
				benv.InitialLocation = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
			}

			BrowseDialog.ShowDialog(benv);
			var item = benv.SelectedItems?.FirstOrDefault();
			benv.Uninitialize();


			if (item != null && File.Exists(item.Path))
			{
				if (Drone2MapModule.Instance.WorkspaceEngineInterface.TemplateImporterExporter.IsValidTemplate(item.Path))
				{
					if (Drone2MapModule.Instance.WorkspaceEngineInterface.TemplateImporterExporter.LoadTemplate(item.Path) == null)
					{
						UIUtils.ShowMessageBox(Properties.Messages.TheSelectedTemplateCouldNotBeLoaded, Properties.Strings.TemplateError, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

					var npo = Options;
					if (npo != null)
					{
						// The path is set first, so the Templates getter on the next line has
						// already added the custom entry that FirstOrDefault looks for.
						npo.CustomTemplate = item.Path;
						npo.ProjectTemplate = Templates.FirstOrDefault(x => x.Template.Id == CustomTemplate.Instance.Id);
					}
					NotifyPropertyChanged("Templates");
				}
				else
				{
					UIUtils.ShowMessageBox(Properties.Messages.TheSelectedTemplateCouldNotBeLoaded, Properties.Strings.TemplateError, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// Opens a folder browser and returns the chosen path, or an empty string when nothing
		/// exists was chosen. A missing or blank start folder falls back to the project home
		/// folder. The dialog opens at the parent with the folder name preselected: C:\Data\Flights
		/// gives InitialLocation C:\Data and SelectedText Flights, and a drive root has no parent,
		/// so InitialLocation becomes null.
		/// </summary>
		private string BrowseToFolder(string startDirectory)
		{
			var benv = new BrowseEnvironment("esri_browseDialogFilters_folders")
			{
				Title = Properties.Strings.ChooseAFolder,
				IsSaveMode = false,
				IsMultipleSelect = false,
				SaveLocation = false,
				AlwaysUseInitialLocation = true
			};

			if (string.IsNullOrWhiteSpace(startDirectory) || !Directory.Exists(startDirectory))
			{
				if (ArcGIS.Desktop.Core.Project.Current != null && !string.IsNullOrWhiteSpace(ArcGIS.Desktop.Core.Project.Current.HomeFolderPath))
				{
					startDirectory = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
				}
			}
			if (!string.IsNullOrWhiteSpace(startDirectory) && Directory.Exists(startDirectory))
			{
				try
				{
					var dir = new DirectoryInfo(startDirectory);
					benv.InitialLocation = dir.Parent?.FullName;
					benv.SelectedText = dir.Name;
				}
				catch
				{
					// ignore
				}
			}
			BrowseDialog.ShowDialog(benv);
			var item = benv.SelectedItems?.FirstOrDefault();
			benv.Uninitialize();

			return item is { Path: not null } && Directory.Exists(item.Path) ? item.Path : string.Empty;
		}

		#region CRS Specific

		/// <summary>
		/// True when there are no parameters or no horizontal system; otherwise true only when the
		/// parameters differ by Equals from parameters built on the default source-image spatial
		/// reference.
		/// </summary>
		private bool CanClearImageSR
		{
			get
			{
				if (Options?.SourceImageCoordinateSystem != null)
				{
					if (Options?.SourceImageCoordinateSystem.HorizontalCoordinateSystem != null)
					{
						if (Options?.SourceImageCoordinateSystem == null)
						{
							return true;
						}

						var zeroVal = new ImageCoordinateSystemParameters();
						zeroVal.Initialize(Drone2MapSettings.DefaultSourceImageSpatialReference);
						return !zeroVal.Equals(Options?.SourceImageCoordinateSystem);
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Resets to the default source-image spatial reference rather than to an empty value,
		/// saves at once, and refreshes CanClearImageSR.
		/// </summary>
		private void ClearImageSR()
		{
			if (Options != null)
			{
				var zeroVal = new ImageCoordinateSystemParameters();
				zeroVal.Initialize(Drone2MapSettings.DefaultSourceImageSpatialReference);
				Options.SourceImageCoordinateSystem = zeroVal;
				Options.Save();
			}
			NotifyPropertyChanged(() => CanClearImageSR);
		}

		/// <summary>
		/// True only when a horizontal coordinate system is set on the project parameters.
		/// </summary>
		private bool CanClearProjectSR
		{
			get
			{
				if (Options?.ProjectCoordinateSystem != null)
				{
					return Options?.ProjectCoordinateSystem.HorizontalCoordinateSystem != null;
				}
				return false;
			}
		}

		/// <summary>
		/// Replaces the parameters with a new ProjectCoordinateSystemParameters object and saves
		/// straight away, so the page commit is not needed.
		/// </summary>
		private void ClearProjectSR()
		{
			if (Options != null)
			{
				var zeroVal = new ProjectCoordinateSystemParameters();
				Options.ProjectCoordinateSystem = zeroVal;
				Options.Save();
			}
			NotifyPropertyChanged(() => CanClearProjectSR);
		}

		/// <summary>
		/// Both type checks are made on the argument, and any other argument type does nothing.
		/// </summary>
		private void ChooseSpatialReference(object args)
		{
			if (args is ImageCoordinateSystemParameters param)
			{
				ChooseSourceImageSpatialReference(param.HorizontalCoordinateSystem);
			}
			var parameter = args as ProjectCoordinateSystemParameters;
			if (parameter != null)
			{
				ChooseProjectSpatialReference(parameter.HorizontalCoordinateSystem);
			}
		}

		/// <summary>
		/// Item1 of the picker result is the chosen spatial reference; null, or the current one,
		/// leaves the settings untouched. Otherwise the existing parameters object is changed in
		/// place and then saved.
		/// </summary>
		private void ChooseSourceImageSpatialReference(SpatialReference currSr)
		{
			var sr = CoordinateSystemPickerUtils.Instance.ChooseSpatialReference(currSr, false, true, true).Item1;
			if (sr != null)
			{
				if (!Equals(sr, currSr))
				{
					Options.SourceImageCoordinateSystem.HorizontalCoordinateSystem = sr;
					Options.Save();
				}
			}
		}

		private void ChooseProjectSpatialReference(SpatialReference currSr)
		{
			var sr = CoordinateSystemPickerUtils.Instance.ChooseSpatialReference(currSr,
				false, false, true).Item1;
			if (sr != null)
			{
				if (!Equals(sr, currSr))
				{
					Options.ProjectCoordinateSystem.HorizontalCoordinateSystem = sr;
					Options.Save();
				}
			}
		}

		#endregion

		private SubscriptionToken _d2mSettingsResetToDefaultsSubscriptionToken = null;
		/// <summary>
		/// Static, so one list is shared by every instance and is built once per type; the 3D
		/// mapping entry's enabled flag reads the license state only at that time.
		/// </summary>
		private static List<Drone2MapTemplateListItem> _templates = new()
		{
			new Drone2MapTemplateListItem(RapidTemplate.Instance, true),
			new Drone2MapTemplateListItem(FullTemplate.Instance, true),
			new Drone2MapTemplateListItem(Mapping3DTemplate.Instance, Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed),
			new Drone2MapTemplateListItem(BatchProcessingTemplate.Instance, true),
		};

		/// <summary>
		/// Keeps at most one custom entry, matched by Label: it is appended at the end when a
		/// custom path is set and removed when the path is empty. The shared list itself is
		/// returned, so the change shows in every instance.
		/// </summary>
		public IList<Drone2MapTemplateListItem> Templates
		{
			get
			{
				if (!string.IsNullOrEmpty(Options.CustomTemplate))
				{
					if (!_templates.Any(x => x.Label.Equals(CustomTemplate.Instance.Label)))
					{
						_templates.Add(new Drone2MapTemplateListItem(CustomTemplate.Instance, true));
					}
				}
				else if (_templates.Any(x => x.Label.Equals(CustomTemplate.Instance.Label)))
				{
					var templateListItem = _templates.FirstOrDefault(x => x.Label.Equals(CustomTemplate.Instance.Label));
					if (templateListItem != null)
					{
						_templates.Remove(templateListItem);
					}
				}
				return _templates;
			}
		}
	}
}
