/*
 * Backs the dialog that names an export preset and picks its folder, exposing the full path built
 * from both. PresetFullPath is computed on each read: it combines PresetFolder with PresetName, or
 * with the user export presets folder when no folder has been chosen. BrowsePathCmd opens a folder
 * browser and stores the chosen folder. OnOk and OnCancel set DialogResult for the view to act on.
 */
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Export
{
    internal class SavePresetDialogViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        private string _presetName = "";
        private string _presetFolder = "";
        private RelayCommand _browsePathCmd;

        public int TextBoxHeight { get; set; } = 100;

        public SavePresetDialogViewModel(string presetName)
        {
            this.PresetName = presetName;
            this.BrowsePathCmd = new RelayCommand(() => BrowseTemplatePath(), true);
            // PresetName is announced again after assignment; the setter itself forwards a
            // PresetFullPath notification only when SetProperty reports a change.
            NotifyPropertyChanged(() => PresetName);
        }
    
        public string PresetName
        {
            get { return _presetName; }
            set
            {
                // PresetFullPath depends on the name, so its change is raised whenever SetProperty
                // reports that the name changed.
                if (SetProperty(ref _presetName, value, () => PresetName))
                    NotifyPropertyChanged(() => PresetFullPath);
            }
        }

        public string PresetFullPath
        {
            get
            {
                // For example, name "MyPreset" with no folder gives UserExportPresetsPath combined
                // with "MyPreset"; no extension is added here.
                if (string.IsNullOrEmpty(_presetFolder))
                    return LayoutUtil.SafeCombine(LayoutsModule.UserExportPresetsPath, PresetName);

                return LayoutUtil.SafeCombine(_presetFolder, PresetName); ;
            }
        }

        public string PresetFolder
        {
            get { return _presetFolder; }
            // This setter does not raise PresetFullPath; BrowseTemplatePath raises it after
            // setting the folder.
            set { SetProperty(ref _presetFolder, value, () => PresetFolder); }
        }
        public bool ShowCancelButton { get; set; } = false;

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public void OnOk()
        {
            this.DialogResult = true;
        }

        public void OnCancel()
        {
            this.DialogResult = false;
        }

        public RelayCommand BrowsePathCmd { get => _browsePathCmd; set => _browsePathCmd = value; }

        private void BrowseTemplatePath()
        {
            var dialog = new Core.BrowseEnvironment("esri_browseDialogFilters_folders");
            // The browser starts at the current preset folder.
            dialog.InitialLocation = PresetFolder;
            dialog.SaveLocation = false;
            dialog.AlwaysUseInitialLocation = true;
            dialog.AllowImpliedNewFolderInResultPath = true;
            dialog.Title = Resources.TemplatePathTitle;
            dialog.ActionButtonAltText = Resources.Ok;

            // A cancelled dialog, a null result or an empty selection returns early and leaves the
            // folder unchanged.
            var ok = Core.BrowseDialog.ShowDialog(dialog);
            if (!ok.HasValue || !ok.Value)
                return;

            var newFolder = dialog.SelectedItems?.FirstOrDefault();
            if (newFolder == null)
                return;

            PresetFolder = newFolder.Path;
            NotifyPropertyChanged(() => PresetFullPath);
        }
    }
}
