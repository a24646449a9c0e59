/*
 * Builds the state behind the export metadata dialog and runs the export. The constructor picks
 * the metadata style, where a locked administrator setting overrides the user's saved style and an
 * empty result falls back to "Item Description". From that style it loads the format list, then
 * defaults to the first format and to full content. The view binds to the properties, which raise
 * change notifications through SetProperty, and a non-empty destination path is what enables OK.
 * OK resolves the chosen format and removal option, queues the export on QueuedTask and closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Metadata.Views;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Metadata
{
	/// <summary>
	/// The export metadata dialog (ExportMetadataDialogView): the content to export (all, without machine
	/// names, without sensitive information), the metadata format (as the import dialog lists them, from
	/// the current metadata style) and the destination file; OK exports the item's metadata there.
	/// </summary>
	class ExportMetadataDialogViewModel : ViewModelBase
	{
		private readonly Item _sourceItem;
		/// <summary>
		/// Each tuple pairs a display name (Item1) with its transformation; MetadataTypes is built
		/// from the names, and OK looks the transformation up again by the chosen name.
		/// </summary>
		private readonly List<Tuple<string, MDTransformation>> _transformations;
		private string _destinationPath = string.Empty;
		private string _currentMetadataType = string.Empty;
		private string _currentContentType = string.Empty;
		private bool _isOKEnabled = false;
		private bool? _dialogResult = null;

		public ExportMetadataDialogViewModel(Item sourceItem)
		{
			_sourceItem = sourceItem;
			var currentStyle = Properties.Settings.Default.MetadataStyle;
			AdministratorSetting<string> lockedStyle = CatalogSettings.MetadataStyle;
			if (lockedStyle != null && lockedStyle.IsLocked)
				currentStyle = lockedStyle.GetValue();
			if (String.IsNullOrEmpty(currentStyle))
				currentStyle = "Item Description";

			_transformations = ArcGIS.Desktop.Metadata.Utils.GetMDTransformations(currentStyle, ArcGIS.Desktop.Metadata.Utils.GetProfileName(currentStyle), false);
			MetadataTypes = _transformations.ConvertAll(tuple => tuple.Item1);
			// With no transformations for the style, the current format stays an empty string.
			if (MetadataTypes.Count > 0)
				_currentMetadataType = MetadataTypes[0];
			ContentTypes = new List<string>() { MetadataViews.AllContentOption, MetadataViews.WithoutNamesOption, MetadataViews.WithoutSensitiveInfoOption };
			_currentContentType = ContentTypes[0];
		}

		public List<string> MetadataTypes { get; }

		public List<string> ContentTypes { get; }

		public string CurrentMetadataType
		{
			get => _currentMetadataType;
			set => SetProperty(ref _currentMetadataType, value, () => CurrentMetadataType);
		}

		public string CurrentContentType
		{
			get => _currentContentType;
			set => SetProperty(ref _currentContentType, value, () => CurrentContentType);
		}

		/// <summary>The file the metadata is exported to; OK is enabled while it is given.</summary>
		public string DestinationCatalogPath
		{
			get => _destinationPath;
			set
			{
				SetProperty(ref _destinationPath, value, () => DestinationCatalogPath);
				// Runs on every assignment, so clearing the path disables OK again.
				OKEnabled = !String.IsNullOrEmpty(value);
			}
		}

		public bool OKEnabled
		{
			get => _isOKEnabled;
			set => SetProperty(ref _isOKEnabled, value, () => OKEnabled);
		}

		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		public System.Windows.Input.ICommand OnOKCmd => new RelayCommand(() => InvokeOKCmd());

		public System.Windows.Input.ICommand BrowseDestinationCmd => new RelayCommand(() => InvokeBrowseDestinationCmd());

		/// <summary>What the chosen content leaves out of the exported copy.</summary>
		internal MDExportRemovalOption RemovalOption
		{
			get
			{
				// Any content text other than the two reduced options, including the all-content
				// option, falls through to an exact copy.
				if (_currentContentType == MetadataViews.WithoutNamesOption)
					return MDExportRemovalOption.esriExportRemoveMachineNames;
				if (_currentContentType == MetadataViews.WithoutSensitiveInfoOption)
					return MDExportRemovalOption.esriExportRemoveAllSensitive;
				return MDExportRemovalOption.esriExportExactCopy;
			}
		}

		private void InvokeOKCmd()
		{
			// These values are read on the UI thread before queuing, so the background export uses
			// the choices made at the moment OK was pressed.
			var transformation = ArcGIS.Desktop.Metadata.Utils.GetMDTransformation(CurrentMetadataType, _transformations);
			var removalOption = RemovalOption;
			var outputPath = _destinationPath;
			QueuedTask.Run(() =>
			{
				try
				{
					ItemInfoValue iiv = _sourceItem.ItemInfoValue;
					ItemInfoHelper.ExportMetadata(ref iiv, outputPath, transformation.ImportExportOption, removalOption, transformation.ExportStyleSheetPath);
				}
				catch (Exception e)
				{
					// An exception from the export shows a warning box with its message; by then
					// the dialog has already been closed.
					DialogManager.ShowMessageBox(e.Message, Properties.Resources.EXPORT_MD_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			});
			// Set right after queuing, not after the export, so the dialog closes without waiting
			// for it to finish.
			this.DialogResult = true;
		}

		private void InvokeBrowseDestinationCmd()
		{
			var outputPath = ArcGIS.Desktop.Metadata.Utils.BrowseForOutputFile(MetadataViews.BrowseDestinationTitle, "esri_browseDialogFilters_xml", ".xml");
			// A cancelled browse returns an empty path, which leaves the previous destination and
			// OK state unchanged.
			if (!String.IsNullOrEmpty(outputPath))
				DestinationCatalogPath = outputPath;
		}
	}
}
