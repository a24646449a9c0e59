/*
 * Backs a dialog that replaces colors in a map, layout or custom style of the current project.
 * Reading the ProjectItems list fills the item choices and sets SelectedItemIndex. That selection
 * clears the color rows and proposes a new name or style path. The colors come either from the
 * item on QueuedTask or from a .ccrx rule file, and are edited as source/target rows in Items. OK
 * sends the chosen rows to the defense mapping service. Initialize and PrepareForClosing register
 * and unregister this object as the color management settings provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DefenseMapping.Internal.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using static ArcGIS.Desktop.Internal.Mapping.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using ColorManagementSettings = ArcGIS.Desktop.Internal.Mapping.ColorManagementSettings;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Dialogs
{
    using Resources = ArcGIS.Desktop.DefenseMapping.Internal.Properties.Resources;
    // Utilities here is the mapping's (the color settings provider), not this part's Internal.Utilities namespace.
    using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
  /// <summary>
  /// Works as the dialog's view model and as the color management settings provider while the
  /// dialog is open; the settings it hands out are those read from the item whose colors were last
  /// loaded.
  /// </summary>
  internal class ReplaceColorsDialogViewModel : ViewModelBase, IColorManagementSettingsProvider
  {
    #region public members
    /// <summary>
    /// dialog result
    /// </summary>
    private bool? _dialogResult;
    /// <summary>
    /// Stays null until OK sets it to true, and OK only sets it while it is still null.
    /// </summary>
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    #endregion
    #region Project Items

    /// <summary>
    /// Filled again on every read of ProjectItems; SelectedItemIndex, OK and BrowseFileName index
    /// into it, so it must be populated before any of them run.
    /// </summary>
    private List<ProjectItem> _projectItems;
    /// <summary>
    /// Chooses which project items are listed, which naming path SelectedItemIndex takes, and the
    /// value of IsStyle and NoProjectItem.
    /// </summary>
    private ProjectItemType _currentProjectItemType;
    /// <summary>
    /// Leaves the item type at its default and only wires the data grid selection command.
    /// </summary>
    public ReplaceColorsDialogViewModel()
    {
      _projectItems = new List<ProjectItem>();

      _dataGridSelectedItemsCmd = new RelayCommand((sender) =>
      {
        DataGridSelectedItemsChanged(sender);
      }, () => { return true; });
    }

    public ReplaceColorsDialogViewModel(ProjectItemType type)
    {
      _projectItems = new List<ProjectItem>();
      _currentProjectItemType = type;
      // NoProjectItem and IsStyle are computed from the item type alone, so bindings are told to
      // read them again once the type is set.
      this.NotifyPropertyChanged(() => NoProjectItem);
      this.NotifyPropertyChanged(() => IsStyle);

      _projectItems = new List<ProjectItem>();

      _dataGridSelectedItemsCmd = new RelayCommand((sender) =>
      {
        DataGridSelectedItemsChanged(sender);
      }, () => { return true; });
    }
    
    /// <summary>
    /// Each read clears and rebuilds the list, then sets SelectedItemIndex. That wipes any loaded
    /// color rows and recomputes the proposed name, so repeated reads by the view reset the dialog
    /// state.
    /// </summary>
    public List<ProjectItem> ProjectItems
    {
      get
      {
        _projectItems.Clear();
        var activeCatalog = Project.GetActiveCatalogWindow();
        // Prefers the first item selected in the active catalog window and falls back to the item
        // that window is showing; its name decides which entry is preselected.
        var activeItem = activeCatalog.SelectedItems.Any() ? activeCatalog.SelectedItems.First() : ((IProjectView)activeCatalog).CurrentItem;
        int itemIndex = 0;
        // The index is the list position just before the matching item is added. If several items
        // share the active name, the last one wins; with no match, index 0 is used.
        if (_currentProjectItemType == ProjectItemType.map)
        {
          foreach (var mapItem in Project.Current.GetItems<MapProjectItem>())
          {
            if (mapItem.Name == activeItem.Name)
              itemIndex = _projectItems.Count;
            var projectItem = new ProjectItem(mapItem);   
            _projectItems.Add(projectItem);               
          }
        }
        else if (_currentProjectItemType == ProjectItemType.layout)
        {
          foreach (var layoutItem in Project.Current.GetItems<LayoutProjectItem>())
          {
            if (layoutItem.Name == activeItem.Name)
              itemIndex = _projectItems.Count;
            var projectItem = new ProjectItem(layoutItem);
            _projectItems.Add(projectItem);
          }
        }
        else
        {
          foreach (var styleItem in Project.Current.GetItems<StyleProjectItem>())
          {
            // Only custom styles are offered, so skipped system styles never shift the indexes.
            if (!styleItem.IsCustomStyle)
              continue;
            if (styleItem.Name == activeItem.Name)
              itemIndex = _projectItems.Count;
            var projectItem = new ProjectItem(styleItem);
            _projectItems.Add(projectItem);
          }
        }
        // Goes through the property setter on purpose, so the color rows and the proposed output
        // name are reset for the preselected item.
        SelectedItemIndex = itemIndex;
        this.NotifyPropertyChanged(() => CanReplaceColors);
        return _projectItems;
      }
    }

    private int _selectedItemIndex;
    /// <summary>
    /// Setting this always resets the color rows and ColorLoaded first, even when the index is out
    /// of range. A new value therefore forces the colors to be loaded again.
    /// </summary>
    public int SelectedItemIndex
    {
      get
      {
        return _selectedItemIndex;
      }
      set
      {
        ColorLoaded = false; 
        _selectedItemIndex = value;
        this.NotifyPropertyChanged(() => SelectedItemIndex); 
        if(_items == null)
          _items = new ObservableCollection<ReplaceColorItem>();
        else
          _items.Clear();
        // An index of -1 or past the end, as with an empty list, leaves an empty row collection
        // and no proposed name.
        if (_selectedItemIndex < 0 || _selectedItemIndex >= _projectItems.Count)
          return;
        var itemName = _projectItems[_selectedItemIndex].ToString();
        // For styles the proposed output is the item's file name placed in the ArcGIS folder under
        // My Documents. Maps and layouts instead get a unique project item name, with the flag
        // passed true for layouts and false for maps.
        if (_currentProjectItemType == ProjectItemType.style)
        {
          // trigger a file name change
          NewFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS", _projectItems[_selectedItemIndex].FileName);
        }
        else if(_currentProjectItemType == ProjectItemType.layout)
        {
          // The name lookup runs on QueuedTask and NewItemName is assigned from there, so the
          // property may update after the setter has already returned.
          QueuedTask.Run(() =>
          {
            NewItemName = DefenseMappingManager.DefenseMappingService.GetUniqueName(Project.Current.GetID(), true, itemName);
          });
        }
        else
        {
          QueuedTask.Run(() =>
          {
            NewItemName = DefenseMappingManager.DefenseMappingService.GetUniqueName(Project.Current.GetID(), false, itemName);
          });
        }
      }
    }

    /// <summary>
    /// Get color management setting .
    /// </summary>
    private ColorManagementSettings _selectedItemColorManagementSettings;
    /// <summary>
    /// Returns null until PopulateColors has read the settings of an item, and again after
    /// PrepareForClosing.
    /// </summary>
    public ColorManagementSettings GetColorManagementSettings()
    {
      return _selectedItemColorManagementSettings;
    }
    #endregion

    #region populating colors
    /// <summary>
    /// Try to load the colors from the selected item
    /// </summary>
    private async void PopulateColors()
    {
      // Shows a wait cursor while the settings and color strings are read on QueuedTask. Each
      // string is then turned into a row whose source and target are the same color.
      Mouse.OverrideCursor = Cursors.Wait;
      var selectedItem = _projectItems[_selectedItemIndex];
      
      string[] allColors = null;

      if (selectedItem != null)
      {
        try
        {
        // Both the settings and the color list come from the same item path captured before the
        // task started, so later selection changes do not mix items.
        await QueuedTask.Run(() =>
        {
            _selectedItemColorManagementSettings = selectedItem.GetColorManagementSettings();
            allColors = DefenseMappingManager.DefenseMappingService.GetAllColors(Project.Current.GetID(), selectedItem.Path);
        });

        //
        // populate the collection of colors
        //
        if (_items == null)
          _items = new ObservableCollection<ReplaceColorItem>();
        else
          _items.Clear();
        if (allColors != null)
        {
          foreach (var cc in allColors)
          {
            // Every returned string is parsed as XML into a CIMColor; a string that does not parse
            // to a color yields a row holding null.
            var cimColor = XmlUtil.DeserializeCIMObject(cc) as CIMColor;
            _items.Add(new ReplaceColorItem(cimColor, cimColor));
          }
        }
        
        // Items has no setter, so the change is raised by hand in case the collection was just
        // created.
        this.NotifyPropertyChanged(() => Items);
        ColorLoaded = true;
        // Rows loaded from the item are only sent by OK once marked Replaced, because source and
        // target start equal.
        _updateAllColors = false;
        }
        catch (Exception ex)
        {
          // Failures are only logged, so the cursor is still reset below and ColorLoaded stays
          // false.
          EventLog.Write(EventLog.EventType.Error, ex.ToString());
        }
      }

      Mouse.OverrideCursor = null;
    }

    public int SelectedColorIndex
    {
      get;
      set;
    }


    /// <summary>
    /// Holds the data grid's selected rows as handed over by DataGridSelectedItemsChanged;
    /// RemoveColor reads it.
    /// </summary>
    private IList _selectedColorItems = new ArrayList();
    /// <summary>
    /// Gets or sets the list of selected color items
    /// </summary>
    public IList SelectedColorItems
    {
      get
      {
        return _selectedColorItems;
      }
      set
      {
        _selectedColorItems = value;
        this.NotifyPropertyChanged(() => SelectedColorItems);
      }
    }

    /// <summary>
    /// Has no change notification, unlike the other bound properties.
    /// </summary>
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        _text = value;
      }
    }

    #endregion

    #region Commands & Actions
    private RelayCommand _addCmd;
    /// <summary>
    /// Add a random color
    /// </summary>
    public ICommand AddCmd
    {
      get
      {
        if (_addCmd == null)
          _addCmd = new RelayCommand(() => AddColor(), true);
        return _addCmd;
      }
    }

    /// <summary>
    /// A single shared generator, so colors created in quick succession do not repeat from the same
    /// time-based seed.
    /// </summary>
    private static readonly Random _rGen = new Random();

    /// <summary>
    /// Get a random color
    /// </summary>
    /// <returns>Random color</returns>
    private CIMColor GetRandomColor()
    {
      Random rGen = _rGen;
      return CIMColor.CreateRGBColor(rGen.Next(0, 255), rGen.Next(0, 255), rGen.Next(0, 255), 100);
    }
    
    /// <summary>
    /// Add a random color action
    /// </summary>
    private void AddColor()
    {
      if (_items == null)
        _items = new ObservableCollection<ReplaceColorItem>();
      // The source and target are two independent random colors, and the row is flagged Replaced
      // so OK always sends it.
      var i = new ReplaceColorItem(GetRandomColor(), GetRandomColor());
      i.Replaced = true; // when the user clicks on add, we assume they want to update this color
      _items.Add(i);
      if (_items.Count > 0)
        ColorLoaded = true;
    }
    
    private RelayCommand _saveCmd;
    /// <summary>
    /// Save the color mappings command
    /// </summary>
    public ICommand SaveCmd
    {
      get
      {
        if (_saveCmd == null)
          _saveCmd = new RelayCommand(() => SaveColorMappings(), true);
        return _saveCmd;
      }
    }

    /// <summary>
    /// Save color mappings
    /// </summary>
    /// <remarks>Saved rules are mapped from source color to target color.</remarks>
    private void SaveColorMappings()
    {
      // Save and load use the same .ccrx file filter and start in the project home folder.
      var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      filter.BrowsingFilesMode = true;
      filter.Name = Resources.ReplaceColorsDlgFileCaption + "|*.ccrx";
      filter.FileExtension = "*.ccrx";

      // create the browse environment
      var env = new BrowseEnvironment(filter)
      {
        Title = Resources.ReplaceColorsOpenDlgTitle,
        IsSaveMode = true,
        IsMultipleSelect = false,
        InitialLocation = Project.Current.HomeFolderPath,
        SaveLocation = true
      };

      // A cancelled browse dialog leaves the file untouched.
      if (BrowseDialog.ShowDialog(env) == false)
        return;

      string _outputFolderPath = env.SelectedText;

      try
      {
        // An existing file is deleted first; if deletion fails, nothing is written and a message
        // is shown.
        if (File.Exists(_outputFolderPath))
          File.Delete(_outputFolderPath);
      }
      catch (Exception ex)
      {
        if (EventLog.ShouldLog(EventLog.EventType.Error))
        {
          EventLog.Write(EventLog.EventType.Error, $"Exception saving color mappings: {ex.Message}");
        }
        DialogManager.ShowMessageBox(Resources.ReplaceColorsDeleteExistingFileError, Resources.ReplaceColorsTitle,
                  MessageBoxButton.OK, MessageBoxImage.Question);
        return;
      }
      // save the color maps into a json type file
      var rules = new List<CIMColorReplacementRule>();
      // Every row is written, flagged Replaced or not, as one rule from SourceColor to TargetColor
      // in row order.
      foreach (var ri in _items)
      {
        var cr = new CIMColorReplacementRule();
        cr.InputColor = ri.SourceColor;
        cr.OutputColor = ri.TargetColor;
        rules.Add(cr);
      }
      var replacementDoc = new CIMColorReplacementDocument
      {
        ReplacementRules = rules.ToArray()
      };
      // The document is written as compact JSON; LoadColorMappings reads it back through FromJson.
      var s = replacementDoc.ToJson(new JsonSerializationSettings { PrettyPrint = false});
      //write that string out to file
      using (var stream = new FileStream(_outputFolderPath, FileMode.Create))
      {
        // The JSON is written as UTF-8 bytes into a file created fresh by FileMode.Create.
        var byteArray = Encoding.UTF8.GetBytes(s);
        stream.Write(byteArray, 0, byteArray.Length);
      }
    }

    /// <summary>
    /// Replaces all rows with the rules of a chosen .ccrx file.
    /// </summary>
    private RelayCommand _LoadCmd;
    /// <summary>
    /// Load the color mapping command
    /// </summary>
    public ICommand LoadCmd
    {
      get
      {
        if (_LoadCmd == null)
          _LoadCmd = new RelayCommand(() => LoadColorMappings(), true);
        return _LoadCmd;
      }
    }

    #region Load Colors
    private RelayCommand _loadColorsCmd;
    /// <summary>
    /// Load colors from the item
    /// </summary>
    public ICommand LoadColorsCmd
    {
      get
      {
        // Reloads the rows from the selected project item, discarding any unsaved edits.
        if (_loadColorsCmd == null)
          _loadColorsCmd = new RelayCommand(() => PopulateColors(), true);
        return _loadColorsCmd;
      }
    }
    /// <summary>
    /// Set true once rows exist and false when they are cleared or all removed, so the view can
    /// enable actions that need colors.
    /// </summary>
    private bool _colorLoaded = false;
    /// <summary>
    /// Gets or sets whether there are colors loaded from the item
    /// </summary>
    public bool ColorLoaded
    {
      get
      {
        return _colorLoaded;
      }
      set
      {
        _colorLoaded = value;
        this.NotifyPropertyChanged(() => ColorLoaded);
      }
    }
    #endregion
    /// <summary>
    /// Load color mappings action
    /// </summary>
    /// <remarks>Saved rules are mapped from source color to target color.</remarks>
    private void LoadColorMappings()
    {
      // Reads a .ccrx file that is either plain JSON or JSON wrapped in double quotes with escaped
      // content. The text is normalized before FromJson parses it into rows.
      var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      filter.BrowsingFilesMode = true;
      filter.Name = Resources.ReplaceColorsDlgFileCaption + "|*.ccrx";
      filter.FileExtension = "*.ccrx";

      // create the browse environment
      var env = new BrowseEnvironment(filter)
      {
        Title = Resources.ReplaceColorsOpenDlgTitle,
        IsSaveMode = false,
        IsMultipleSelect = false,
        InitialLocation = Project.Current.HomeFolderPath,
        SaveLocation = true
      };

      if (BrowseDialog.ShowDialog(env) == false)
        return;

      // With no selected item the path is empty, and File.Exists then fails, so the missing-file
      // message is shown.
      Item firstItem = env.SelectedItems.FirstOrDefault();
      string filePath = firstItem != null ? firstItem.Path : "";

      // A missing file ends the load before any rows are cleared.
      if (!File.Exists(filePath))
      {
        DialogManager.ShowMessageBox(string.Format(Resources.ReplaceColorsMappingFileError, filePath), Resources.ReplaceColorsTitle,
                  MessageBoxButton.OK, MessageBoxImage.Question);
        return;
      }
      try
      {
        string str = "";
        // FileShare.ReadWrite lets the file be read while another process still has it open for
        // writing.
        using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
          // determine if there's a leading or trailing " in the stream
          bool tildeWrapped = false;
          var b = new byte[1];
          // A first byte of 34, a double quote, marks the wrapped form. Otherwise the stream is
          // rewound so that byte is kept.
          if (stream.Read(b, 0, 1) == 1)
          {
            tildeWrapped = (b[0] == 34);
          }
          if (!tildeWrapped)
            stream.Seek(0, SeekOrigin.Begin);

          // the file may have invalid bytes in it that may or may not prevent it from deserializing in CIMColorReplacement document.
          // So, we validate and convert it into a valid json string
          long count = tildeWrapped ? (stream.Length - (2)) : stream.Length;
          // In the wrapped form the first byte has already been read and the last one is left out.
          // For a 10-byte file "{\"a\":1}" wrapped in quotes, the 8 inner bytes are read.
          var buffer = new byte[count];
          stream.Read(buffer, 0, (int)count);
          if (tildeWrapped)
          {
            // Returns the first index at or after the given one that holds a byte worth keeping.
            // It skips a quote at either end of the buffer and the two-byte sequences \n and \r.
            // It also skips raw newline and carriage return bytes and the backslash of \", which
            // keeps the quote.
            Func<byte[], int, int> ValidateAndIncrement = (_buffer, index) =>
            {
              if (index < 0 || index >= _buffer.Length)
                return index;
              int length = _buffer.Length;
              while (index < length)
              {
                bool isLast = (index == length - 1);
                // The inner loop reads the captured buffer, the same array that is passed in.
                if (buffer[index] == '"' && index == 0)
                	index += 1;
                else if (buffer[index] == '"' && isLast)
                	index += 1;
                else if (buffer[index] == '\\' && !isLast && (buffer[index + 1] == 'n' || buffer[index + 1] == 'r'))
                  index += 2;
                else if (buffer[index] == '\n' || buffer[index] == '\r')
                	index += 1;
                else if (buffer[index] == '\\' && !isLast && buffer[index + 1] == '"')
                  index += 1;
                else
                  break;
              }
              return index;
            };

            // The cleaned bytes are copied into a second array of the same size, and newCount
            // tracks how many were kept.
            var buffer1 = new byte[count];
            long newCount = 0;
            int buffLen = buffer.Length;
            for (int i = 0; i < buffLen; i++)
            {
              // The helper moves i past bytes to drop, and the for loop's increment then steps
              // past the byte just copied. For {\"a\":1} this keeps {"a":1}.
              i = ValidateAndIncrement(buffer, i);
              if (i >= buffLen)
                break;
              buffer1[newCount] = buffer[i];
              newCount++;
            }
            buffer = buffer1;
            count = (int)newCount;
          }
          // Only the kept bytes are decoded, so the unused tail of the copy array is ignored.
          str = Encoding.UTF8.GetString(buffer, 0, (int)count);
        }

        // A parse failure lands in the catch below, which logs it and shows the same file error
        // message.
        var doc = CIMColorReplacementDocument.FromJson(str);

        //
        // populate the collection of colors
        //
        if (_items == null)
          _items = new ObservableCollection<ReplaceColorItem>();
        else
          _items.Clear();
        // Each rule becomes a row with its input color as source and its output color as target,
        // in file order.
        foreach (var rr in doc.ReplacementRules)
        {
          _items.Add(new ReplaceColorItem(rr.InputColor, rr.OutputColor));
        }
      }
      catch (Exception ex)
      {
        if (EventLog.ShouldLog(EventLog.EventType.Error))
        {
          EventLog.Write(EventLog.EventType.Error, $"Exception loading color mappings: {ex.Message}");
        }
        DialogManager.ShowMessageBox(string.Format(Resources.ReplaceColorsMappingFileError, filePath), Resources.ReplaceColorsTitle,
                  MessageBoxButton.OK, MessageBoxImage.Question);
      }
      // Loaded rules are all meant to be applied, so _updateAllColors makes OK send every row,
      // Replaced or not.
      if (_items.Count > 0)
      {
        ColorLoaded = true;
        _updateAllColors = true;
      }
    }

    private RelayCommand _removeCmd;
    /// <summary>
    /// Remove the selected colors
    /// </summary>
    public ICommand RemoveCmd
    {
      get
      {
        if (_removeCmd == null)
          _removeCmd = new RelayCommand(() => RemoveColor(), true);
        return _removeCmd;
      }
    }

    /// <summary>
    /// Remove the selected colors action
    /// </summary>
    private void RemoveColor()
    {
      // Walks the selection from the end, so the remaining indexes stay valid if the list shrinks
      // as rows are removed.
      for (int i = _selectedColorItems.Count - 1; i > -1; i--)
        _items.Remove(_selectedColorItems[i] as ReplaceColorItem);
      if (_items.Count <= 0)
        ColorLoaded = false;
    }

    private RelayCommand _dataGridSelectedItemsCmd;
    /// <summary>
    /// Deal with the selected items in the data grid
    /// </summary>
    public ICommand DataGridSelectedItemsCmd
    {
      get
      { return _dataGridSelectedItemsCmd; }
    }

    /// <summary>
    /// Handle selected items in the data grid
    /// </summary>
    /// <param name="sender">Data grid</param>
    internal void DataGridSelectedItemsChanged(object sender)
    {
      if (sender == null)
        return;

      // Only an IList, such as a data grid's selected items, is accepted; any other sender is
      // ignored.
      var dataGrid = sender as IList;
      if (dataGrid == null)
        return;
      SelectedColorItems = dataGrid;
    }

    private RelayCommand _browseFileNameCmd;
    /// <summary>
    /// Browse for the new file name command
    /// </summary>
    public ICommand BrowseFileNameCmd
    {
      get
      {
        if (_browseFileNameCmd == null)
          _browseFileNameCmd = new RelayCommand(() => BrowseFileName(), true);
        return _browseFileNameCmd;
      }
    }

    #region Initialization and closing
    private RelayCommand _initializeCommand;
    /// <summary>
    /// Initialization command
    /// </summary>
    public RelayCommand InitializeCommand
    {
      get
      {
        return _initializeCommand ??
               (_initializeCommand = new RelayCommand(OnInitialize, () => true));
      }
    }
    /// <summary>
    /// Must run before colors are loaded so other components can ask this dialog for color
    /// management settings.
    /// </summary>
    private void OnInitialize()
    {
      Utilities.RegisterColorManagementSettingsProvider(this);
    }

    private RelayCommand _prepareForClosingCommand;

    public RelayCommand PrepareForClosingCommand
    {
      get
      {
        return _prepareForClosingCommand ??
               (_prepareForClosingCommand = new RelayCommand(OnPrepareForClosing, () => true));
      }
    }
    /// <summary>
    /// Unregisters the provider and drops the cached settings, so GetColorManagementSettings
    /// returns null afterward.
    /// </summary>
    private void OnPrepareForClosing()
    {
      Utilities.UnregisterColorManagementSettingsProvider();
      _selectedItemColorManagementSettings = null;
    }


    #endregion

    #region public commands
    private RelayCommand _okCommand;
    /// <summary>
    /// OK command
    /// </summary>
    public ICommand OkCmd
    {
      get
      {
        if (_okCommand == null)
          _okCommand = new RelayCommand(() => OK(), true);
        return _okCommand;
      }
    }

    /// <summary>
    /// OK command action
    /// </summary>
    private void OK()
    {
      // Path checks apply only when a new style file is requested. Maps, layouts and in-place
      // style edits skip straight to building the color lists.
      if ((CreateNewFile) && IsStyle)
      {
        if (!isValidFilePath)
        {
          DialogManager.ShowMessageBox(_InvalidFileNameMessage, Resources.ReplaceColorsTitle, MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }
        else
        {
          // Answering No leaves the dialog open so another path can be chosen.
          if (File.Exists(NewFilePath))
          {
            var result = DialogManager.ShowMessageBox(
                        string.Format(Resources.ReplaceColorsFileOverwrite, NewFilePath),
                            Resources.ReplaceColorsTitle, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No) // force them to select another file that doesn't exist
              return;
          }
        }
      }
      // make sure that the colors the user is replacing are the project item colors
      var sourceColors = new List<string>();
      var targetColors = new List<string>();
      // Builds two parallel lists where position i of the source list maps to position i of the
      // target list. A row is included when flagged Replaced or after a rule file was loaded.
      foreach (var item in _items)
      {
        if (item.Replaced || _updateAllColors)
        {
          sourceColors.Add(XmlUtil.SerializeCartoXObject(item.SourceColor));
          targetColors.Add(XmlUtil.SerializeCartoXObject(item.TargetColor));
        }
      }
      // The item is taken here on the UI thread, so the background replacement uses the selection
      // made at OK time.
      var projItem = _projectItems[_selectedItemIndex];
      // The replacement is not awaited. The last argument is the new style path or new item name
      // when CreateNewFile is set, and an empty string otherwise.
      QueuedTask.Run(() =>
      {
        DefenseMappingManager.DefenseMappingService.ReplaceAllColors(Project.Current.GetID(),
          projItem.Path, sourceColors.ToArray(), targetColors.ToArray(), IsStyle ? (CreateNewFile ? NewFilePath : "" ) : (CreateNewFile ? NewItemName : ""));
        // Only an in-place edit of a style raises a content changed event for that style's path; a
        // new style file gets none.
        if (IsStyle && !CreateNewFile)
        {
          StyleContentChangedEvents.Publish(new StyleContentChangedEventArgs(projItem.Path,
                                                                        StyleContentChangedEventArgs.ChangeType.ItemModified,
                                                                        StyleItemType.Unknown, null, null));
        }
      });
      // Set right after the background work is queued, so the dialog can close before the
      // replacement finishes.
      if (DialogResult == null)
        DialogResult = true;
    }
    #endregion

    /// <summary>
    /// Rejects null, empty, or any name with a character from the platform's invalid file name
    /// list.
    /// </summary>
    private bool IsValidFileName(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
        return false;
      char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

      foreach (char invalidFileNameChar in invalidFileNameChars)
      {
        if (fileName.Contains(invalidFileNameChar))
          return false;
      }

      return true;
    }

    private bool FileIsInUse(System.IO.FileInfo file)
    {
      FileStream stream = null;
      bool inUse = false;
      try
      {
        // Tries an exclusive read/write open; any failure, including missing rights, counts as in
        // use.
        stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
      }
      catch (Exception)
      {
        inUse = true;
      }
      finally
      {
        if (stream != null)
        {
          stream.Close();
          stream.Dispose();
        }
      }

      return inUse;
    }

    /// <summary>
    /// Test if we can write to the directory
    /// </summary>
    /// <param name="dirPath">Path</param>
    /// <returns>True if we can write to the directory, false if otherwise</returns>
    public bool IsDirectoryWritable(string dirPath)
    {
      try
      {
        // Creates a randomly named file that the system deletes on close; success proves the
        // folder accepts new files.
        using (File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Set as a side effect of reading isValidFilePath and shown by OK when that check fails.
    /// </summary>
    string _InvalidFileNameMessage = "";
    /// <summary>
    /// Performs additional checking on the config file path is valid:
    /// - Does the output directory for the path exist?
    /// - Is there write permissions to the directory?
    /// - Does the file already exist and is being used?
    /// </summary>
    /// <returns>true if this is a valid file path</returns>
    private bool isValidFilePath
    {
      get
      {
        var toReturn = true;
        // Checks run in order: empty path, missing folder, write permission, invalid name, .stylx
        // extension, file in use. The first failure sets the message and returns false.
        _InvalidFileNameMessage = Resources.PathIsInvalid; // unknown error message
        try
        {
          // Test if the directory exists
          var configFolderPath = Path.GetDirectoryName(NewFilePath);
          if (String.IsNullOrWhiteSpace(NewFilePath))
          {
            _InvalidFileNameMessage = Resources.PathEmpty;
            return false;
          }
          // The folder is quoted in the message, so a path like C:\Maps\new.stylx reports
          // "C:\Maps".
          if (!Directory.Exists(configFolderPath))
          {
            _InvalidFileNameMessage = String.Format(Resources.PathNotExistErrorMsg, "\"" + configFolderPath + "\"");
            return false;
          }

          // Test write permission
          if (!IsDirectoryWritable(configFolderPath))
          {
            _InvalidFileNameMessage = String.Format(Resources.PathNoWritePermission, "\"" + configFolderPath + "\"");
            return false;
          }

          // Test for invalid file names 
          if (!IsValidFileName(Path.GetFileName(NewFilePath)))
          {
            _InvalidFileNameMessage = String.Format(Resources.FileNameInvalid);
            return false;
          }

          // is the file name extension valid
          if (!(NewFilePath.ToLower().EndsWith(".stylx")))
          {
            _InvalidFileNameMessage = String.Format(Resources.FileNameInvalidExtension);
            return false;
          }

          // Test if the config file is in use
          System.IO.FileInfo configFile = new System.IO.FileInfo(NewFilePath);
          // Only an existing file is opened for the in-use test, and a new path passes it.
          if (configFile.Exists)
          {
            if (FileIsInUse(configFile))
            {
              _InvalidFileNameMessage = string.Format(Resources.FileNameInUse, "\"" + configFile.Name + "\"");
              return false;
            }
          }
        }
        catch
        {
          // Any exception, such as a malformed path, fails validation with the generic message set
          // at the top.
          return false;
        }

        return toReturn;
      }
    }

    /// <summary>
    /// Browse for the file name
    /// </summary>
    private void BrowseFileName()
    {
      // Suggests the selected item's name with a .stylx extension in the ArcGIS folder under My
      // Documents. The file need not exist, but its folder must.
      var saveFileDialog = new SaveFileDialog
      {
        Title = Resources.ReplaceColorsSaveStylesDlgTitle,
        FileName = _projectItems[_selectedItemIndex].ToString(), 
        DefaultExt = "stylx",
        Filter = Resources.ReplaceColorsSaveStylesCaption + "|*.STYLX",
        CheckFileExists = false,
        CheckPathExists = true,
        ValidateNames = true, 
        InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS")
      };

      if (DialogManager.ShowFileDialog(saveFileDialog, Application.Current.MainWindow) == false)
        return;

      // A cancelled dialog leaves the previous path in place.
      NewFilePath = saveFileDialog.FileName;
    }
    #endregion

    #region properties
    /// <summary>
    /// Output path for a new style file; it is checked by isValidFilePath before use.
    /// </summary>
    private string _newFilePath;
    /// <summary>
    /// Gets or sets the new file path for this item
    /// </summary>
    public string NewFilePath
    {
      get
      {
        return _newFilePath;
      }
      set
      {
        _newFilePath = value;
        this.NotifyPropertyChanged(() => NewFilePath);
      }
    }

    /// <summary>
    /// Proposed name for a new map or layout item; it is set from QueuedTask when the selection
    /// changes.
    /// </summary>
    private string _newItemName;
    /// <summary>
    /// Gets or sets the new item name for this item
    /// </summary>
    public string NewItemName
    {
      get
      {
        return _newItemName;
      }
      set
      {
        _newItemName = value;
        this.NotifyPropertyChanged(() => NewItemName);
      }
    }

    /// <summary>
    /// When false, OK asks the service to change the selected item itself.
    /// </summary>
    private bool _createNewFile = false;
    /// <summary>
    /// Gets or sets whether we want to create a new style file
    /// </summary>
    public bool CreateNewFile
    {
      get
      {
        return _createNewFile;
      }
      set
      {
        _createNewFile = value;
        this.NotifyPropertyChanged(() => CreateNewFile);
      }
    }

    /// <summary>
    /// Are we replacing styles
    /// </summary>
    public bool IsStyle
    {
      get
      {
        return _currentProjectItemType == ProjectItemType.style;
      }
    }


    /// <summary>
    /// Gets Whether we can replace colors or not 
    /// </summary>
    public bool CanReplaceColors
    {
      get
      {
        // True once at least one map, layout or custom style was listed.
        return this._projectItems.Count > 0;
      }
    }


    /// <summary>
    /// Gets the tooltip for when there are no items
    /// </summary>
    public string NoProjectItem
    {
      get
      {
        // The style message is the fallback for any type other than layout or map.
        if (_currentProjectItemType == ProjectItemType.layout)
          return Resources.ReplaceColorsNoLayouts;
        else if (_currentProjectItemType == ProjectItemType.map)
          return Resources.ReplaceColorsNoMaps;
        return Resources.ReplaceColorsNoStyles;
      }
    }

    /// <summary>
    /// Set true only by loading a rule file and false again by loading colors from the item.
    /// </summary>
    private bool _updateAllColors = false;

    private string _text;

    /// <summary>
    /// Created lazily by whichever of selection, load or add runs first, and cleared rather than
    /// replaced afterward.
    /// </summary>
    private ObservableCollection<ReplaceColorItem> _items;
    /// <summary>
    /// Gets the color replacement items
    /// </summary>
    public ObservableCollection<ReplaceColorItem> Items
    {
      get
      {
        return _items;
      }
    }
    #endregion
  }
}
