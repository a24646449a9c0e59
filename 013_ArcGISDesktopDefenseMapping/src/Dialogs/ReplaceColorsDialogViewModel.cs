/*
 * View model for a dialog that replaces colors in a map, a layout or a custom style of the current
 * project. Reading ProjectItems fills _projectItems from the project and picks the entry matching
 * the catalog selection, which sets SelectedItemIndex and clears the color rows. PopulateColors or
 * LoadColorMappings then fill _items with source/target color pairs. AddCmd and RemoveCmd edit
 * those rows, and SaveCmd writes them to a .ccrx file. OK sends the chosen pairs to
 * DefenseMappingService.ReplaceAllColors on the worker thread, either in place or into a new style
 * file or item name. _selectedItemIndex must index _projectItems, so ProjectItems has to be read
 * before any command that uses the selected item.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.DefenseMapping.Dialogs
{
    internal class ReplaceColorsDialogViewModel : ViewModelBase
    {
        #region Constructors

        /// <summary>
        /// Leaves _currentProjectItemType at its enum default. Only the data-grid selection command
        /// is created eagerly; the other commands are created lazily by their getters.
        /// </summary>
        public ReplaceColorsDialogViewModel()
        {
            _projectItems = new List<ProjectItem>();
            _dataGridSelectedItemsCmd = new RelayCommand(sender =>
            {
                DataGridSelectedItemsChanged(sender);
            }, () => { return true; }, true, true);
        }

        /// <summary>
        /// Fixes which kind of project item the dialog lists, then raises change notices for the
        /// two properties derived from that kind.
        /// </summary>
        public ReplaceColorsDialogViewModel(ProjectItemType type)
        {
            _projectItems = new List<ProjectItem>();
            _currentProjectItemType = type;

            NotifyPropertyChanged(() => NoProjectItem);
            NotifyPropertyChanged(() => IsStyle);

            _projectItems = new List<ProjectItem>();
            _dataGridSelectedItemsCmd = new RelayCommand(sender =>
            {
                DataGridSelectedItemsChanged(sender);
            }, () => { return true; }, true, true);
        }
        #endregion
        #region PROPERTIES

        #region ProjectItems

        /// <summary>
        /// Rebuilds the list on every read. The reference item is the catalog's first selected
        /// item, or its current item when nothing is selected. The position of the entry whose name
        /// matches that item becomes SelectedItemIndex. For example, maps A, B and C with B
        /// selected give index 1. With no match the index stays 0, and with duplicate names the
        /// last match wins. For styles only custom styles are added, so the index counts within
        /// that filtered list.
        /// </summary>
        public List<ProjectItem> ProjectItems
        {
            get
            {
                _projectItems.Clear();

                var catalog = Project.GetActiveCatalogWindow();
                Item item = null;
                if (catalog.SelectedItems.Count() > 0)
                    item = catalog.SelectedItems.First();
				else
					item = catalog.CurrentItem;

				int count = 0;
				if (_currentProjectItemType == ProjectItemType.map)
				{
					var projectItems = Project.Current.GetItems<MapProjectItem>();
					foreach (MapProjectItem pi in projectItems)
					{
						if (pi.Name == item.Name)
							count = _projectItems.Count;
						ProjectItem projectItem = new ProjectItem(pi);
						_projectItems.Add(projectItem);
					}
				}
				else if (_currentProjectItemType == ProjectItemType.layout)
				{
					var projectItems = Project.Current.GetItems<Layouts.LayoutProjectItem>();
					foreach (Layouts.LayoutProjectItem pi in projectItems)
					{
						if (pi.Name == item.Name)
							count = _projectItems.Count;
						ProjectItem projectItem = new ProjectItem(pi);
						_projectItems.Add(projectItem);
					}
				}
				else
				{
					var projectItems = Project.Current.GetItems<StyleProjectItem>();
					foreach (StyleProjectItem pi in projectItems) // add all custom styles
					{
						if (pi.IsCustomStyle)
						{
							if (pi.Name == item.Name)
								count = _projectItems.Count;
							ProjectItem projectItem = new ProjectItem(pi);
							_projectItems.Add(projectItem);
						}
					}
				}
                // Assigning the index runs the setter's side effects: it clears the rows and
                // proposes a new file path or item name for the chosen entry.
                SelectedItemIndex = count;
                NotifyPropertyChanged(() => CanReplaceColors);
                return _projectItems;
            }
        }

        #endregion

        #region SelectedItemIndex

        private int _selectedItemIndex;
        /// <summary>
        /// Every assignment, including reassigning the same value, clears the loaded colors and
        /// sets ColorLoaded to false.
        /// </summary>
        public int SelectedItemIndex
        {
            get { return _selectedItemIndex; }
            set
            {
                ColorLoaded = false;
                _selectedItemIndex = value;
                NotifyPropertyChanged(() => SelectedItemIndex);

                if (_items == null)
                    _items = new ObservableCollection<ReplaceColorItem>();
                else
                    _items.Clear();

                // Returning here after the clear keeps an empty project list from being indexed.
                if (_projectItems.Count == 0)
                    return;

                var itemName = _projectItems[_selectedItemIndex].ToString();
                // Styles get a proposed path under the Personal folder's ArcGIS subfolder, built
                // from the item's FileName. Layouts and maps instead ask the service for a unique
                // name on the worker thread; the flag is true for layouts. That task is not
                // awaited, so NewItemName is filled in after the setter returns.
                if (_currentProjectItemType == ProjectItemType.style)
                    NewFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ArcGIS", _projectItems[_selectedItemIndex].FileName);
                else if (_currentProjectItemType == ProjectItemType.layout)
                    QueuedTask.Run(() => NewItemName = DefenseMappingManager.DefenseMappingService.GetUniqueName(Project.Current.GetID(), true, itemName)); 
                else
                    QueuedTask.Run(() => NewItemName = DefenseMappingManager.DefenseMappingService.GetUniqueName(Project.Current.GetID(), false, itemName));
            }
        }

        #endregion

        #region SelectedColorIndex

        public int SelectedColorIndex
        {
            get; set;
        }

        #endregion

        #region SelectedColorItems

        /// <summary>
        /// Replaced wholesale by DataGridSelectedItemsChanged; RemoveColor reads it.
        /// </summary>
        private IList _selectedColorItems = new ArrayList();
        public IList SelectedColorItems
        {
            get { return _selectedColorItems; }
            set
            {
                _selectedColorItems = value;
                NotifyPropertyChanged(() => SelectedColorItems);
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Plain storage; setting it raises no change notice.
        /// </summary>
        private string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        #endregion

        #region AddCmd

        private RelayCommand _addCmd;
        public ICommand AddCmd
        {
            get
            {
                return _addCmd ?? (_addCmd = new RelayCommand(() =>
                {
                    AddColor();
                }, true));
            }
        }

        private static readonly Random _rnd = new Random();

        private CIMColor GetRandomColor()
        {
            // One shared Random is used for every call. The upper bound of Next is exclusive, so each
            // channel is 0 to 254; alpha is fixed at 100.
            Random rnd = _rnd;
            return CIMColor.CreateRGBColor(rnd.Next(0, 255), rnd.Next(0, 255), rnd.Next(0, 255), 100);
        }

        /// <summary>
        /// Adds a row with independent random source and target colors. Marking it Replaced makes
        /// OK include it even when _updateAllColors is false.
        /// </summary>
        private void AddColor()
        {
            if (_items == null)
                _items = new ObservableCollection<ReplaceColorItem>();

            ReplaceColorItem item = new ReplaceColorItem(GetRandomColor(), GetRandomColor());
            item.Replaced = true;
            _items.Add(item);
            if (_items.Count > 0)
                ColorLoaded = true;
        }
        #endregion

        #region SaveCmd

        private RelayCommand _saveCmd;
        public ICommand SaveCmd
        {
            get
            {
                return _saveCmd ?? (_saveCmd = new RelayCommand(() =>
                {
                    SaveColorMappings();
                }, true));
            }
        }

        /// <summary>
        /// Writes one CIMColorReplacementRule per row. The CIM JSON text is serialized again as a
        /// single JSON string value, which is the form LoadColorMappings reads back. An existing
        /// file is deleted first because FileMode.CreateNew throws when the file exists. If that
        /// delete fails, a message is shown and nothing is written.
        /// </summary>
        private void SaveColorMappings()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = Properties.Resources.ReplaceColorsSaveDlgTitle;
            dlg.FileName = _projectItems[_selectedItemIndex].ToString();
            dlg.DefaultExt = "ccrx";
            dlg.Filter = Properties.Resources.ReplaceColorsDlgFileCaption + "|*.CCRX";
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = true;
            dlg.ValidateNames = true;
            dlg.InitialDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ArcGIS");
            var showresult = Internal.Framework.DialogManager.ShowFileDialog(dlg, Application.Current.MainWindow);
            if (showresult == false)
                return;
                        
            //delete the current file first
            try
			{
				if (System.IO.File.Exists(dlg.FileName))
					File.Delete(dlg.FileName);
			}
			catch
			{
                Internal.Framework.DialogManager.ShowMessageBox(Properties.Resources.ReplaceColorsDeleteExistingFileError, Properties.Resources.ReplaceColorsTitle, MessageBoxButton.OK, MessageBoxImage.Question);
				return;
			}

			var replacementRules = new List<CIMColorReplacementRule>();
            foreach (var item in _items)
            {
                CIMColorReplacementRule rule = new CIMColorReplacementRule();
                rule.InputColor = item.SourceColor;
                rule.OutputColor = item.TargetColor;
                replacementRules.Add(rule);
            }
            CIMColorReplacementDocument ccr = new CIMColorReplacementDocument();
            ccr.ReplacementRules = replacementRules.ToArray();

            var jsonString = ((CIMObject)ccr).ToJson();

			using (var file = File.Open(dlg.FileName, FileMode.CreateNew))
			using (var sw = new StreamWriter(file))
			using (var writer = new JsonTextWriter(sw))
			{
				var se = new JsonSerializer();
				se.Serialize(writer, jsonString);
			}
		}
        #endregion

        #region LoadCmd

        private RelayCommand _LoadCmd;
        public ICommand LoadCmd
        {
            get
            {
                return _LoadCmd ?? (_LoadCmd = new RelayCommand(() =>
                {
                    LoadColorMappings();
                }, true));
            }
        }
        #endregion

        #region LoadColorsCmd

        private RelayCommand _loadColorsCmd;

        public ICommand LoadColorsCmd
        {
            get
            {
                return _loadColorsCmd ?? (_loadColorsCmd = new RelayCommand(() =>
                {
                    PopulateColors();
                }, true));
            }
        }
        #endregion

        #region CanImport

        private bool _colorLoaded;
        public bool ColorLoaded
        {
            get { return _colorLoaded; }
            set
            {
                _colorLoaded = value;
                NotifyPropertyChanged(() => ColorLoaded);
            }
        }
        #endregion

        #region _updateAllColors

            /// <summary>
            /// Set to true after loading mappings from a file and to false after reading colors
            /// from the project item. While true, OK sends every row rather than only rows marked
            /// Replaced.
            /// </summary>
            private bool _updateAllColors;
        #endregion
        #region RemoveCmd

        private RelayCommand _removeCmd;
        public ICommand RemoveCmd
        {
            get
            {
                return _removeCmd ?? (_removeCmd = new RelayCommand(() =>
                {
                    RemoveColor();
                }, true));
            }
        }


        /// <summary>
        /// Going from the last index down keeps the remaining indices valid should the selection
        /// list shrink as rows are removed. Once no rows remain, ColorLoaded drops to false.
        /// </summary>
        private void RemoveColor()
        {
            for (int index = _selectedColorItems.Count - 1; index > -1; index--)
                _items.Remove(_selectedColorItems[index] as ReplaceColorItem);

            if (_items.Count <= 0)
                ColorLoaded = false;
        }
        #endregion

        #region DataGridSelectedItemsCmd
        private RelayCommand _dataGridSelectedItemsCmd;

        public ICommand DataGridSelectedItemsCmd
        {
            get { return _dataGridSelectedItemsCmd; }
        }

        /// <summary>
        /// A null or non-IList argument is ignored, so the previous selection is kept.
        /// </summary>
        internal void DataGridSelectedItemsChanged(object sender)
        {
            if (sender == null)
                return;

            var selectedItems = sender as IList;
            if (selectedItems == null)
                return;
            SelectedColorItems = selectedItems;
        }
        #endregion

        #region BrowseFileNameCmd

        private RelayCommand _browseFileNameCmd;
        public ICommand BrowseFileNameCmd
        {
            get
            {
                return _browseFileNameCmd ?? (_browseFileNameCmd = new RelayCommand(() =>
                {
                    BrowseFileName();
                }, true));
            }
        }
        #endregion

        #region OkCmd

        private RelayCommand _okCommand;
        public ICommand OkCmd
        {
            get
            {
                return _okCommand ?? (_okCommand = new RelayCommand(() =>
                {
                    OK();
                }, true));
            }
        }

        /// <summary>
        /// For a style written to a new file, the path is validated first; isValidFilePath also
        /// sets the message shown here. An existing file needs a Yes to be overwritten. Source and
        /// target colors are serialized pairwise, so the two arrays stay aligned by index.
        /// </summary>
        private void OK()
        {
            if (CreateNewFile == true && IsStyle)
            {
                if (isValidFilePath == false)
                {
                    Internal.Framework.DialogManager.ShowMessageBox(_InvalidFileNameMessage, Properties.Resources.ReplaceColorsTitle, MessageBoxButton.OK, MessageBoxImage.Question);
                    return;
                }
                else if (System.IO.File.Exists(NewFilePath) && Internal.Framework.DialogManager.ShowMessageBox(string.Format(Properties.Resources.ReplaceColorsFileOverwrite, NewFilePath), Properties.Resources.ReplaceColorsTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }
            var sourceColors = new List<string>();
            var targetColors = new List<string>();
            foreach(var item in _items)
            {
                if (item.Replaced || _updateAllColors ==true)
                {
                    sourceColors.Add(item.SourceColor.SerializeCartoXObject());
                    targetColors.Add(item.TargetColor.SerializeCartoXObject());
                }
            }
            // The last argument is empty unless CreateNewFile is true. In that case it is
            // NewFilePath for styles and NewItemName for maps and layouts.
            var proItem = _projectItems[_selectedItemIndex];
            QueuedTask.Run(() =>
            {
                DefenseMappingManager.DefenseMappingService.ReplaceAllColors(Project.Current.GetID(), proItem.Path,
                   sourceColors.ToArray(), targetColors.ToArray(), _currentProjectItemType == ProjectItemType.style ? (CreateNewFile == true ? NewFilePath : "") : (CreateNewFile == true ? NewItemName : ""));
                // After an in-place style change, each style item is reported as changed and
                // renamed to the item cache so views of the style refresh.
                if (_projectItems[_selectedItemIndex].Type == ProjectItemType.style && CreateNewFile == false)
                {
                    StyleProjectItem spt = proItem.Value as StyleProjectItem;
                    foreach (var sty in spt.GetItems())
                    {
                        ItemCacheFactory.Current.NotifyItemChanged(sty);
                        ItemCacheFactory.Current.NotifyItemsRenamed(sty);
                    }
                }
            });
           
            // The replacement task is not awaited, so the dialog result can be set before the
            // service call finishes. A result that is already set is left alone.
            if (DialogResult.HasValue == false)
                DialogResult = true;
        }
        /// <summary>
        /// Rejects null, empty, or any name containing one of the platform's invalid file-name
        /// characters.
        /// </summary>
        private bool IsValidFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;

            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char c in invalidFileNameChars)
            {
                if (fileName.Contains(c))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Tries an exclusive read/write open. Any exception, including access or read-only errors,
        /// is reported as in use.
        /// </summary>
        private bool FileIsInUse(FileInfo file)
        {
            FileStream stream = null;
            var isInUse = false;

            try
            {
                //If the file is locked this line of code will fail.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (Exception)
            {
                isInUse = true; //The file is unavailable because it is still being written to, not due to the fact it doesn't truely exist
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return isInUse;
        }
        /// <summary>
        /// Probes by creating a randomly named one-byte-buffer file that is deleted on close. Any
        /// exception means not writable.
        /// </summary>
        public bool IsDirectoryWritable(string dirPath)
        {
            try
            {
                using (File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, leaving its message in
        /// _InvalidFileNameMessage for OK to show. An exception, such as GetDirectoryName rejecting
        /// the path, keeps the generic PathIsInvalid message. For example, a .txt path in an
        /// existing writable folder passes the first four checks and fails on the extension, which
        /// is compared case-insensitively.
        /// </summary>
        private bool isValidFilePath
        {
            get
            {
                bool result = true;
                _InvalidFileNameMessage = Properties.Resources.PathIsInvalid;
                try
                {
                    string dirPath = Path.GetDirectoryName(NewFilePath);

                    if (string.IsNullOrWhiteSpace(NewFilePath))
                    {
                        _InvalidFileNameMessage = Properties.Resources.PathEmpty;
                        return false;
                    }

                    if (!Directory.Exists(dirPath))
                    {
                        _InvalidFileNameMessage = string.Format(Properties.Resources.PathNotExistErrorMsg,  "\"" + dirPath + "\"");
                        return false;
                    }

                    if (!IsDirectoryWritable(dirPath))
                    {
                        _InvalidFileNameMessage = string.Format(Properties.Resources.PathNoWritePermission, "\"" + dirPath + "\"");
                        return false;
                    }

                    if (!IsValidFileName(Path.GetFileName(NewFilePath)))
                    {
                        _InvalidFileNameMessage = string.Format(Properties.Resources.FileNameInvalid);
                        return false;
                    }

                    if (NewFilePath.ToLower().EndsWith(".stylx") == false)
                    {
                        _InvalidFileNameMessage = string.Format(Properties.Resources.FileNameInvalidExtension);
                        return false;
                     }

                    FileInfo fileInfo = new FileInfo(NewFilePath);
                    if (fileInfo.Exists && FileIsInUse(fileInfo))
                    {
                        _InvalidFileNameMessage = string.Format(Properties.Resources.FileNameInUse, "\"" + fileInfo.Name + "\""); 
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return result;
            }
        }

        /// <summary>
        /// NewFilePath changes only when the dialog is confirmed.
        /// </summary>
        private void BrowseFileName()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = Properties.Resources.ReplaceColorsSaveStylesDlgTitle;
            dlg.FileName = _projectItems[_selectedItemIndex].ToString();
            dlg.DefaultExt = "stylx";
            dlg.Filter = Properties.Resources.ReplaceColorsSaveStylesCaption + "|*.STYLX";
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = true;
            dlg.ValidateNames = true;
            dlg.InitialDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ArcGIS");
            var result = Internal.Framework.DialogManager.ShowFileDialog(dlg, Application.Current.MainWindow);
            if (result == false)
                return;

            NewFilePath = dlg.FileName;
        }

        #endregion

        #region NewFilePath

        public string NewFilePath { 
            get { return _newFilePath; }
            set            
            {
                _newFilePath = value;
                NotifyPropertyChanged(() => NewFilePath);
            }
        }

        #endregion

        #region NewItemName

        public string NewItemName
        {
            get { return _newItemName; }
            set
            {
                _newItemName = value;
                NotifyPropertyChanged(() => NewItemName);
            }
        }

        #endregion

        #region CreateNewFile

        public bool CreateNewFile
        {
            get { return _createNewFile; }
            set
            {
                _createNewFile = value;
                NotifyPropertyChanged(() => CreateNewFile);
            }
        }

        #endregion

        #region IsStyle

        /// <summary>
        /// Derived from the item type fixed at construction.
        /// </summary>
        public bool IsStyle
        {
            get
            {
                return (_currentProjectItemType == ProjectItemType.style);
            }
        }

        #endregion

        #region CanReplaceColors

        /// <summary>
        /// True once ProjectItems has found at least one entry; the ProjectItems getter raises its
        /// change notice.
        /// </summary>
        public bool CanReplaceColors
        {
            get
            {
                return _projectItems.Count > 0;
            }
        }
        #endregion

        #region NoProjectItem

        /// <summary>
        /// Picks the empty-list message for the current item type, with styles as the fallback.
        /// </summary>
        public string NoProjectItem
        {
            get
            {
                return _currentProjectItemType == ProjectItemType.layout ? Properties.Resources.ReplaceColorsNoLayouts : 
					(_currentProjectItemType == ProjectItemType.map ? Properties.Resources.ReplaceColorsNoMaps: Properties.Resources.ReplaceColorsNoStyles);
            }
        }
        #endregion

        #region  Items

        private ObservableCollection<ReplaceColorItem> _items;
        public ObservableCollection<ReplaceColorItem> Items
        {
            get
            {
                return _items;
            }
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Blocks the UI thread on Wait() while the worker thread fetches the item's colors,
        /// showing the wait cursor meanwhile. Each returned string is deserialized as XML into a
        /// CIMColor. Each row starts with identical source and target colors. A null result leaves
        /// an empty list but still sets ColorLoaded to true.
        /// </summary>
        private void PopulateColors()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var proItem = _projectItems[_selectedItemIndex];
            string[] colors = null;
            QueuedTask.Run(() =>
            {
                colors = DefenseMappingManager.DefenseMappingService.GetAllColors(Project.Current.GetID(),
                   proItem.Path);
            }).Wait();
           if (_items == null)
                _items = new ObservableCollection<ReplaceColorItem>();
            else
                _items.Clear();

            if (colors != null)
            {
                foreach (string color in colors)
                {
                    CIMColor colorObject = XmlUtil.DeserializeCIMObject(color) as CIMColor;
                    _items.Add(new ReplaceColorItem (colorObject, colorObject));
                }
            }
            NotifyPropertyChanged(() => Items);
            ColorLoaded = true;
            _updateAllColors = false;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Reads a single JSON value, expects it to be the string SaveColorMappings wrote, and
        /// parses that with CIMColorReplacementDocument.FromJson. Any failure, including a missing
        /// file, shows an error naming the file.
        /// </summary>
        private void LoadColorMappings()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Properties.Resources.ReplaceColorsOpenDlgTitle;
            dlg.DefaultExt = "ccrx";
            dlg.Filter = Properties.Resources.ReplaceColorsDlgFileCaption + "|*.CCRX";
            dlg.Multiselect = false;
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = false;
            dlg.ValidateNames = true;
            dlg.InitialDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ArcGIS");
            var result = Internal.Framework.DialogManager.ShowFileDialog(dlg, Application.Current.MainWindow);
            if (result == false)
                return;
                
            try
            {
                using (var file = File.OpenRead(dlg.FileName))
                using (var sr = new StreamReader(file))
                using (var reader = new JsonTextReader(sr))
                {
                    var se = new JsonSerializer();
                    var o = se.Deserialize(reader);
                    var ccr = CIMColorReplacementDocument.FromJson(o as string);
                    if (_items == null)
                        _items = new ObservableCollection<ReplaceColorItem>();
                    else
                        _items.Clear();
                    foreach (var rule in ccr.ReplacementRules)
                        _items.Add(new ReplaceColorItem(rule.InputColor, rule.OutputColor));
                }
            }
            catch
			{
                Internal.Framework.DialogManager.ShowMessageBox(string.Format(Properties.Resources.ReplaceColorsMappingFileError,
                    dlg.FileName), Properties.Resources.ReplaceColorsTitle, MessageBoxButton.OK, MessageBoxImage.Question);
			}

            // Rows from a file count as changes, so _updateAllColors makes OK send every row
            // whatever its Replaced flag.
            if (_items.Count > 0)
            {
                ColorLoaded = true;
                _updateAllColors = true;
            }
        }
        #endregion

        private ProjectItemType _currentProjectItemType;
        private Nullable<bool> _dialogResult;
        private List<ProjectItem> _projectItems;

        /// <summary>
        /// SetProperty stores the value and raises the change notice used to close the dialog.
        /// </summary>
        public Nullable<bool> DialogResult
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

        /// <summary>
        /// Filled by isValidFilePath; starts empty.
        /// </summary>
        private string _InvalidFileNameMessage = "";
        private string _newFilePath;
        private string _newItemName;
        private bool _createNewFile;

	}
}
