/*
 * Holds the new-project preferences for the property page. LoadOptions copies the folders, the
 * custom template path and two JSON-stored coordinate systems from the application settings into
 * change-notifying properties, and Save writes back only the values that differ. The project
 * template is loaded from the workspace engine's default template, while Save stores the Id of the
 * selected template. A coordinate system is stored as JSON, or as an empty string when no
 * horizontal coordinate system is set. When anything has changed, Save persists the settings and
 * then publishes NewProjectSettingsUpdatedEvent.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
	/// <summary>
	/// Pairs a template with an enabled flag for the page's template list; Label reads through to
	/// Template, so Template must not be null.
	/// </summary>
	class Drone2MapTemplateListItem
	{
		public string Label => Template.Label;
		public bool IsEnabled { get; }
		public Project.Templates.Drone2MapTemplate Template { get; }

		internal Drone2MapTemplateListItem(Project.Templates.Drone2MapTemplate template, bool isEnabled)
		{
			IsEnabled = isEnabled;
			Template = template;
		}
	}

	class NewProjectOptions : PropertyPageOptions
	{
		#region Private Variables

		private string _newBatchProjectFolder = string.Empty;
		private string _newProjectFolder = string.Empty;
		private string _customTemplate = string.Empty;
		/// <summary>
		/// Has no initializer, so it stays null until LoadOptions assigns the stored setting.
		/// </summary>
		private string _sourceImageLocation;
		private CoordinateSystemParameters _sourceImageCoordinateSystem;
		private CoordinateSystemParameters _projectCoordinateSystem;
		private Drone2MapTemplateListItem _projectTemplate;

		#endregion

		#region Overrides

		/// <summary>
		/// Runs through PropertyPageOptions.Initialize, before PropertyPageBase attaches its change
		/// handler, so these setter calls do not mark the page as modified.
		/// </summary>
		protected override void LoadOptions()
		{
			NewProjectFolder = Properties.Settings.Default.NewProjectFolder;
			NewBatchProjectFolder = Properties.Settings.Default.NewBatchProjectFolder;
			SourceImageLocation = Properties.Settings.Default.SourceImageLocation;
			CustomTemplate = Properties.Settings.Default.CustomTemplate;
			// The template comes from the engine's default on every load, not from the
			// ProjectTemplate setting that Save writes.
			var projectTemplate = Project.Templates.Drone2MapTemplate.FromTemplateEnum(Drone2MapModule.Instance.WorkspaceEngineInterface.DefaultTemplate);
			ProjectTemplate = new Drone2MapTemplateListItem(projectTemplate, true);

			// The parameters are built only when not already present; if parsing fails, the error
			// is logged and the fresh, uninitialized parameters stay in place, so the property is
			// not null afterwards.
			if (SourceImageCoordinateSystem == null)
			{
				SourceImageCoordinateSystem = new ImageCoordinateSystemParameters();
				if (!string.IsNullOrEmpty(Properties.Settings.Default.SourceImageCoordinateSystem))
				{
					try
					{
						var sourceImageParams = JsonConvert.DeserializeObject<ImageCoordinateSystemParameters>(Properties.Settings.Default.SourceImageCoordinateSystem);
						SourceImageCoordinateSystem.Initialize(sourceImageParams.HorizontalCoordinateSystem);
					}
					catch (Exception ex)
					{
						Drone2MapLogger.Error(ex, nameof(NewProjectOptions), nameof(LoadOptions));
					}
				}
			}
			if (ProjectCoordinateSystem == null)
			{
				ProjectCoordinateSystem = new ProjectCoordinateSystemParameters();
				if (!string.IsNullOrEmpty(Properties.Settings.Default.ProjectCoordinateSystem))
				{
					try
					{
						var projectParams = JsonConvert.DeserializeObject<ImageCoordinateSystemParameters>(Properties.Settings.Default.ProjectCoordinateSystem);
						ProjectCoordinateSystem.Initialize(projectParams.HorizontalCoordinateSystem);
					}
					catch (Exception ex)
					{
						Drone2MapLogger.Error(ex, nameof(NewProjectOptions), nameof(LoadOptions));
					}
				}
			}
		}

		#endregion

		#region Public Properties
		public string NewBatchProjectFolder
		{
			get => _newBatchProjectFolder;
			set => SetProperty(ref _newBatchProjectFolder, value);
		}

		public string NewProjectFolder
		{
			get => _newProjectFolder;
			set => SetProperty(ref _newProjectFolder, value);
		}

		public string CustomTemplate
		{
			get => _customTemplate;
			set => SetProperty(ref _customTemplate, value);
		}

		public string SourceImageLocation
		{
			get => _sourceImageLocation;
			set => SetProperty(ref _sourceImageLocation, value);
		}

		public CoordinateSystemParameters SourceImageCoordinateSystem
		{
			get => _sourceImageCoordinateSystem;
			set => SetProperty(ref _sourceImageCoordinateSystem, value);
		}

		public CoordinateSystemParameters ProjectCoordinateSystem
		{
			get => _projectCoordinateSystem;
			set => SetProperty(ref _projectCoordinateSystem, value);
		}

		public Drone2MapTemplateListItem ProjectTemplate
		{
			get => _projectTemplate;
			set => SetProperty(ref _projectTemplate, value);
		}

		/// <summary>
		/// Compares each property with its stored setting and copies only the differences,
		/// recording them in updated so that an unchanged page neither saves the settings nor
		/// raises the event.
		/// </summary>
		public override void Save()
		{
			var updated = false;
			if (Properties.Settings.Default.NewProjectFolder != NewProjectFolder)
			{
				Properties.Settings.Default.NewProjectFolder = NewProjectFolder;
				updated = true;
			}

			if (Properties.Settings.Default.NewBatchProjectFolder != NewBatchProjectFolder)
			{
				Properties.Settings.Default.NewBatchProjectFolder = NewBatchProjectFolder;
				updated = true;
			}

			if (Properties.Settings.Default.SourceImageLocation != SourceImageLocation)
			{
				Properties.Settings.Default.SourceImageLocation = SourceImageLocation;
				updated = true;
			}

			if (Properties.Settings.Default.CustomTemplate != CustomTemplate)
			{
				Properties.Settings.Default.CustomTemplate = CustomTemplate;
				updated = true;
			}

			// A null selection leaves the stored template Id unchanged.
			var projectTemplate = ProjectTemplate?.Template;
			if (projectTemplate != null && Properties.Settings.Default.ProjectTemplate != projectTemplate.Id)
			{
				Properties.Settings.Default.ProjectTemplate = projectTemplate.Id;
				updated = true;
			}

			if (SourceImageCoordinateSystem != null)
			{
				// The JSON is replaced by an empty string when no horizontal system is set;
				// LoadOptions treats an empty value as unset.
				var cs = JsonConvert.SerializeObject(SourceImageCoordinateSystem);
				if (SourceImageCoordinateSystem == null || SourceImageCoordinateSystem.HorizontalCoordinateSystem == null)
				{
					cs = "";
				}
				if (!cs.Equals(Properties.Settings.Default.SourceImageCoordinateSystem))
				{
					Properties.Settings.Default.SourceImageCoordinateSystem = cs;
					updated = true;
				}
			}
			if (ProjectCoordinateSystem != null)
			{
				var cs = JsonConvert.SerializeObject(ProjectCoordinateSystem);
				if (ProjectCoordinateSystem == null || ProjectCoordinateSystem.HorizontalCoordinateSystem == null)
				{
					cs = "";
				}
				if (!cs.Equals(Properties.Settings.Default.ProjectCoordinateSystem))
				{
					Properties.Settings.Default.ProjectCoordinateSystem = cs;
					updated = true;
				}
			}
			else
			{
				// A null project coordinate system clears the setting and forces a save, even when
				// the setting was already empty.
				Properties.Settings.Default.ProjectCoordinateSystem = "";
				updated = true;
			}

			if (updated)
			{
				// Settings are saved before the event is published, so handlers read the new
				// values.
				Properties.Settings.Default.Save();
				Drone2Map.Events.NewProjectSettingsUpdatedEvent.Publish();
			}
		}

		#endregion
	}
}
