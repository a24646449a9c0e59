/*
 * Shows a dialog for choosing a PowerPoint template and a target presentation, then turns the
 * user's choice into a PPTSession. ConfigureSession is the entry point: it rebuilds both lists,
 * preselects the entries that match the incoming session, shows the dialog, and opens, reuses or
 * creates the chosen presentation when the user confirms. The Browse and OK commands share
 * _recentPresentations with ConfigureSession. Browsed files enter that list untyped, OK adds a
 * typed Recent copy, and the cleanup after each dialog drops the untyped entries. A single lazily
 * created instance serves every export, so recent entries persist across dialogs.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Office.Core;

namespace ArcGIS.Desktop.FullMotionVideo.Dialogs
{
    internal class PPTExportConfigurationViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Folder next to the running executable that is scanned for extra .pptx templates.
        /// </summary>
        private static readonly string _pptTemplateBathPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\..\\Resources\\FullMotionVideo";

        private const string Resources = @"\..\Resources\FullMotionVideo";
        /// <summary>
        /// Built-in templates whose Path starts unset, so the first RefreshTemplates extracts them
        /// from embedded resources and stores the temp file path on these shared objects for later
        /// refreshes to reuse.
        /// </summary>
        private static readonly List<TemplateInfo> _defaultTemplates = new List<TemplateInfo>
        {
            new TemplateInfo() { Name = "EsriFmvDefaultTemplate1" },
            new TemplateInfo() { Name = "EsriFmvDefaultTemplate2" },
        };
        private bool? _dialogResult;
        private readonly List<TemplateInfo> _availableTemplates = new List<TemplateInfo>();
        private TemplateInfo _selectedTemplate;
        /// <summary>
        /// Presentations remembered across dialogs. Entries with a null Type exist only between a
        /// browse and the end of that dialog.
        /// </summary>
        private readonly List<PresentationInfo> _recentPresentations = new List<PresentationInfo>();
        /// <summary>
        /// Backing list for AvailablePresentations: recent entries followed by the presentations
        /// currently open in PowerPoint.
        /// </summary>
        private readonly List<PresentationInfo> _availablePresentations = new List<PresentationInfo>();
        private PresentationInfo _selectedPresentation;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain the view model.
        /// </summary>
        private PPTExportConfigurationViewModel()
        {
            AvailableTemplates = new ListCollectionView(_availableTemplates);

            // Live grouping by Type shows Recent, Active and browsed (null Type) entries in
            // separate groups in the list.
            AvailablePresentations = new ListCollectionView(_availablePresentations) { IsLiveGrouping = true };
            AvailablePresentations.GroupDescriptions.Add(new PropertyGroupDescription(nameof(PresentationInfo.Type)));

            // CanInvokeOk keeps OK disabled until a presentation is selected and the template file
            // exists.
            OkCmd = new RelayCommand(InvokeOk, CanInvokeOk);
            BrowseCmd = new RelayCommand(InvokeBrowse);
        }

        /// <summary>
        /// Disconnects the relay commands when the view model is finalized.
        /// </summary>
        ~PPTExportConfigurationViewModel()
        {
            OkCmd?.Disconnect();
            BrowseCmd?.Disconnect();
        }

        #endregion Constructor

        internal class TemplateInfo
        {
            public string Name { get; set; }
            public string Path { get; set; }
        }

        internal class PresentationInfo
        {
            public string Type { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
        }

        #region Instance

        private static readonly Lazy<PPTExportConfigurationViewModel> _vm =
                new Lazy<PPTExportConfigurationViewModel>(() => new PPTExportConfigurationViewModel());

        public static PPTExportConfigurationViewModel Instance
        {
            get { return _vm.Value; }
        }

        #endregion Instance

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        #region Template

        public TemplateInfo SelectedTemplate
        {
            get => _selectedTemplate;
            set => SetProperty(ref _selectedTemplate, value, () => SelectedTemplate);
        }

        public ListCollectionView AvailableTemplates { get; private set; }

        /// <summary>
        /// Rebuilds the template list inside DeferRefresh so the view is refreshed once rather than
        /// after every add.
        /// </summary>
        private void RefreshTemplates()
        {
            using (AvailableTemplates.DeferRefresh())
            {
                _availableTemplates.Clear();
                foreach (var template in _defaultTemplates)
                {
                    // File.Exists returns false for the unset Path, which sends a first-time
                    // template down the extraction branch. If extraction fails, that template is
                    // left out.
                    if (File.Exists(template.Path))
                    {
                        _availableTemplates.Add(template);
                    }
                    else
                    {
                        if (ExtractEmbeddedTemplate(template.Name, out string path))
                        {
                            template.Path = path;
                            _availableTemplates.Add(template);
                        }
                    }
                }
                // A missing or unreadable template folder is ignored, so only the built-in
                // templates are listed.
                try
                {
                    foreach (var f in Directory.GetFiles(_pptTemplateBathPath, "*.pptx"))
                    {
                        _availableTemplates.Add(new TemplateInfo() { Name = Path.GetFileName(f), Path = f });
                    }
                }
                catch (Exception)
                {
                }
            }
            AvailableTemplates.Refresh();
        }
        #endregion

        #region Presentation

        public PresentationInfo SelectedPresentation
        {
            get => _selectedPresentation;
            set => SetProperty(ref _selectedPresentation, value, () => SelectedPresentation);
        }

        public ListCollectionView AvailablePresentations { get; private set; }

        /// <summary>
        /// Lists recent entries first, then one Active entry per open PowerPoint presentation.
        /// Unsaved presentations get the localized "not saved" text in place of a path.
        /// </summary>
        private void RefreshPresentations()
        {
            string GetPath(Presentation ppt)
            {
                if (string.IsNullOrEmpty(ppt.Path))
                {
                    return FMVToolResources.ExportToPowerPoint_NotSaved;
                }
                return ppt.FullName;
            }

            using (AvailablePresentations.DeferRefresh())
            {
                _availablePresentations.Clear();
                _availablePresentations.AddRange(_recentPresentations);
                foreach (var ppt in PPTExportUtility.PPTApplication.Presentations.OfType<Presentation>())
                {
                    _availablePresentations.Add(new PresentationInfo
                    {
                        Type = FMVToolResources.ExportToPowerPoint_TypeActive,
                        Name = ppt.Name,
                        Path = GetPath(ppt)
                    });
                }
            }
            AvailablePresentations.Refresh();
        }

        /// <summary>
        /// An unsaved presentation has no path, so it is matched by name. A saved one is matched by
        /// its full file name against the stored Path. This pairs with GetPath, which stores the
        /// "not saved" text for unsaved presentations.
        /// </summary>
        private bool Equals(Presentation ppt, PresentationInfo info)
        {
            if (string.IsNullOrEmpty(ppt.Path))
            {
                return ppt.Name == info.Name;
            }
            return ppt.FullName == info.Path;
        }
        #endregion

        /// <summary>
        /// Returns a new session built from the dialog choice when the user confirms. Otherwise it
        /// returns the session it was given unchanged, and it also does so after any error, which
        /// is reported in a message box.
        /// </summary>
        internal PPTSession ConfigureSession(PPTSession session)
        {
            // Finds the open PowerPoint presentation that the chosen entry refers to, or null when
            // none is open.
            Presentation GetOpenedPresentation(PresentationInfo info)
            {
                foreach (Presentation ppt in PPTExportUtility.PPTApplication.Presentations)
                {
                    if (Equals(ppt, info))
                    {
                        return ppt;
                    }
                }
                return null;
            }

            try
            {
                RefreshTemplates();
                RefreshPresentations();

                // Any exception here, for example when the session has no presentation, leaves the
                // corresponding selection empty rather than aborting the dialog.
                try { SelectedTemplate = _availableTemplates?.FirstOrDefault(t => t.Path == session.TemplatePath); } catch { SelectedTemplate = null; }
                try { SelectedPresentation = _availablePresentations?.FirstOrDefault(p => Equals(session.Presentation, p)); } catch { SelectedPresentation = null; }

                DialogManager.ShowDialog(this);
                // An unsaved active presentation passes the path check because its Path holds the
                // non-empty "not saved" text. GetOpenedPresentation then finds it by name.
                if (DialogResult == true &&
                    !string.IsNullOrEmpty(SelectedTemplate.Path) &&
                    !string.IsNullOrEmpty(SelectedPresentation.Path))
                {
                    Presentation presentation;
                    Presentation ppt = GetOpenedPresentation(SelectedPresentation);
                    if (ppt != null)
                    {
                        presentation = ppt;
                    }
                    else if (File.Exists(SelectedPresentation.Path))
                    {
                        // Opens the existing file read-write in a visible window, using the Open
                        // arguments ReadOnly, Untitled and WithWindow.
                        presentation = PPTExportUtility.PPTApplication.Presentations.Open(SelectedPresentation.Path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
                    }
                    else
                    {
                        // When the chosen path does not exist yet (typically a new name typed in
                        // the save-mode browse dialog), a new visible presentation is created and
                        // saved there at once.
                        presentation = PPTExportUtility.PPTApplication.Presentations.Add(MsoTriState.msoTrue);
                        presentation.SaveAs(SelectedPresentation.Path, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTrue);
                    }

                    return new PPTSession(presentation, SelectedTemplate.Path);
                }
            }
            catch (Exception)
            {
                DialogManager.ShowMessageBox(
                    FMVResources.PowerPointPresentationErrorMessage,
                    FMVResources.ExportPowerPointErrorTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            finally
            {
                // Do some cleanups
                DialogResult = null;
                _recentPresentations.RemoveAll(p => p.Type == null);
            }
            return session;
        }

        #region OK Command

        public RelayCommand OkCmd { get; private set; }

        /// <summary>
        /// Records the chosen presentation as Recent unless it is unsaved or already recorded with
        /// the same path. It then closes the dialog with a true result, or false if that fails.
        /// </summary>
        private void InvokeOk()
        {
            try
            {
                if (SelectedPresentation.Path != FMVToolResources.ExportToPowerPoint_NotSaved &&
                    _recentPresentations.FindIndex(p => p.Type == FMVToolResources.ExportToPowerPoint_TypeRecent && p.Path == SelectedPresentation.Path) == -1)
                {
                    _recentPresentations.Add(new PresentationInfo { Type = FMVToolResources.ExportToPowerPoint_TypeRecent, Name = SelectedPresentation.Name, Path = SelectedPresentation.Path });
                }
                DialogResult = true;
            }
            catch
            {
                DialogResult = false;
            }
        }

        private bool CanInvokeOk()
        {
            try
            {
                // File.Exists returns false for a null path, so OK also stays disabled when no
                // template is selected.
                return SelectedPresentation != null && File.Exists(SelectedTemplate?.Path);
            }
            catch (Exception e)
            {
                GeneralUtil.NotifyOnException(e);
            }

            return false;
        }
        #endregion OK Command

        #region Browse Command

        public RelayCommand BrowseCmd { get; private set; }
        /// <summary>
        /// Opens a save-mode file browser for .pptx files, so a file that does not exist yet can be
        /// named. The result is added as an untyped entry and selected.
        /// </summary>
        private void InvokeBrowse()
        {
            var browseProjectFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
            browseProjectFilter.BrowsingFilesMode = true;
            browseProjectFilter.Name = "*.pptx";
            browseProjectFilter.FileExtension = "*.pptx";
            browseProjectFilter.BrowsingFilesMode = true;

            var env = new BrowseEnvironment(browseProjectFilter)
            {
                Title = FMVResources.AddPowerPoint,
                InitialLocation = FMVWorkspace.DefaultExportedPowerPointFolder,
                IsMultipleSelect = false,
                OverwritePrompt = false,
                IsSaveMode = true
            };

            try
            {
                if (!string.IsNullOrEmpty(VideoUtil.BrowseToFileName(env)))
                {
                    SelectedPresentation = new PresentationInfo { Type = null, Name = Path.GetFileName(env.SelectedText), Path = env.SelectedText };
                    _recentPresentations.Add(SelectedPresentation);
                    RefreshPresentations();
                }
            }
            catch (Exception e)
            {
                GeneralUtil.NotifyOnException(e);
            }
        }
        #endregion

        /// <summary>
        /// Copies the embedded template resource named after the template into a new temp file and
        /// returns its path. It returns false with an empty path when the resource is absent or any
        /// step throws.
        /// </summary>
        internal static bool ExtractEmbeddedTemplate(string name, out string path)
        {
            path = string.Empty;
            try
            {
                using (var s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ArcGIS.Desktop.FullMotionVideo.LocalResources.PowerPointTemplates." + name + ".pptx"))
                {
                    if (s != null)
                    {
                        var b = new byte[s.Length];
                        s.Read(b, 0, (int)s.Length);
                        path = Path.GetTempFileName();
                        File.WriteAllBytes(path, b);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
