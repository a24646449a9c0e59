/*
 * Backs a dialog where the user reorders, renames, duplicates, adds, deletes, exports and imports
 * settings templates held in the caller's ObservableCollection, so every edit lands directly in
 * that collection. Selection and rename state live on each SettingsTemplate's IsSelected and
 * IsEditing flags, and each command's can-execute check reads them. Export writes a JSON array of
 * three values: the template, with its two file paths possibly cleared, followed by two
 * FileWrapper objects that carry either a copy of a file's text or nothing. Import, through a file
 * drop or ImportCmd, reads those three values back, may ask where to write the embedded files, and
 * then appends the template. FileWrapper reads or writes a file's text and leaves FullName null
 * when the read or write fails.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class OrganizeTemplatesViewModel : OKDialogViewModelBase, IItemSelectionVM, IItemDoubleClickedVM, IFilesDroppedVM, IDragSource, IDropTarget, ITextBoxEditing
    {
        /// <summary>
        /// Keeps a reference to the caller's collection, not a copy, so moves, removals and
        /// additions made here are seen by the caller.
        /// </summary>
        public OrganizeTemplatesViewModel(ObservableCollection<SettingsTemplate> templateColl)
        {
            _settingsTemplateCollection = templateColl;
        }

        private ObservableCollection<SettingsTemplate> _settingsTemplateCollection;
        public ObservableCollection<SettingsTemplate> SettingsTemplateCollection
        {
            get
            {
                return _settingsTemplateCollection;
            }
        }

        #region Items
        /// <summary>
        /// Mirrors list selection into IsSelected, which every selection-based command reads;
        /// objects that are not SettingsTemplate are ignored.
        /// </summary>
        public void SetItemSelection(object o, bool selected)
        {
            SettingsTemplate item = o as SettingsTemplate;
            if (item != null)
                item.IsSelected = selected;
        }

        /// <summary>
        /// Double-clicking an item has no effect.
        /// </summary>
        public void ItemDoubleClicked(object o)
        { }

        public void StartDrag(DragInfo dragInfo)
        {
            if (dragInfo.SourceItem is SettingsTemplate)
                Utils.Do_DragDrop_StartDrag<SettingsTemplate>(dragInfo);
        }

        /// <summary>
        /// Template objects dragged onto a template-bound list get an insert marker, and any other
        /// data over such a list goes to the file check, limited to .lxttmpl, whose handled state
        /// and effects are copied back.
        /// </summary>
        public void OnDragOver(DropInfo dropInfo)
        {
            if (dropInfo.Data is IList<SettingsTemplate> &&
                    (dropInfo.VisualTarget as System.Windows.Controls.ItemsControl)?.ItemsSource is IList<SettingsTemplate>)
            {
                dropInfo.Handled = true;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                // Reference equality on the source collection decides the effect: Move when
                // reordering within this list, Copy when the items come from another collection.
                dropInfo.Effects = Object.ReferenceEquals(SettingsTemplateCollection, dropInfo.DragInfo.SourceCollection) ? System.Windows.DragDropEffects.Move : System.Windows.DragDropEffects.Copy;
            }
            else if ((dropInfo.VisualTarget as System.Windows.Controls.ItemsControl)?.ItemsSource is IList<SettingsTemplate>)
            {
                Utils.FileFolder_DragEnterOver(dropInfo.VisualTarget, dropInfo.DragEventArgs, false, ".lxttmpl");
                dropInfo.Handled = dropInfo.DragEventArgs.Handled;
                dropInfo.Effects = dropInfo.DragEventArgs.Effects;
            }
        }

        /// <summary>
        /// Follows the same two cases as OnDragOver: it reorders within this collection, or copies
        /// items in from another collection using the SettingsTemplate copy constructor as the
        /// factory.
        /// </summary>
        public void OnDrop(DropInfo dropInfo)
        {
            if (dropInfo.Data is IList<SettingsTemplate> &&
                    (dropInfo.VisualTarget as System.Windows.Controls.ItemsControl)?.ItemsSource is IList<SettingsTemplate>)
            {
                dropInfo.Handled = true;
                if (ReferenceEquals(SettingsTemplateCollection, dropInfo.DragInfo.SourceCollection))
                    Utils.Do_DragDrop_Move<SettingsTemplate>(dropInfo, SettingsTemplateCollection);
                else
                    Utils.Do_DragDrop_Copy<SettingsTemplate>(dropInfo, SettingsTemplateCollection, (o) => new SettingsTemplate(o));
            }
            else if ((dropInfo.VisualTarget as System.Windows.Controls.ItemsControl)?.ItemsSource is IList<SettingsTemplate>)
            {
                // Dropped files take the same import path as ImportCmd.
                filesDropped(Utils.FileFolder_Drop(dropInfo.VisualTarget, dropInfo.DragEventArgs, false, ".lxttmpl"));
                dropInfo.Handled = dropInfo.DragEventArgs.Handled;
                dropInfo.Effects = dropInfo.DragEventArgs.Effects;
            }
        }
        #endregion Items

        #region commands
        /// <summary>
        /// Stops at the first selected item, so it is cheaper than SelectedCount when only presence
        /// matters.
        /// </summary>
        private bool HasAnySelected()
        {
            foreach (var temp in SettingsTemplateCollection)
                if (temp.IsSelected)
                    return true;
            return false;
        }

        /// <summary>
        /// Scans the whole collection; commands that need exactly one selection compare this count
        /// with 1.
        /// </summary>
        private int SelectedCount()
        {
            int cnt = 0;
            foreach (var temp in SettingsTemplateCollection)
                if (temp.IsSelected)
                    ++cnt;
            return cnt;
        }

        private ICommand _selectAllCmd;
        public ICommand SelectAllCmd
        {
            get
            {
                if (_selectAllCmd == null)
                {
                    // Acts on the ListBox passed as the command parameter and does nothing for any
                    // other parameter.
                    _selectAllCmd = new RelayCommand((o) => (o as System.Windows.Controls.ListBox)?.SelectAll(), () => true);
                }
                return _selectAllCmd;
            }
        }

        private ICommand _deleteSelectedCmd;
        public ICommand DeleteSelectedCmd
        {
            get
            {
                if (_deleteSelectedCmd == null)
                {
                    _deleteSelectedCmd = new RelayCommand(() =>
                    {
                        // Walks backwards so RemoveAt does not shift items not yet visited.
                        // Walking forwards with items 1 and 2 selected, removing 1 would slide the
                        // old item 2 into slot 1, and the loop would then skip it.
                        for (var ii = SettingsTemplateCollection.Count - 1; 0 <= ii; --ii)
                            if (SettingsTemplateCollection[ii].IsSelected)
                                SettingsTemplateCollection.RemoveAt(ii);
                    },
                    () => HasAnySelected());
                }
                return _deleteSelectedCmd;
            }
        }

        private ICommand _moveUpCmd;
        public ICommand MoveUpCmd
        {
            get
            {
                if (_moveUpCmd == null)
                {
                    _moveUpCmd = new RelayCommand(() =>
                    {
                        // Each selected item swaps with the one above, top to bottom. With [A,B,C]
                        // and B and C selected: B moves to 0 giving [B,A,C], then C moves to 1
                        // giving [B,C,A], so the block keeps its order.
                        for (var ii = 1; ii < SettingsTemplateCollection.Count; ++ii)
                            if (SettingsTemplateCollection[ii].IsSelected)
                                SettingsTemplateCollection.Move(ii, ii - 1);
                    },
                    () => HasAnySelected() && !SettingsTemplateCollection[0].IsSelected);
                }
                return _moveUpCmd;
            }
        }

        private ICommand _moveDownCmd;
        public ICommand MoveDownCmd
        {
            get
            {
                if (_moveDownCmd == null)
                {
                    _moveDownCmd = new RelayCommand(() =>
                    {
                        // Mirror of MoveUpCmd: it walks bottom to top from the second-to-last
                        // item, so adjacent selected items keep their order.
                        for (var ii = SettingsTemplateCollection.Count - 2; 0 <= ii; --ii)
                            if (SettingsTemplateCollection[ii].IsSelected)
                                SettingsTemplateCollection.Move(ii, ii + 1);
                    },
                    () => HasAnySelected() && !SettingsTemplateCollection[SettingsTemplateCollection.Count - 1].IsSelected);
                }
                return _moveDownCmd;
            }
        }

        #region Renames
        /// <summary>
        /// Losing focus commits the edited text, the same as pressing Enter.
        /// </summary>
        public void txtBoxLostFocus(string text)
        {
            saveRename(text);
        }

        /// <summary>
        /// Escape discards the edit and ignores the text.
        /// </summary>
        public void txtBoxEscapeKey(string text)
        {
            abandonRename();
        }

        public void txtBoxEnterKey(string text)
        {
            saveRename(text);
        }

        /// <summary>
        /// Starts a rename only when exactly one item is selected.
        /// </summary>
        public void renameClick()
        {
            if (RenameSelectedCmd.CanExecute(null))
                RenameSelectedCmd.Execute(null);
        }

        private ICommand _renameSelectedCmd;
        public ICommand RenameSelectedCmd
        {
            get
            {
                if (_renameSelectedCmd == null)
                {
                    _renameSelectedCmd = new RelayCommand(() =>
                        {
                            // Clears any earlier edit first, so at most one item is in edit mode.
                            // saveRename relies on this because it stops at the first editing
                            // item.
                            abandonRename();
                            for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                                if (SettingsTemplateCollection[ii].IsSelected)
                                    SettingsTemplateCollection[ii].IsEditing = true;
                        },
                        () => 1 == SelectedCount());
                }
                return _renameSelectedCmd;
            }
        }

        private ICommand _abandonRenameCmd;
        public ICommand AbandonRenameCmd
        {
            get
            {
                if (_abandonRenameCmd == null)
                {
                    _abandonRenameCmd = new RelayCommand(() => abandonRename(), () => true);
                }
                return _abandonRenameCmd;
            }
        }

        private void abandonRename()
        {
            for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                SettingsTemplateCollection[ii].IsEditing = false;
        }

        /// <summary>
        /// Stores the name on the first item in edit mode and ends the edit, with no check for
        /// empty or repeated names; if no item is editing, nothing changes.
        /// </summary>
        private void saveRename(string name)
        {
            for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                if (SettingsTemplateCollection[ii].IsEditing)
                {
                    SettingsTemplateCollection[ii].Name = name;
                    SettingsTemplateCollection[ii].IsEditing = false;
                    return;
                }
        }

        private ICommand _saveRenameCmd;
        public ICommand SaveRenameCmd
        {
            get
            {
                if (_saveRenameCmd == null)
                {
                    // The command parameter becomes the name as text, so a null parameter stores a
                    // null name.
                    _saveRenameCmd = new RelayCommand((o) => saveRename(o?.ToString()), () => true);
                }
                return _saveRenameCmd;
            }
        }
        #endregion Renames

        private ICommand _duplicateSelectedCmd;
        public ICommand DuplicateSelectedCmd
        {
            get
            {
                if (_duplicateSelectedCmd == null)
                {
                    // Appends a copy of the single selected item at the end. The loop always ends
                    // after that first match: it breaks when there is no ListBox, otherwise it
                    // scrolls to the copy and returns.
                    _duplicateSelectedCmd = new RelayCommand((o) =>
                    {
                        for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                            if (SettingsTemplateCollection[ii].IsSelected)
                            {
                                var newElement = new SettingsTemplate(SettingsTemplateCollection[ii]);
                                // The name list is built before Add, so the copy's name is made
                                // unique against the original and every other existing name.
                                newElement.Name = Utils.MakeUniqueName_ParentheticalNumbers(newElement.Name, SettingsTemplateCollection.Select((stmp, idx) => stmp.Name).ToList());
                                SettingsTemplateCollection.Add(newElement);

                                var listBox = o as System.Windows.Controls.ListBox;
                                if (listBox == null)
                                    break;
                                listBox.ScrollIntoView(newElement);
                                return;
                            }
                    },
                    () => 1 == SelectedCount());
                }
                return _duplicateSelectedCmd;
            }
        }

        private ICommand _addNewCmd;
        public ICommand AddNewCmd
        {
            get
            {
                if (_addNewCmd == null)
                {
                    _addNewCmd = new RelayCommand((o) =>
                    {
                        // The new template gets a unique default name. With a ListBox, the
                        // selection is replaced by just this item and a rename starts on it.
                        var newElement = new SettingsTemplate();
                        newElement.Name = Utils.MakeUniqueName_ParentheticalNumbers(ExtractLocationsRes.NewTemplateName, SettingsTemplateCollection.Select((stmp, idx) => stmp.Name).ToList());
                        newElement.updateValues();
                        SettingsTemplateCollection.Add(newElement);

                        var listBox = o as System.Windows.Controls.ListBox;
                        if (listBox != null)
                        {
                            listBox.ScrollIntoView(newElement);
                            listBox.UnselectAll();
                            listBox.SelectedItems.Add(newElement);
                            // RenameSelectedCmd puts every item whose IsSelected is true into edit
                            // mode, so the new item enters rename only once its ListBox selection
                            // has reached IsSelected.
                            RenameSelectedCmd.Execute(null);
                        }
                    },
                    () => true);
                }
                return _addNewCmd;
            }
        }

        /// <summary>
        /// Shared buffer size for every file stream, reader, writer and FileWrapper call here.
        /// </summary>
        private const int bufferSize = 4096; // 4K for template files

        private ICommand _exportSelectedCmd;
        public ICommand ExportSelectedCmd
        {
            get
            {
                if (_exportSelectedCmd == null)
                {
                    _exportSelectedCmd = new RelayCommand(() =>
                    {
                        for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                            if (SettingsTemplateCollection[ii].IsSelected)
                            {
                                // The quick export embeds copies of both referenced files;
                                // ExportSelectedDetailsCmd lets the user choose for each file.
                                exportSettingsTemplateToFile(SettingsTemplateCollection[ii], FileInTemplate.includeCopy, FileInTemplate.includeCopy);
                                break;
                            }
                    },
                    () => 1 == SelectedCount());
                }
                return _exportSelectedCmd;
            }
        }

        private ICommand _exportSelectedDetailsCmd;
        public ICommand ExportSelectedDetailsCmd
        {
            get
            {
                if (_exportSelectedDetailsCmd == null)
                {
                    _exportSelectedDetailsCmd = new RelayCommand(() =>
                    {
                        for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                            if (SettingsTemplateCollection[ii].IsSelected)
                            {
                                var dialog = new ExportTemplateFileDetailsViewModel(SettingsTemplateCollection[ii]);
                                DialogManager.ShowDialog(dialog, this);
                                // A cancelled or closed dialog, where a null result counts as
                                // false, exports nothing.
                                if (!dialog.DialogResult.GetValueOrDefault())
                                    break;
                                exportSettingsTemplateToFile(SettingsTemplateCollection[ii], dialog.IncludeCAFile, dialog.IncludeCLFile);
                                break;
                            }
                        },
                        () =>
                        {
                            SettingsTemplate selected = null;
                            for (var ii = 0; ii < SettingsTemplateCollection.Count; ++ii)
                                if (SettingsTemplateCollection[ii].IsSelected)
                                {
                                    selected = SettingsTemplateCollection[ii];
                                    break;
                                }
                            // Needs exactly one selection that references at least one of the two
                            // files, since otherwise there is nothing to choose; the
                            // null-conditional covers the case where nothing is selected.
                            return 1 == SelectedCount() && (!string.IsNullOrEmpty(selected?.CustomAttributesActiveFile) || !string.IsNullOrEmpty(selected?.CustomLocationsActiveFile));
                        });
                }
                return _exportSelectedDetailsCmd;
            }
        }

        private void exportSettingsTemplateToFile(SettingsTemplate stExport, FileInTemplate includeCAfile, FileInTemplate includeCLfile)
        {
            // An empty or null path from the save browser means nothing is written.
            var newTemplateFileName = Utils.browseToSaveFile(ExtractLocationsRes.ExportLocateXTTemplateFile, ExtractLocationsRes.LocateXTTemplateFile, Utils.MakeValidFileName(stExport.Name + ".lxttmpl"), ".lxttmpl", null);
            if (!string.IsNullOrEmpty(newTemplateFileName))
            {
                // FileMode.Create overwrites any existing file at that path.
                using (var fileStream = new FileStream(newTemplateFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, bufferSize, FileOptions.SequentialScan))
                {
                    using (var sw = new StreamWriter(fileStream, Encoding.UTF8, bufferSize, false))
                    {
                        using (var jsonWriter = new JsonTextWriter(sw))
                        {
                            // The paths are cleared on this new object, not on stExport, so the
                            // template in the list keeps its files.
                            var settingsToWrite = new SettingsTemplate(stExport);
                            // The original paths are kept here so the files can still be read for
                            // embedding after the template's fields are cleared.
                            var fileInoneToWrite = settingsToWrite.CustomAttributesActiveFile;
                            var fileInTwoToWrite = settingsToWrite.CustomLocationsActiveFile;
                            // A path stays in the template only for includeReference. includeCopy
                            // or any other choice clears it, so an embedded copy is not also
                            // referenced at its old location.
                            if (FileInTemplate.includeReference != includeCAfile)
                                settingsToWrite.CustomAttributesActiveFile = null;
                            if (FileInTemplate.includeReference != includeCLfile)
                                settingsToWrite.CustomLocationsActiveFile = null;

                            // The array always has three elements: template, custom-attributes
                            // wrapper, custom-locations wrapper. A file that is not copied becomes
                            // an empty wrapper whose properties are null.
                            jsonWriter.WriteStartArray();
                            jsonWriter.WriteRawValue(JsonConvert.SerializeObject(settingsToWrite));
                            // The FileWrapper constructor reads the file here; if the read fails,
                            // the wrapper holds nulls and imports as no file.
                            if (FileInTemplate.includeCopy == includeCAfile)
                                jsonWriter.WriteRawValue(JsonConvert.SerializeObject(new FileWrapper(fileInoneToWrite, bufferSize)));
                            else
                                jsonWriter.WriteRawValue(JsonConvert.SerializeObject(new FileWrapper()));
                            if (FileInTemplate.includeCopy == includeCLfile)
                                jsonWriter.WriteRawValue(JsonConvert.SerializeObject(new FileWrapper(fileInTwoToWrite, bufferSize)));
                            else
                                jsonWriter.WriteRawValue(JsonConvert.SerializeObject(new FileWrapper()));
                            jsonWriter.WriteEndArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each path is read as the three-element array written by exportSettingsTemplateToFile.
        /// Malformed JSON skips that file. Cancelling the import dialog stops the whole loop, so
        /// the remaining files are not imported either.
        /// </summary>
        public void filesDropped(string[] paths)
        {
            foreach (var file in paths)
            {
                using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite, bufferSize, FileOptions.SequentialScan))
                {
                    using (StreamReader sr = new StreamReader(fileStream, Encoding.UTF8, true, bufferSize, false))
                    {
                        using (var jsonReader = new JsonTextReader(sr))
                        {
                            jsonReader.SupportMultipleContent = true;
                            SettingsTemplate importedST = null;
                            FileWrapper importedCAf = null;
                            FileWrapper importedCLf = null;
                            try
                            {
                                // The first Read lands on the array start and the second on the
                                // first element; & does not short-circuit, so both reads always
                                // run. The element is deserialized into a JSON token and passed
                                // back as JSON text to the SettingsTemplate string constructor.
                                if ((jsonReader.Read() & jsonReader.Read()))
                                    importedST = new SettingsTemplate(new JsonSerializer().Deserialize(jsonReader).ToString());
                                // Each later Read moves to the next element. A missing element
                                // leaves its wrapper null, which counts as no file.
                                if (jsonReader.Read())
                                        importedCAf = new JsonSerializer().Deserialize<FileWrapper>(jsonReader);
                                if (jsonReader.Read())
                                        importedCLf = new JsonSerializer().Deserialize<FileWrapper>(jsonReader);
                            }
                            catch (JsonException)
                            {
                                // Skips only this file; the using blocks still dispose its reader
                                // and stream.
                                continue;
                            }

                            if (null != importedST)
                            {
                                // A wrapper counts as an embedded file when it has either a name
                                // or contents.
                                var hasCF = null != importedCAf && !importedCAf.IsEmpty;
                                var hasLF = null != importedCLf && !importedCLf.IsEmpty;
                                var importDlg = new ImportTemplateFileDetailsViewModel(file, importedST, importedCAf?.FullName, hasCF, importedCLf?.FullName, hasLF);
                                // Templates with no embedded files are added without showing the
                                // dialog, and importDlg is then never read.
                                if (hasCF || hasLF)
                                {
                                    DialogManager.ShowDialog(importDlg, this);
                                    if (!importDlg.DialogResult.GetValueOrDefault())
                                        break;
                                }
                                if (hasCF)
                                {
                                    // The path from the file is always dropped. It is replaced by
                                    // the newly written file only when the user chose to include
                                    // that file.
                                    importedST.CustomAttributesActiveFile = null;
                                    if (importDlg.IncludeCAFile)
                                    {
                                        // writeToFilename swallows write errors and then leaves
                                        // FullName null, so the template gets no file when
                                        // nothing was written there.
                                        importedCAf.writeToFilename(importDlg.CAFileName, bufferSize);
                                        importedST.CustomAttributesActiveFile = importedCAf.FullName;
                                    }
                                }
                                if (hasLF)
                                {
                                    importedST.CustomLocationsActiveFile = null;
                                    if (importDlg.IncludeCLFile)
                                    {
                                        // Same pattern as the custom-attributes file: after a
                                        // failed write FullName is null, so the template is left
                                        // without this file.
                                        importedCLf.writeToFilename(importDlg.CLFileName, bufferSize);
                                        importedST.CustomLocationsActiveFile = importedCLf.FullName;
                                    }
                                }
                                // Called before adding, as AddNewCmd also does for new templates.
                                importedST.updateValues();
                                SettingsTemplateCollection.Add(importedST);
                            }
                        }
                    }
                }
            }
        }

        private ICommand _importCmd;
        public ICommand ImportCmd
        {
            get
            {
                if (_importCmd == null)
                {
                    _importCmd = new RelayCommand(() =>
                    {
                        // The user picks one or more .lxttmpl files; an empty pick imports
                        // nothing.
                        var imports = Utils.browseForFilesFolders(ExtractLocationsRes.ImportLocateXTTemplateFile, ExtractLocationsRes.LocateXTTemplateFile, null, false, ".lxttmpl", true);
                        if (0 < imports.Count)
                            filesDropped(imports.ToArray());
                    },
                    () => true);
                }
                return _importCmd;
            }
        }
        #endregion commands
    }

    /// <summary>
    /// Carries a file's path and full text as the two JSON properties of an exported template. The
    /// parameterless constructor gives the empty wrapper written for files that are not copied, and
    /// it is also the one Json.NET uses when reading.
    /// </summary>
    class FileWrapper
    {
        public FileWrapper() { }

        /// <summary>
        /// Any failure, including a null or missing path, clears both properties, so the wrapper
        /// then counts as empty. The text is read as UTF-8 with byte-order-mark detection.
        /// </summary>
        public FileWrapper(string filePath, int bufferSize = 4096 /* 4K */)
        {
            try
            {
                FullName = filePath;
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite, bufferSize, FileOptions.SequentialScan))
                {
                    using (var sr = new StreamReader(fileStream, Encoding.UTF8, true, bufferSize, false))
                    {
                        Contents = sr.ReadToEnd();
                    }
                }
            }
            catch
            {
                FullName = null;
                Contents = null;
            }
        }

        /// <summary>
        /// FullName is cleared first and set only after the write completes, so afterwards it is
        /// non-null only if the file was written. Existing files are overwritten, and null Contents
        /// produces an empty file.
        /// </summary>
        public void writeToFilename(string fileName, int bufferSize = 4096 /* 4K */)
        {
            try
            {
                FullName = null;
                using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, bufferSize, FileOptions.SequentialScan))
                {
                    using (var sw = new StreamWriter(fileStream, Encoding.UTF8, bufferSize, false))
                    {
                        sw.Write(Contents);
                    }
                }
                FullName = fileName;
            }
            catch
            {
                // should not encounter these problems, since the user chose the file.
            }
        }

        public string FullName { get; set; }

        public string Contents { get; set; }

        /// <summary>
        /// Kept out of the JSON, so an exported wrapper holds only FullName and Contents.
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(FullName) && string.IsNullOrEmpty(Contents);
            }
        }
    }
}
