/*
 * Builds the ribbon gallery of export presets and applies a chosen preset to the export pane. When
 * the drop-down opens, InitItemsAsync reads the system, user and default preset folders on the
 * queued task. It keeps only readable .xprt files whose map, layout or presentation kind matches
 * the active pane, and sorts them by heading. Clicking an item runs ApplyPreset, which checks the
 * preset against the active view. It then opens the export pane if needed, selects the matching
 * file type and pushes the preset's format and map series options into the pane.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Mapping;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using Image = System.Windows.Controls.Image;
using ListBox = System.Windows.Controls.ListBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using System.Windows.Media;
using System.Threading;
using ArcGIS.Desktop.Presentations;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	/// <summary>
	/// One gallery entry per preset file; each settable property except FilePath raises change
	/// notification through SetProperty so bound ribbon UI updates.
	/// </summary>
	public class ExportPresetGalleryItem : ViewModelBase
	{
		string _heading;
		string _description;
		string _group;
		string _ext;
		ImageSource _image;
		bool _isSelected;
		bool _isEnabled;
		string _filePath;

		public string Heading
		{
			get { return _heading; }
			set { SetProperty(ref _heading, value, () => Heading); }
		}

		/// <summary>
		/// Text renderings of the item show the preset heading rather than the type name.
		/// </summary>
		public override string ToString()
		{
			return Heading;
		}

		public string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, value, () => Description); }
		}

		public string Group
		{
			get { return _group; }
			set { SetProperty(ref _group, value, () => Group); }
		}

		public string Ext
		{
			get { return _ext; }
			set { SetProperty(ref _ext, value, () => Ext); }
		}
		public ImageSource Image
		{
			get { return _image; }
			set { SetProperty(ref _image, value, () => Image); }
		}
		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value, () => IsSelected); }
		}
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
		}

		/// <summary>
		/// The tooltip is the description, which the constructor sets to the full file path.
		/// </summary>
		public string Tooltip
		{
			get
			{
				return Description;
			}
		}
		/// <summary>
		/// The heading starts as the file name without extension, e.g. "C:\p\HighResPdf.xprt" gives
		/// "HighResPdf"; InitItemsAsync later replaces it with the format heading when one exists.
		/// </summary>
		internal ExportPresetGalleryItem(string filePath)
		{
			Description = filePath;
			Heading = System.IO.Path.GetFileNameWithoutExtension(filePath);
			Group = Resources.ExportPreset;
			this.FilePath = filePath;
		}
		public string FilePath { get { return _filePath; } set { _filePath = value; } }
	}

	internal class ExportPresetsGalleryViewModel : Gallery
	{
		FileIconProvider _iconProvider = new FileIconProvider();
		public ExportPresetsGalleryViewModel()
		{
			// Icons are initialised once here so GetImage can be used each time the drop-down
			// opens.
			_iconProvider.InitIcons();
		}

		protected async override void OnDropDownOpened()
		{
			var layoutView = LayoutsModule.ActiveLayoutView;
			Layout layout = layoutView?.Layout;
			base.OnDropDownOpened();

			//Onsure the items are up to date
			var items = await InitItemsAsync();
			// With no presets found the method stops here, so the existing gallery items and the
			// failure flag are left as they were.
			if ((items == null) || !items.Any())
				return;

			//Init the icons after we we found the items
			//because the dropdown open is too latee on some machines
			foreach (var item in items)
				(item as ExportPresetGalleryItem).Image = _iconProvider.GetImage(item as ExportPresetGalleryItem);

			// An already filled gallery is refreshed through CopyFrom; an empty one is filled item
			// by item.
			if (ItemCollection?.Any() == true)
				CopyFrom(items);
			else
			{
				foreach (var item in items)
					Add(item);
			}

			// The failure flag and a blank loading message are set only when the gallery is still
			// empty after the load.
			if (ItemCollection == null || ItemCollection.Count < 1)
			{
				HasFailedToLoadItems = true;
				LoadingMessage = " ";
			}
		}

		/// <summary>
		/// Lists one folder and returns a gallery item for each preset that fits the active pane; a
		/// null or missing folder yields an empty collection.
		/// </summary>
		private async Task<ObservableCollection<object>> InitItemsAsync(string rootDir)
		{
			// The active pane is read and cast before the queued task starts, and the lambda then
			// uses these captured references.
			var pane = FrameworkApplication.Panes.ActivePane;
			ILayoutPane layoutPane = pane as ILayoutPane;
			IMapPane mapPane = pane as IMapPane;
			IPresentationPane presentationPane = pane as IPresentationPane;
			var items = new ObservableCollection<object>();
			await QueuedTask.Run(() =>
			{
				if (rootDir != null && Directory.Exists(rootDir))
				{
					//Init all the presets
					try
					{
						// Any error listing the folder is caught by the empty catch below, so that
						// folder contributes no items.
						var paths = Directory.GetFiles(rootDir);
						foreach (string filePath in paths)
						{
							try
							{
							// The extension test ignores case, so ".XPRT" and ".xprt" both pass.
							if (System.IO.Path.GetExtension(filePath).ToLower() != ".xprt")
								continue;
							//Filre preset not in the current export do not appear
							var preset = new ExportPreset();
							if (preset.ReadFromoFile(filePath).Code != ExportPreset.ReadResultCode.Success)
								continue;
							// A map preset needs a map pane, a layout preset a layout pane and a
							// presentation preset a presentation pane; a preset with none of these
							// flags passes all three checks.
							if (preset.IsMap && (mapPane == null))
								continue;
							if (preset.IsLayout && (layoutPane == null))
								continue;
							if (preset.IsPresentation && (presentationPane == null))
								continue;
							if (preset.Format == null)
								continue;
							var item = new ExportPresetGalleryItem(filePath);
							// An empty or null format heading keeps the file-name heading from the
							// constructor.
							if (!string.IsNullOrEmpty(preset.Format.Heading))
							{
								item.Heading = preset.Format.Heading;
							}
							item.Ext = preset.Ext;
							items.Add(item);
							}
							catch (Exception ex)
							{
								// A file that throws is logged with its path and skipped, and the
								// remaining files are still read.
								ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, Resources.ErrorReadingPreset + " - " + filePath + " - " + ex.Message, false);
							}
						}
					}
					catch { }
				}
			});
			return items;
		}
		/// <summary>
		/// Merges presets from the system folder, the expanded user folder and the default folder,
		/// then sorts them by heading.
		/// </summary>
		protected async Task<ObservableCollection<object>> InitItemsAsync()
		{
			string systemPath = LayoutsModule.SystemExportPresetsPath;
			var systemItems = await InitItemsAsync(systemPath);

			// The user folder is read only when its expanded path differs from the system path, so
			// the same folder is not listed twice.
			var userRootDir = System.Environment.ExpandEnvironmentVariables(LayoutsModule.UserExportPresetsPath);
			var userItems = new ObservableCollection<object>();
			//When there's no admin rights the system path is the same as the user path
			if (!systemPath.Equals(userRootDir))
			{
				userItems = await InitItemsAsync(userRootDir);
			}

			//User / Organization presets added to the public list
			string orgDir = LayoutsModule.DefaultPresetsPath;
			var orgItems = new ObservableCollection<object>();
			// The default folder is skipped when it equals the system path, or when the system
			// path contains the current UI culture name, e.g. a system path that contains "fr-FR"
			// under a French UI.
			if (!systemPath.Equals(orgDir) && !systemPath.Contains(Thread.CurrentThread.CurrentUICulture.Name))
			{
				orgItems = await InitItemsAsync(orgDir);
			}

			var items = systemItems;
			if (userItems?.Count > 0)
				items.InsertRange(userItems.AsEnumerable());
			if (orgItems?.Count > 0)
				items.InsertRange(orgItems.AsEnumerable());
			// Sorting uses the default string comparison on Heading, so entries from the three
			// folders end up interleaved alphabetically.
			return new ObservableCollection<object>(items.OrderBy(x => (x as ExportPresetGalleryItem).Heading));
		}


		/// <summary>
		/// A click applies the clicked item through Apply; the result of ApplyPreset is discarded
		/// there.
		/// </summary>
		protected async override void OnClick(object item)
		{
			await Apply(null, item);
		}

		/// <summary>
		/// Apply the given preset and show the export pane
		/// </summary>
		public static async Task<bool> ApplyPreset(string presetFilePath)
		{
			// Returns true only once a file type in the export pane has been matched and
			// configured; every earlier rejection shows a message box and returns false.
			try
			{
				var preset = new ExportPreset();
				var presetReadResult = preset.ReadFromoFile(presetFilePath);
				if (presetReadResult.Code != ExportPreset.ReadResultCode.Success)
				{
					// A failed read with no message returns false without any dialog.
					if (!string.IsNullOrEmpty(presetReadResult.Message))
						DialogManager.ShowMessageBox(presetReadResult.Message, Resources.ErrorReadingPreset, MessageBoxButton.OK, MessageBoxImage.Question);
					return false;
				}
				if (preset.Format == null)
				{
					DialogManager.ShowMessageBox(Resources.PresetErrorGeneral, Resources.LoadPresetFailure, MessageBoxButton.OK, MessageBoxImage.Question);
					return false;
				}

				var currentView = ((FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel)?.GetActiveView());
				// Map and layout presets are refused while a presentation pane is active, before
				// the view-type checks below.
				if (preset.IsLayout || preset.IsMap)
				{
					if (FrameworkApplication.Panes.ActivePane is IPresentationPane)
					{
						DialogManager.ShowMessageBox(Resources.PresetErrorInPresentation, Resources.LoadPresetFailure, MessageBoxButton.OK, MessageBoxImage.Question);
						return false;
					}
				}
				// The active view comes from the active viewer pane, so a layout preset needs a
				// layout view and a map preset needs a map view.
				if (preset.IsLayout && !(currentView is LayoutViewInternal))
				{
					DialogManager.ShowMessageBox(Resources.PresetErrorLayoutInMap, Resources.LoadPresetFailure, MessageBoxButton.OK, MessageBoxImage.Question);
					return false;
				}
				else if (preset.IsMap && !(currentView is MapViewInternal))
				{
					DialogManager.ShowMessageBox(Resources.PresetErrorMapInLayout, Resources.LoadPresetFailure, MessageBoxButton.OK, MessageBoxImage.Question);
					return false;
				}

				// The format's size is locked before the format is handed to the export pane
				// below.
				preset.Format.LockSize();

				var vm = ExportDockPaneVM.GetExportDockPane();
				
				//Show the export pane
				if (!vm._shown)
				{
					await ShowExportPane();
				}

				//Select the extension
				foreach (var item in vm.TypeItems)
				{
					// Type names are matched by prefix against each item's extension or caption.
					if (preset.TypeName.StartsWith(item.Extension) || preset.TypeName.StartsWith(item.Caption)
						|| (preset.Ext == "SVGZ" && item.Extension == "SVGZ"))
					{
						// "SVGZ" also starts with "SVG", so an SVGZ preset could match the SVG
						// item first; skipping it lets the loop reach the SVGZ item.
						if (preset.Ext == "SVGZ" && item.Extension == "SVG")
							continue;

						// The type is selected before Refresh so the format is applied to that
						// type, then map series options are refreshed and the settings saved.
						vm.SelectedTypeItem = item;
						vm.Refresh(true, preset.Format, false);

						vm.RefreshMapSeriesOptions(true, preset.MapSeriesOptions);

						vm.SaveExportSettings(preset.Format);

						return true;
					}
				}

			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(Resources.PresetErrorGeneral, Resources.LoadPresetFailure, MessageBoxButton.OK, MessageBoxImage.Question);
				ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, Resources.LoadPresetFailure + " - " + ex.Message, false);
				return false;
			}
			// Reached when no file type in the pane matches the preset; no message is shown in
			// this case.
			return false;
		}

		/// <summary>
		/// Apply the preset of the given gallery item
		/// </summary>
		public async Task Apply(Layout unused, object item)
		{
			// Anything other than an ExportPresetGalleryItem is ignored.
			var galleryItem = item as ExportPresetGalleryItem;
			if (galleryItem == null)
				return;
			await ApplyPreset(galleryItem.FilePath);
		}

		//Show the Export Pane from the ribbon
		public static async Task ShowExportPane()
		{
			// The pane kind is chosen in order: report, layout, the active presentation, the
			// active map view, then the presentations module's active presentation; if none
			// applies, nothing is shown.
			bool reportPane = ExportDockPaneVM.IsReportPane(FrameworkApplication.Panes.ActivePane);
			ArcGIS.Desktop.Layouts.Layout layout = null;
			LayoutViewInternal layoutView = LayoutsModule.ActiveLayoutView;
			if (layoutView != null)
				layout = layoutView.Layout;
			var presentation = (FrameworkApplication.Panes?.ActivePane as ArcGIS.Desktop.Internal.Presentations.PresentationViewModel)?.Presentation;

			// A report pane uses the active layout view's layout and opens the pane in report
			// mode.
			if (reportPane && layout != null)
			{
				await ExportDockPaneVM.GetExportDockPane().ShowPane(layout.URI, layout.Name, ExportPane.Report);
			}
			else if (layoutView != null && layout != null)
			{
				await ExportDockPaneVM.GetExportDockPane().ShowPane(layout.URI, layout.Name, ExportPane.Layout);
			}
			else if (presentation is Presentation pre)
			{
				await ExportDockPaneVM.GetExportDockPane().ShowPane(pre.URI, pre.Name, ExportPane.Presentation);
			}
			else if (LayoutsModule.MappingInternal?.ActiveMapView?.Map != null)
			{
				await ExportDockPaneVM.GetExportDockPane().ShowPane(LayoutsModule.MappingInternal.ActiveMapView.MapURI, LayoutsModule.MappingInternal.ActiveMapView.Map.Name, ExportPane.Map);
			}
			else if (PresentationsModule.ActiveVM.Presentation is Presentation pres)
			{
				// This last branch takes the name from the presentation's definition, not from its
				// Name property.
				await ExportDockPaneVM.GetExportDockPane().ShowPane(pres.URI, pres.Definition.Name, ExportPane.Presentation);
			}
		}
	}

}
