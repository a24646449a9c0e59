using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
  /// <summary>
  /// The dialog of the table's indexes page that adds an attribute index: the fields to index, the
  /// index's name and, outside a file geodatabase, whether it is unique and ascending. OK runs the
  /// add index tool on the table and closes the dialog when the tool succeeds.
  /// </summary>
  internal class AddAttributeIndexDlgViewModel : ViewModelBase
  {
    private readonly string _tablePath;
    private string _indexName = string.Empty;
    private bool _isUnique;
    private bool _isAscending;
    private string _errorMessage = string.Empty;
    private bool? _dialogResult;
    private readonly RelayCommand _okCommand;
    private readonly RelayCommand _cancelCommand;

    public AddAttributeIndexDlgViewModel(DETable table, string tablePath, bool isFileGDB)
    {
      _tablePath = tablePath;
      IsFileGDB = isFileGDB;
      // Geometry, blob and raster fields take no attribute index.
      var fields = table?.Fields?.FieldArray ?? new Field[0];
      Fields = new CheckableObservableCollection<Field>(fields.Where(f => f.Type != esriFieldType.esriFieldTypeGeometry
        && f.Type != esriFieldType.esriFieldTypeBlob && f.Type != esriFieldType.esriFieldTypeRaster));
      _okCommand = new RelayCommand(async () => await AddIndexAsync(), () => CanAddIndex);
      _cancelCommand = new RelayCommand(() => DialogResult = false);
    }

    public string Title => Resources.AddAttributeIndex;

    public CheckableObservableCollection<Field> Fields { get; }

    /// <summary>A file geodatabase's indexes are neither unique nor ascending.</summary>
    public bool IsFileGDB { get; }

    public bool CanSetUniqueAndAscending => !IsFileGDB;

    public string IndexName
    {
      get => _indexName;
      set => SetProperty(ref _indexName, value, () => IndexName);
    }

    public bool IsUnique
    {
      get => _isUnique;
      set => SetProperty(ref _isUnique, value, () => IsUnique);
    }

    public bool IsAscending
    {
      get => _isAscending;
      set => SetProperty(ref _isAscending, value, () => IsAscending);
    }

    public string ErrorMessage
    {
      get => _errorMessage;
      set => SetProperty(ref _errorMessage, value, () => ErrorMessage);
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public ICommand OKCommand => _okCommand;

    public ICommand CancelCommand => _cancelCommand;

    internal bool CanAddIndex => Fields.HasCheckedItems && !string.IsNullOrWhiteSpace(IndexName);

    /// <summary>The add index tool's values: the table, the checked fields, the name, unique and ascending.</summary>
    internal IReadOnlyList<string> GetToolParameters()
    {
      var parameters = new List<string>
      {
        _tablePath,
        string.Join(";", Fields.CheckedItems.Select(f => f.Name)),
        IndexName.Trim()
      };
      if (!IsFileGDB)
      {
        parameters.Add(IsUnique ? "UNIQUE" : "NON_UNIQUE");
        parameters.Add(IsAscending ? "ASCENDING" : "NON_ASCENDING");
      }
      return parameters;
    }

    private async Task AddIndexAsync()
    {
      if (!CanAddIndex)
        return;

      IGPResult result;
      using (var progDlg = new ProgressDialog(Resources.Progressor_AddAttributeIndexMessage, false))
      {
        progDlg.Show();
        result = await Geoprocessing.ExecuteToolAsync("management.AddIndex", GetToolParameters().ToArray(), null, CancellationToken.None, null, GPExecuteToolFlags.RefreshProjectItems);
        progDlg.Hide();
      }

      // A failed tool keeps the dialog open with its messages, one "code: text" line each.
      if (result.IsFailed || result.ErrorCode > 0)
      {
        ErrorMessage = string.Join("\n", result.Messages.Select(m => m.ErrorCode + @": " + m.Text));
        return;
      }
      ErrorMessage = string.Empty;
      DialogResult = true;
    }
  }
}
