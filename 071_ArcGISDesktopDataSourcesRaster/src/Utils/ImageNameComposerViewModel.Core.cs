using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
  /// <summary>
  /// The name composer's core, which its pieces call: the parameters (EO file, camera table of display
  /// records, OK state, name preview), the camera records and the EO file's chosen fields, the selection,
  /// the name parts (composers) with their choices, and the column delete, apply and reset handlers.
  /// A composer chooses one entry (ComposerIndexNum, -1 for none) of its ComposerValues: the EO file's
  /// chosen fields, the camera's additional options and the local separator strings; the name format
  /// writes a field as {Name} and a local string as it is.
  /// </summary>
  internal partial class ImageNameComposerViewModel
  {
    private readonly int[] _eoComposerFieldsIdx;
    private readonly IList<dynamic> _cameraRecords;
    private object _selectedItem;
    private List<dynamic> _selectedRecords = new List<dynamic>();
    private IReadOnlyList<object> _toolbarCommands;

    /// <summary>
    /// The composer over an EO file (its first line names the fields; eoComposerFieldsIdx picks the fields
    /// offered, -1 for none) and the camera records, one table row each.
    /// </summary>
    public ImageNameComposerViewModel(string eoFile, int[] eoComposerFieldsIdx, IList<dynamic> cameraRecords)
    {
      _eoComposerFieldsIdx = eoComposerFieldsIdx ?? new int[0];
      _cameraRecords = cameraRecords ?? new List<dynamic>();

      dynamic parameters = new ObservableDynamicObject();
      parameters.EOFile = eoFile;
      parameters.OKEnabled = false;
      parameters.NamePreview = string.Empty;
      var cameraTable = new ObservableCollection<object>();
      parameters.CameraTable = cameraTable;
      ImageNameComposerParameters = parameters;
      for (int i = 0; i < _cameraRecords.Count; i++)
        cameraTable.Add(CreateCamDisplayInfo(_cameraRecords[i], i));

      InitializeToolbar();
      IsCameraTableDefined();
    }

    public dynamic ImageNameComposerParameters { get; }

    public string NamePreview => ImageNameComposerParameters.NamePreview;

    public bool OKEnabled => ImageNameComposerParameters.OKEnabled;

    /// <summary>The camera table's current row; a change moves the row's IsSelected and renews the preview.</summary>
    public object SelectedItem
    {
      get => _selectedItem;
      set
      {
        var prev = _selectedItem;
        if (SetProperty(ref _selectedItem, value, () => SelectedItem))
          SelectedRecordChanged(prev, value);
      }
    }

    public List<dynamic> SelectedRecords
    {
      get => _selectedRecords;
      set => SetProperty(ref _selectedRecords, value ?? new List<dynamic>(), () => SelectedRecords);
    }

    public IReadOnlyList<object> ToolbarCommands
    {
      get => _toolbarCommands;
      private set => SetProperty(ref _toolbarCommands, value, () => ToolbarCommands);
    }

    /// <summary>The field names of the EO file: its first line, split at commas or tabs; null for an empty file.</summary>
    private static string[] AddFields(string[] eoFileLines)
    {
      if (eoFileLines == null || eoFileLines.Length == 0)
        return null;
      return eoFileLines[0].Split(new[] { ',', '\t' }).Select(field => field.Trim()).ToArray();
    }

    /// <summary>The six local strings a name can hold between its fields.</summary>
    private static void AddStrings(List<string> strings)
    {
      strings.AddRange(new[] { "_", "-", ".", " ", "(", ")" });
    }

    /// <summary>A new name part of the camera record: no choice yet, over the record's choices.</summary>
    private dynamic CreateComposer(dynamic cameraRecord)
    {
      var (fieldNames, _) = MergeComposers((object)cameraRecord);
      dynamic composer = new ObservableDynamicObject();
      composer.ComposerValues = new ObservableCollection<string>(fieldNames);
      composer.ComposerIndexNum = -1;
      ((INotifyPropertyChanged)composer).PropertyChanged += OnComposerChanged;
      return composer;
    }

    /// <summary>
    /// The record's choices by name with their source (EO file, camera file or local string); the kinds
    /// after the first (which stands for no choice) follow the names one to one.
    /// </summary>
    private Dictionary<string, object> CreateComposerIndicesValues(dynamic cameraRecord, int idx)
    {
      var (fieldNames, cameraTypes) = MergeComposers((object)cameraRecord);
      return AddOrUpdateDict(fieldNames, cameraTypes.Skip(1).Cast<object>().ToArray());
    }

    /// <summary>The display record's name format: its chosen parts in order, a field as {Name}, a local string as it is.</summary>
    private string CreateNameFormat(dynamic displayRecord)
    {
      if (displayRecord == null)
        return string.Empty;

      var kinds = displayRecord.ComposerIndicesValues as Dictionary<string, object>;
      var format = new System.Text.StringBuilder();
      foreach (dynamic composer in (IEnumerable<object>)displayRecord.Composers)
      {
        int index = composer.ComposerIndexNum;
        var values = (IList<string>)composer.ComposerValues;
        if (index < 0 || index >= values.Count)
          continue;
        string name = values[index];
        bool isLocal = kinds != null && kinds.TryGetValue(name, out var kind) && kind is esriEOCameraType type && type == esriEOCameraType.LocalString;
        format.Append(isLocal ? name : "{" + name + "}");
      }
      return format.ToString();
    }

    private void OnComposerChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != "ComposerIndexNum")
        return;
      IsCameraTableDefined();
      if (SelectedItem != null)
        UpdateNamePreview();
    }

    /// <summary>Removes the last name part of every record; the last part left stays.</summary>
    private Task OnDeleteComposerColumnAsync()
    {
      var cameraTable = ImageNameComposerParameters.CameraTable as ObservableCollection<object>;
      if (cameraTable.Count == 0)
        return Task.CompletedTask;

      if ((ImageNameComposerParameters.CameraTable[0].Composers as ObservableCollection<object>).Count <= 1)
      {
        MessageBox.Show((string)RasterResources.DeleteComposerErrorMsg, (string)RasterResources.DeleteComposerError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return Task.CompletedTask;
      }

      foreach (dynamic record in cameraTable)
      {
        var composers = record.Composers as ObservableCollection<object>;
        ((INotifyPropertyChanged)composers[composers.Count - 1]).PropertyChanged -= OnComposerChanged;
        composers.RemoveAt(composers.Count - 1);
      }

      IsCameraTableDefined();
      if (SelectedItem != null)
        UpdateNamePreview();
      return Task.CompletedTask;
    }

    /// <summary>
    /// Gives every other record the selected record's format: as many parts, each choosing the entry of
    /// the same name (none where the record has no such entry).
    /// </summary>
    private Task OnApplyRecordFormatAsync()
    {
      dynamic source = SelectedItem;
      var sourceNames = new List<string>();
      foreach (dynamic composer in (IEnumerable<object>)source.Composers)
      {
        int index = composer.ComposerIndexNum;
        var values = (IList<string>)composer.ComposerValues;
        sourceNames.Add(index >= 0 && index < values.Count ? values[index] : null);
      }

      var cameraTable = ImageNameComposerParameters.CameraTable as ObservableCollection<object>;
      for (int i = 0; i < cameraTable.Count; i++)
      {
        dynamic record = cameraTable[i];
        if (ReferenceEquals(record, source))
          continue;
        var composers = record.Composers as ObservableCollection<object>;
        while (composers.Count < sourceNames.Count)
          composers.Add(CreateComposer(_cameraRecords[i]));
        while (composers.Count > sourceNames.Count)
          composers.RemoveAt(composers.Count - 1);
        for (int c = 0; c < sourceNames.Count; c++)
        {
          dynamic composer = composers[c];
          composer.ComposerIndexNum = sourceNames[c] == null ? -1 : ((IList<string>)composer.ComposerValues).IndexOf(sourceNames[c]);
        }
      }

      IsCameraTableDefined();
      return Task.CompletedTask;
    }

    /// <summary>After the user agrees, clears every part of the selected records.</summary>
    private Task OnResetRecordAsync()
    {
      if (MessageBox.Show((string)RasterResources.ResetComposerMsg, (string)RasterResources.ResetComposer,
            System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
        return Task.CompletedTask;

      foreach (dynamic record in SelectedRecords)
      {
        foreach (dynamic composer in (IEnumerable<object>)record.Composers)
          composer.ComposerIndexNum = -1;
      }

      IsCameraTableDefined();
      if (SelectedItem != null)
        UpdateNamePreview();
      return Task.CompletedTask;
    }
  }
}
