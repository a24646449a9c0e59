/*
 * Runs a dialog that imports metadata from a chosen source item into the target item passed to the
 * constructor. Construction reads the metadata style, lets an admin-locked catalog setting
 * override the user setting, and falls back to "Item Description" if the style is empty. From that
 * style it derives a profile name and fills the list of transformation names, preselecting the
 * first one. Browsing or typing a source path turns OK on; OK queues the import, publishes an edit
 * event and sets DialogResult to true without waiting for the import to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Metadata
{
	class ImportMetadataDialogViewModel : ViewModelBase
	{
		private bool _isOKEnabled = false;
		private bool? _dialogResult = null;
		private string _currentStyle = String.Empty;
		private string _profileName = String.Empty;
		private string _sourcePath = String.Empty;
		/// <summary>
		/// True only after browsing picked a CIMPATH item, whose box shows its name rather than a
		/// resolvable path; every assignment to SourceCatalogPath clears it first.
		/// </summary>
		private bool _bNamedIsUsed = false;
		private string _currentMetadataType = String.Empty;
		/// <summary>
		/// Pairs of display name and transformation; Item1 fills MetadataTypes, and OK looks up the
		/// transformation again by the selected name.
		/// </summary>
		private List<Tuple<string, MDTransformation>> _transformations = null;
		private ArcGIS.Desktop.Core.Item _targetItem = null;
		private ArcGIS.Desktop.Core.Item _sourceItem = null;
		private string _typeToolTip = string.Empty;

		public ImportMetadataDialogViewModel(ArcGIS.Desktop.Core.Item targetItem)
		{
			_targetItem = targetItem;
			Initialize();
		}

		public System.Windows.Input.ICommand OnOKCmd
		{
			get
			{
				return new RelayCommand(() => InvokeOKCmd());
			}
		}

		public System.Windows.Input.ICommand BrowseSourceCmd
		{
			get
			{
				return new RelayCommand(() => InvokeBrowseSourceCmd());
			}
		}

		public string SourceCatalogPath
		{
			get
			{
				return _sourcePath;
			}
			set
			{
				SetProperty(ref _sourcePath, value, () => SourceCatalogPath);
				// OK stays disabled while the source is empty, and the tooltip switches between
				// the profile hint and the chosen-path hint.
				this.OKEnabled = !String.IsNullOrEmpty(value);
				if (String.IsNullOrEmpty(value))
					this.TypeToolTip = String.Format(Internal.Metadata.Views.MetadataViews.ImportTypeHintText, _profileName);
				else
					this.TypeToolTip = String.Format(Internal.Metadata.Views.MetadataViews.ImportTypePathExistsHintText, value);
				// A hand-typed path must be resolved again at OK; the browse command sets the flag
				// back to true after assigning a CIMPATH item's name.
				_bNamedIsUsed = false;
			}
		}

		public string CurrentMetadataType
		{
			get
			{
				return _currentMetadataType;
			}
			set
			{
				SetProperty(ref _currentMetadataType, value, () => CurrentMetadataType);
			}
		}

		public List<string> MetadataTypes
		{
			get;
			set;
		}

		public string TypeToolTip
		{
			get
			{
				return _typeToolTip;
			}
			set
			{
				SetProperty(ref _typeToolTip, value, () => TypeToolTip);
			}
		}

		public bool OKEnabled
		{
			get
			{
				return _isOKEnabled;
			}
			set
			{
				SetProperty(ref _isOKEnabled, value, () => OKEnabled);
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
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		private void Initialize()
		{
			_currentStyle = ArcGIS.Desktop.Internal.Metadata.Properties.Settings.Default.MetadataStyle;

			// check default style for admin lock
			AdministratorSetting<string> currentStyle = CatalogSettings.MetadataStyle;
			// A locked administrator value wins over the user's saved style.
			if (currentStyle != null && currentStyle.IsLocked)
			{
				_currentStyle = currentStyle.GetValue();
			}
			if (String.IsNullOrEmpty(_currentStyle))
				_currentStyle = "Item Description";

			_profileName = ArcGIS.Desktop.Metadata.Utils.GetProfileName(_currentStyle);
			this.TypeToolTip = string.Format(ArcGIS.Desktop.Internal.Metadata.Views.MetadataViews.ImportTypeHintText, _profileName);
			List<string> metadataTypes = new List<string>();
			_transformations = ArcGIS.Desktop.Metadata.Utils.GetMDTransformations(_currentStyle, _profileName, true);
			foreach (Tuple<string, MDTransformation> tuple in _transformations)
			{
				metadataTypes.Add(tuple.Item1);
			}
			MetadataTypes = metadataTypes;
			// With no transformations, CurrentMetadataType stays empty.
			if (MetadataTypes.Count > 0)
				this.CurrentMetadataType = MetadataTypes[0];
		}

		private void InvokeOKCmd()
		{
			QueuedTask.Run(() =>
			{
				try
				{
					// ensure the target item index info value catalog path is properly populated
					ItemInfoValue targetItemInfoValue = _targetItem.ItemInfoValue;
					// A project item can arrive without a catalog path, so the project's physical
					// path is filled in before the import uses it.
					if (String.IsNullOrEmpty(targetItemInfoValue.catalogPath) &&
						targetItemInfoValue.typeID == "elravo_place_project")
					{
						targetItemInfoValue.catalogPath = Project.Current.PhysicalPath;
					}

					// only resolve the source item info value if the source catalog path has been changed
					// or the user picked an item from the browse dialog
					ItemInfoValue? sourceItemInfoValue = null;
					// With no browsed item, the typed path is always resolved. For a browsed item
					// with Path "C:\a.xml" left unchanged, nothing is resolved and the item's own
					// info is used. If the user then types "C:\b.xml", the flag is false and the
					// paths differ, so the typed path is resolved.
					if (_sourceItem == null || (!_bNamedIsUsed && _sourcePath != _sourceItem.Path))
					{
						sourceItemInfoValue = ItemInfoHelper.GetItemInfoValue(_sourcePath, "");
					}

					MDTransformation transformation = ArcGIS.Desktop.Metadata.Utils.GetMDTransformation(CurrentMetadataType, _transformations);
					// When the path was resolved, that result wins; otherwise the browsed item
					// supplies the source.
					ItemInfoValue srcItemInfoValue = sourceItemInfoValue.HasValue ? sourceItemInfoValue.Value : _sourceItem.ItemInfoValue;
					ItemInfoHelper.ImportMetadata(ref targetItemInfoValue, ref srcItemInfoValue, transformation.ImportExportOption, transformation.ImportStyleSheetPath);
					ArcGIS.Desktop.Internal.Core.Events.MetadataEditEvent.Publish(new MetadataEditEventArgs(_targetItem, MetadataEditEventAction.Imported) { IsFromEditor = false });
				}
				catch (Exception e)
				{
					// Any failure, including a path that cannot be resolved, is shown as a warning
					// box; it is not rethrown and does not change the dialog result.
					string title = Properties.Resources.MDImportMetadataFailureTitle;
					DialogManager.ShowMessageBox(e.Message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			});

			// close the dialog
			// the dialog result will indicate true or false
			// there really is not anything to watch for
			this.DialogResult = true;
		}

		private void InvokeBrowseSourceCmd()
		{
			// The "all" filter is widened with project item kinds and type IDs so these can also
			// be picked as metadata sources.
			var browseFilter = ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_all");
			browseFilter.Includes.Add("Map");
			browseFilter.Includes.Add("Layout");
			browseFilter.Includes.Add("ServerConnection");
			browseFilter.Includes.Add("GP");
			browseFilter.Includes.Add("Notebook");
			browseFilter.Includes.Add("Task");
			browseFilter.Includes.Add("Report");
			browseFilter.AddCanBeTypeId("file_esriTask");
			browseFilter.AddCanBeTypeId("taskItem");
			browseFilter.AddCanBeTypeId("cim_report");
			BrowseEnvironment browseEnvironment = new BrowseEnvironment(browseFilter);
			browseEnvironment.Title = Internal.Metadata.Views.MetadataViews.BrowseSourceDialogTitle;
			browseEnvironment.IsMultipleSelect = false;
			browseEnvironment.SaveLocation = true;

			var dialogResult = BrowseDialog.ShowDialog(browseEnvironment);
			// Cancelling, closing the dialog or an empty selection leaves the current source
			// untouched.
			if (!dialogResult.HasValue || !dialogResult.Value || String.IsNullOrEmpty(browseEnvironment.SelectedText))
				return;

			ArcGIS.Desktop.Core.Item firstSelectedItem = browseEnvironment.SelectedItems.FirstOrDefault();
			if (firstSelectedItem != null)
			{
				// only keep track of the source item
				_sourceItem = firstSelectedItem;

				// CIMPATH items display their name instead of the internal path, and the flag
				// keeps OK from resolving that name as a path.
				if (firstSelectedItem.Path.StartsWith("CIMPATH="))
				{
					SourceCatalogPath = firstSelectedItem.Name;
					_bNamedIsUsed = true;
				}
				else
				{
					SourceCatalogPath = firstSelectedItem.Path;
				}
			}
		}
	}
}
