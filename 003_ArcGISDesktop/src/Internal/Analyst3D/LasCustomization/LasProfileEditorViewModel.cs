/*
 * Backs a dock pane for editing LAS class labels. The user enters a file path, loads its schema
 * through the shared LasSchemaService manager, edits, adds or deletes entries, and saves the list
 * back through the same provider. Each entry is wrapped in a read-only ClassLabelVM, so an edit
 * never changes a wrapper. Instead it removes the wrapper and inserts a new one at its sorted
 * position, which keeps the list ordered by ClassId after a load. Edits are staged in the
 * EditClass properties, and _currentEditObject records which entry Apply replaces, so EditLabel or
 * AddNewLabelCmd must run before ApplyEditCmd has any effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Xaml.Behaviors.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;

/// <summary>
/// Setters are private, so a wrapper never changes after construction; a null label or color from
/// the model becomes an empty string for binding.
/// </summary>
internal class ClassLabelVM : PropertyChangedBase
{
  private int _classId;

  private string _label;

  private string _color;

  public ClassLabelVM(ClassLabel label)
  {
    InitialLabel = label;
    _classId = label.ClassId;
    _label = label.Label ?? "";
    _color = label.Color ?? "";
  }

  /// <summary>
  /// SaveSchemaCmd writes these models rather than the display strings, so a null label or color is
  /// saved as it was loaded.
  /// </summary>
  public ClassLabel InitialLabel { get; }

  public int ClassId
  {
    get => _classId;
    private set => SetProperty(ref _classId, value);
  }

  public string Label
  {
    get => _label;
    private set => SetProperty(ref _label, value);
  }

  public string Color
  {
    get => _color;
    private set => SetProperty(ref _color, value);
  }
}

internal class LasProfileEditorViewModel : DockPane
{
  public const string DockPaneID = "esri_analyst3d_lasCustomization_profileEditorView";

  private string _filePath = @"C:\ArcGIS\LasProfileJson.json";

  /// <summary>
  /// Holds the Name of the last loaded schema, which is written back as the Name on save.
  /// </summary>
  private string _schemaName = "Hello";

  private ObservableCollection<ClassLabelVM> _classLabelVMs = [];

  private int _editClassCodeId;

  private string _editClassLabel = "";

  private string _editClassColor = "";

  /// <summary>
  /// The entry ApplyEditCmd will replace; while null, Apply does nothing. After AddNewLabelCmd it
  /// points to a staged wrapper that is not in the collection.
  /// </summary>
  private ClassLabelVM? _currentEditObject;

  public LasProfileEditorViewModel()
  {
    LoadCommand = new RelayCommand(LoadLasSchema, CanLoadLasSchema);
  }

  public string FilePath
  {
    get => _filePath;
    set
    {
      // Raises CanExecuteChanged only when the value really changed, so the Load button re-checks
      // the whitespace test in CanLoadLasSchema.
      if (SetProperty(ref _filePath, value))
      {
        // force evaluation of LoadCommand.CanExecute()
        LoadCommand.RaiseCanExecuteChanged();
      }
    }
  }

  public ObservableCollection<ClassLabelVM> ClassLabelVMs
  {
    get => _classLabelVMs;
    private set => SetProperty(ref _classLabelVMs, value);
  }

  public int EditClassCodeId
  {
    get => _editClassCodeId;
    set => SetProperty(ref _editClassCodeId, value);
  }

  public string EditClassLabel
  {
    get => _editClassLabel;
    set => SetProperty(ref _editClassLabel, value);
  }

  public string EditClassColor
  {
    get => _editClassColor;
    set => SetProperty(ref _editClassColor, value);
  }

  public ICommand SaveSchemaCmd
  {
    get
    {
      // Each read of the property builds a new command. The provider comes from the shared
      // manager, so its cached schema is updated and LasSchemaUpdatedEvent is published.
      return new ActionCommand(async () =>
      {
        // Get current list of labels set by the user
        var labelSet = ClassLabelVMs.Select(vm => vm.InitialLabel).ToImmutableList();

        // Create dto object
        var updatedLasSchema = new LasSchema() { Name = _schemaName, LabelSet = labelSet };

        var operationResult = await LasSchemaService.Manager.GetSchemaProvider(FilePath).SaveSchemaAsync(updatedLasSchema);

        if (!operationResult)
        {
          DialogManager.ShowMessageBox("An error occurred while attempting to save the LAS profile.", "LAS Profile",
            MessageBoxButton.OK, MessageBoxImage.Error);
        }
      });
    }
  }

  public RelayCommand LoadCommand { get; }

  private bool CanLoadLasSchema()
  {
    return !string.IsNullOrWhiteSpace(FilePath);
  }

  private async Task LoadLasSchema()
  {
    // Check that filepath points to an existing file
    if (!File.Exists(FilePath))
    {
      DialogManager.ShowMessageBox(
        $"No file exists at:\r\n{FilePath}",
        "LAS Profile", MessageBoxButton.OK, MessageBoxImage.Warning);

      ResetUIOnFailedLoad();
      
      return;
    }

    // Use the singleton manager
    var manager = LasSchemaService.Manager;

    var schemaProvider = manager.GetSchemaProvider(FilePath);
    // reload: true bypasses the provider's cache, so the file is read again even if it was loaded
    // before.
    var lasSchema = await schemaProvider.LoadSchemaAsync(reload: true);

    if (lasSchema is null)
    {
      DialogManager.ShowMessageBox(
        $"Failed to load LAS profile from file:\n{FilePath}",
        "LAS Profile", MessageBoxButton.OK, MessageBoxImage.Warning);

      ResetUIOnFailedLoad();
      
      return;
    }

    _schemaName = lasSchema.Name;

    var labelSet = lasSchema.LabelSet ?? [];

    // DistinctBy keeps the first entry for each ClassId, and sorting then gives the ascending
    // order that ApplyEditCmd relies on; ids 5, 2, 5, 1 become 1, 2, 5, keeping the first 5.
    var viewModels = labelSet
      .DistinctBy(l => l.ClassId)
      .OrderBy(l => l.ClassId)
      .Select(l => new ClassLabelVM(l));

    ClassLabelVMs = new ObservableCollection<ClassLabelVM>(viewModels);

    // The old edit target belonged to the replaced list, so it is dropped.
    _currentEditObject = null;
  }

  public ActionCommand EditLabelCmd
  {
    get
    {
      return new ActionCommand(EditLabel);
    }
  }

  public void EditLabel(object? labelObj)
  {
    if (labelObj is not ClassLabelVM vm)
    {
      return;
    }

    // Only stages the values; the list does not change until ApplyEditCmd runs.
    _currentEditObject = vm;
  
    EditClassCodeId = vm.ClassId;
    EditClassLabel = vm.Label ?? "";
    EditClassColor = vm.Color ?? "";
  }

  public ActionCommand ApplyEditCmd
  {
    get
    {
      return new ActionCommand(() =>
      {
        if (_currentEditObject is null)
        {
          return;
        }

        // A fresh wrapper is built from the staged values. Removing a staged new label that is not
        // in the list does nothing, so for a new label Apply acts as an add.
        var newLabelVM = new ClassLabelVM(new ClassLabel(EditClassCodeId, EditClassLabel, EditClassColor));

        // Remove item from the observable collection
        ClassLabelVMs.Remove(_currentEditObject);

        // Finds the first entry with a larger ClassId, so the new entry lands after any equal ids;
        // with ids 1, 2, 5 and a new id 3, the index is 2.
        int insertIndex = 0;

        while (insertIndex < ClassLabelVMs.Count)
        {
          if (ClassLabelVMs[insertIndex].ClassId > newLabelVM.ClassId)
            break;

          insertIndex++;
        }

        // Insert new item at desired index
        ClassLabelVMs.Insert(insertIndex, newLabelVM);

        // Clear the edit vm info
        _currentEditObject = null;
        EditClassCodeId = 0;
        EditClassLabel = "";
        EditClassColor = "";
      });
    }
  }

  public ActionCommand DeleteLabelCmd
  {
    get
    {
      return new ActionCommand(labelObj =>
      {
        if (labelObj is not ClassLabelVM vm)
        {
          return;
        }

        ClassLabelVMs.Remove(vm);

        // Clearing the target stops a later Apply from re-inserting the deleted entry; the staged
        // edit fields are left unchanged.
        if (_currentEditObject == vm)
        {
          _currentEditObject = null;
        }
      });
    }
  }
  
  public ActionCommand AddNewLabelCmd
  {
    get
    {
      return new ActionCommand(() =>
      {
        // The wrapper is only staged, not added; it enters the list when ApplyEditCmd runs.
        var newLabel = new ClassLabel(0, "New Label", "#FFFFFF");
        var newLabelVm = new ClassLabelVM(newLabel);

        EditLabel(newLabelVm);
      });
    }
  }

  public ActionCommand NewProfileCmd
  {
    get
    {
      return new ActionCommand(() =>
      {
        // Starts an empty list, then stages one new label for the user to fill in.
        ClassLabelVMs = [];

        _currentEditObject = null;

        AddNewLabelCmd.Execute(null);
      });
    }
  }

  private void ResetUIOnFailedLoad()
  {
    // Clear empties the existing collection in place instead of replacing it, so no ClassLabelVMs
    // property change is raised.
    ClassLabelVMs.Clear();

    _currentEditObject = null;
  }
}
